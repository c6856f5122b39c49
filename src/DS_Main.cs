using System;
using System.Data;

namespace DataEntityLayer
{
    /// <summary>
    /// The typed DataSet of the GK_v1 database: each table creates its own row type. Tables that
    /// only the table adapters fill get the columns of the result when they are filled.
    /// </summary>
    public class DS_Main : DataSet
    {
        /// <summary>A table of TRow rows; Columns is "Name" or "Name:Type" (a System type), space separated.</summary>
        public abstract class Table<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            private readonly Func<DataRowBuilder, TRow> _NewRow;

            protected Table(string Name, string Columns, Func<DataRowBuilder, TRow> NewRow)
            {
                TableName = Name;
                _NewRow = NewRow;
                foreach (string Column in Columns.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] Parts = Column.Split(':');
                    this.Columns.Add(Parts[0], Parts.Length > 1 ? Type.GetType("System." + Parts[1]) : typeof(string));
                }
            }

            protected override Type GetRowType() { return typeof(TRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder Builder) { return _NewRow(Builder); }
        }

        public class RawyDataTable : Table<RawyRow>
        {
            public RawyDataTable() : base("Rawy", "ID:Int32 Name Shohra RawyKonya RawyLakab IsMale Badeel RawyBaladEkama RawyBaladWafa RawySan3a RawyWasf RawyMazhab RawyNasab Rotba RawyWasfRotba Tabka Ekhtelat Tadleese DateOfBirth DateOfDeath Age RawyMawaaly RawyKaraba Bokhary Moslem NewID Marweyaat Sohba", b => new RawyRow(b)) { }
            public RawyRow NewRawyRow() { return (RawyRow)NewRow(); }
        }
        public class RawyRow : DataRow
        {
            internal RawyRow(DataRowBuilder Builder) : base(Builder) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
        }

        public class HadithDataTable : Table<HadithRow>
        {
            public HadithDataTable() : base("Hadith", "ClusterID Taraf MokararatCount:Int32", b => new HadithRow(b)) { }
            public HadithRow NewHadithRow() { return (HadithRow)NewRow(); }
        }
        public class HadithRow : DataRow
        {
            internal HadithRow(DataRowBuilder Builder) : base(Builder) { }
            public string ClusterID { get { return (string)this["ClusterID"]; } set { this["ClusterID"] = value; } }
            public string Taraf { get { return (string)this["Taraf"]; } set { this["Taraf"] = value; } }
            public int MokararatCount { get { return (int)this["MokararatCount"]; } set { this["MokararatCount"] = value; } }
        }

        public class TakhreegDataTable : Table<TakhreegRow>
        {
            public TakhreegDataTable() : base("Takhreeg", "Taraf ClusterID BookID BookName DeathDate IsPrinted E7ala Author RawyID HID", b => new TakhreegRow(b)) { }
            public TakhreegRow NewTakhreegRow() { return (TakhreegRow)NewRow(); }
        }
        public class TakhreegRow : DataRow { internal TakhreegRow(DataRowBuilder Builder) : base(Builder) { } }

        public class SanadListDataTable : Table<SanadListRow>
        {
            public SanadListDataTable() : base("SanadList", "SanadID RawyID Rank Rotba Shohra", b => new SanadListRow(b)) { }
            public SanadListRow NewSanadListRow() { return (SanadListRow)NewRow(); }
        }
        public class SanadListRow : DataRow
        {
            internal SanadListRow(DataRowBuilder Builder) : base(Builder) { }
            public string SanadID { get { return (string)this["SanadID"]; } set { this["SanadID"] = value; } }
            public string RawyID { get { return (string)this["RawyID"]; } set { this["RawyID"] = value; } }
            public string Rank { get { return (string)this["Rank"]; } set { this["Rank"] = value; } }
            public string Rotba { get { return (string)this["Rotba"]; } set { this["Rotba"] = value; } }
            public string Shohra { get { return (string)this["Shohra"]; } set { this["Shohra"] = value; } }
        }

