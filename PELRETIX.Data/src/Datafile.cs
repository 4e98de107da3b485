/*
 * Holds the header row of a Jet database file, read from and written to its datafile table, plus
 * the path that the accessor methods pass on. Load and Insert each open a connection from Filepath
 * and close it in a finally block, so Filepath must be set first. The GetAll wrappers hand the
 * same path to the static loaders of other tables. The logo, splash and intro IDs and the
 * temperatures are read as text and parsed on load.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text;

namespace PELRETIX.Data
{
    public class Datafile
    {
        /// <summary>
        /// Same check as AnchorBulk_Strenght.decimalseperator: returns '.' if the current culture
        /// prints 1.2 with a dot, otherwise ','.
        /// </summary>
        public static string decimalseperator()
        {
            string decimaltecken = ",";
            if ((1.2).ToString().Contains(".")) { decimaltecken = "."; }
            return decimaltecken;
        }


        public int ID { get; set; }
        public string Name { get; set; }
        public int SplashID { get; set; }
        public int LogoID { get; set; }
        public int PrintLogoID { get; set; }
        public int IntroID { get; set; }
        public string Filepath { get; set; }
        public double TempService { get; set; }
        public double TempShort { get; set; }
        public double TempLong { get; set; }
	public int DryWetFlood { get; set; }

        public List<Family> families = new List<Family>();
        public Family family = new Family();

        public void Insert()
        {
            OleDbConnection con = new OleDbConnection(
               "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");
            con.Open();

            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = con;

            // OleDb binds these parameters by position, not by name, so they must be added in this
            // column order. The lower-case names used for four of them are never matched against
            // the text.
            cmd.CommandText =
                "INSERT INTO datafile (ID,Name,PrintLogoID,SplashID,IntroID,LogoID,TempLong,TempService,TempShort,DryWetFlood) " +
                "VALUES(@ID,@Name,@PrintLogoID,@SplashID,@IntroID,@LogoID,@TempLong,@TempService,@TempShort,@DryWetFlood)";

            cmd.Parameters.AddWithValue("@ID", ID);
            cmd.Parameters.AddWithValue("@Name", Name);
            cmd.Parameters.AddWithValue("@printlogoid", PrintLogoID);
            cmd.Parameters.AddWithValue("@splashid", SplashID);
            cmd.Parameters.AddWithValue("@introid", IntroID);
            cmd.Parameters.AddWithValue("@logoid", LogoID);

            cmd.Parameters.AddWithValue("@TempLong", TempLong);
            cmd.Parameters.AddWithValue("@TempService", TempService);
            cmd.Parameters.AddWithValue("@TempShort", TempShort);

	    cmd.Parameters.AddWithValue("@DryWetFlood", DryWetFlood);

            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                con.Close();
            }
        }

        //Get all Families

        public List<Family> GetAllFamilies()
        {

            // Passes this object's Filepath on, so it must be set before any of these accessor
            // calls.
            return Family.GetAll(Filepath);
        }

        //Get all Assortments

        public List<Assortment> GetAllAssortments()
        {

            return Assortment.GetAll(Filepath);
        }

        //GetAll Anchors

        public List<Anchor> GetAllAnchors()
        {

            return Anchor.GetAll(Filepath);
        }


        public List<Temperature> GetAllTemperatures()
        {


            return Temperature.GetAll(Filepath);
        }

        public void Load()
        {
            OleDbConnection connection = new OleDbConnection(
                "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");
            connection.Open();

            // Reads every row of datafile, and each row overwrites the properties, so the last row
            // wins.
            String query = "select * from datafile";
            OleDbCommand command = new OleDbCommand(query, connection);
            try
            {
                OleDbDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    ID = reader.GetInt32(reader.GetOrdinal("id"));
                    Name = reader.GetString(reader.GetOrdinal("name"));
                    // These columns are read as text and parsed with Int32.Parse, so a NULL or
                    // non-numeric value throws.
                    PrintLogoID = Int32.Parse(reader.GetString(reader.GetOrdinal("printlogoid")));
                    SplashID = Int32.Parse(reader.GetString(reader.GetOrdinal("splashid")));
                    IntroID = Int32.Parse(reader.GetString(reader.GetOrdinal("introid")));
                    LogoID = Int32.Parse(reader.GetString(reader.GetOrdinal("logoid")));

                    // Reset before each row so that a NULL column leaves 0 rather than a value
                    // carried over from an earlier row.
                    TempShort = 0;
                    TempService = 0;
                    TempLong = 0;
                    DryWetFlood = 0;

                    // DBNull.ToString() returns an empty string, so a NULL column is skipped and
                    // keeps the 0 set above.
                    if (!string.IsNullOrEmpty(reader.GetValue(reader.GetOrdinal("TempLong")).ToString()))
                    {
                        // '.' and ',' both become the current culture's separator before parsing, so
                        // "20.5" and "20,5" both read 20.5 whichever separator the machine uses.
                        TempLong = Double.Parse(reader.GetString(reader.GetOrdinal("TempLong")).Replace(".", ",").Replace(",", decimalseperator()));
                    }
                    if (!string.IsNullOrEmpty(reader.GetValue(reader.GetOrdinal("TempService")).ToString()))
                    {
                        TempService = Double.Parse(reader.GetString(reader.GetOrdinal("TempService")).Replace(".", ",").Replace(",", decimalseperator()));
                    }
                    if (!string.IsNullOrEmpty(reader.GetValue(reader.GetOrdinal("TempShort")).ToString()))
                    {
                        TempShort = Double.Parse(reader.GetString(reader.GetOrdinal("TempShort")).Replace(".", ",").Replace(",", decimalseperator()));
                    }
                    if (!string.IsNullOrEmpty(reader.GetValue(reader.GetOrdinal("DryWetFlood")).ToString()))
                    {
                        // Only whole numbers parse here; a value like "1.0" throws.
                        DryWetFlood = Int32.Parse(reader.GetString(reader.GetOrdinal("DryWetFlood")));
                    }

                }
                reader.Close();
                command.Dispose();
            }
            finally
            {
                connection.Close();
            }

        }
    }
}
