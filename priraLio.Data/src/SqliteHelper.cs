using System.Data;
using Mono.Data.Sqlite;

namespace priraLio.Data
{
    /// <summary>
    /// Helper class for SQLite operations
    /// </summary>
    public sealed class SqliteHelper
    {
        /// <summary>
        /// Only static members are exposed, so the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private SqliteHelper()
        {
        }

        /// <summary>
        /// Executes a non query command on an existing connection.
        /// </summary>
        /// <param name="connection">A valid sqlite connection.</param>
        /// <param name="commandText">The SQL command to execute.</param>
        /// <param name="parameters">The parameters to add to the SQL command.</param>
        /// <returns>Returns the number of rows affected by the SQL command.</returns>
        public static int ExecuteNonQuery(IDbConnection connection, string commandText, params IDataParameter[] parameters)
        {
            // The caller owns the connection and must open it first. Only the command is disposed
            // here, and the connection stays open afterwards.
            using (SqliteCommand command = new SqliteCommand())
            {
                // The cast throws InvalidCastException for any IDbConnection that is not a
                // SqliteConnection.
                command.Connection = (SqliteConnection)connection;
                command.CommandText = commandText;
                command.CommandType = CommandType.Text;

                // A null parameter array is allowed and runs the command text with no parameters.
                if (parameters != null)
                {
                    foreach (IDataParameter parameter in parameters)
                    {
                        command.Parameters.Add(parameter);
                    }
                }

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Executes a non query command.
        /// </summary>
        /// <param name="connectionString">The string containing connection settings.</param>
        /// <param name="commandText">The SQL command text.</param>
        /// <param name="parameters">The parameters to add to the SQL command.</param>
        /// <returns>Returns the number of rows affected by the SQL command.</returns>
        public static int ExecuteNonQuery(string connectionString, string commandText, params IDataParameter[] parameters)
        {
            // This overload owns its connection and disposes it even if the command throws. Each
            // call opens a fresh connection.
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();

                int returnValue = ExecuteNonQuery(connection, commandText, parameters);

                connection.Close();

                return returnValue;
            }
        }

        /// <summary>
        /// Executes a query and returns an IDataReader.
        /// </summary>
        /// <param name="connectionString">The string containing the connection settings.</param>
        /// <param name="commandText">The SQL command text.</param>
        /// <param name="commandParameters">The parameters to add to the SQL command.</param>
        /// <returns>Returns an IDataReader containing the results of the SQL command.</returns>
        public static IDataReader ExecuteReader(string connectionString, string commandText, params IDataParameter[] commandParameters)
        {
            // This connection is not disposed here, because the returned reader still needs it.
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();

            try
            {
                using (SqliteCommand command = new SqliteCommand())
                {
                    command.Connection = connection;
                    command.CommandText = commandText;
                    command.CommandType = CommandType.Text;

                    if (commandParameters != null)
                    {
                        foreach (IDataParameter parameter in commandParameters)
                        {
                            command.Parameters.Add(parameter);
                        }
                    }

                    // CloseConnection ties the connection's lifetime to the reader. The caller
                    // must dispose the reader, or the connection stays open.
                    return command.ExecuteReader(CommandBehavior.CloseConnection);
                }
            }
            catch
            {
                // This path runs only when setup or execution fails. No reader exists then, so the
                // connection is closed here before rethrowing.
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// Executes a scalar value query.
        /// </summary>
        /// <param name="connectionString">The string containing the connection settings.</param>
        /// <param name="commandText">The SQL command text.</param>
        /// <param name="commandParameters">The parameters to add to the SQL command.</param>
        /// <returns>Returns the first column of the query result.</returns>
        public static object ExecuteScalar(string connectionString, string commandText, params IDataParameter[] commandParameters)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();

                using (SqliteCommand command = new SqliteCommand())
                {
                    command.Connection = connection;
                    command.CommandText = commandText;
                    command.CommandType = CommandType.Text;

                    if (commandParameters != null)
                    {
                        foreach (IDataParameter parameter in commandParameters)
                        {
                            command.Parameters.Add(parameter);
                        }
                    }

                    // If the query returns no rows, ExecuteScalar returns null.
                    return command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Executes a query and returns a DataSet.
        /// </summary>
        /// <param name="connectionString">The string containing the connection settings.</param>
        /// <param name="commandText">The SQL command text.</param>
        /// <param name="commandParameters">The parameters to add to the SQL command.</param>
        /// <returns>Returns a DataSet containing the results of the SQL command.</returns>
        public static DataSet ExecuteDataset(string connectionString, string commandText, params IDataParameter[] commandParameters)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();

                using (SqliteCommand command = new SqliteCommand())
                {
                    command.Connection = connection;
                    command.CommandText = commandText;
                    command.CommandType = CommandType.Text;

                    if (commandParameters != null)
                    {
                        foreach (IDataParameter parameter in commandParameters)
                        {
                            command.Parameters.Add(parameter);
                        }
                    }

                    SqliteDataAdapter dataAdapter = new SqliteDataAdapter(command);
                    DataSet dataSet = new DataSet();
                    dataAdapter.Fill(dataSet);

                    // A statement that yields no result set leaves the DataSet with no tables.
                    // FillSchema then tries to supply table structure so callers still find a
                    // table to inspect.
                    if (dataSet.Tables.Count == 0)
                    {
                        dataAdapter.FillSchema(dataSet, SchemaType.Source);
                    }

                    return dataSet;
                }
            }
        }
    }
}
