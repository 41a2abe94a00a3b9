// Stand-in for the maker's SQLHelper (PRINENOR.Utils / VA.Utils): the data access block that every
// data access class of the print service and the web core goes through. Plain ADO.NET over
// System.Data.SqlClient.
using System;
using System.Data;
using System.Data.SqlClient;

namespace PRINENOR.Utils
{
    public abstract class SQLHelper
    {
        public static SqlParameter MakeInParam(string paramName, SqlDbType dbType, object value)
        {
            SqlParameter param = new SqlParameter(paramName, dbType);
            param.Direction = ParameterDirection.Input;
            param.Value = value ?? DBNull.Value;
            return param;
        }

        public static int ExecuteNonQuery(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = PrepareCommand(conn, null, cmdType, cmdText, cmdParms);
                return cmd.ExecuteNonQuery();
            }
        }

        public static int ExecuteNonQuery(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            return PrepareCommand(trans.Connection, trans, cmdType, cmdText, cmdParms).ExecuteNonQuery();
        }

        public static SqlDataReader ExecuteReader(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            SqlConnection conn = new SqlConnection(connectionString);
            try
            {
                SqlCommand cmd = PrepareCommand(conn, null, cmdType, cmdText, cmdParms);
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                conn.Close();
                throw;
            }
        }

        public static SqlDataReader ExecuteReader(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            return PrepareCommand(trans.Connection, trans, cmdType, cmdText, cmdParms).ExecuteReader();
        }

        public static object ExecuteScalar(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                return PrepareCommand(conn, null, cmdType, cmdText, cmdParms).ExecuteScalar();
            }
        }

        public static object ExecuteScalar(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            return PrepareCommand(trans.Connection, trans, cmdType, cmdText, cmdParms).ExecuteScalar();
        }

        public static DataSet ExecuteDataset(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                return Fill(PrepareCommand(conn, null, cmdType, cmdText, cmdParms));
            }
        }

        public static DataSet ExecuteDataset(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            return Fill(PrepareCommand(trans.Connection, trans, cmdType, cmdText, cmdParms));
        }

        public static bool TestConnection(string connectionString, out string errorMsg)
        {
            errorMsg = string.Empty;
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return false;
            }
        }

        private static DataSet Fill(SqlCommand cmd)
        {
            DataSet ds = new DataSet();
            using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        private static SqlCommand PrepareCommand(SqlConnection conn, SqlTransaction trans, CommandType cmdType, string cmdText, SqlParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open) { conn.Open(); }
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            if (trans != null) { cmd.Transaction = trans; }
            if (cmdParms != null)
            {
                foreach (SqlParameter parm in cmdParms)
                {
                    if (parm == null) { continue; }
                    // A parameter array may be reused by the caller for several commands.
                    if (parm.Value == null) { parm.Value = DBNull.Value; }
                    cmd.Parameters.Add(((ICloneable)parm).Clone());
                }
            }
            return cmd;
        }
    }
}
