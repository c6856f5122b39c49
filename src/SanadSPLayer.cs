/*
 * Static data-access helpers that run stored procedures obtained from
 * ConnectionUtility.StoredProcCommand. Each passes its arguments as named parameters and then
 * either copies result rows into typed DS_Main tables or reads a single output parameter. The
 * reader-based methods close the command's connection once reading or execution has finished.
 * DAL_Shyookh and DAL_Talameeez call the same procedure with a different @Mode and share
 * FillRawyTable, which replaces the target table's contents and removes duplicate and excluded
 * ids. DAL_HadithSanad and Mosanef.DAL_MosanefDetails use generated table adapters instead of
 * building commands by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using DataEntityLayer;
using static DataEntityLayer.DS_Main;

namespace DataAccessLayer
{
    public static class Sanad
    {
        /// <summary>
        /// FillRawyTable drops rows whose first column matches any of these ids, whatever the
        /// procedure returns.
        /// </summary>
        private static List<int> ForbiddenrawyID = new List<int> { 999999,1131,30000,30001,30002 };

        public static int DAL_Shyookh(String SubSanad,RawyDataTable dtRawy)
        {
            SqlCommand _SqlCommand = ConnectionUtility.StoredProcCommand("SubsanadShyookhOrTalameez");
            _SqlCommand.Parameters.Add(new SqlParameter("@SubSanad", SubSanad));
            _SqlCommand.Parameters.Add(new SqlParameter("@Mode", 1));
            SqlDataReader reader = _SqlCommand.ExecuteReader();


            int count = FillRawyTable(dtRawy, reader);
            // The connection is closed only after FillRawyTable has finished reading. The reader
            // itself is not closed separately.
            _SqlCommand.Connection.Close();
            return count;
        }

        public static int DAL_Talameeez(String SubSanad, RawyDataTable dtRawy)
        {
            SqlCommand _SqlCommand = ConnectionUtility.StoredProcCommand("SubsanadShyookhOrTalameez");
            _SqlCommand.Parameters.Add(new SqlParameter("@SubSanad", SubSanad));
            _SqlCommand.Parameters.Add(new SqlParameter("@Mode", 2));
            SqlDataReader reader = _SqlCommand.ExecuteReader();


            int count = FillRawyTable(dtRawy, reader);
            _SqlCommand.Connection.Close();
            return count;

        }

        /// <summary>
        /// Appends one HadithRow per SanadAtraf row without clearing HadithTable first, so repeated
        /// calls accumulate rows.
        /// </summary>
        public static void DAL_SanadUniqueClusters(String Subsanad, HadithDataTable HadithTable)
        {
            SqlCommand _SqlCommand = ConnectionUtility.StoredProcCommand("SanadAtraf");
            _SqlCommand.Parameters.Add(new SqlParameter("@SanadPart", Subsanad));

            SqlDataReader reader = _SqlCommand.ExecuteReader();

            HadithRow _SearchRow = null;
            while (reader.Read())
            {
                _SearchRow = HadithTable.NewHadithRow();
                _SearchRow.Taraf = reader["Taraf"].ToString();

                _SearchRow.ClusterID = reader["ClusterID"].ToString();

                // This is a direct unboxing cast, so a NULL or non-Int32 Count throws and the rest
                // of the rows are not read.
                _SearchRow.MokararatCount = (Int32)reader["Count"];

                HadithTable.Rows.Add(_SearchRow);

            }

            _SqlCommand.Connection.Close();
        }

        /// <summary>
        /// Appends one TakhreegRow per SanadMokararat row for the given sanad part and cluster. The
        /// table is not cleared first.
        /// </summary>
        public static void DAL_SanadMokararat(String Subsanad,String ClusterID, TakhreegDataTable HadithTable)
        {
            SqlCommand _SqlCommand = ConnectionUtility.StoredProcCommand("SanadMokararat");
            _SqlCommand.Parameters.Add(new SqlParameter("@SanadPart", Subsanad));
            _SqlCommand.Parameters.Add(new SqlParameter("@ClusterID", ClusterID));

            SqlDataReader reader = _SqlCommand.ExecuteReader();

            TakhreegRow _SearchRow = null;
            while (reader.Read())
            {
                _SearchRow = HadithTable.NewTakhreegRow();


                // Values are copied through TryParse with the target column name. Several reader
                // and target names differ: Ehala goes to E7ala, AuthorName to Author, Sa7abyID to
                // RawyID and HadithID to HID.
                _SearchRow.TryParse(reader["Taraf"], "Taraf");
                _SearchRow.TryParse(reader["ClusterID"], "ClusterID");
                _SearchRow.TryParse(reader["BookID"], "BookID");
                _SearchRow.TryParse(reader["BookName"], "BookName");
                _SearchRow.TryParse(reader["DeathDate"], "DeathDate");
               
                
                // IsPrinted is unboxed as bool, so a NULL value throws. False stores the
                // manuscript label and true stores the printed label.
                if ((bool)reader["IsPrinted"] == false)
                    _SearchRow["IsPrinted"] = "مخطوط";
                else if ((bool)reader["IsPrinted"] == true)
                    _SearchRow["IsPrinted"] = "مطبوع";

                _SearchRow.TryParse(reader["Ehala"], "E7ala");
                _SearchRow.TryParse(reader["AuthorName"], "Author");
                _SearchRow.TryParse(reader["Sa7abyID"], "RawyID");
                _SearchRow.TryParse(reader["HadithID"], "HID");
                HadithTable.Rows.Add(_SearchRow);

            }

            _SqlCommand.Connection.Close();

        }



        /// <summary>
        /// Clears dtRawy and then adds one RawyRow per accepted reader row. It skips ids already
        /// added and ids in ForbiddenrawyID, and returns the final row count.
        /// </summary>
        private static int FillRawyTable(RawyDataTable dtRawy, SqlDataReader reader)
        {
            

            RawyRow _Rawy = null;
            dtRawy.Clear();
            // Holds the ids added so far, so the first occurrence of an id wins and later rows
            // with the same id are skipped.
            List<int> TakrarResult = new List<int>();

            while (reader.Read())
            {



                // This cast sits outside the try block, so a NULL or non-int first column throws
                // out of the method.
                int currentRawyID = (int)reader[0];

                if (TakrarResult.Contains(currentRawyID) || ForbiddenrawyID.Contains(currentRawyID))
                {
                    // Each time through the loop, whether the row is skipped or added, the reader
                    // moves to the next result set. The loop therefore reads the first row of each
                    // result set the procedure returns.
                    reader.NextResult();
                    continue;
                }



                // Any failure while building or adding the row discards that row silently. Its id
                // is not recorded, so a later row with the same id can still be added.
                try
                {


                    _Rawy = dtRawy.NewRawyRow();
                    _Rawy.TryParse(reader[0], "ID");
                    _Rawy.TryParse(reader[1], "Name");
                    _Rawy.TryParse(reader[2], "Shohra");
                    _Rawy.TryParse(reader[3], "RawyKonya");
                    _Rawy.TryParse(reader[4], "RawyLakab");
                    _Rawy.TryParse(reader[5], "IsMale");
                    _Rawy.TryParse(reader[6], "Badeel");
                    _Rawy.TryParse(reader[7], "RawyBaladEkama");
                    _Rawy.TryParse(reader[8], "RawyBaladWafa");
                    _Rawy.TryParse(reader[9], "RawySan3a");
                    _Rawy.TryParse(reader[10], "RawyWasf");
                    _Rawy.TryParse(reader[11], "RawyMazhab");
                    _Rawy.TryParse(reader[12], "RawyNasab");
                    // Only Rotba is read by column name. Every other value depends on the
                    // procedure returning its columns in ordinals 0 to 27.
                    _Rawy.TryParse(reader["Rotba"], "Rotba");
                    _Rawy.TryParse(reader[14], "RawyWasfRotba");
                    _Rawy.TryParse(reader[15], "Tabka");
                    _Rawy.TryParse(reader[16], "Ekhtelat");
                    _Rawy.TryParse(reader[17], "Tadleese");
                    _Rawy.TryParse(reader[18], "DateOfBirth");
                    _Rawy.TryParse(reader[19], "DateOfDeath");
                    _Rawy.TryParse(reader[20], "Age");
                    _Rawy.TryParse(reader[21], "RawyMawaaly");
                    _Rawy.TryParse(reader[22], "RawyKaraba");
                    _Rawy.TryParse(reader[23], "Bokhary");
                    _Rawy.TryParse(reader[24], "Moslem");
                    _Rawy.TryParse(reader[25], "NewID");
                    _Rawy.TryParse(reader[26], "Marweyaat");
                    _Rawy.TryParse(reader[27], "Sohba");
                    // NewID was already set from ordinal 25. This named read runs second, so its
                    // value is the one kept.
                    _Rawy.TryParse(reader["NewID"], "NewID");

                    
                    dtRawy.Rows.Add(_Rawy);
                    // The id is recorded only after the row has been added successfully.
                    TakrarResult.Add((int)reader[0]);


                }
                catch { }
                reader.NextResult();
            }

            
            // Because the table was cleared at the start, this equals the number of rows added by
            // this call.
            return dtRawy.Rows.Count;


        }

        /// <summary>
        /// Builds and returns a new table filled from the HokmInfo fields. Every column is stored
        /// as text through ToString, so a NULL value becomes an empty string.
        /// </summary>
        public static SanadListDataTable DAL_SanadListForStatistics(HokmInfo hokminfo)
        {
            SqlCommand _SqlCommand = ConnectionUtility.StoredProcCommand("SanadListForStatistics");
            _SqlCommand.Parameters.Add(new SqlParameter("@ClusterID", hokminfo.ClusterID));
            _SqlCommand.Parameters.Add(new SqlParameter("@RawyID", hokminfo.Sa7abyId));
            _SqlCommand.Parameters.Add(new SqlParameter("@BookID", hokminfo.BookId));
            _SqlCommand.Parameters.Add(new SqlParameter("@HokmType", hokminfo.HokmMode));
            _SqlCommand.Parameters.Add(new SqlParameter("@AsaneedMode", hokminfo.SanadMode));
            SqlDataReader reader = _SqlCommand.ExecuteReader();

           SanadListDataTable dtSanadList = new SanadListDataTable();



           while (reader.Read())
           {
               SanadListRow row = dtSanadList.NewSanadListRow();
               row.SanadID = reader[0].ToString();
               row.RawyID = reader[1].ToString();
               row.Rank = reader[2].ToString();
               row.Rotba = reader[3].ToString();
               row.Shohra = reader[4].ToString();

               dtSanadList.Rows.Add(row);
           }
            _SqlCommand.Connection.Close();

            return dtSanadList;
        }

        public static string DAL_StatisticsALLDigits(string BookID, string Sa7abyID, string ClusterID)
        {


            SqlCommand _SqlCommand = ConnectionUtility.StoredProcCommand("StatisticsALLDigits");





            _SqlCommand.Parameters.Add(new SqlParameter("@BookID", BookID));
            _SqlCommand.Parameters.Add(new SqlParameter("@Sa7abyID", Sa7abyID));
            _SqlCommand.Parameters.Add(new SqlParameter("@ClusterID", ClusterID));
            SqlParameter returnValue = _SqlCommand.Parameters.Add("@Result", System.Data.SqlDbType.VarChar, 75);
            returnValue.Direction = System.Data.ParameterDirection.Output;

            _SqlCommand.ExecuteNonQuery();
            _SqlCommand.Connection.Close();

            // Output values remain readable after the connection closes. If @Result comes back
            // NULL, the string cast throws.
            return (string)_SqlCommand.Parameters["@Result"].Value;
            
        }


        /// <summary>
        /// Fills SanadTable through the generated adapter's query, using HadithFk as its parameter.
        /// </summary>
        public static void DAL_HadithSanad(Int32 HadithFk,HadithSanadDataTable SanadTable)
        {

            DS_MainTableAdapters.HadithSanadTableAdapter adapter = new DataAccessLayer.DS_MainTableAdapters.HadithSanadTableAdapter();


            adapter.Fill(SanadTable, HadithFk);
        }


        /// <summary>
        /// Returns HokmText from the first row for the sanad. If there is no row, or any step
        /// throws, the catch closes the connection and returns an empty string.
        /// </summary>
        public static string DAL_SanadHokm(Int32 Sanadid)
        {


            SqlCommand _SqlCommand = ConnectionUtility.StoredProcCommand("SanadHokm");
            _SqlCommand.Parameters.Add(new SqlParameter("@SanadID", Sanadid));
            try
            {
                SqlDataReader reader = _SqlCommand.ExecuteReader();

                // The return value of Read is ignored. With no row, the following column access
                // throws and control goes to the catch.
                reader.Read();
                string strHokmText = reader["HokmText"].ToString();
                _SqlCommand.Connection.Close();
                return strHokmText;
            }
            catch
            {
                _SqlCommand.Connection.Close();
                return "";
                
            }

        }

        public static string DAL_GetHadithTextFromBlock(Int32 Sanadid)
        {


            SqlCommand _SqlCommand = ConnectionUtility.StoredProcCommand("Pro_GetHadithTextBySanadID");
            _SqlCommand.Parameters.Add(new SqlParameter("@SanadID", Sanadid));
            SqlParameter returnValue = _SqlCommand.Parameters.Add("@ResultHadithText", System.Data.SqlDbType.NVarChar, 4000);
            returnValue.Direction = System.Data.ParameterDirection.Output;
            _SqlCommand.ExecuteNonQuery();
            _SqlCommand.Connection.Close();
            return (string)_SqlCommand.Parameters["@ResultHadithText"].Value;

        }

        /// <summary>
        /// Appends rows to SanadTable. Parameters bind by name, so their order here need not match
        /// the method signature.
        /// </summary>
        public static void DAL_SanadAtrafForStatistics(int ClusterId,int RawyId,int Bookid,int SanadMode,int HokmType,SanadAtrafForStatisticsDataTable SanadTable)
        {

            SqlCommand _SqlCommand = ConnectionUtility.StoredProcCommand("SanadAtrafForStatistics");
            _SqlCommand.Parameters.Add(new SqlParameter("@BookId", Bookid));
            _SqlCommand.Parameters.Add(new SqlParameter("@RawyId", RawyId));
            _SqlCommand.Parameters.Add(new SqlParameter("@ClusterId", ClusterId));
            _SqlCommand.Parameters.Add(new SqlParameter("@SanadMode", SanadMode));
            _SqlCommand.Parameters.Add(new SqlParameter("@HokmType", HokmType));
            SqlDataReader reader = _SqlCommand.ExecuteReader();

            SanadAtrafForStatisticsRow SanadTableRow = null;
            while (reader.Read())
            {
                SanadTableRow = SanadTable.NewSanadAtrafForStatisticsRow();

                SanadTableRow.Taraf = reader[0].ToString();

                // The casts are exact unboxing: HadithID, ClusterID, SanadCount and Sa7abyID must
                // be Int32 and BookiD must be Int16, or the read throws.
                SanadTableRow.HadithID = (Int32)reader[1];


                SanadTableRow.BookiD = (Int16)reader[2];


                SanadTableRow.BookName = reader[3].ToString();
                


                SanadTableRow.Author = reader[4].ToString();
                
                SanadTableRow.ClusterID = (Int32)reader[5];
                
                SanadTableRow.SanadCount = (Int32)reader[6];
                SanadTableRow.Sa7abyID = (Int32)reader[7];

                SanadTable.Rows.Add(SanadTableRow);

            }

            _SqlCommand.Connection.Close();

        }

    }

    /// <summary>
    /// Holds one method, which fills the whole MosanefDetails table through its generated adapter
    /// without any filter argument.
    /// </summary>
    public static class Mosanef
    {

        public static void DAL_MosanefDetails(MosanefDetailsDataTable Table)
        {
            DS_MainTableAdapters.MosanefDetailsTableAdapter adapter = new DataAccessLayer.DS_MainTableAdapters.MosanefDetailsTableAdapter();

            adapter.Fill(Table);
        }
    }
}
