/*
 * Maps rows of the FamilyBaseMaterial table in a Jet database file to objects and back. GetAll
 * reads every row, the id constructor fills one object from the row with that id, and Insert
 * writes the object as a new row, taking column names from the public properties found by
 * reflection. Each database call opens its own connection from a file path and closes it in a
 * finally block. ConvertToDecimal and decimalseperator turn text with either decimal mark into a
 * decimal under the machine's culture.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;
using System.Text;
using System.Globalization;

namespace PELRETIX.Data
{
    public class FamilyBaseMaterial
    {
        /// <summary>
        /// Only Insert reads this, and it is left out of the column list; GetAll and the
        /// constructors never set it, so the caller must fill it before calling Insert.
        /// </summary>
        public string Filepath { get; set; }

        public int ID { get; set; }
        #region Properties
        /// <summary>
        /// Insert takes each column name from the property name, so renaming or adding a public
        /// property changes the columns it writes.
        /// </summary>
        public string Name{get;set;}
public string Category{get;set;}
public int ImageID{get;set;}
public int DatafileID{get;set;}
public int MaterialID{get;set;}
public int FamilyID{get;set;}
#endregion

        

        /// <summary>
        /// Constructor
        /// </summary>
        public FamilyBaseMaterial()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public FamilyBaseMaterial(FamilyBaseMaterial mat)
        {
            // Copies every column value but not Filepath.
            ID=mat.ID;
			Name = mat.Name;
			Category = mat.Category;
			ImageID = mat.ImageID;
			DatafileID = mat.DatafileID;
			MaterialID = mat.MaterialID;
			FamilyID = mat.FamilyID;

        }

        /// <summary>
        /// Konvertera sträng till decimal.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static decimal ConvertToDecimal(string o)
        {
            if (String.IsNullOrEmpty(o)) { return 0; }

            decimal d = 0;
            // Both marks first become a comma, then the comma becomes the machine's mark, so "1.5"
            // and "1,5" both parse as 1.5 on any culture; "1,234.5" ends up with two marks and
            // falls to 0.
            o = o.Replace(".", ",");
            if (decimal.TryParse(o.Replace(",", decimalseperator()), out d))
            {

                return d;
            }
            else
            {
                // A failed parse also returns 0, the same result as a real zero.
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
            // Formats 1.2 with the current culture: "1.2" under en-US gives ".", while "1,2" under
            // de-DE leaves ",".
            if ((1.2).ToString().Contains(@".")) { decimaltecken = "."; }
            return decimaltecken;
        }

        /// <summary>
        /// Return all instances in database.
        /// </summary>
        /// <param name="Filepath"></param>
        /// <returns></returns>
        public static List<FamilyBaseMaterial> GetAll(string Filepath)
        {
            List<FamilyBaseMaterial> matC = new List<FamilyBaseMaterial>();

            string sql = "select * from FamilyBaseMaterial";

            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");

            OleDbCommand cmd = new OleDbCommand(sql, conn);
            conn.Open();

            try
            {
                OleDbDataReader rdr = cmd.ExecuteReader();
                // GetString and GetInt32 throw on a NULL column, so one such row ends the whole
                // read with an exception.
                while (rdr.Read())
                {
                    FamilyBaseMaterial tempFamilyBaseMaterial = new FamilyBaseMaterial();
                    tempFamilyBaseMaterial.ID = rdr.GetInt32(rdr.GetOrdinal("ID"));
					tempFamilyBaseMaterial.Name = rdr.GetString(rdr.GetOrdinal("Name"));
					tempFamilyBaseMaterial.Category = rdr.GetString(rdr.GetOrdinal("Category"));
					tempFamilyBaseMaterial.ImageID = rdr.GetInt32(rdr.GetOrdinal("ImageID"));
					tempFamilyBaseMaterial.DatafileID = rdr.GetInt32(rdr.GetOrdinal("DatafileID"));
					tempFamilyBaseMaterial.MaterialID = rdr.GetInt32(rdr.GetOrdinal("MaterialID"));
					tempFamilyBaseMaterial.FamilyID = rdr.GetInt32(rdr.GetOrdinal("FamilyID"));

                    matC.Add(tempFamilyBaseMaterial);
                }

                rdr.Close();
            }
            finally
            {
                // Runs even when a read throws, so the connection is always closed once Open has
                // succeeded.
                conn.Close();
            }

            return matC;
        }

        /// <summary>
        /// Konstruktor för FamilyBaseMaterial, specifierat med id.
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="Filepath"></param>
        public FamilyBaseMaterial(int Id, string Filepath)
        {
            // The int is written straight into the query text, so id 7 gives "... where id=7".
            string sql = "select * from FamilyBaseMaterial where id=" + Id;

            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");

            OleDbCommand cmd = new OleDbCommand(sql, conn);
            conn.Open();


            try
            {

                OleDbDataReader rdr = cmd.ExecuteReader();


                // With no matching row the loop never runs and the object keeps its defaults:
                // zeros and null strings.
                while (rdr.Read())
                {
                    ID=rdr.GetInt32(rdr.GetOrdinal("ID"));
					Name=rdr.GetString(rdr.GetOrdinal("Name"));
					Category=rdr.GetString(rdr.GetOrdinal("Category"));
					ImageID=rdr.GetInt32(rdr.GetOrdinal("ImageID"));
					DatafileID=rdr.GetInt32(rdr.GetOrdinal("DatafileID"));
					MaterialID=rdr.GetInt32(rdr.GetOrdinal("MaterialID"));
					FamilyID=rdr.GetInt32(rdr.GetOrdinal("FamilyID"));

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
            OleDbConnection con = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.Filepath + ";Persist Security Info=False");
            con.Open();

            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = con;

            // sql collects the column names and sqlPart2 the values, one entry per property in the
            // same loop, so names and values stay aligned.
            StringBuilder sql = new StringBuilder();
            StringBuilder sqlPart2 = new StringBuilder();


            sql.Append("INSERT INTO FamilyBaseMaterial(");
            sqlPart2.Append(")VALUES(");

            sqlPart2.Append("");

            //Loopa igenom och bygg instruktionstext
            CultureInfo cultureInfo = new CultureInfo("en-US");

            foreach (PropertyInfo p in this.GetType().GetProperties())
            {
                if (
                    p.Name != "Filepath"
                    )
                {
                    object val = p.GetValue(this, null);
                    sql.Append(p.Name + ",");

                    if (p.PropertyType == typeof(string))
                    {
                        // Strings go in as ? parameters. OleDb matches these by position, not by
                        // name, and they are added in the same order the ? marks are written. A
                        // null string is sent as empty text.
                        sqlPart2.Append("?,");
                        cmd.Parameters.AddWithValue("@" + p.Name, val ?? string.Empty);
                    }
                    else
                    {
                        // Other values are written as literal text; en-US formatting keeps a dot
                        // as the decimal mark, though every such property here is an int.
                        sqlPart2.AppendFormat(cultureInfo, "{0},", val);

                    }
                }


            }

            // Drops the trailing comma of each list. With the properties in declared order this
            // gives, for example, INSERT INTO
            // FamilyBaseMaterial(ID,Name,Category,ImageID,DatafileID,MaterialID,FamilyID)VALUES(7,?,?,3,1,2,5).
            sqlPart2.Remove(sqlPart2.Length - 1, 1);
            sql.Remove(sql.Length - 1, 1);
            sql.Append(sqlPart2);
            sql.Append(")");

            cmd.CommandText = sql.ToString();

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {

                // The caller gets a new exception that carries only the row's ID and the original
                // message.
                throw new Exception("Error happend in ACP.Data.FamilyBaseMaterial - FamilyBaseMaterial ID: " + this.ID.ToString() + "\n"
                + "Error message: " + exc.Message);
            }
            finally
            {
                con.Close();
            }
        }
    }
}
