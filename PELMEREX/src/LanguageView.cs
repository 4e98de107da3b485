namespace PELMEREX
{
    /// <summary>
    /// Pairs a language ID with its display name, both set by the constructor.
    /// </summary>
    public class LanguageView
    {
        public int ID { get; set; }
        public string name { get; set; }

        /// <summary>
        /// 
        /// Costruttore.
        /// 
        /// </summary>
        /// <param name="id">Language id.</param>
        /// <param name="n">Language name.</param>
        public LanguageView(int id,string n)
        {
            ID = id;
            name = n;
        }
    }
}
