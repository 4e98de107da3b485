/*
 * Reads launcher settings from an SQLite database at the unpack directory plus dbName, and each
 * method opens its own SQLiteManager for that path. getProgramName and getProgramIcon each fetch
 * one field of the Program_Settings row for a program id. GetModNumber counts how many of five
 * abilitation flags are set. LoadData fills this object with the print logo, the same count, and
 * the program's name and image blobs.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Drawing;
using SQLiteManager;

namespace CommonData
{
    public class SQLiteData
    { 
        public string dbName = @"\launcherdb.sqlite";
        public string sqliteVersion = "3";

        public string Filepath { get; set; }
        public byte[] printLogo { get; set; }
        private int modNumber { get; set; }
        public string programName { get; set; }
        public byte[] logo { get; set; }
        public byte[] splash { get; set; }
        public byte[] intro { get; set; }
        public byte[] icon { get; set; }

        /// <summary>
        /// Returns an empty string when no row has the id; with several rows the last name read
        /// wins.
        /// </summary>
        public string getProgramName(string unpackDirectory, int program_ID)
        {
            string path = unpackDirectory + dbName;
            string programName = "";
            string query = "SELECT programName FROM Program_Settings WHERE program_ID = " + program_ID;
            SQLiteManager.SQLiteManager sqm = new SQLiteManager.SQLiteManager(path, sqliteVersion);
            sqm.SqReaderInit(query);
            while (sqm.ReadNextLine())
            {
                programName = sqm.ReadString("programName");
            }
            sqm.Close();

            return programName;
        }

        /// <summary>
        /// The stream is replaced by each matching row's icon bytes, so the last row wins; with no
        /// match, the Icon is built from an empty stream.
        /// </summary>
        public Icon getProgramIcon(string unpackDirectory, int program_ID)
        {
            string path = unpackDirectory + dbName;
            MemoryStream memStream = new MemoryStream();

            string query = "SELECT icon FROM Program_Settings WHERE program_ID = " + program_ID;
            SQLiteManager.SQLiteManager sqm = new SQLiteManager.SQLiteManager(path, sqliteVersion);
            sqm.SqReaderInit(query);
            while (sqm.ReadNextLine())
            {
                memStream = new MemoryStream(sqm.ReadByte("icon"));
            }
            sqm.Close();
            return new Icon(memStream);    
        }

        /// <summary>
        /// Reads only the first row and adds 1 for each true flag, so the result ranges from 0 to
        /// 5; with ACP and MUC set and the rest clear, it is 2. The first read that throws ends the
        /// counting, and the count reached so far is returned.
        /// </summary>
        public int GetModNumber(string unpackDirectory)
        {
            string path = unpackDirectory + dbName;
            SQLiteManager.SQLiteManager sqm = new SQLiteManager.SQLiteManager(path, sqliteVersion);
            modNumber = 0;
            sqm.SqReaderInit("SELECT * FROM Abilitation");
            sqm.ReadNextLine(); //Abilitation csak 1 sor lesz mindig!!!
            try
            {
                if (sqm.ReadBoolean("ACPabilitation"))
                {
                    modNumber += 1;
                }
                if (sqm.ReadBoolean("MUFabilitation"))
                {
                    modNumber += 1;
                }
                if (sqm.ReadBoolean("MUCabilitation"))
                {
                    modNumber += 1;
                }
                if (sqm.ReadBoolean("REBabilitation"))
                {
                    modNumber += 1;
                }
                if (sqm.ReadBoolean("ETICSabilitation"))
                {
                    modNumber += 1;
                }
            }
            catch (Exception)
            {

            }
            sqm.Close();
            return modNumber;
        }

        /// <summary>
        /// Takes printLogo from the last Company row and recomputes modNumber the same way
        /// GetModNumber does. It then copies the name and the logo, splash, intro and icon blobs
        /// from the Program_Settings row for program_ID. Properties with no matching row keep their
        /// previous values.
        /// </summary>
        public void LoadData(string unpackDirectory, int program_ID)
        {
            string path = unpackDirectory + dbName;
            SQLiteManager.SQLiteManager sqm = new SQLiteManager.SQLiteManager(path, sqliteVersion);

            sqm.SqReaderInit("SELECT * FROM Company");
            while (sqm.ReadNextLine())
            {
                this.printLogo = sqm.ReadByte("printLogo");
            }

            modNumber = 0;
            sqm.SqReaderInit("SELECT * FROM Abilitation");
            sqm.ReadNextLine(); //Abilitation csak 1 sor lesz mindig!!!
            try
            {
                if (sqm.ReadBoolean("ACPabilitation"))
                {
                    modNumber += 1;
                }
                if (sqm.ReadBoolean("MUFabilitation"))
                {
                    modNumber += 1;
                }
                if (sqm.ReadBoolean("MUCabilitation"))
                {
                    modNumber += 1;
                }
                if (sqm.ReadBoolean("REBabilitation"))
                {
                    modNumber += 1;
                }
                if (sqm.ReadBoolean("ETICSabilitation"))
                {
                    modNumber += 1;
                }
            }
            catch (Exception)
            {

            }

            sqm.Close();
            sqm.SqReaderInit("SELECT * FROM Program_Settings WHERE program_ID = " + program_ID);
            while (sqm.ReadNextLine())
            {
                this.programName = sqm.ReadString("programName");
                this.logo = sqm.ReadByte("logo");
                this.splash = sqm.ReadByte("splash");
                this.intro = sqm.ReadByte("intro");
                this.icon = sqm.ReadByte("icon");
            }
            sqm.Close();

        }
    }
}
