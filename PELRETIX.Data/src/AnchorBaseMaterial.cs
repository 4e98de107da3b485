/*
 * Maps rows of the AnchorBaseMaterial table in a Jet OLE DB database file to objects and back.
 * GetAll reads every row into a new list, the (Id, Filepath) constructor fills one instance from
 * the row with that id, and Insert writes the current instance as a new row. Each call opens its
 * own connection from a file path and closes it in a finally block, so no connection is shared
 * between calls. Insert takes its target from the Filepath property, which no loading path
 * assigns, so it must be set first. ConvertToDecimal and decimalseperator are standalone helpers
 * for reading numbers from text under the current culture.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;
using System.Text;

namespace PELRETIX.Data
{
    public class AnchorBaseMaterial
    {
        #region Properties
        /// <summary>
        /// Database file used only by Insert, which also leaves it out of the inserted columns; the
        /// copy constructor, GetAll and the (Id, Filepath) constructor never assign it.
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

        public System.Boolean Enable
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

        public System.Int32 FamilyID
        {
            get;
            set;
        }

        public System.Int32 DatafileID
        {
            get;
            set;
        }

        public System.Int32 AnchorID
        {
            get;
            set;
        }

        public System.Int32 MaterialID
        {
            get;
            set;
        }

        /// <summary>
        /// This and the following decimal properties are loaded with GetDecimal, so their columns
        /// must hold values that getter accepts, and a NULL in any of them makes loading throw.
        /// </summary>
        public System.Decimal Hmin
        {
            get;
            set;
        }

        public System.Decimal Cmin
        {
            get;
            set;
        }

        public System.Decimal Smin1ag
        {
            get;
            set;
        }

        public System.Decimal Smin2ag
        {
            get;
            set;
        }

        public System.Decimal Smin1fe
        {
            get;
            set;
        }

        public System.Decimal Smin2fe
        {
            get;
            set;
        }

        public System.Decimal Smin
        {
            get;
            set;
        }

        public System.Decimal SminAg
        {
            get;
            set;
        }

        public System.Decimal PssScr
        {
            get;
            set;
        }

        public System.Decimal PssCcr
        {
            get;
            set;
        }

        #endregion


        #region Constructors
        /// <summary>
        /// Leaves every property at its default (0, false, null), ready to be filled in code, given
        /// a Filepath and passed to Insert.
        /// </summary>
        public AnchorBaseMaterial()
        {

        }


        /// <summary>
        /// Copies each property except Filepath, so the copy cannot Insert until a path is set; a
        /// null mat throws NullReferenceException on the first assignment.
        /// </summary>
        public AnchorBaseMaterial(AnchorBaseMaterial mat)
        {
            this.ID = mat.ID;
            this.Name = mat.Name;
            this.Enable = mat.Enable;
            this.Category = mat.Category;
            this.ImageID = mat.ImageID;
            this.FamilyID = mat.FamilyID;
            this.DatafileID = mat.DatafileID;
            this.AnchorID = mat.AnchorID;
            this.MaterialID = mat.MaterialID;
            this.Hmin = mat.Hmin;
            this.Cmin = mat.Cmin;
            this.Smin1ag = mat.Smin1ag;
            this.Smin2ag = mat.Smin2ag;
            this.Smin1fe = mat.Smin1fe;
            this.Smin2fe = mat.Smin2fe;
            this.Smin = mat.Smin;
            this.SminAg = mat.SminAg;
            this.PssScr = mat.PssScr;
            this.PssCcr = mat.PssCcr;
        }
        #endregion

        #region Functions

        /// <summary>
        /// Accepts either '.' or ',' as the decimal mark: every '.' becomes ',', then every ','
        /// becomes the mark decimalseperator reports, and decimal.TryParse reads the result under
        /// the current culture. In a culture that formats 1.2 as "1.2", "2.5" goes "2,5" then "2.5"
        /// and gives 2.5. Null, empty and unparsable text all return 0, so a 0 result may also mean
        /// the input was rejected. Text holding both marks, such as "1,000.5", ends as "1.000.5"
        /// there and yields 0.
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
        /// Formats the double 1.2 with the current culture and returns "." if the text contains a
        /// dot, otherwise ","; a culture whose mark is neither still gets ",".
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
        public static List<AnchorBaseMaterial> GetAll(string Filepath)
        {

            // Stays empty when the table has no rows; rows are added in the order the provider
            // returns them, as the query has no ORDER BY.
            List<AnchorBaseMaterial> output = new List<AnchorBaseMaterial>();
            string cmdText = @"select * from AnchorBaseMaterial";
            OleDbConnection myconnection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + @";Persist Security Info=False");
            OleDbCommand command = new OleDbCommand(cmdText, myconnection);
            // Opened before the try, so a missing file or provider throws straight to the caller
            // with nothing to close; once open, the finally closes the connection even when
            // reading a row throws.
            myconnection.Open();
            try
            {
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    AnchorBaseMaterial mat = new AnchorBaseMaterial();

                    // Each column is found by name and read with a typed getter, so every listed
                    // column must exist and be non-NULL; a missing column or a NULL value throws
                    // and no list is returned.
                    mat.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                    mat.Name = reader.GetString(reader.GetOrdinal("Name"));
                    mat.Enable = reader.GetBoolean(reader.GetOrdinal("Enable"));
                    mat.Category = reader.GetString(reader.GetOrdinal("Category"));
                    mat.ImageID = reader.GetInt32(reader.GetOrdinal("ImageID"));
                    mat.FamilyID = reader.GetInt32(reader.GetOrdinal("FamilyID"));
                    mat.DatafileID = reader.GetInt32(reader.GetOrdinal("DatafileID"));
                    mat.AnchorID = reader.GetInt32(reader.GetOrdinal("AnchorID"));
                    mat.MaterialID = reader.GetInt32(reader.GetOrdinal("MaterialID"));
                    mat.Hmin = reader.GetDecimal(reader.GetOrdinal("Hmin"));
                    mat.Cmin = reader.GetDecimal(reader.GetOrdinal("Cmin"));
                    mat.Smin1ag = reader.GetDecimal(reader.GetOrdinal("Smin1ag"));
                    mat.Smin2ag = reader.GetDecimal(reader.GetOrdinal("Smin2ag"));
                    mat.Smin1fe = reader.GetDecimal(reader.GetOrdinal("Smin1fe"));
                    mat.Smin2fe = reader.GetDecimal(reader.GetOrdinal("Smin2fe"));
                    mat.Smin = reader.GetDecimal(reader.GetOrdinal("Smin"));
                    mat.SminAg = reader.GetDecimal(reader.GetOrdinal("SminAg"));
                    mat.PssScr = reader.GetDecimal(reader.GetOrdinal("PssScr"));
                    mat.PssCcr = reader.GetDecimal(reader.GetOrdinal("PssCcr"));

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
        /// Loads the row whose id equals Id, with the int written straight into the SQL text. If no
        /// row matches, the instance keeps its defaults without error; if several match, the loop
        /// leaves the last row's values. The Filepath argument only builds the connection, so the
        /// Filepath property stays null afterwards.
        /// </summary>
        public AnchorBaseMaterial(int Id, string Filepath)
        {
            string cmdText = @"select * from AnchorBaseMaterial where id=" + Id;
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
                    this.Enable = reader.GetBoolean(reader.GetOrdinal("Enable"));
                    this.Category = reader.GetString(reader.GetOrdinal("Category"));
                    this.ImageID = reader.GetInt32(reader.GetOrdinal("ImageID"));
                    this.FamilyID = reader.GetInt32(reader.GetOrdinal("FamilyID"));
                    this.DatafileID = reader.GetInt32(reader.GetOrdinal("DatafileID"));
                    this.AnchorID = reader.GetInt32(reader.GetOrdinal("AnchorID"));
                    this.MaterialID = reader.GetInt32(reader.GetOrdinal("MaterialID"));
                    this.Hmin = reader.GetDecimal(reader.GetOrdinal("Hmin"));
                    this.Cmin = reader.GetDecimal(reader.GetOrdinal("Cmin"));
                    this.Smin1ag = reader.GetDecimal(reader.GetOrdinal("Smin1ag"));
                    this.Smin2ag = reader.GetDecimal(reader.GetOrdinal("Smin2ag"));
                    this.Smin1fe = reader.GetDecimal(reader.GetOrdinal("Smin1fe"));
                    this.Smin2fe = reader.GetDecimal(reader.GetOrdinal("Smin2fe"));
                    this.Smin = reader.GetDecimal(reader.GetOrdinal("Smin"));
                    this.SminAg = reader.GetDecimal(reader.GetOrdinal("SminAg"));
                    this.PssScr = reader.GetDecimal(reader.GetOrdinal("PssScr"));
                    this.PssCcr = reader.GetDecimal(reader.GetOrdinal("PssCcr"));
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
            // Builds a parameterised INSERT from the object's public properties by reflection.
            // Each property except Filepath adds its name to the column list and a '?' placeholder
            // to the values list; the OLE DB provider binds parameters by position, so adding each
            // value in the same loop keeps columns, placeholders and values in step. The '@' names
            // are labels only.
            OleDbConnection myconnection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+Filepath+@";Persist Security Info=False");

            myconnection.Open();
            OleDbCommand command = new OleDbCommand();
            command.Connection = myconnection;

            StringBuilder sql = new StringBuilder();
            StringBuilder SBvalues = new StringBuilder();

            sql.Append("INSERT INTO AnchorBaseMaterial(");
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
                    // A null string property is sent as empty text; every other property here is
                    // an int, decimal or bool, so its boxed value is never null.
                    if (pi.PropertyType == typeof(System.String)) { command.Parameters.AddWithValue("@" + pi.Name, value ?? string.Empty); }
                    else { command.Parameters.AddWithValue("@" + pi.Name, value); }
                }
            }
            // Drops the trailing comma from both builders, giving INSERT INTO
            // AnchorBaseMaterial(ID,Name,...,PssCcr)VALUES(?,?,...,?) with nineteen placeholders,
            // ID included as an ordinary column.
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
                // Any failure of the statement is rethrown as a plain Exception carrying the ID
                // and the original message text only; an error from Open, which sits before the
                // try, is not wrapped.
                throw new Exception("Error happend in ACP.Data.AnchorBaseMaterial - AnchorBaseMaterial ID: " + this.ID + "\nError message: " + ex.Message);
            }
            finally
            {
                myconnection.Close();
            }
        }

        #endregion
    }
}
