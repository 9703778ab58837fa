// SQL helpers the RS code sends its procedure calls and INSERT/UPDATE/DELETE texts through: parameters, command type, and scalar calls on the company's or the main database.
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace priraLio.Web.RS.AppCode.Lib
{
    public class SQLHelper
    {
        /// <summary>
        /// A size of 0 or less leaves the parameter's size to its type (-1 is MAX); a null value leaves the
        /// parameter without a value, so a procedure's default applies.
        /// </summary>
        public static void AddParamToSQLCmd(SqlCommand sqlCmd, string paramId, SqlDbType sqlType, int paramSize, ParameterDirection paramDirection, object paramvalue)
        {
            SqlParameter newSqlParam = new SqlParameter(paramId, sqlType);
            newSqlParam.Direction = paramDirection;
            if (paramSize > 0 || paramSize == -1)
                newSqlParam.Size = paramSize;
            if (paramvalue != null)
                newSqlParam.Value = paramvalue;
            sqlCmd.Parameters.Add(newSqlParam);
        }

        public static void SetCommandType(SqlCommand sqlCmd, CommandType cmdType, string cmdText)
        {
            sqlCmd.CommandType = cmdType;
            sqlCmd.CommandText = cmdText;
        }

        /// <summary>Runs the command on the signed-in user's company database.</summary>
        public static object ExecuteScalarCmd(SqlCommand sqlCmd)
        {
            return ExecuteScalarCmd(sqlCmd, RSCommonFunctions.GetRSCompanyConnectionString());
        }

        /// <summary>Runs the command on the main database.</summary>
        public static object ExecuteScalarCmd_NordaVioMain(SqlCommand sqlCmd)
        {
            return ExecuteScalarCmd(sqlCmd, "NordaVioConnectionStringMain");
        }

        /// <summary>
        /// Opens its own connection to the named connection string; a text command's @ReturnValue ends up 0, as
        /// its callers read it with Convert.ToInt32.
        /// </summary>
        private static object ExecuteScalarCmd(SqlCommand sqlCmd, string connectionStringName)
        {
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString))
            {
                sqlCmd.Connection = cn;
                cn.Open();
                object result = sqlCmd.ExecuteScalar();
                if (sqlCmd.CommandType == CommandType.Text && sqlCmd.Parameters.Contains("@ReturnValue")
                    && (sqlCmd.Parameters["@ReturnValue"].Value == null || sqlCmd.Parameters["@ReturnValue"].Value == DBNull.Value))
                    sqlCmd.Parameters["@ReturnValue"].Value = 0;
                return result;
            }
        }
    }
}
