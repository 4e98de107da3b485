namespace PELMEREX.Project
{
    /// <summary>
    /// class for rebar
    /// </summary>
    public class Rebar
    {
        /// <summary>
        /// ID of rebar
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// name of reinforcement
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// fyk value
        /// </summary>
        public double fyk { get; set; }

        /// <summary>
        /// ftk value
        /// </summary>
        public double ftk { get; set; }

        /// <summary>
        /// euk value
        /// </summary>
        public double euk { get; set; }

        /// <summary>
        /// is reinforcement straight?
        /// </summary>
        public bool straight { get; set; }

        /// <summary>
        /// Basic ctor
        /// </summary>
        public Rebar()
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="name"></param>
        /// <param name="fyk"></param>
        /// <param name="ftk"></param>
        /// <param name="euk"></param>
        public Rebar(int ID, string name, double fyk, double ftk, double euk)
        {
            // The straight flag is not set by this constructor and stays false.
            id = ID;
            this.name = name;
            this.fyk = fyk;
            this.ftk = ftk;
            this.euk = euk;
        }

        /// <summary>
        /// Source ctor
        /// </summary>
        /// <param name="sourceRebar"></param>
        public Rebar(Rebar sourceRebar)
        {
            id = sourceRebar.id;
            name = sourceRebar.name;
            fyk = sourceRebar.fyk;
            ftk = sourceRebar.ftk;
            euk = sourceRebar.euk;
            straight = sourceRebar.straight;
        }
    }
}
