/*
 * Maps rows of the AnchorBulk_Strenght table in a Jet database file to objects that have one
 * property per column, and writes those objects back. GetAll reads into a new list, and the id
 * constructor fills the instance it builds. Both open their own connection from the path argument
 * and close it in a finally block. Insert uses the Filepath property instead, so an object read by
 * either path needs Filepath set before it is written. ConvertToDecimal and decimalseperator are
 * static helpers that turn text using '.' or ',' into a decimal under the machine's culture.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;
using System.Text;
using System.Globalization;

namespace PELRETIX.Data
{

    public class AnchorBulk_Strenght
    {
        /// <summary>
        /// Path of the database file used by Insert. It is not a column, so Insert skips it, and
        /// neither reading path sets it.
        /// </summary>
        public string Filepath { get; set; }

        /// <summary>
        /// Primary key column. Insert writes it like any other value, so the caller must choose it.
        /// </summary>
        public int ID { get; set; }
        #region Properties
        public string StrenghtClass{get;set;}
public decimal CompStrFb{get;set;}
public decimal BulkDensity{get;set;}
public int AnchorID{get;set;}
public int AnchorBaseMatID{get;set;}
public int BulkDensityID{get;set;}
public int BaseMaterialID{get;set;}
public int FamilyID{get;set;}
public int DatafileID{get;set;}
public bool Enable{get;set;}
public decimal FrkT1{get;set;}
public decimal FrkT2{get;set;}
public decimal FrkT3{get;set;}
public decimal FrkT4{get;set;}
public decimal FrkT5{get;set;}
public decimal GammaMc{get;set;}
public decimal F0Rk{get;set;}
#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AnchorBulk_Strenght()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public AnchorBulk_Strenght(AnchorBulk_Strenght abs)
        {
            // Copies every column property but not Filepath, so the copy's Filepath stays null
            // until one is set.
            ID=abs.ID;
			StrenghtClass=abs.StrenghtClass;
			CompStrFb=abs.CompStrFb;
			BulkDensity=abs.BulkDensity;
			AnchorID=abs.AnchorID;
			AnchorBaseMatID=abs.AnchorBaseMatID;
			BulkDensityID=abs.BulkDensityID;
			BaseMaterialID=abs.BaseMaterialID;
			FamilyID=abs.FamilyID;
			DatafileID=abs.DatafileID;
			Enable=abs.Enable;
			FrkT1=abs.FrkT1;
			FrkT2=abs.FrkT2;
			FrkT3=abs.FrkT3;
			FrkT4=abs.FrkT4;
			FrkT5=abs.FrkT5;
			GammaMc=abs.GammaMc;
			F0Rk=abs.F0Rk;

        }

        /// <summary>
        /// Konvertera sträng till decimal.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static decimal ConvertToDecimal(string o)
        {
            // Null or empty input yields 0, the same result as text that fails to parse.
            if (String.IsNullOrEmpty(o)) { return 0; }

            decimal d = 0;
            // Both separators are first unified to ',' and then swapped for the current culture's
            // mark. For example, on a '.' machine "3,5" becomes "3.5" and parses as 3.5, and "3.5"
            // ends up the same way.
            o = o.Replace(".", ",");
            if (decimal.TryParse(o.Replace(",", decimalseperator()), out d))
            {

                return d;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        ///  Statisk metod som returnerar det aktuella decimaltstrecket beroende på refererande dator.
        /// </summary>
        /// <returns></returns>
        public static string decimalseperator()
        {
            string decimaltecken = ",";
            // Formats 1.2 with the current culture and checks for a dot. Any culture whose decimal
            // mark is not '.' gets ','.
            if ((1.2).ToString().Contains(@".")) { decimaltecken = "."; }
            return decimaltecken;
        }

        /// <summary>
        /// Return all instances in database.
        /// </summary>
        /// <param name="Filepath"></param>
        /// <returns></returns>
        public static List<AnchorBulk_Strenght> GetAll(string Filepath)
        {
            List<AnchorBulk_Strenght> matC = new List<AnchorBulk_Strenght>();

            string sql = "select * from AnchorBulk_Strenght";

            // Each call opens its own connection to the Jet file named by the argument, and the
            // finally block closes it even if reading throws.
            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");

            OleDbCommand cmd = new OleDbCommand(sql, conn);
            conn.Open();

            try
            {
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    AnchorBulk_Strenght tempAnchorBulk_Strenght = new AnchorBulk_Strenght();
                    // Each column is looked up by name and read with a typed getter. A NULL, or a
                    // column of another type, throws and ends the whole read.
                    tempAnchorBulk_Strenght.ID = rdr.GetInt32(rdr.GetOrdinal("ID"));
					tempAnchorBulk_Strenght.StrenghtClass = rdr.GetString(rdr.GetOrdinal("StrenghtClass"));
					tempAnchorBulk_Strenght.CompStrFb = rdr.GetDecimal(rdr.GetOrdinal("CompStrFb"));
					tempAnchorBulk_Strenght.BulkDensity = rdr.GetDecimal(rdr.GetOrdinal("BulkDensity"));
					tempAnchorBulk_Strenght.AnchorID = rdr.GetInt32(rdr.GetOrdinal("AnchorID"));
					tempAnchorBulk_Strenght.AnchorBaseMatID = rdr.GetInt32(rdr.GetOrdinal("AnchorBaseMatID"));
					tempAnchorBulk_Strenght.BulkDensityID = rdr.GetInt32(rdr.GetOrdinal("BulkDensityID"));
					tempAnchorBulk_Strenght.BaseMaterialID = rdr.GetInt32(rdr.GetOrdinal("BaseMaterialID"));
					tempAnchorBulk_Strenght.FamilyID = rdr.GetInt32(rdr.GetOrdinal("FamilyID"));
					tempAnchorBulk_Strenght.DatafileID = rdr.GetInt32(rdr.GetOrdinal("DatafileID"));
					tempAnchorBulk_Strenght.Enable = rdr.GetBoolean(rdr.GetOrdinal("Enable"));
					tempAnchorBulk_Strenght.FrkT1 = rdr.GetDecimal(rdr.GetOrdinal("FrkT1"));
					tempAnchorBulk_Strenght.FrkT2 = rdr.GetDecimal(rdr.GetOrdinal("FrkT2"));
					tempAnchorBulk_Strenght.FrkT3 = rdr.GetDecimal(rdr.GetOrdinal("FrkT3"));
					tempAnchorBulk_Strenght.FrkT4 = rdr.GetDecimal(rdr.GetOrdinal("FrkT4"));
					tempAnchorBulk_Strenght.FrkT5 = rdr.GetDecimal(rdr.GetOrdinal("FrkT5"));
					tempAnchorBulk_Strenght.GammaMc = rdr.GetDecimal(rdr.GetOrdinal("GammaMc"));
					tempAnchorBulk_Strenght.F0Rk = rdr.GetDecimal(rdr.GetOrdinal("F0Rk"));

                    // Filepath is left unset on each returned object.
                    matC.Add(tempAnchorBulk_Strenght);
                }

                rdr.Close();
            }
            finally
            {
                conn.Close();
            }

            return matC;
        }

        /// <summary>
        /// Konstruktor för AnchorBulk_Strenght, specifierat med id.
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="Filepath"></param>
        public AnchorBulk_Strenght(int Id, string Filepath)
        {
            // The id is written into the SQL text as an integer. If no row matches, the object
            // keeps its default values; if several match, the last one read wins.
            string sql = "select * from AnchorBulk_Strenght where id=" + Id;

            // Filepath here is the parameter, not the property, so the instance's Filepath is
            // still null after this constructor.
            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");

            OleDbCommand cmd = new OleDbCommand(sql, conn);
            conn.Open();


            try
            {

                OleDbDataReader rdr = cmd.ExecuteReader();


                while (rdr.Read())
                {
                    ID=rdr.GetInt32(rdr.GetOrdinal("ID"));
					StrenghtClass=rdr.GetString(rdr.GetOrdinal("StrenghtClass"));
					CompStrFb=rdr.GetDecimal(rdr.GetOrdinal("CompStrFb"));
					BulkDensity=rdr.GetDecimal(rdr.GetOrdinal("BulkDensity"));
					AnchorID=rdr.GetInt32(rdr.GetOrdinal("AnchorID"));
					AnchorBaseMatID=rdr.GetInt32(rdr.GetOrdinal("AnchorBaseMatID"));
					BulkDensityID=rdr.GetInt32(rdr.GetOrdinal("BulkDensityID"));
					BaseMaterialID=rdr.GetInt32(rdr.GetOrdinal("BaseMaterialID"));
					FamilyID=rdr.GetInt32(rdr.GetOrdinal("FamilyID"));
					DatafileID=rdr.GetInt32(rdr.GetOrdinal("DatafileID"));
					Enable=rdr.GetBoolean(rdr.GetOrdinal("Enable"));
					FrkT1=rdr.GetDecimal(rdr.GetOrdinal("FrkT1"));
					FrkT2=rdr.GetDecimal(rdr.GetOrdinal("FrkT2"));
					FrkT3=rdr.GetDecimal(rdr.GetOrdinal("FrkT3"));
					FrkT4=rdr.GetDecimal(rdr.GetOrdinal("FrkT4"));
					FrkT5=rdr.GetDecimal(rdr.GetOrdinal("FrkT5"));
					GammaMc=rdr.GetDecimal(rdr.GetOrdinal("GammaMc"));
					F0Rk=rdr.GetDecimal(rdr.GetOrdinal("F0Rk"));

                }

                rdr.Close();

            }
            finally
            {
                conn.Close();
            }



        }

        /// <summary>
        /// Insert this Element into the Database.
        /// </summary>
        public void Insert()
        {
            // Uses the Filepath property, which must be set before calling.
            OleDbConnection con = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.Filepath + ";Persist Security Info=False");
            con.Open();

            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = con;

            StringBuilder sql = new StringBuilder();
            StringBuilder sqlPart2 = new StringBuilder();


            sql.Append("INSERT INTO AnchorBulk_Strenght(");
            sqlPart2.Append(")VALUES(");

            sqlPart2.Append("");

            //Loopa igenom och bygg instruktionstext
            CultureInfo cultureInfo = new CultureInfo("en-US");

            // Builds the column list and the value list in the same pass, so the nth column lines
            // up with the nth value. Strings go in as '?' placeholders, each with a parameter
            // added in that same order, because OleDb binds '?' by position. All other values are
            // written into the SQL text.
            foreach (PropertyInfo p in this.GetType().GetProperties())
            {
                if (p.Name!="Filepath")
                {
                    object val = p.GetValue(this, null);
                    sql.Append(p.Name + ",");

                if (p.PropertyType == typeof(string))
                {
                    sqlPart2.Append("?,");
                    cmd.Parameters.AddWithValue("@" + p.Name, val ?? string.Empty);
                }
                else
                {
                    // The en-US culture keeps '.' as the decimal mark whatever the machine's
                    // culture. For example, GammaMc 1.5 appends "1.5,", where "1,5," would split
                    // into two values. Bools format as True or False.
                    sqlPart2.AppendFormat(cultureInfo, "{0},", val);

                }
                }


            }

            // Drops the trailing comma left by the last value and the last column. For example,
            // "VALUES(7,?,12.5," becomes "VALUES(7,?,12.5".
            sqlPart2.Remove(sqlPart2.Length - 1, 1);
            sql.Remove(sql.Length - 1, 1);
            // sqlPart2 starts with ")VALUES(", so appending it closes the column list and opens
            // the value list.
            sql.Append(sqlPart2);
            sql.Append(")");

            cmd.CommandText = sql.ToString();

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {

                // Only the caught exception's message is carried over, prefixed with this row's
                // ID.
                throw new Exception("Error happend in ACP.Data.AnchorBulk_Strenght - AnchorBulk_Strenght ID: " + this.ID.ToString() + "\n"
                + "Error message: " + exc.Message);
            }
            finally
            {
                con.Close();
            }
        }
    }

}
