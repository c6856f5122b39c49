/*
 * Holds one rawy entry of a sanad before grouping: the sanad and rawy ids, a rank, a rotba and a
 * shohra string. Every property is a plain get/set over its backing field, with no validation or
 * defaults beyond the type defaults.
 */
namespace DataAccessLayer
{
    public class UngroupedSanad
    {
        public UngroupedSanad() { }

        private int _SanadID;
        private int _RawyID;
        /// <summary>
        /// Rank and Rotba are 16-bit shorts, unlike the int ids.
        /// </summary>
        private short _Rank;
        private short _Rotba;
        private string _Shohra;

        public int SanadID
        {
            get { return _SanadID; }
            set { _SanadID = value; }
        }
        public int RawyID
        {
            get { return _RawyID; }
            set { _RawyID = value; }
        }
        public short Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }
        public short Rotba
        {
            get { return _Rotba; }
            set { _Rotba = value; }
        }
        public string Shohra
        {
            get { return _Shohra; }
            set { _Shohra = value; }
        }
    }
}
