/*
 * Small extension helpers for the typed dataset rows, DataRows, Word arrays and plain objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataEntityLayer;
using System.Linq.Expressions;
using System.Data;

namespace DataAccessLayer
{
    public static class Extensions
    {

        /// <summary>
        /// Sets each slot to null; the array keeps its length.
        /// </summary>
        public static void Clear(this  DS_Main.RawyRow[] ArrDrRawy)
        {
            for (int i = 0; i < ArrDrRawy.Length; i++)
            {
                ArrDrRawy[i] = null;
            }
        }
        public static void TryParse(this DataRow dr, object readerValue, string ColumnName)
        {
            // Null and DBNull reader values are skipped, so the column keeps whatever value it
            // already had.
            if (readerValue != null && readerValue != DBNull.Value)
            {
                dr[ColumnName] = readerValue;
            }
        }

        /// <summary>
        /// Marks for deletion every row whose BlockID is not in setBlocks, keeping those that are.
        /// </summary>
        public static void DeleteBlocks(this DS_Main.HadithOrPageWordsDataTable tblWords, HashSet<int> setBlocks)
        {
            // Rows are gathered first so the Rows collection is not changed while being
            // enumerated.
            List<DS_Main.HadithOrPageWordsRow> lstRows = new List<DS_Main.HadithOrPageWordsRow>();
            foreach (DS_Main.HadithOrPageWordsRow dr in tblWords.Rows)
            {
                if (!setBlocks.Contains(dr.BlockID)) lstRows.Add(dr);
            }
            foreach (var r in lstRows)
            {
                r.Delete();
            }
        }


        public static bool HasZeroFrequency(this Word[] ArrWord)
        {
            foreach (Word w in ArrWord)
            {
                // Returns on the first zero; an empty array gives false.
                if (w.Frequency == 0) return true;
            }
            return false;
        }

        public static object RemoveUnderScore(this object objStr)
        {
            // Returns a string with every underscore removed, typed as object; a null input
            // throws.
            return objStr.ToString().Replace("_", "");
        }
    }
}
