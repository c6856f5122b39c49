/*
 * Reads narrator records and related statistics from SQL Server, mostly by running stored
 * procedures with SqlCommand and SqlDataReader and partly through typed DS_Main table adapters.
 * The common-details and common-name searches map reader columns into RawyRow objects with
 * TryParse and append them to a caller-supplied RawyDataTable. They first collect the IDs the
 * table already holds through RawyIDsFromTable, so repeated searches can build up in one table
 * without repeats. Both detail lookups share FillRawyDetails, which returns a single row or null.
 * Name lookups fill a caller's dictionary from an output parameter, while the DAL_Get_* checks
 * open their own connection from the settings and turn a procedure's return value or output into a
 * bool or a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using DataAccessLayer.DS_MainTableAdapters;
using DataEntityLayer;
using System.Data;

namespace DataAccessLayer
{
    /// <summary>
    /// Holds no fields, so no state carries over between calls; every method builds its own adapter
    /// or command and works only on what it is given.
    /// </summary>
    public static class Rawy
    {
        /// <summary>
        /// Runs the AhadithSa7abaCountByRawyID query, which writes its answer into a string through
        /// a ref argument, then splits that string on commas and parses each piece in order. For an
        /// output of "3,7" the result is [3, 7]. An empty output splits into one empty piece, and
        /// int.Parse throws FormatException on it, as it does on any non-numeric piece.
        /// </summary>
        public static List<int> DAL_AhadithSa7abaCountByRawyID(int Rawyid)
        {
            DS_MainTableAdapters.QueriesTableAdapter da = new QueriesTableAdapter();
            // Starts as an empty string so the ref argument is assigned before the query call.
            string Output = "";
            da.AhadithSa7abaCountByRawyID(Rawyid, ref Output);
            List<int> result = new List<int>();
            foreach (var item in Output.Split(','))
            {
                result.Add(int.Parse(item));
            }

            return result;
        }
        /// <summary>
        /// Fills the caller's typed table in place for the given ID and returns nothing, so the
        /// caller reads the results from the table it passed in.
        /// </summary>
        public static void DAL_Aqwal3olmaaByRawyid(int Rawyid, DS_Main.Aqwal3olmaaByRawyidDataTable Aqwaltable)
        {
            DS_MainTableAdapters.Aqwal3olmaaByRawyidTableAdapter da = new Aqwal3olmaaByRawyidTableAdapter();
            da.Fill(Aqwaltable, Rawyid);
        }
        /// <summary>
        /// Fills a fresh HokmCountsByRawyid table and keeps only the first column of each row,
        /// converted through its string form, so the list order follows the row order returned. A
        /// DBNull in that column becomes an empty string, and int.Parse then throws
        /// FormatException.
        /// </summary>
        public static List<int> DAL_HokmCount(int RawyID)
        {
            HokmCountsByRawyidTableAdapter da = new HokmCountsByRawyidTableAdapter();
            DS_Main.HokmCountsByRawyidDataTable Table = new DS_Main.HokmCountsByRawyidDataTable();
            da.Fill(Table, RawyID);
            List<int> result = new List<int>();
            foreach (DS_Main.HokmCountsByRawyidRow row in Table.Rows)
            {
                result.Add(int.Parse(row[0].ToString()));
            }

            return result;
        }
        /// <summary>
        /// Looks up one narrator by ID through the RawyDetailsByID procedure. FillRawyDetails
        /// executes the command, maps at most the first row and yields null when nothing matches.
        /// </summary>
        public static DataEntityLayer.DS_Main.RawyRow DAL_RawyDetails(int RawyID)
        {
            var sqlCommand = ConnectionUtility.StoredProcCommand("RawyDetailsByID");
            sqlCommand.Parameters.Add(new SqlParameter("@RawyID", RawyID));
            return FillRawyDetails(sqlCommand);
        }
        /// <summary>
        /// Does the same lookup keyed by NewID through a different procedure and shares
        /// FillRawyDetails, so both lookups return rows mapped the same way.
        /// </summary>
        public static DataEntityLayer.DS_Main.RawyRow DAL_RawyDetailsByNewID(int RawyNewID)
        {
            var sqlCommand = ConnectionUtility.StoredProcCommand("RawyDetailsByNewID");
            sqlCommand.Parameters.Add(new SqlParameter("@RawyNewID", RawyNewID));
            return FillRawyDetails(sqlCommand);
        }
        /// <summary>
        /// Passes sixteen fields of the search entity as procedure parameters, then maps each
        /// returned row into dtRawy. Rows whose ID the table already holds are dropped. The return
        /// value is the table's total row count, which includes rows that were there before the
        /// call. For example, if dtRawy already holds IDs 5 and 9 and the procedure returns ID 9,
        /// that row is skipped and the count stays 2.
        /// </summary>
        public static int DAL_RawysByCommonDetails(DataEntityLayer.Rawy rawyObj, DataEntityLayer.DS_Main.RawyDataTable dtRawy)
        {
            var sqlCommand = ConnectionUtility.StoredProcCommand("RawysByCommonDetails");
            sqlCommand.Parameters.Add(new SqlParameter("@RawyAge", rawyObj.Age));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyBaladEkama", rawyObj.BaladEkama));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyBaladWafa", rawyObj.BaladWafa));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyDeathYear", rawyObj.DeathYear));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyKaraba", rawyObj.Karaba));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyKonya", rawyObj.Konya));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyLakab", rawyObj.Lakab));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyMawaaly", rawyObj.Mawaaly));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyMazhab", rawyObj.Mazhab));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyName", rawyObj.Name));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyNasab", rawyObj.Nasab));
            sqlCommand.Parameters.Add(new SqlParameter("@RawySan3a", rawyObj.San3a));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyShohra", rawyObj.Shohra));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyTabaka", rawyObj.Tabaka));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyWasf", rawyObj.Wasf));
            sqlCommand.Parameters.Add(new SqlParameter("@RawyWasfRotba", rawyObj.WasfRotba));
            // Executes the command as StoredProcCommand returned it; this method closes the
            // command's connection after the loop.
            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            DataEntityLayer.DS_Main.RawyRow record = null;
            // Seeding the duplicate list from the existing table lets several searches build up in
            // one table without listing a narrator twice.
            List<int> RawyIds = RawyIDsFromTable(dtRawy);
            while (_DataReader.Read())
            {
                record = dtRawy.NewRawyRow();
                #region Field Additions
                // Only ID and Age are read by name and the rest by position, so the procedure must
                // keep this column order; a reordered column would land in the wrong row field.
                record.TryParse(_DataReader["ID"], "ID");
                record.TryParse(_DataReader[1], "Name");
                record.TryParse(_DataReader[2], "Shohra");
                record.TryParse(_DataReader[3], "RawyKonya");
                record.TryParse(_DataReader[4], "RawyLakab");
                record.TryParse(_DataReader[5], "IsMale");
                record.TryParse(_DataReader[6], "Badeel");
                record.TryParse(_DataReader[7], "RawyBaladEkama");
                record.TryParse(_DataReader[8], "RawyBaladWafa");
                record.TryParse(_DataReader[9], "RawySan3a");
                record.TryParse(_DataReader[10], "RawyWasf");
                record.TryParse(_DataReader[11], "RawyMazhab");
                record.TryParse(_DataReader[12], "RawyNasab");
                record.TryParse(_DataReader[13], "Rotba");
                record.TryParse(_DataReader[14], "RawyWasfRotba");
                record.TryParse(_DataReader[15], "Tabka");
                record.TryParse(_DataReader[16], "Ekhtelat");
                record.TryParse(_DataReader[17], "Tadleese");
                record.TryParse(_DataReader[18], "DateOfBirth");
                record.TryParse(_DataReader[19], "DateOfDeath");
                record.TryParse(_DataReader["Age"], "Age");
                record.TryParse(_DataReader[21], "RawyMawaaly");
                record.TryParse(_DataReader[22], "RawyKaraba");
                record.TryParse(_DataReader[23], "Bokhary");
                record.TryParse(_DataReader[24], "Moslem");
                record.TryParse(_DataReader[25], "NewID");
                record.TryParse(_DataReader[26], "Marweyaat");
                record.TryParse(_DataReader[27], "Sohba");

                #endregion

                //if duplicate, exclude
                if (!RawyIds.Contains(record.ID))
                {
                    // A row that fails the check was created by NewRawyRow but never added, so it
                    // is simply dropped with the rest of this pass.
                    dtRawy.Rows.Add(record);
                    // Recording the ID as the row is stored also filters repeats within this same
                    // result, not only against earlier searches.
                    RawyIds.Add(record.ID);
                }
                _DataReader.NextResult();
            }

            sqlCommand.Connection.Close();
            return dtRawy.Rows.Count;
        }
        /// <summary>
        /// Fills the caller's table in place for the given narrator ID; nothing is returned.
        /// </summary>
        public static void DAL_RawyTargama(int RawyId, DataEntityLayer.DS_Main.RawyTargamaDataTable TargamaTable)
        {
            DS_MainTableAdapters.RawyTargamaTableAdapter da = new RawyTargamaTableAdapter();
            da.Fill(TargamaTable, RawyId);
        }
        /// <summary>
        /// Appends one HadithRow for each returned row and sets only ClusterID, Taraf and
        /// MokararatCount, so the other columns keep the defaults of a new row.
        /// </summary>
        public static void DAL_RawyUniqueClusters(int Rawyid, DataEntityLayer.DS_Main.HadithDataTable HadithTable)
        {
            var sqlCommand = ConnectionUtility.StoredProcCommand("RawyUniqueClusters");
            sqlCommand.Parameters.Add(new SqlParameter("@RawyID", Rawyid));
            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            DS_Main.HadithRow row = null;
            while (_DataReader.Read())
            {
                row = HadithTable.NewHadithRow();
                row.ClusterID = _DataReader[0].ToString();
                row.Taraf = _DataReader[1].ToString();
                // This is a direct cast, so the third column must come back as a non-null int.
                // DBNull or another numeric type such as bigint throws InvalidCastException.
                row.MokararatCount = (int)_DataReader[2];
                HadithTable.Rows.Add(row);
            }


            sqlCommand.Connection.Close();
        }
        /// <summary>
        /// Sends the whole comma-separated ID string as one adapter parameter. Each result row is
        /// added to the caller's dictionary, keyed by its second column with its first column as
        /// the value. Dictionary.Add throws ArgumentException on a key that is already present,
        /// whether it came from this result or from entries the caller added earlier.
        /// </summary>
        public static void DAL_RowahNames_OLD(string RowahIDs, ref Dictionary<string, string> dictionary)
        {
            DS_MainTableAdapters.RawyNameQueryTableAdapter da = new RawyNameQueryTableAdapter();
            var rawyNames = new DataEntityLayer.DS_Main.RawyNameQueryTableDataTable();
            da.Fill(rawyNames, RowahIDs);
            foreach (var item in rawyNames)
            {
                dictionary.Add(item[1].ToString(), item[0].ToString());
            }

        }
        /// <summary>
        /// Looks names up one ID at a time with a single reused command. The ID parameter is
        /// overwritten on each pass, and the name is read back from the output parameter, not from
        /// the scalar result.
        /// </summary>
        public static void DAL_RowahNames(string RowahIDs, ref Dictionary<string, string> dictionary)
        {
            var sqlCommand = ConnectionUtility.StoredProcCommand("RawyNameByID");
            // Added with an empty value only so the parameter exists; the loop sets the real ID
            // before each execution.
            sqlCommand.Parameters.Add(new SqlParameter("@RawyID", ""));
            // Declared as an output parameter so the procedure's name can be read after each
            // execution.
            var paramName = sqlCommand.Parameters.Add("@RawyName", SqlDbType.NVarChar, 500);
            paramName.Direction = ParameterDirection.Output;
            // Each piece is used unchanged both as the parameter value and as the dictionary key,
            // so spaces around commas stay part of the key.
            foreach (var item in RowahIDs.Split(','))
            {
                sqlCommand.Parameters["@RawyID"].Value = item;
                // Sits outside the try, so a failing execution ends the loop and propagates; only
                // reading the output and adding to the dictionary are guarded.
                sqlCommand.ExecuteScalar();
                try
                {
                    object result = sqlCommand.Parameters["@RawyName"].Value;

                    // An ID whose output comes back as DBNull adds nothing, so the dictionary
                    // gains entries only for IDs that resolved to a name.
                    if (result != System.DBNull.Value)
                    {
                        // If the ID is already a key, Add throws and the empty catch absorbs it,
                        // so the existing entry is kept and the loop moves on to the next ID.
                        dictionary.Add(item, result.ToString());
                    }

                }
                catch (Exception)
                {

                }

            }
            sqlCommand.Connection.Close();
        }
        /// <summary>
        /// Performs the same per-ID lookup over a list; each element is used unchanged as both the
        /// parameter value and the dictionary key.
        /// </summary>
        public static void DAL_RowahNames(List<string> RowahIDs, ref Dictionary<string, string> dictionary)
        {
            var sqlCommand = ConnectionUtility.StoredProcCommand("RawyNameByID");
            sqlCommand.Parameters.Add(new SqlParameter("@RawyID", ""));
            var paramName = sqlCommand.Parameters.Add("@RawyName", SqlDbType.NVarChar, 500);
            paramName.Direction = ParameterDirection.Output;
            for (int i = 0; i < RowahIDs.Count; i++)
            {
                sqlCommand.Parameters["@RawyID"].Value = RowahIDs[i];
                // Sits outside the try, as in the string overload, so only the output read and the
                // Add are guarded.
                sqlCommand.ExecuteScalar();
                try
                {
                    object result = sqlCommand.Parameters["@RawyName"].Value;

                    if (result != System.DBNull.Value)
                    {
                        // A repeated list element throws here and is absorbed by the catch, so the
                        // first name stored for that ID stays.
                        dictionary.Add(RowahIDs[i], result.ToString());
                    }

                }
                catch (Exception)
                {

                }

            }
            sqlCommand.Connection.Close();
        }
        /// <summary>
        /// Forwards to DAL_RawysByCommonDetails, so it also skips IDs already in dtRawy and returns
        /// the table's total row count.
        /// </summary>
        public static int DAL_SearchRawy(DataEntityLayer.Rawy objRawy, DS_Main.RawyDataTable dtRawy)
        {
            return DAL_RawysByCommonDetails(objRawy, dtRawy);
        }
        /// <summary>
        /// Appends every row returned by RawyShyookh, reading nine columns by name. Unlike the
        /// common searches, it does not check for IDs already in the table. It returns the table's
        /// full row count after the append, including rows the table held before.
        /// </summary>
        public static int DAL_Shyookh(int RawyID, DataEntityLayer.DS_Main.RawyDataTable dtRawy)
        {
            System.Data.SqlClient.SqlCommand sqlCommand = ConnectionUtility.StoredProcCommand("RawyShyookh");


            // Gives the command 120 seconds instead of the default 30 before SqlClient raises a
            // timeout.
            sqlCommand.CommandTimeout = 120;

            sqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RawyID", RawyID));

            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            DataEntityLayer.DS_Main.RawyRow record = null;

            while (_DataReader.Read())
            {
                record = dtRawy.NewRawyRow();
                #region Field Additions
                record.TryParse(_DataReader["ID"], "ID");
                record.TryParse(_DataReader["Name"], "Name");
                record.TryParse(_DataReader["Shohra"], "Shohra");
                // Reader column names differ from row field names here: Konya, Nasab and Lakab go
                // into RawyKonya, RawyNasab and RawyLakab.
                record.TryParse(_DataReader["Konya"], "RawyKonya");
                record.TryParse(_DataReader["Nasab"], "RawyNasab");
                record.TryParse(_DataReader["Lakab"], "RawyLakab");
                record.TryParse(_DataReader["NewID"], "NewID");
                record.TryParse(_DataReader["Rotba"], "Rotba");
                record.TryParse(_DataReader["Marweyaat"], "Marweyaat");
                #endregion
                dtRawy.Rows.Add(record);
            }
            var Count = dtRawy.Rows.Count;
            sqlCommand.Connection.Close();
            return Count;
        }
        /// <summary>
        /// Runs StatisticsAtraf with the narrator ID and Sa7abaCount and appends one row per
        /// result, mapping four columns by name.
        /// </summary>
        public static void DAL_StatisticsAtraf(int RawyID, int Sa7abaCount, DS_Main.StatisticsAtrafDataTable dataTable)
        {
            var sqlCommand = ConnectionUtility.StoredProcCommand("StatisticsAtraf");
            sqlCommand.Parameters.Add(new SqlParameter("@Rawyid", RawyID));
            sqlCommand.Parameters.Add(new SqlParameter("@Sa7abaCount", Sa7abaCount));
            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            while (_DataReader.Read())
            {
                DataEntityLayer.DS_Main.StatisticsAtrafRow record = dataTable.NewStatisticsAtrafRow();

                #region Fields
                record.TryParse(_DataReader["Taraf"], "Taraf");
                record.TryParse(_DataReader["mok"], "mok");
                record.TryParse(_DataReader["sa7abacount"], "sa7abacount");
                record.TryParse(_DataReader["clusterid"], "clusterid");


                #endregion
                dataTable.Rows.Add(record);
            }
            sqlCommand.Connection.Close();

        }
        /// <summary>
        /// Runs StatisticsHokm with the narrator ID and HokmType and appends one row per result,
        /// mapping three columns by name.
        /// </summary>
        public static void DAL_StatisticsHokm(int RawyID, int HokmType, DS_Main.StatisticsHokmDataTable dataTable)
        {
            var sqlCommand = ConnectionUtility.StoredProcCommand("StatisticsHokm");
            // Allows 120 seconds here as well, instead of the default 30.
            sqlCommand.CommandTimeout = 120;
            sqlCommand.Parameters.Add(new SqlParameter("@RawyID", RawyID));
            sqlCommand.Parameters.Add(new SqlParameter("@HokmType ", HokmType));

            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            while (_DataReader.Read())
            {
                DataEntityLayer.DS_Main.StatisticsHokmRow record = dataTable.NewStatisticsHokmRow();

                #region Fields
                record.TryParse(_DataReader["Taraf"], "Taraf");
                record.TryParse(_DataReader["mok"], "mok");
                record.TryParse(_DataReader["ClusterId"], "ClusterId");

                #endregion
                dataTable.Rows.Add(record);
            }
            sqlCommand.Connection.Close();

        }
        /// <summary>
        /// Has the same shape as DAL_Shyookh but runs RawyTalameez with the default command
        /// timeout. It does no duplicate filtering and returns the table's total row count.
        /// </summary>
        public static int DAL_Talameez(int RawyID, DataEntityLayer.DS_Main.RawyDataTable dtRawy)
        {
            System.Data.SqlClient.SqlCommand sqlCommand = ConnectionUtility.StoredProcCommand("RawyTalameez");


            sqlCommand.Parameters.Add(new SqlParameter("@RawyID", RawyID));


            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            DataEntityLayer.DS_Main.RawyRow record = null;

            while (_DataReader.Read())
            {
                record = dtRawy.NewRawyRow();
                #region Fields

                record.TryParse(_DataReader["ID"], "ID");
                record.TryParse(_DataReader["Name"], "Name");
                record.TryParse(_DataReader["Shohra"], "Shohra");
                record.TryParse(_DataReader["Konya"], "RawyKonya");
                record.TryParse(_DataReader["Nasab"], "RawyNasab");
                record.TryParse(_DataReader["Lakab"], "RawyLakab");
                record.TryParse(_DataReader["Marweyaat"], "Marweyaat");
                record.TryParse(_DataReader["NewID"], "NewID");
                record.TryParse(_DataReader["Rotba"], "Rotba");

                #endregion
                dtRawy.Rows.Add(record);
            }
            var Count = dtRawy.Rows.Count;
            sqlCommand.Connection.Close();
            return Count;
        }
        /// <summary>
        /// Fills the caller's table through its adapter with no parameters.
        /// </summary>
        public static void DAL_DistinctTabka(DataEntityLayer.DS_Main.DistinctTabkaDataTable Table)
        {
            DistinctTabkaTableAdapter da = new DistinctTabkaTableAdapter();
            da.Fill(Table);
        }
        /// <summary>
        /// Builds a dictionary from the first two columns, with the first parsed as an int key and
        /// the second as the value. DBNull or non-numeric text in the first column throws
        /// FormatException, and a repeated key makes Add throw ArgumentException.
        /// </summary>
        public static Dictionary<int, string> DAL_DistinctBaladEkama()
        {
            System.Data.SqlClient.SqlCommand sqlCommand = ConnectionUtility.StoredProcCommand("DistinctBaladEkama");
            Dictionary<int, string> bladEkama = new Dictionary<int, string>();
            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            while (_DataReader.Read())
            {
                bladEkama.Add(int.Parse(_DataReader[0].ToString()), _DataReader[1].ToString());
            }
            sqlCommand.Connection.Close();
            return bladEkama;
        }
        /// <summary>
        /// Applies the same two-column pattern to DistinctWasfRotba, with the same parse and
        /// duplicate-key rules.
        /// </summary>
        public static Dictionary<int, string> DAL_DistinctWasfRotba()
        {
            System.Data.SqlClient.SqlCommand sqlCommand = ConnectionUtility.StoredProcCommand("DistinctWasfRotba");
            Dictionary<int, string> wasfRotba = new Dictionary<int, string>();
            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            while (_DataReader.Read())
            {
                wasfRotba.Add(int.Parse(_DataReader[0].ToString()), _DataReader[1].ToString());
            }
            sqlCommand.Connection.Close();
            return wasfRotba;
        }
        /// <summary>
        /// Applies the same two-column pattern to DistinctBaladWafaa, with the same parse and
        /// duplicate-key rules.
        /// </summary>
        public static Dictionary<int, string> DAL_DistinctBaladWafaa()
        {
            System.Data.SqlClient.SqlCommand sqlCommand = ConnectionUtility.StoredProcCommand("DistinctBaladWafaa");
            Dictionary<int, string> baladWafaa = new Dictionary<int, string>();
            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            while (_DataReader.Read())
            {
                baladWafaa.Add(int.Parse(_DataReader[0].ToString()), _DataReader[1].ToString());
            }
            sqlCommand.Connection.Close();
            return baladWafaa;
        }

        /// <summary>
        /// Executes the given command, maps only the first row if there is one, and closes the
        /// connection. The row is added to a new local table, so the caller receives a row
        /// belonging to a table that no other code holds; with no rows the method returns null.
        /// </summary>
        private static DataEntityLayer.DS_Main.RawyRow FillRawyDetails(SqlCommand selectCommand)
        {
            SqlDataReader _DataReader = selectCommand.ExecuteReader();
            DataEntityLayer.DS_Main.RawyRow record = null;
            var Table = new DataEntityLayer.DS_Main.RawyDataTable();
            if (_DataReader.Read())
            {
                record = Table.NewRawyRow();
                #region Field Additions
                record.TryParse(_DataReader[0], "ID");
                record.TryParse(_DataReader[1], "Name");
                record.TryParse(_DataReader[2], "Shohra");
                record.TryParse(_DataReader[3], "RawyKonya");
                record.TryParse(_DataReader[4], "RawyLakab");
                record.TryParse(_DataReader[5], "IsMale");
                record.TryParse(_DataReader[6], "Badeel");
                record.TryParse(_DataReader[7], "RawyBaladEkama");
                record.TryParse(_DataReader[8], "RawyBaladWafa");
                record.TryParse(_DataReader[9], "RawySan3a");
                record.TryParse(_DataReader[10], "RawyWasf");
                // Two columns are read by name and the rest by position, so the procedure's column
                // order must match these indexes.
                record.TryParse(_DataReader["RawyMazhab"], "RawyMazhab");
                record.TryParse(_DataReader["RawyNasab"], "RawyNasab");
                record.TryParse(_DataReader[13], "Rotba");
                record.TryParse(_DataReader[14], "RawyWasfRotba");
                record.TryParse(_DataReader[15], "Tabka");
                record.TryParse(_DataReader[16], "Ekhtelat");
                record.TryParse(_DataReader[17], "Tadleese");
                record.TryParse(_DataReader[18], "DateOfBirth");
                record.TryParse(_DataReader[19], "DateOfDeath");
                record.TryParse(_DataReader[20], "Age");
                record.TryParse(_DataReader[21], "RawyMawaaly");
                record.TryParse(_DataReader[22], "RawyKaraba");
                record.TryParse(_DataReader[23], "Bokhary");
                record.TryParse(_DataReader[24], "Moslem");
                record.TryParse(_DataReader[25], "NewID");
                record.TryParse(_DataReader[26], "Marweyaat");
                record.TryParse(_DataReader[27], "Sohba");
                #endregion
                Table.Rows.Add(record);
            }
            selectCommand.Connection.Close();
            // Has the same effect as checking whether record is null, because a row is only
            // created when Read succeeds.
            if (Table.Rows.Count == 0) return null;
            return record;
        }
        /// <summary>
        /// Clears dtRawy first, so the returned count covers only this reader's rows, unlike the
        /// search methods, which append. It maps six columns by name. A row that throws while being
        /// mapped or added is skipped by the empty catch, and its ID is not recorded.
        /// </summary>
        private static int FillRawyTable(DataEntityLayer.DS_Main.RawyDataTable dtRawy, SqlDataReader reader)
        {
            DataEntityLayer.DS_Main.RawyRow record = null;

            dtRawy.Clear();
            System.Collections.Generic.List<int> RawyIds = new System.Collections.Generic.List<int>();

            while (reader.Read())
            {
                //if duplicate, exclude
                if (RawyIds.Contains((int)reader["ID"]))
                {
                    reader.NextResult();
                    if (!reader.Read())
                        break;
                }
                try
                {
                    record = dtRawy.NewRawyRow();

                    record.TryParse(reader["ID"], "ID");
                    record.TryParse(reader["Name"], "Name");
                    record.TryParse(reader["Shohra"], "Shohra");
                    record.TryParse(reader["Konya"], "Konya");
                    record.TryParse(reader["Nasab"], "Nasab");
                    record.TryParse(reader["Lakab"], "Lakab");
                    dtRawy.Rows.Add(record);
                    RawyIds.Add((int)reader[0]);
                }
                catch { }
                reader.NextResult();
            }

            return dtRawy.Rows.Count;
        }
        /// <summary>
        /// Collects the IDs of the rows a table already holds. The search methods seed their
        /// duplicate check with this list, and List.Contains scans it linearly.
        /// </summary>
        private static List<int> RawyIDsFromTable(DataEntityLayer.DS_Main.RawyDataTable dtRawy)
        {
            List<int> Ids = new List<int>();
            foreach (DataEntityLayer.DS_Main.RawyRow row in dtRawy.Rows)
            {
                Ids.Add(row.ID);
            }
            return Ids;
        }
        public static int DAL_RawysByCommonName(string SearchPattern, DataEntityLayer.DS_Main.RawyDataTable dtRawy)
        {
            var sqlCommand = ConnectionUtility.StoredProcCommand("RawysByCommonName");
            sqlCommand.Parameters.Add(new SqlParameter("@RawyName", SearchPattern));

            SqlDataReader _DataReader = sqlCommand.ExecuteReader();
            DataEntityLayer.DS_Main.RawyRow record = null;

            // Seeding from the table lets a name search add to rows left by an earlier search
            // without repeating them.
            var RawyIds = RawyIDsFromTable(dtRawy);
            while (_DataReader.Read())
            {
                record = dtRawy.NewRawyRow();
                #region Field Additions
                record.TryParse(_DataReader["ID"], "ID");
                record.TryParse(_DataReader[1], "Name");
                record.TryParse(_DataReader[2], "Shohra");
                record.TryParse(_DataReader[3], "RawyKonya");
                record.TryParse(_DataReader[4], "RawyLakab");
                record.TryParse(_DataReader[5], "IsMale");
                record.TryParse(_DataReader[6], "Badeel");
                record.TryParse(_DataReader[7], "RawyBaladEkama");
                record.TryParse(_DataReader[8], "RawyBaladWafa");
                record.TryParse(_DataReader[9], "RawySan3a");
                record.TryParse(_DataReader[10], "RawyWasf");
                record.TryParse(_DataReader[11], "RawyMazhab");
                record.TryParse(_DataReader[12], "RawyNasab");
                record.TryParse(_DataReader[13], "Rotba");
                record.TryParse(_DataReader[14], "RawyWasfRotba");
                record.TryParse(_DataReader[15], "Tabka");
                record.TryParse(_DataReader[16], "Ekhtelat");
                record.TryParse(_DataReader[17], "Tadleese");
                record.TryParse(_DataReader[18], "DateOfBirth");
                record.TryParse(_DataReader[19], "DateOfDeath");
                record.TryParse(_DataReader["Age"], "Age");
                record.TryParse(_DataReader[21], "RawyMawaaly");
                record.TryParse(_DataReader[22], "RawyKaraba");
                record.TryParse(_DataReader[23], "Bokhary");
                record.TryParse(_DataReader[24], "Moslem");
                record.TryParse(_DataReader[25], "NewID");
                record.TryParse(_DataReader[26], "Marweyaat");
                record.TryParse(_DataReader[27], "Sohba");
                #endregion
                // If two results share an ID, only the first is kept, because its ID is added to
                // RawyIds as soon as it is stored.
                if (!RawyIds.Contains(record.ID))
                {
                    dtRawy.Rows.Add(record);
                    RawyIds.Add(record.ID);
                }
                _DataReader.NextResult();
            }
            sqlCommand.Connection.Close();
            return dtRawy.Rows.Count;
        }

        /// <summary>
        /// Opens its own connection from the application settings instead of using
        /// ConnectionUtility, runs Pro_Nasab and reads the procedure's integer RETURN status. A
        /// positive value gives true, and zero or a negative value gives false. SQL Server returns
        /// 0 from a procedure that ends without an explicit RETURN value.
        /// </summary>
        public static bool DAL_Get_Nasab(string SearchWord)
        {

            SqlConnection sqlConnection1 = new SqlConnection(Properties.Settings.Default.GK_v1ConnectionString);

            sqlConnection1.Open();

            SqlCommand cmd = new SqlCommand("Pro_Nasab", sqlConnection1);

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@ElNasab", SearchWord));



            SqlParameter outputIdParam = new SqlParameter("@ret", SqlDbType.Int);
            // ReturnValue direction binds this parameter to the procedure's RETURN status rather
            // than to a declared procedure parameter.
            outputIdParam.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(outputIdParam);

            cmd.ExecuteNonQuery();
            sqlConnection1.Close();

            // Any positive number counts as a match; for example, 3 returns true and 0 returns
            // false.
            Int32 num_row = int.Parse(outputIdParam.Value.ToString());
            if (num_row > 0)
            {
                return true;
            }
            else { return false; }
        }

        public static bool DAL_Get_San3a(string SearchWord)
        {

            SqlConnection sqlConnection1 = new SqlConnection(Properties.Settings.Default.GK_v1ConnectionString);

            sqlConnection1.Open();

            SqlCommand cmd = new SqlCommand("Pro_San3aa", sqlConnection1);

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@San3aa", SearchWord));



            SqlParameter outputIdParam = new SqlParameter("@returnparam", SqlDbType.Int);
            outputIdParam.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(outputIdParam);

            cmd.ExecuteNonQuery();
            sqlConnection1.Close();

            Int32 num_row = int.Parse(outputIdParam.Value.ToString());
            if (num_row > 0)
            {
                return true;
            }
            else { return false; }
        }

        public static bool DAL_Get_Lakab(string SearchWord)
        {

            SqlConnection sqlConnection1 = new SqlConnection(Properties.Settings.Default.GK_v1ConnectionString);

            sqlConnection1.Open();

            SqlCommand cmd = new SqlCommand("Pro_Lakab", sqlConnection1);

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@Lakab", SearchWord));



            SqlParameter outputIdParam = new SqlParameter("@returnparam", SqlDbType.Int);
            outputIdParam.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(outputIdParam);

            cmd.ExecuteNonQuery();
            sqlConnection1.Close();

            Int32 num_row = int.Parse(outputIdParam.Value.ToString());
            if (num_row > 0)
            {
                return true;
            }
            else { return false; }
        }

        public static bool DAL_Get_Konya(string SearchWord)
        {

            SqlConnection sqlConnection1 = new SqlConnection(Properties.Settings.Default.GK_v1ConnectionString);

            sqlConnection1.Open();

            SqlCommand cmd = new SqlCommand("Pro_Konya", sqlConnection1);

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@Konya", SearchWord));



            SqlParameter outputIdParam = new SqlParameter("@returnparam", SqlDbType.Int);
            outputIdParam.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(outputIdParam);

            cmd.ExecuteNonQuery();
            sqlConnection1.Close();

            Int32 num_row = int.Parse(outputIdParam.Value.ToString());
            if (num_row > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Opens its own connection, runs Pro_RawyName and returns the 100-character output
        /// parameter as a string. When the procedure leaves the output NULL, DBNull's ToString
        /// gives an empty string, so callers see an empty string rather than null.
        /// </summary>
        public static string DAL_Get_RawyName(string SearchWord)
        {

            SqlConnection sqlConnection1 = new SqlConnection(Properties.Settings.Default.GK_v1ConnectionString);

            sqlConnection1.Open();

            SqlCommand cmd = new SqlCommand("Pro_RawyName", sqlConnection1);

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@RawyName", SearchWord));



            SqlParameter outputIdParam = new SqlParameter("@ReturnValue", SqlDbType.NVarChar, 100);

            outputIdParam.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(outputIdParam);

            cmd.ExecuteNonQuery();
            sqlConnection1.Close();
            string Name = outputIdParam.Value.ToString();
            return Name;
        }
    }
}
