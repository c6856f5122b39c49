namespace DataEntityLayer
{
    /// <summary>
    /// The criteria of a narrator search; a criterion left null is not given.
    /// </summary>
    public class Rawy
    {
        public string Age { get; set; }
        public string BaladEkama { get; set; }
        public string BaladWafa { get; set; }
        public string DeathYear { get; set; }
        public string Karaba { get; set; }
        public string Konya { get; set; }
        public string Lakab { get; set; }
        public string Mawaaly { get; set; }
        public string Mazhab { get; set; }
        public string Name { get; set; }
        public string Nasab { get; set; }
        public string San3a { get; set; }
        public string Shohra { get; set; }
        public string Tabaka { get; set; }
        public string Wasf { get; set; }
        public string WasfRotba { get; set; }
    }

    /// <summary>
    /// What a chain statistic is taken over: a cluster, a companion, a book, a ruling type and a
    /// chain mode (see SanadListForStatistics in Database/GK_v1.sql).
    /// </summary>
    public class HokmInfo
    {
        public int ClusterID { get; set; }
        public int Sa7abyId { get; set; }
        public int BookId { get; set; }
        public int HokmMode { get; set; }
        public int SanadMode { get; set; }
    }

    public class Word
    {
        public int Frequency { get; set; }
    }
}
