/*
 * Reads and writes rows of the BaseMaterial table in a Jet OLE DB database file, following the
 * same pattern as the other table classes in this namespace. GetAll builds a list from every row,
 * the (Id, Filepath) constructor loads a single row into the new instance, and Insert adds the
 * current instance as a row using the path in its Filepath property. Each method opens a private
 * connection and closes it in finally. The two static helpers turn text into decimals regardless
 * of which decimal mark the text uses.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Reflection;

namespace PELRETIX.Data
{
    public class BaseMaterial
    {

        #region Properties
        /// <summary>
        /// Target file for Insert and skipped as a column there; no constructor and not GetAll sets
        /// it, so callers assign it before inserting.
        /// </summary>
        public string Filepath
        {
            get;
            set;
        }

        public System.Int32 ID
        {
            get;
            set;
        }

        public System.String Name
        {
            get;
            set;
        }

        public System.String Category
        {
            get;
            set;
        }

        public System.Int32 ImageID
        {
            get;
            set;
        }

        public System.Int32 DatafileID
        {
            get;
            set;
        }

        #endregion

        #region Constructors
        public BaseMaterial()
        {

        }


        /// <summary>
        /// Copies the five data properties but not Filepath; passing null throws
        /// NullReferenceException.
        /// </summary>
        public BaseMaterial(BaseMaterial mat)
        {
            this.ID = mat.ID;
            this.Name = mat.Name;
            this.Category = mat.Category;
            this.ImageID = mat.ImageID;
            this.DatafileID = mat.DatafileID;
        }
        #endregion

        #region Functions

        /// <summary>
        /// Normalises both '.' and ',' to the mark the current culture uses, then parses. Where 1.2
        /// formats as "1,2", "3.75" becomes "3,75", stays "3,75" and parses to 3.75. Null, empty or
        /// unparsable text returns 0.
        /// </summary>
        public static decimal ConvertToDecimal(string o)
        {
            if (String.IsNullOrEmpty(o))
            {
                return 0;
            }
            decimal result = 0;

            o = o.Replace(".", ",");
            if (decimal.TryParse(o.Replace(",", decimalseperator()), out result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Detects the current culture's decimal mark by formatting 1.2; anything other than a dot
        /// is reported as ",".
        /// </summary>
        public static string decimalseperator()
        {
            string s = ",";
            if (1.2.ToString().Contains("."))
            {
                s = ".";
            }
            return s;
        }

        /// <summary>
        /// Retrieve all the entries from the database wiht the speicifed Filepaht
        /// </summary>
        public static List<BaseMaterial> GetAll(string Filepath)
        {

            // Returned empty when the table has no rows.
            List<BaseMaterial> output = new List<BaseMaterial>();
            string cmdText = @"select * from BaseMaterial";
            OleDbConnection myconnection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + @";Persist Security Info=False");
            OleDbCommand command = new OleDbCommand(cmdText, myconnection);
            // Opened outside the try, so an open failure propagates directly; after that the
            // finally always closes the connection.
            myconnection.Open();
            try
            {
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    BaseMaterial mat = new BaseMaterial();

                    // Columns are read by name with typed getters; a missing column or a NULL Name
                    // or Category throws and ends the whole read.
                    mat.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                    mat.Name = reader.GetString(reader.GetOrdinal("Name"));
                    mat.Category = reader.GetString(reader.GetOrdinal("Category"));
                    mat.ImageID = reader.GetInt32(reader.GetOrdinal("ImageID"));
                    mat.DatafileID = reader.GetInt32(reader.GetOrdinal("DatafileID"));

                    output.Add(mat);
                }
                reader.Close();
            }
            finally
            {
                myconnection.Close();
            }

            return output;
        }

        /// <summary>
        /// Fills this instance from the row with the given id; with no match every property keeps
        /// its default and no error is raised, and with several matches the last row wins. The
        /// Filepath argument is not stored.
        /// </summary>
        public BaseMaterial(int Id, string Filepath)
        {
            string cmdText = @"select * from BaseMaterial where id=" + Id;
            OleDbConnection myconnection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + @";Persist Security Info=False");
            OleDbCommand command = new OleDbCommand(cmdText, myconnection);
            myconnection.Open();
            try
            {
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                    this.Name = reader.GetString(reader.GetOrdinal("Name"));
                    this.Category = reader.GetString(reader.GetOrdinal("Category"));
                    this.ImageID = reader.GetInt32(reader.GetOrdinal("ImageID"));
                    this.DatafileID = reader.GetInt32(reader.GetOrdinal("DatafileID"));
                }
                reader.Close();
            }
            finally
            {
                myconnection.Close();
            }
        }

        /// <summary>
        /// Inserts the object into the database.
        /// </summary>
        public void Insert()
        {
            // Uses the Filepath property, which must be set beforehand; the column list comes from
            // the object's public properties by reflection.
            OleDbConnection myconnection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+Filepath+@";Persist Security Info=False");

            myconnection.Open();
            OleDbCommand command = new OleDbCommand();
            command.Connection = myconnection;

            StringBuilder sql = new StringBuilder();
            StringBuilder SBvalues = new StringBuilder();

            sql.Append("INSERT INTO BaseMaterial(");
            SBvalues.Append(")VALUES(");
            SBvalues.Append("");

            object value;
            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                if (pi.Name != "Filepath")
                {
                    value = pi.GetValue(this, null);
                    sql.Append(pi.Name + ",");
                    SBvalues.Append("?,");
                    // Null strings are sent as empty text; the int properties are never null.
                    // Values are added in the same loop that writes the '?' placeholders, which
                    // matters because OLE DB binds them by position, not by the '@' name.
                    if (pi.PropertyType == typeof(System.String)) { command.Parameters.AddWithValue("@" + pi.Name, value ?? string.Empty); }
                    else { command.Parameters.AddWithValue("@" + pi.Name, value); }
                }
            }
            // After trimming both trailing commas the text reads like INSERT INTO
            // BaseMaterial(ID,Name,Category,ImageID,DatafileID)VALUES(?,?,?,?,?), one placeholder
            // for each of the five non-Filepath properties.
            SBvalues.Remove(SBvalues.Length - 1, 1);
            sql.Remove(sql.Length - 1, 1);
            sql.Append(SBvalues);
            sql.Append(")");

            command.CommandText = sql.ToString();
            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that keeps only the ID and the inner message text;
                // the connection is still closed by the finally.
                throw new Exception("Error happend in ACP.Data.BaseMaterial - BaseMaterial ID: " + this.ID + "\nError message: " + ex.Message);
            }
            finally
            {
                myconnection.Close();
            }
        }

        #endregion
    }
}
