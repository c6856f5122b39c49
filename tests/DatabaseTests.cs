/*
 * Runs the data-access jobs against the sample database from DatabaseFixture, which xUnit builds
 * once for this class and shares among its tests. Most tests call one job and compare the rows,
 * IDs or strings it returns with the sample data. Some tests swap the static GK_v1 connection
 * setting to reach a copied database or a one-connection pool. They restore the setting in a
 * finally block, because every test in the class reads it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using DataAccessLayer.Properties;
using DataEntityLayer;
using Xunit;

namespace DataAccessLayer.Tests
{
    /// <summary>The database jobs against the stand-in with the sample data (example/sample.sql).</summary>
    public class DatabaseTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _Db;

        public DatabaseTests(DatabaseFixture Db) { _Db = Db; }

        /// <summary>
        /// Takes the ID column of each row in table order, converted with Convert.ToInt32 so it
        /// compares against plain int arrays whatever numeric type the column has.
        /// </summary>
        private static int[] IDs(DataTable Table) { return Table.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["ID"])).ToArray(); }

        /// <summary>Runs a job twice on a pool of one connection: the second run waits in vain if the first keeps it.</summary>
        private void TwiceOnOneConnection(Action Job)
        {
            // The added options make a distinct connection string and so a pool of its own holding
            // one connection; if a job leaves its connection open, the second call waits for the
            // pool and fails after the 2-second timeout.
            Settings.Default["GK_v1ConnectionString"] = _Db.ConnectionGK_v1 + ";Max Pool Size=1;Connect Timeout=2";
            // The finally puts back the plain string even when a run throws, so later tests use
            // the normal pool.
            try { Job(); Job(); }
            finally { Settings.Default["GK_v1ConnectionString"] = _Db.ConnectionGK_v1; }
        }

        [Fact]
        public void DatabaseOps_AttachDetachRestore()
        {
            // A new GUID gives each run its own folder, whose name also holds an apostrophe; the
            // trailing separator is needed because file names are appended to Dir directly.
            string Dir = Path.Combine(Path.GetTempPath(), "gk'" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Dir);
            // The .mdf file holds the schema and sample scripts joined by a GO line, so the
            // attached copy is expected to show the same 2 categories as GK_v1.
            File.WriteAllText(Dir + "GKDB_Final.mdf", File.ReadAllText(Path.Combine(_Db.Here, "GK_v1.sql")) + "\nGO\n" + File.ReadAllText(Path.Combine(_Db.Here, "sample.sql")));
            // A stale log file is written here so the assertion after the attach can check that it
            // was removed.
            File.WriteAllText(Dir + "GKDB_Final_log.LDF", "an old log");
            // Counts categories in GK_v1_Copy by pointing the shared setting at that name; finally
            // restores GK_v1 even when the read throws SqlException.
            Func<int> CategoriesOfCopy = () =>
            {
                Settings.Default["GK_v1ConnectionString"] = _Db.ConnectionGK_v1 + "_Copy";
                try { return BookCategory.DAL_AllCategories().Rows.Count; }
                finally { Settings.Default["GK_v1ConnectionString"] = _Db.ConnectionGK_v1; }
            };

            Assert.True(DatabaseOps.AttachDatabase("GK_v1_Copy", Dir));
            Assert.False(File.Exists(Dir + "GKDB_Final_log.LDF"));
            Assert.Equal(2, CategoriesOfCopy());
            Assert.True(DatabaseOps.DetachDatabase("GK_v1_Copy"));
            // Once detached, the copy can no longer be opened, so the read throws SqlException.
            Assert.Throws<SqlException>(() => CategoriesOfCopy());
            // Restoring from the .mdf path brings the copy back with the same 2 categories.
            Assert.True(DatabaseOps.RestoreDatabase("GK_v1_Copy", Dir + "GKDB_Final.mdf"));
            Assert.Equal(2, CategoriesOfCopy());
            Assert.True(DatabaseOps.DetachDatabase("GK_v1_Copy"));
            Directory.Delete(Dir, true);
        }

        [Fact]
        public void DatabaseOps_MissingFileOrDatabase()
        {
            // A missing file path yields false rather than an exception.
            Assert.False(DatabaseOps.RestoreDatabase("GK_v1_Missing", Path.Combine(_Db.Here, "no such file.bak")));
            // Detaching a database that does not exist still returns true, and GK_v1 stays
            // readable afterwards.
            Assert.True(DatabaseOps.DetachDatabase("GK_v1_Missing"));
            Assert.Equal(2, BookCategory.DAL_AllCategories().Rows.Count);
        }

        [Fact]
        public void BookCategory_AllCategories()
        {
            DS_Main.CategoryDataTable Table = BookCategory.DAL_AllCategories();
            Assert.Equal(new[] { "الصحاح", "الأجزاء" }, Table.Rows.Cast<DataRow>().Select(r => r["Name"]));
        }

        [Fact]
        public void Marge3_Details()
        {
            var Table = new DS_Main.Marage3DetailsDataTable();
            // The job fills the table passed in rather than returning a new one.
            Marge3.DAL_Marge3Details(Table);
            Assert.Equal(new[] { "صحيح البخاري", "جزء ابن وهب" }, Table.Rows.Cast<DataRow>().Select(r => r["BookName"]));
            Assert.Equal("محمد بن إسماعيل البخاري", Table.Rows[0]["AuthorName"]);
        }

        [Fact]
        public void Mosanef_Details()
        {
            var Table = new DS_Main.MosanefDetailsDataTable();
            Mosanef.DAL_MosanefDetails(Table);
            Assert.Equal(new[] { "صحيح البخاري", "جزء ابن وهب" }, Table.Rows.Cast<DataRow>().Select(r => r["BookName"]));
            // Compared with a boxed int, so DeathDate must come back as int; a long or string of
            // the same value would not be equal.
            Assert.Equal(197, Table.Rows[1]["DeathDate"]);
        }

        [Fact]
        public void Rawy_Details()
        {
            DS_Main.RawyRow Zuhri = Rawy.DAL_RawyDetails(20);
            // ID is read through the typed property and the rest through the indexer; all are
            // compared as objects, so Age must be the string "74".
            Assert.Equal(new object[] { 20, "الزهري", "أبو بكر", "القرشي", "الرابعة", "74" },
                new[] { Zuhri.ID, Zuhri["Shohra"], Zuhri["RawyKonya"], Zuhri["RawyNasab"], Zuhri["Tabka"], Zuhri["Age"] });
            // DAL_RawyDetailsByNewID takes a separate key; in the sample 5030 resolves to this
            // Shohra.
            Assert.Equal("مالك بن أنس", Rawy.DAL_RawyDetailsByNewID(5030)["Shohra"]);
            // An unknown ID gives null rather than throwing.
            Assert.Null(Rawy.DAL_RawyDetails(999));
            // Both lookups run twice on a one-connection pool, so each must give its connection
            // back.
            TwiceOnOneConnection(() => Rawy.DAL_RawyDetails(20));
            TwiceOnOneConnection(() => Rawy.DAL_RawyDetailsByNewID(5030));
        }

        [Fact]
        public void Rawy_Search()
        {
            var Table = new DS_Main.RawyDataTable();
            // The argument is a LIKE pattern with % wildcards; here six narrators match, added in
            // ID order.
            Assert.Equal(6, Rawy.DAL_RawysByCommonName("%بن %", Table));
            Assert.Equal(new[] { 1, 10, 11, 20, 30, 31 }, IDs(Table));
            Assert.Equal("الأصبحي", Table.Rows[4]["RawyNasab"]);

            Table = new DS_Main.RawyDataTable();
            // Only the fields set on the entity filter the search; these two together match IDs
            // 10, 11 and 20.
            Assert.Equal(3, Rawy.DAL_RawysByCommonDetails(new DataEntityLayer.Rawy { BaladEkama = "المدينة", Nasab = "القرشي" }, Table));
            Assert.Equal(new[] { 10, 11, 20 }, IDs(Table));
            // The table keeps its 3 earlier rows, so the first narrator this search adds lands at
            // index 3, which is ID 30.
            Assert.Equal(4, Rawy.DAL_SearchRawy(new DataEntityLayer.Rawy { Name = "مالك" }, Table));
            Assert.Equal(30, Table.Rows[3]["ID"]);
        }

        [Fact]
        public void Rawy_SearchAddsNoNarratorTwice()
        {
            var Table = new DS_Main.RawyDataTable();
            Assert.Equal(1, Rawy.DAL_RawysByCommonName("%الزهري%", Table));
            // The narrator found again is already in the table, so no second row for 20 is added.
            Assert.Equal(1, Rawy.DAL_SearchRawy(new DataEntityLayer.Rawy { Lakab = "الزهري" }, Table));
            Assert.Equal(new[] { 20 }, IDs(Table));
        }

        [Fact]
        public void Rawy_ShyookhAndTalameez()
        {
            var Table = new DS_Main.RawyDataTable();
            // In the sample, narrator 20 has teachers 10, 11 and 1131 and students 30 and 31, each
            // listed once.
            Assert.Equal(3, Rawy.DAL_Shyookh(20, Table));
            Assert.Equal(new[] { 10, 11, 1131 }, IDs(Table));
            Assert.Equal("أبو محمد", Table.Rows[0]["RawyKonya"]);
            Table = new DS_Main.RawyDataTable();
            Assert.Equal(2, Rawy.DAL_Talameez(20, Table));
            Assert.Equal(new[] { 30, 31 }, IDs(Table));
        }

        [Fact]
        public void Rawy_TargamaAndAqwal()
        {
            var Targama = new DS_Main.RawyTargamaDataTable();
            Rawy.DAL_RawyTargama(20, Targama);
            Assert.Equal(new[] { "صحيح البخاري", "جزء ابن وهب" }, Targama.Rows.Cast<DataRow>().Select(r => r["BookName"]));
            var Aqwal = new DS_Main.Aqwal3olmaaByRawyidDataTable();
            Rawy.DAL_Aqwal3olmaaByRawyid(20, Aqwal);
            Assert.Equal(new[] { "الليث بن سعد", "عمر بن عبد العزيز" }, Aqwal.Rows.Cast<DataRow>().Select(r => r["AlimName"]));
        }

        [Fact]
        public void Rawy_RowahNames()
        {
            var Expected = new Dictionary<string, string> { { "1", "عبد الرحمن بن صخر" }, { "20", "محمد بن مسلم بن عبيد الله بن شهاب" } };
            var Names = new Dictionary<string, string>();
            // The comma list, the List overload and the _OLD variant must all fill the dictionary
            // alike: keys stay strings and the unknown 999 is left out.
            Rawy.DAL_RowahNames("1,999,20", ref Names);
            Assert.Equal(Expected, Names);
            Names = new Dictionary<string, string>();
            Rawy.DAL_RowahNames(new List<string> { "1", "999", "20" }, ref Names);
            Assert.Equal(Expected, Names);
            Names = new Dictionary<string, string>();
            Rawy.DAL_RowahNames_OLD("1,999,20", ref Names);
            Assert.Equal(Expected, Names);
        }

        [Fact]
        public void Rawy_Statistics()
        {
            Assert.Equal(new[] { 5, 3 }, Rawy.DAL_AhadithSa7abaCountByRawyID(20));
            Assert.Equal(new[] { 4, 1, 1 }, Rawy.DAL_HokmCount(20));
            var Clusters = new DS_Main.HadithDataTable();
            Rawy.DAL_RawyUniqueClusters(20, Clusters);
            // Each cluster row gives ClusterID:MokararatCount, so cluster 1 has 3 and cluster 2
            // has 2.
            Assert.Equal(new[] { "1:3", "2:2" }, Clusters.Cast<DS_Main.HadithRow>().Select(r => r.ClusterID + ":" + r.MokararatCount));
            var Atraf = new DS_Main.StatisticsAtrafDataTable();
            // With argument 2 one row comes back, for cluster 2, while the ruling statistics below
            // with argument 1 return clusters 1 and 2.
            Rawy.DAL_StatisticsAtraf(20, 2, Atraf);
            Assert.Equal(new[] { "2:2:3" }, Atraf.Rows.Cast<DataRow>().Select(r => r["clusterid"] + ":" + r["mok"] + ":" + r["sa7abacount"]));
            var Hokm = new DS_Main.StatisticsHokmDataTable();
            Rawy.DAL_StatisticsHokm(20, 1, Hokm);
            Assert.Equal(new[] { "1:3", "2:1" }, Hokm.Rows.Cast<DataRow>().Select(r => r["ClusterId"] + ":" + r["mok"]));
        }

        [Fact]
        public void Rawy_SearchFormLists()
        {
            var Tabka = new DS_Main.DistinctTabkaDataTable();
            Rawy.DAL_DistinctTabka(Tabka);
            Assert.Equal(new[] { "الأولى", "الثانية", "الرابعة", "السابعة" }, Tabka.Rows.Cast<DataRow>().Select(r => r["Name"]));
            // Dictionary equality compares keys and values, and the keys are the stored numbers
            // rather than positions, so gaps such as the missing 2 here are expected.
            Assert.Equal(new Dictionary<int, string> { { 1, "المدينة" }, { 3, "البصرة" } }, Rawy.DAL_DistinctBaladEkama());
            Assert.Equal(new Dictionary<int, string> { { 1, "المدينة" }, { 2, "مكة" }, { 4, "الشام" } }, Rawy.DAL_DistinctBaladWafaa());
            Assert.Equal(new Dictionary<int, string> { { 1, "صحابي" }, { 2, "ثقة ثبت" }, { 3, "ثقة" }, { 9, "مبهم" } }, Rawy.DAL_DistinctWasfRotba());
        }

        [Fact]
        public void Rawy_WordKinds()
        {
            // Each DAL_Get_ check reports whether the word is stored under that kind; an unknown
            // word gives false.
            Assert.True(Rawy.DAL_Get_Nasab("القرشي"));
            Assert.False(Rawy.DAL_Get_Nasab("الحنفي"));
            Assert.True(Rawy.DAL_Get_San3a("البزاز"));
            Assert.True(Rawy.DAL_Get_Lakab("الزهري"));
            Assert.True(Rawy.DAL_Get_Konya("أبو بكر"));
            Assert.Equal("مالك بن أنس بن مالك", Rawy.DAL_Get_RawyName("مالك"));
            // No match gives an empty string, not null.
            Assert.Equal("", Rawy.DAL_Get_RawyName("أحمد"));
        }

        [Fact]
        public void Sanad_ShyookhAndTalameez()
        {
            // The chains holding 20,30 give the teachers 10, 1131 (left out), 11 and 10 again (left out).
            var Table = new DS_Main.RawyDataTable();
            Assert.Equal(2, Sanad.DAL_Shyookh("20,30", Table));
            Assert.Equal(new[] { 10, 11 }, IDs(Table));
            Assert.Equal("أبو محمد", Table.Rows[0]["RawyKonya"]);
            // The table still holds 10 and 11 from above, yet only 30 and 31 remain afterwards, so
            // this job replaces the table's rows instead of adding to them.
            Assert.Equal(2, Sanad.DAL_Talameeez("10,20", Table));
            Assert.Equal(new[] { 30, 31 }, IDs(Table));
        }

        [Fact]
        public void Sanad_ClustersAndMokararat()
        {
            var Clusters = new DS_Main.HadithDataTable();
            // Narrators are passed as a comma list; each row gives ClusterID, MokararatCount and
            // Taraf.
            Sanad.DAL_SanadUniqueClusters("20,30", Clusters);
            Assert.Equal(new[] { "1:2:إنما الأعمال بالنيات", "2:2:من حسن إسلام المرء" }, Clusters.Cast<DS_Main.HadithRow>().Select(r => r.ClusterID + ":" + r.MokararatCount + ":" + r.Taraf));
            var Takhreeg = new DS_Main.TakhreegDataTable();
            // The cluster is passed as the string "2"; two rows come back, with hadith ID, book,
            // print status and narrator.
            Sanad.DAL_SanadMokararat("20,30", "2", Takhreeg);
            Assert.Equal(new[] { "2:جزء ابن وهب:مخطوط:1", "4:صحيح البخاري:مطبوع:1131" },
                Takhreeg.Rows.Cast<DataRow>().Select(r => r["HID"] + ":" + r["BookName"] + ":" + r["IsPrinted"] + ":" + r["RawyID"]));
        }

        [Fact]
        public void Sanad_Statistics()
        {
            DS_Main.SanadListDataTable List = Sanad.DAL_SanadListForStatistics(new HokmInfo { ClusterID = 1 });
            // ClusterID 1 gives 12 rows; the third row is chain 1 with narrator 20 at rank 3, all
            // read as strings.
            Assert.Equal(12, List.Rows.Count);
            DS_Main.SanadListRow Row = List.ElementAt(2);
            Assert.Equal(new[] { "1", "20", "3", "2", "الزهري" }, new[] { Row.SanadID, Row.RawyID, Row.Rank, Row.Rotba, Row.Shohra });
            // Sa7abyId 2 with SanadMode 1 leaves rows from chain 2 only.
            Assert.Equal(new[] { "2" }, Sanad.DAL_SanadListForStatistics(new HokmInfo { Sa7abyId = 2, SanadMode = 1 }).Select(r => r.SanadID).Distinct());
            // Four counts come back joined by commas: all-"0" arguments give 5,6,2,8 and
            // "1","1","0" give 2,2,1,4.
            Assert.Equal("5,6,2,8", Sanad.DAL_StatisticsALLDigits("0", "0", "0"));
            Assert.Equal("2,2,1,4", Sanad.DAL_StatisticsALLDigits("1", "1", "0"));
            var Atraf = new DS_Main.SanadAtrafForStatisticsDataTable();
            Sanad.DAL_SanadAtrafForStatistics(0, 0, 1, 0, 0, Atraf);
            Assert.Equal(new[] { "1:1:1:1", "4:1:2:1131", "5:1:1:1" }, Atraf.Select(r => r.HadithID + ":" + r.BookiD + ":" + r.ClusterID + ":" + r.Sa7abyID));
        }

        [Fact]
        public void Sanad_HadithChainsRulingAndText()
        {
            var Chains = new DS_Main.HadithSanadDataTable();
            Sanad.DAL_HadithSanad(2, Chains);
            // Path holds each chain's narrator IDs as a comma list, and the two chains for hadith
            // 2 come back in this order.
            Assert.Equal(new[] { "2,11,20,31", "1,11,20,30" }, Chains.Rows.Cast<DataRow>().Select(r => r["Path"]));
            Assert.Equal("ضعيف", Sanad.DAL_SanadHokm(4));
            // An unknown chain 99 gives an empty string rather than null.
            Assert.Equal("", Sanad.DAL_SanadHokm(99));
            Assert.Equal("إنما الأعمال بالنيات", Sanad.DAL_GetHadithTextFromBlock(1).GetTaraf());
            // The not-found ruling and the text lookup also run twice on one pooled connection, so
            // these paths must release their connection too.
            TwiceOnOneConnection(() => Sanad.DAL_SanadHokm(99));
            TwiceOnOneConnection(() => Sanad.DAL_GetHadithTextFromBlock(1));
        }
    }
}
