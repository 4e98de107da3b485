/*
 * Builds a fresh catalogue database for each test, runs any SQL changes on it with
 * Microsoft.Data.Sqlite, then loads it through Datafile and checks what Load reads. The tests
 * cover the family with its drilling methods and their per-diameter tables, the rebar types, the
 * help items, the language-dependent texts, and how Load treats a missing or null column or a
 * missing file. Each test works in its own new folder, so one test's schema changes never reach
 * another.
 */
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using PELMEREX.Data;
using Xunit;

namespace PELMEREX.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// Changes run in the order given, each as a non-query. The using block closes the
        /// connection before Datafile opens the same file, so every change is written first. With
        /// no changes, the database loads as the script built it.
        /// </summary>
        static Datafile Load(params string[] changes)
        {
            string folder = TestData.NewFolder();
            TestData.Build(folder, "rebdatafile.sql", "rebdatafile.mdb");
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(folder, "rebdatafile.mdb")))
            {
                connection.Open();
                foreach (string sql in changes)
                    using (SqliteCommand command = new SqliteCommand(sql, connection))
                        command.ExecuteNonQuery();
            }
            Datafile data = new Datafile(folder + "\\rebdatafile.mdb");
            data.Load();
            return data;
        }

        [Fact]
        public void LoadReadsTheFamilyWithItsDrillingMethodsRebarTypesAndHelpItems()
        {
            Datafile data = Load();

            // Assert.Single returns the only family and fails on none or on more than one.
            Family family = Assert.Single(data.families);
            Assert.Equal("PELMEREX EP 500", family.Name);
            Assert.Equal(new[] { 1, 2 }, family.drilling_methods.Select(m => m.ID));
            Assert.Equal(25, family.drilling_methods[0].diam_with);
            Assert.Equal(0.02m, family.drilling_methods[0].cmin_b_with_dmin);
            Assert.Equal(0m, family.drilling_methods[1].cmin_a_with_dmin);
            // Every drilling method link must list the same nine diameters, and each of its three
            // tables must have exactly nine rows.
            foreach (Family_drilling_method link in family.family_drilling_methods)
            {
                Assert.Equal(new[] { 8, 10, 12, 14, 16, 20, 25, 28, 32 }, link.drilling_method_diam.Select(d => d.diameter));
                Assert.Equal(9, link.ult_bond_resistances.Count);
                Assert.Equal(9, link.amplification_factors.Count);
                Assert.Equal(9, link.installation_data.Count);
            }
            // The first link is taken as hammer drilling. The rows below are picked by rebar
            // diameter, not by position.
            Family_drilling_method hammer = family.family_drilling_methods[0];
            Assert.Equal(4.3m, hammer.ult_bond_resistances.Find(u => u.Rebar_diam == 32).C50_60);
            Assert.Equal(1.4m, hammer.amplification_factors.Find(a => a.Rebar_diam == 32).C50_60);
            Assert.Equal(20, hammer.installation_data.Find(i => i.Rebar_diam == 16).Drill_bit_diam);
            Assert.Equal(new[] { "B500B", "B450C" }, data.rebarTypes.Select(r => r.Name));
            Assert.Equal(500m, data.rebarTypes[0].Fyk);
            Assert.Equal(1200, Assert.Single(data.helpItems).WordID);
        }

        [Fact]
        public void TextsFollowTheSelectedLanguageAndFallBackToEnglish()
        {
            // Name and PdfID equal their values in the other tests, so they are not texts that
            // change with the language.
            Family family = Load().families[0];

            // Language 2 only: other tests select it too, and they run alongside.
            Helper.Helper.selectedLanguage = new CommonData.Language { ID = 2 };

            Assert.Equal("Malta epossidica da iniezione", family.Type);
            Assert.Equal("Foratura a percussione", family.drilling_methods[0].Method);
            Assert.Equal("PELMEREX EP 500", family.Name);
            Assert.Equal(12, family.PdfID);
        }

        /// <summary>
        /// Dropping the optional euk column leaves Euk at the decimal default 0. A null PdfID or a
        /// dropped wordID column makes Load throw with the column named in the message. The last
        /// lambda covers both the constructor and Load, so either may raise FileNotFoundException
        /// on an empty folder.
        /// </summary>
        [Fact]
        public void MissingOptionalColumnReadsAsDefaultAndMissingRequiredOneFailsTheLoad()
        {
            Assert.Equal(0m, Load("ALTER TABLE rebartype DROP COLUMN euk").rebarTypes[0].Euk);

            Assert.Contains("PdfID", Record.Exception(() => Load("UPDATE family_information SET PdfID = NULL WHERE ID = 2")).Message);
            Assert.Contains("wordID", Record.Exception(() => Load("ALTER TABLE helpfiles DROP COLUMN wordID")).Message);
            Assert.Throws<FileNotFoundException>(() => new Datafile(TestData.NewFolder() + "\\rebdatafile.mdb").Load());
        }
    }
}
