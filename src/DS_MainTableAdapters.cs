using System.Data;
using System.Data.SqlClient;
using DataEntityLayer;

namespace DataAccessLayer.DS_MainTableAdapters
{
    /// <summary>
    /// Each adapter calls the stored procedure that its table or query is named after.
    /// </summary>
    public abstract class StoredProcAdapter
    {
        protected static T Fill<T>(T Table, string ProcedureName, string ParameterName = null, object Value = null) where T : DataTable
        {
            SqlCommand Command = ConnectionUtility.StoredProcCommand(ProcedureName);
            if (ParameterName != null) Command.Parameters.Add(new SqlParameter(ParameterName, Value));
            try { new SqlDataAdapter(Command).Fill(Table); }
            finally { Command.Connection.Close(); }
            return Table;
        }
    }

    public class CategoryTableAdapter : StoredProcAdapter
    {
        public DS_Main.CategoryDataTable GetAllCategories() { return Fill(new DS_Main.CategoryDataTable(), "GetAllCategories"); }
    }

    public class Marage3DetailsTableAdapter : StoredProcAdapter
    {
        public void Fill(DS_Main.Marage3DetailsDataTable Table) { Fill(Table, "Marage3Details"); }
    }

    public class MosanefDetailsTableAdapter : StoredProcAdapter
    {
        public void Fill(DS_Main.MosanefDetailsDataTable Table) { Fill(Table, "MosanefDetails"); }
    }

    public class DistinctTabkaTableAdapter : StoredProcAdapter
    {
        public void Fill(DS_Main.DistinctTabkaDataTable Table) { Fill(Table, "DistinctTabka"); }
    }

    public class Aqwal3olmaaByRawyidTableAdapter : StoredProcAdapter
    {
        public void Fill(DS_Main.Aqwal3olmaaByRawyidDataTable Table, int RawyID) { Fill(Table, "Aqwal3olmaaByRawyid", "@RawyID", RawyID); }
    }

    public class HokmCountsByRawyidTableAdapter : StoredProcAdapter
    {
        public void Fill(DS_Main.HokmCountsByRawyidDataTable Table, int RawyID) { Fill(Table, "HokmCountsByRawyid", "@RawyID", RawyID); }
    }

    public class RawyTargamaTableAdapter : StoredProcAdapter
    {
        public void Fill(DS_Main.RawyTargamaDataTable Table, int RawyID) { Fill(Table, "RawyTargama", "@RawyID", RawyID); }
    }

    public class RawyNameQueryTableAdapter : StoredProcAdapter
    {
        public void Fill(DS_Main.RawyNameQueryTableDataTable Table, string RowahIDs) { Fill(Table, "RawyNameQuery", "@RowahIDs", RowahIDs); }
    }

    public class HadithSanadTableAdapter : StoredProcAdapter
    {
        public void Fill(DS_Main.HadithSanadDataTable Table, int HadithID) { Fill(Table, "HadithSanad", "@HadithID", HadithID); }
    }

    public class QueriesTableAdapter
    {
        public void AhadithSa7abaCountByRawyID(int RawyID, ref string Output)
        {
            SqlCommand Command = ConnectionUtility.StoredProcCommand("AhadithSa7abaCountByRawyID");
            Command.Parameters.Add(new SqlParameter("@RawyID", RawyID));
            SqlParameter Result = Command.Parameters.Add("@Output", SqlDbType.NVarChar, 4000);
            Result.Direction = ParameterDirection.InputOutput;
            Result.Value = Output;
            try { Command.ExecuteNonQuery(); }
            finally { Command.Connection.Close(); }
            Output = Result.Value as string;
        }
    }
}
