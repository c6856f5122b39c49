/*
 * Reads every book category through the typed dataset's Category table adapter.
 */
using DataAccessLayer;
using DataEntityLayer;

namespace DataAccessLayer
{
    public class  BookCategory
    {
        
        /// <summary>
        /// get all book categories
        /// </summary>
        /// <returns> a CategoryTable</returns>
        public static DS_Main.CategoryDataTable DAL_AllCategories()
        {
            // A new adapter is created on each call, and the query result comes back as a new
            // table.
            DS_MainTableAdapters.CategoryTableAdapter Tableadapter = new DS_MainTableAdapters.CategoryTableAdapter();
            return Tableadapter.GetAllCategories();
        }




      
    }
}
