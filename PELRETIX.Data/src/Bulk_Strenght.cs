/*
 * Loads and stores rows of the Bulk_Strenght table in a Jet OLE DB database file. GetAll turns
 * every row into a Bulk_Strenght, the (Id, Filepath) constructor reads one row by id into the new
 * object, and Insert writes the object's public properties, other than Filepath, as a new row into
 * the file named by Filepath. Each of the three opens a separate connection from a path and
 * releases it in a finally block. The static pair ConvertToDecimal and decimalseperator parse text
 * whose decimal mark may be either '.' or ','.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Reflection;

namespace PELRETIX.Data
{
    public class Bulk_Strenght
    {

        #region Properties
        /// <summary>
        /// Used only by Insert and never filled in by the loading methods or the copy constructor,
        /// so it has to be assigned before a loaded or copied object is inserted.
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

        public System.String StrenghtClass
        {
            get;
            set;
        }

        /// <summary>
        /// CompStrFb and BulkDensity are read with GetDecimal, so a NULL in either column makes
        /// loading throw.
        /// </summary>
        public System.Decimal CompStrFb
        {
            get;
            set;
        }

        public System.Decimal BulkDensity
        {
            get;
            set;
        }

        public System.Int32 BaseMaterialID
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
        public Bulk_Strenght()
        {

        }


        /// <summary>
        /// Copies the six data properties and leaves Filepath null; a null bulk throws
        /// NullReferenceException.
        /// </summary>
        public Bulk_Strenght(Bulk_Strenght bulk)
        {
            this.ID = bulk.ID;
            this.StrenghtClass = bulk.StrenghtClass;
            this.CompStrFb = bulk.CompStrFb;
            this.BulkDensity = bulk.BulkDensity;
            this.BaseMaterialID = bulk.BaseMaterialID;
            this.DatafileID = bulk.DatafileID;
        }
        #endregion

        #region Functions

        /// <summary>
        /// Replaces '.' with ',' and then ',' with the current culture's mark, so "4.2" and "4,2"
        /// both parse as 4.2 in either kind of culture. Null or empty text returns 0 at once, and
        /// text TryParse rejects, such as "abc", also returns 0.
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
        /// Returns "." when the current culture formats 1.2 with a dot and "," in every other case.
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
        public static List<Bulk_Strenght> GetAll(string Filepath)
        {

            // Empty when the table holds no rows; otherwise one object per row in the provider's
            // order.
            List<Bulk_Strenght> output = new List<Bulk_Strenght>();
            string cmdText = @"select * from Bulk_Strenght";
            OleDbConnection myconnection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + @";Persist Security Info=False");
            OleDbCommand command = new OleDbCommand(cmdText, myconnection);
            // Opened before the try, so an open failure escapes unchanged; after a successful open
            // the finally closes the connection whether or not reading throws.
            myconnection.Open();
            try
            {
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Bulk_Strenght mat = new Bulk_Strenght();

                    // Every column is looked up by name; a missing column, or a NULL in any of
                    // them, throws and no list is returned.
                    mat.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                    mat.StrenghtClass = reader.GetString(reader.GetOrdinal("StrenghtClass"));
                    mat.CompStrFb = reader.GetDecimal(reader.GetOrdinal("CompStrFb"));
                    mat.BulkDensity = reader.GetDecimal(reader.GetOrdinal("BulkDensity"));
                    mat.BaseMaterialID = reader.GetInt32(reader.GetOrdinal("BaseMaterialID"));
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
        /// Reads the row whose id matches into this instance; the int Id is concatenated into the
        /// query. No matching row leaves all properties at their defaults silently, several
        /// matching rows leave the last one's values, and the Filepath argument is not kept in the
        /// property.
        /// </summary>
        public Bulk_Strenght(int Id, string Filepath)
        {
            string cmdText = @"select * from Bulk_Strenght where id=" + Id;
            OleDbConnection myconnection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + @";Persist Security Info=False");
            OleDbCommand command = new OleDbCommand(cmdText, myconnection);
            myconnection.Open();
            try
            {
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    this.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                    this.StrenghtClass = reader.GetString(reader.GetOrdinal("StrenghtClass"));
                    this.CompStrFb = reader.GetDecimal(reader.GetOrdinal("CompStrFb"));
                    this.BulkDensity = reader.GetDecimal(reader.GetOrdinal("BulkDensity"));
                    this.BaseMaterialID = reader.GetInt32(reader.GetOrdinal("BaseMaterialID"));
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
            // Opens a connection to the Filepath property, so it must already be set; Insert
            // builds its column list by reflection over the public properties.
            OleDbConnection myconnection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+Filepath+@";Persist Security Info=False");

            myconnection.Open();
            OleDbCommand command = new OleDbCommand();
            command.Connection = myconnection;

            StringBuilder sql = new StringBuilder();
            StringBuilder SBvalues = new StringBuilder();

            sql.Append("INSERT INTO Bulk_Strenght(");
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
                    // A null StrenghtClass goes in as empty text; the other properties are value
                    // types and never null. The parameter is added in the same iteration as its
                    // '?', keeping order aligned, since OLE DB binds by position and ignores the
                    // '@' name.
                    if (pi.PropertyType == typeof(System.String)) { command.Parameters.AddWithValue("@" + pi.Name, value ?? string.Empty); }
                    else { command.Parameters.AddWithValue("@" + pi.Name, value); }
                }
            }
            // Removing the final comma from each builder yields text like INSERT INTO
            // Bulk_Strenght(ID,StrenghtClass,CompStrFb,BulkDensity,BaseMaterialID,DatafileID)VALUES(?,?,?,?,?,?),
            // six columns with ID included.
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
                // Wraps any execution error in a plain Exception holding the ID and the inner
                // message only; failures from Open, before the try, are not wrapped.
                throw new Exception("Error happend in ACP.Data.Bulk_Strenght - Bulk_Strenght ID: " + this.ID + "\nError message: " + ex.Message);
            }
            finally
            {
                myconnection.Close();
            }
        }

        #endregion
    }
}
