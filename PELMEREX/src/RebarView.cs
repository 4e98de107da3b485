namespace PELMEREX
{
    /// <summary>
    /// A rebar type as the rebar combos and the rebar dialog show it: from the catalogue (db) or
    /// defined by the user, who keeps those in rebar.config as one JSON RebarView a line.
    /// </summary>
    public class RebarView
    {
        public int id { get; set; }
        public string rebarName { get; set; }
        public double rebarFyk { get; set; }
        public double rebarFtk { get; set; }
        public double rebarEuk { get; set; }
        public bool db { get; set; }

        public RebarView()
        {
        }

        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="db">The type comes from the catalogue.</param>
        public RebarView(int id, string name, double fyk, double ftk, double euk, bool db)
        {
            this.id = id;
            rebarName = name;
            rebarFyk = fyk;
            rebarFtk = ftk;
            rebarEuk = euk;
            this.db = db;
        }

        /// <summary>
        /// The combos show the name.
        /// </summary>
        public override string ToString()
        {
            return rebarName;
        }
    }
}