        public class SanadAtrafForStatisticsDataTable : Table<SanadAtrafForStatisticsRow>
        {
            public SanadAtrafForStatisticsDataTable() : base("SanadAtrafForStatistics", "Taraf HadithID:Int32 BookiD:Int16 BookName Author ClusterID:Int32 SanadCount:Int32 Sa7abyID:Int32", b => new SanadAtrafForStatisticsRow(b)) { }
            public SanadAtrafForStatisticsRow NewSanadAtrafForStatisticsRow() { return (SanadAtrafForStatisticsRow)NewRow(); }
        }
        public class SanadAtrafForStatisticsRow : DataRow
        {
            internal SanadAtrafForStatisticsRow(DataRowBuilder Builder) : base(Builder) { }
            public string Taraf { get { return (string)this["Taraf"]; } set { this["Taraf"] = value; } }
            public int HadithID { get { return (int)this["HadithID"]; } set { this["HadithID"] = value; } }
            public short BookiD { get { return (short)this["BookiD"]; } set { this["BookiD"] = value; } }
            public string BookName { get { return (string)this["BookName"]; } set { this["BookName"] = value; } }
            public string Author { get { return (string)this["Author"]; } set { this["Author"] = value; } }
            public int ClusterID { get { return (int)this["ClusterID"]; } set { this["ClusterID"] = value; } }
            public int SanadCount { get { return (int)this["SanadCount"]; } set { this["SanadCount"] = value; } }
            public int Sa7abyID { get { return (int)this["Sa7abyID"]; } set { this["Sa7abyID"] = value; } }
        }

        public class StatisticsAtrafDataTable : Table<StatisticsAtrafRow>
        {
            public StatisticsAtrafDataTable() : base("StatisticsAtraf", "Taraf mok sa7abacount clusterid", b => new StatisticsAtrafRow(b)) { }
            public StatisticsAtrafRow NewStatisticsAtrafRow() { return (StatisticsAtrafRow)NewRow(); }
        }
        public class StatisticsAtrafRow : DataRow { internal StatisticsAtrafRow(DataRowBuilder Builder) : base(Builder) { } }

        public class StatisticsHokmDataTable : Table<StatisticsHokmRow>
        {
            public StatisticsHokmDataTable() : base("StatisticsHokm", "Taraf mok ClusterId", b => new StatisticsHokmRow(b)) { }
            public StatisticsHokmRow NewStatisticsHokmRow() { return (StatisticsHokmRow)NewRow(); }
        }
        public class StatisticsHokmRow : DataRow { internal StatisticsHokmRow(DataRowBuilder Builder) : base(Builder) { } }

        public class HadithOrPageWordsDataTable : Table<HadithOrPageWordsRow>
        {
            public HadithOrPageWordsDataTable() : base("HadithOrPageWords", "BlockID:Int32", b => new HadithOrPageWordsRow(b)) { }
        }
        public class HadithOrPageWordsRow : DataRow
        {
            internal HadithOrPageWordsRow(DataRowBuilder Builder) : base(Builder) { }
            public int BlockID { get { return (int)this["BlockID"]; } set { this["BlockID"] = value; } }
        }

        public class HokmCountsByRawyidDataTable : Table<HokmCountsByRawyidRow>
        {
            public HokmCountsByRawyidDataTable() : base("HokmCountsByRawyid", "", b => new HokmCountsByRawyidRow(b)) { }
        }
        public class HokmCountsByRawyidRow : DataRow { internal HokmCountsByRawyidRow(DataRowBuilder Builder) : base(Builder) { } }

        public class RawyNameQueryTableDataTable : Table<RawyNameQueryTableRow>
        {
            public RawyNameQueryTableDataTable() : base("RawyNameQueryTable", "", b => new RawyNameQueryTableRow(b)) { }
        }
        public class RawyNameQueryTableRow : DataRow { internal RawyNameQueryTableRow(DataRowBuilder Builder) : base(Builder) { } }

        public class CategoryDataTable : DataTable { }
        public class Marage3DetailsDataTable : DataTable { }
        public class Aqwal3olmaaByRawyidDataTable : DataTable { }
        public class RawyTargamaDataTable : DataTable { }
        public class DistinctTabkaDataTable : DataTable { }
        public class HadithSanadDataTable : DataTable { }
        public class MosanefDetailsDataTable : DataTable { }
    }
}
