/*
 * Holds one article row from a Jet database file, with an article number and a real name per
 * language plus three decimal values. GetAll loads every row whose languageid is '1' into a new
 * list. The (int, string) constructor fills the current object from the row with a given id.
 * Insert writes the current object as a new row into the file at Filepath. Columns are read with
 * GetString and turned into numbers with int.Parse or the separator-swapping decimal parsers, so
 * each column read must hold non-null text those parsers accept. Each method opens its own
 * connection and closes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using System.Data;

namespace PELRETIX.Data
{
    public class Assortment
    {
        /// <summary>
        /// Path of the Jet database file; Insert connects to it, and GetAll sets it on every item
        /// it returns.
        /// </summary>
        public string Filepath { get; set; }
        /// <summary>
        /// Read from text with int.Parse by both readers and written back by Insert.
        /// </summary>
        public int ID { get; set; }
        public int AnchorID { get; set; }
        /// <summary>
        /// GetAll returns only rows whose languageid column equals the text '1'.
        /// </summary>
        public int LanguageID { get; set; }
        public int ParentID { get; set; }
        public string Artnr { get; set; }
        public string Letter { get; set; }
        public string Realname { get; set; }
        /// <summary>
        /// Tfix and its min and max come from text. GetAll turns a blank or unparseable value into
        /// 0, while the id constructor throws on one.
        /// </summary>
        public decimal Tfix { get; set; }
        public decimal Tfixmax { get; set; }
        public decimal Tfixmin { get; set; }
        /// <summary>
        /// Each ArtNrXX/RealnameXX pair maps to the artnrxx/realnamexx columns. The readers spell
        /// these names with mixed case, which works because GetOrdinal falls back to a
        /// case-insensitive match.
        /// </summary>
        public string ArtNrDK { get; set; }
        public string RealnameDK { get; set; }
        public string ArtNrES { get; set; }
        public string RealnameES { get; set; }
        public string ArtNrIT { get; set; }
        public string RealnameIT { get; set; }
        public string ArtNrFR { get; set; }
        public string RealnameFR { get; set; }
        public string ArtNrDE { get; set; }
        public string RealnameDE { get; set; }
        public string ArtNrNL { get; set; }
        public string RealnameNL { get; set; }
        public string ArtNrPL { get; set; }
        public string RealnamePL { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public Assortment()
            : base()
        {
        }

        /// <summary>
        /// New copy to return a deep copy
        /// </summary>
        public Assortment(Assortment ass)
        {
            // Copies all 25 properties. Each one is a string, int or decimal, so sharing string
            // references still gives a copy that changes independently. Throws
            // NullReferenceException when ass is null.
            this.Filepath = ass.Filepath;
            this.AnchorID = ass.AnchorID;
            this.Artnr = ass.Artnr;
            this.Letter = ass.Letter;
            this.Realname = ass.Realname;
            this.Tfix = ass.Tfix;
            this.Tfixmax = ass.Tfixmax;
            this.Tfixmin = ass.Tfixmin;
            this.LanguageID = ass.LanguageID;
            this.ParentID = ass.ParentID;
            this.ID = ass.ID;

            this.RealnameDK = ass.RealnameDK;
            this.ArtNrDK = ass.ArtNrDK;
            this.RealnameES = ass.RealnameES;
            this.ArtNrES = ass.ArtNrES;
            this.RealnameIT = ass.RealnameIT;
            this.ArtNrIT = ass.ArtNrIT;
            this.RealnameFR = ass.RealnameFR;
            this.ArtNrFR = ass.ArtNrFR;
            this.RealnameDE = ass.RealnameDE;
            this.ArtNrDE = ass.ArtNrDE;
            this.RealnameNL = ass.RealnameNL;
            this.ArtNrNL = ass.ArtNrNL;
            this.RealnamePL = ass.RealnamePL;
            this.ArtNrPL = ass.ArtNrPL;
        }
       
        /// <summary>
        /// Maps both '.' and ',' to the current culture's separator and then parses with TryParse.
        /// Example on a culture that writes 1.2 as "1,2": "3.75" becomes "3,75" and parses as 3.75.
        /// Text holding both marks, such as "1,234.5", ends up with two identical separators, fails
        /// to parse and yields 0. Null, empty and non-numeric text also yield 0.
        /// </summary>
        public static decimal ConvertToDecimal(string o)
        {
            if (string.IsNullOrEmpty(o))
                return 0;
            else
            {
                decimal converted;
                o = o.Replace(".", ",");
                if (decimal.TryParse(o.Replace(",", decimalseperator()), out converted))
                {

                    return converted;
                }
                else
                    return 0;
            }
        }

        //http://www.xtremedotnettalk.com/showthread.php?t=30832
        public static string decimalseperator()
        {
            // Formats 1.2 with the current culture and returns "." if the text holds a dot,
            // otherwise ","; a culture with any other decimal mark also gets ",". It is worked out
            // again on every call, so a culture change between calls takes effect.
            string seperator = ",";
            double value = 1.2;
            if (value.ToString().Contains("."))
            {
                seperator = ".";
            }
            return seperator;
        }

        /// <summary>
        /// Returns a new list on each call; when no row matches, the list is empty, not null.
        /// </summary>
        public static List<Assortment> GetAll(string Filepath)
        {            
            // The result of Language.GetAll is discarded; the call only runs for whatever side
            // effects it has.
            CommonData.Language.GetAll(Helper.Helper.MUunpackDirectory);
            List<Assortment> assortmentData = new List<Assortment>();
            // languageid is compared with the text '1', and the columns below are likewise read as
            // strings with GetString.
            string query = "select * from Assortment where languageid='1'";
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False";
            OleDbConnection objConn = new OleDbConnection(connectionString);          
            OleDbCommand command = new OleDbCommand(query, objConn);
            // Open runs before the try, so if it throws there is no open connection left to close.
            objConn.Open();
            try
            {
                OleDbDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    Assortment temp = new Assortment();
                    temp.Filepath = Filepath;
                    // GetString throws InvalidCastException on a DBNull or non-text value, and
                    // int.Parse throws FormatException on non-numeric text. Either one aborts the
                    // whole load, and the finally block still closes the connection.
                    temp.AnchorID = int.Parse(dr.GetString(dr.GetOrdinal("AnchorID")));
                    temp.Artnr = dr.GetString(dr.GetOrdinal("artnr"));
                    temp.Realname = dr.GetString(dr.GetOrdinal("realname"));
                    // These go through ConvertToDecimal, so a blank or bad value becomes 0 here
                    // instead of throwing.
                    temp.Tfix = ConvertToDecimal(dr.GetString(dr.GetOrdinal("tfix")));
                    temp.Tfixmax = ConvertToDecimal(dr.GetString(dr.GetOrdinal("tfixmax")));
                    temp.Tfixmin = ConvertToDecimal(dr.GetString(dr.GetOrdinal("tfixmin")));
                    temp.LanguageID = int.Parse(dr.GetString(dr.GetOrdinal("LanguageID")));
                    temp.ParentID = int.Parse(dr.GetString(dr.GetOrdinal("ParentID")));
                    temp.ID = int.Parse(dr.GetString(dr.GetOrdinal("ID")));

                    temp.ArtNrDK = dr.GetString(dr.GetOrdinal("artnrDK"));
                    temp.RealnameDK = dr.GetString(dr.GetOrdinal("realnameDK"));
                    temp.ArtNrES = dr.GetString(dr.GetOrdinal("artnrES"));
                    temp.RealnameES = dr.GetString(dr.GetOrdinal("realnamees"));
                    temp.ArtNrIT = dr.GetString(dr.GetOrdinal("artnrit"));
                    temp.RealnameIT = dr.GetString(dr.GetOrdinal("realnameit"));
                    temp.ArtNrFR = dr.GetString(dr.GetOrdinal("artnrfr"));
                    temp.RealnameFR = dr.GetString(dr.GetOrdinal("realnamefr"));
                    temp.ArtNrDE = dr.GetString(dr.GetOrdinal("artnrde"));
                    temp.RealnameDE = dr.GetString(dr.GetOrdinal("realnamede"));
                    assortmentData.Add(temp);

                }
                dr.Close();
            }
            finally
            {
                objConn.Close();
            }
            return assortmentData;
        }

        /// <summary>
        /// Fills the current object from the row whose id equals Id. Id is an int, so the
        /// concatenated query holds only digits and an optional minus sign. With no matching row
        /// every property keeps its default; with several, the last row read wins.
        /// </summary>
        public Assortment(int Id, string Filepath)
        {            
            string query = "select * from Assortment where id=" + Id.ToString();
            OleDbConnection objConn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");
            OleDbCommand command = new OleDbCommand(query, objConn);            
            objConn.Open();
            try
            {
                OleDbDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    this.AnchorID = int.Parse(dr.GetString(dr.GetOrdinal("AnchorID")));
                    this.Artnr = dr.GetString(dr.GetOrdinal("artnr"));
                    // Letter is read from the table here; GetAll does not read the letter column.
                    this.Letter = dr.GetString(dr.GetOrdinal("letter"));
                    this.Realname = dr.GetString(dr.GetOrdinal("realname"));
                    // '.' and ',' both become the culture's separator before parsing, as in
                    // ConvertToDecimal, so "2.5" and "2,5" both read 2.5 in any culture.
                    this.Tfix = decimal.Parse(dr.GetString(dr.GetOrdinal("tfix")).Replace(".", ",").Replace(",", Datafile.decimalseperator()));
                    // Unlike ConvertToDecimal, decimal.Parse throws FormatException on empty or
                    // malformed text instead of returning 0.
                    this.Tfixmax = decimal.Parse(dr.GetString(dr.GetOrdinal("tfixmax")).Replace(".", ",").Replace(",", Datafile.decimalseperator()));
                    this.Tfixmin = decimal.Parse(dr.GetString(dr.GetOrdinal("tfixmin")).Replace(".", ",").Replace(",", Datafile.decimalseperator()));
                    this.LanguageID = int.Parse(dr.GetString(dr.GetOrdinal("LanguageID")));
                    this.ParentID = int.Parse(dr.GetString(dr.GetOrdinal("ParentID")));
                    this.ID = int.Parse(dr.GetString(dr.GetOrdinal("ID")));
                    this.ArtNrDK = dr.GetString(dr.GetOrdinal("artnrdk"));
                    this.RealnameDK = dr.GetString(dr.GetOrdinal("realnamedk"));
                    this.ArtNrES = dr.GetString(dr.GetOrdinal("artnres"));
                    this.RealnameES = dr.GetString(dr.GetOrdinal("realnamees"));
                    this.ArtNrFR = dr.GetString(dr.GetOrdinal("artnrfr"));
                    this.RealnameFR = dr.GetString(dr.GetOrdinal("realnamefr"));
                    this.ArtNrIT = dr.GetString(dr.GetOrdinal("artnrit"));
                    this.RealnameIT = dr.GetString(dr.GetOrdinal("realnameit"));
                    this.ArtNrDE = dr.GetString(dr.GetOrdinal("artnrde"));
                    this.RealnameDE = dr.GetString(dr.GetOrdinal("realnamede"));
                    this.ArtNrNL = dr.GetString(dr.GetOrdinal("artnrnl"));
                    this.RealnameNL = dr.GetString(dr.GetOrdinal("realnamenl"));
                    this.ArtNrPL = dr.GetString(dr.GetOrdinal("artnrpl"));
                    this.RealnamePL = dr.GetString(dr.GetOrdinal("realnamepl"));
                }
                dr.Close();
            }
            finally
            {
                objConn.Close();
            }
        }

        /// <summary>
        /// Writes every property as one new row in the assortment table of the file at Filepath; ID
        /// comes from the object and is not generated here.
        /// </summary>
        public void Insert()
        {
            OleDbConnection MyConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");
            MyConnection.Open();
            OleDbCommand cmm = new OleDbCommand();
            cmm.Connection = MyConnection;
            // OleDb binds parameters by position, not by name, so the AddWithValue calls below
            // must stay in the same order as the columns in this VALUES list.
            cmm.CommandText = "INSERT INTO assortment (ID,AnchorID,LanguageID,ParentID,artnr,letter,realname,tfix,tfixmax,tfixmin,artnrdk,realnamedk,artnres,realnamees,artnrfr,realnamefr,artnrit,realnameit,artnrde,realnamede,artnrnl,realnamenl,artnrpl,realnamepl) VALUES(@ID,@AnchorID,@LanguageID,@ParentID,@artnr,@letter,@realname,@tfix,@tfixmax,@tfixmin,@artnrdk,@realnamedk,@artnres,@realnamees,@artnrfr,@realnamefr,@artnrit,@realnameit,@artnrde,@realnamede,@artnrnl,@realnamenl,@artnrpl,@realnamepl)";
            cmm.Parameters.AddWithValue("@ID", DbType.Int64).Value = ID;
            cmm.Parameters.AddWithValue("@AnchorID", DbType.Int64).Value = AnchorID;
            cmm.Parameters.AddWithValue("@LanguageID", DbType.Int64).Value = LanguageID;
            cmm.Parameters.AddWithValue("@ParentID", DbType.Int64).Value = ParentID;
            cmm.Parameters.AddWithValue("@artnr", DbType.String).Value = Artnr;
            cmm.Parameters.AddWithValue("@letter", DbType.String).Value = Letter;
            cmm.Parameters.AddWithValue("@realname", DbType.String).Value = Realname;
            cmm.Parameters.AddWithValue("@tfix", DbType.Int64).Value = Tfix;
            cmm.Parameters.AddWithValue("@tfixmax", DbType.Int64).Value = Tfixmax;
            cmm.Parameters.AddWithValue("@tfixmin", DbType.Int64).Value = Tfixmin;
            cmm.Parameters.AddWithValue("@artnrdk", DbType.String).Value = ArtNrDK;
            cmm.Parameters.AddWithValue("@realnamedk", DbType.String).Value = RealnameDK;
            cmm.Parameters.AddWithValue("@artnres", DbType.String).Value = ArtNrES;
            cmm.Parameters.AddWithValue("@realnamees", DbType.String).Value = RealnameES;
            cmm.Parameters.AddWithValue("@artnrfr", DbType.String).Value = ArtNrFR;
            cmm.Parameters.AddWithValue("@realnamefr", DbType.String).Value = RealnameFR;
            cmm.Parameters.AddWithValue("@artnrit", DbType.String).Value = ArtNrIT;
            cmm.Parameters.AddWithValue("@realnameit", DbType.String).Value = RealnameIT;
            cmm.Parameters.AddWithValue("@artnrde", DbType.String).Value = ArtNrDE;
            cmm.Parameters.AddWithValue("@realnamede", DbType.String).Value = RealnameDE;
            cmm.Parameters.AddWithValue("@artnrnl", DbType.String).Value = ArtNrNL;
            cmm.Parameters.AddWithValue("@realnamenl", DbType.String).Value = RealnameNL;
            cmm.Parameters.AddWithValue("@artnrpl", DbType.String).Value = ArtNrPL;
            cmm.Parameters.AddWithValue("@realnamepl", DbType.String).Value = RealnamePL;
            try
            {
                // Any database error from ExecuteNonQuery reaches the caller, after the finally
                // block has closed the connection.
                cmm.ExecuteNonQuery();
            }
            finally
            {
                MyConnection.Close();
            }
        }        
    }
}
