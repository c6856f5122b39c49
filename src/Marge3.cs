/*
 * Loads the Marage3Details table through its typed table adapter.
 */
using DataEntityLayer;
using DataAccessLayer;


namespace DataAccessLayer
{
    public static  class Marge3
    {
        public static void DAL_Marge3Details(DS_Main.Marage3DetailsDataTable Table)
        {
            DS_MainTableAdapters.Marage3DetailsTableAdapter tadapter = new DS_MainTableAdapters.Marage3DetailsTableAdapter();

            // Fills the caller's table in place; nothing is returned.
            tadapter.Fill(Table);
        }

    }
}
