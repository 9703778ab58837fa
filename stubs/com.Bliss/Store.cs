// Stand-in for com.Bliss, written for this project: the community service's own store, a SQLite file (bliss.db) in the
// folder that the BlissStore setting names. Single sign-on reads the portal's users from the portal's store (the PortalStore setting).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web.Hosting;
using Mono.Data.Sqlite;

namespace com.Bliss
{
    internal static class Store
    {
        private static readonly object gate = new object();
        private static string connectionString;

        // Users carry the SSO token that the portal user holds; seed user 1 shares the token of the portal's seed administrator.
        private const string Schema = @"
CREATE TABLE IF NOT EXISTS Users (ID INTEGER PRIMARY KEY AUTOINCREMENT, CompanyID INTEGER NOT NULL, Name TEXT NOT NULL,
    Email TEXT NOT NULL DEFAULT '', ImageName TEXT NOT NULL DEFAULT 'NoImage', SsoToken TEXT NOT NULL DEFAULT '', IsBot INTEGER NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS GroupInfo (ID INTEGER PRIMARY KEY AUTOINCREMENT, CompanyID INTEGER NOT NULL, GroupName TEXT NOT NULL,
    ImageName TEXT NOT NULL DEFAULT 'NoImage');
CREATE TABLE IF NOT EXISTS GroupMembers (GroupID INTEGER NOT NULL, UserID INTEGER NOT NULL, Status TEXT NOT NULL DEFAULT 'Member',
    PRIMARY KEY (GroupID, UserID));
CREATE TABLE IF NOT EXISTS Posts (ID INTEGER PRIMARY KEY AUTOINCREMENT, FromID INTEGER NOT NULL, ToID INTEGER, ParentID INTEGER,
    GroupID INTEGER, CompanyID INTEGER NOT NULL, Message TEXT NOT NULL, SendDate TEXT NOT NULL);
INSERT OR IGNORE INTO Users (ID, CompanyID, Name, Email, SsoToken) VALUES (1, 1, 'Ann Admin', 'admin@example.com', 'sso-admin-0001');";

        private static SqliteConnection Open()
        {
            lock (gate)
            {
                if (connectionString == null)
                {
                    string folder = ConfigurationManager.AppSettings["BlissStore"];
                    if (folder.StartsWith("~")) folder = HostingEnvironment.MapPath(folder);
                    Directory.CreateDirectory(folder);
                    connectionString = "Data Source=" + Path.Combine(folder, "bliss.db") + ";Version=3";
                    using (var connection = new SqliteConnection(connectionString))
                    {
                        connection.Open();
                        Command(connection, Schema, new object[0]).ExecuteNonQuery();
                    }
                }
            }
            var result = new SqliteConnection(connectionString);
            result.Open();
            return result;
        }

        /// <summary>
        /// Single sign-on: the portal user who holds a token that no user holds yet becomes a user of the portal's company
        /// (company 1, the seed user's) with their name and e-mail. False when no portal user holds the token.
        /// </summary>
        public static bool SignOn(string token)
        {
            string file = ConfigurationManager.AppSettings["PortalStore"];
            if (file.StartsWith("~")) file = HostingEnvironment.MapPath(file);
            using (var portal = new SqliteConnection("Data Source=" + file + ";Version=3"))
            {
                portal.Open();
                using (var reader = Command(portal, "SELECT COALESCE(NULLIF(TRIM(FirstName || ' ' || LastName), ''), LoginName), Email FROM mp_Users WHERE SSOToken = @token",
                    new object[] { "@token", token }).ExecuteReader())
                {
                    if (!reader.Read()) return false;
                    Execute("INSERT INTO Users (CompanyID, Name, Email, SsoToken) SELECT 1, @name, @email, @token WHERE NOT EXISTS (SELECT 1 FROM Users WHERE SsoToken = @token)",
                        "@name", reader.GetString(0), "@email", reader.GetString(1), "@token", token);
                    return true;
                }
            }
        }

        /// <summary>args are name/value pairs: "@id", 5, ...</summary>
        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] args)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i + 1 < args.Length; i += 2)
                command.Parameters.AddWithValue((string)args[i], args[i + 1] ?? DBNull.Value);
            return command;
        }

        public static List<T> Query<T>(string sql, Func<IDataRecord, T> map, params object[] args)
        {
            var rows = new List<T>();
            using (var connection = Open())
            using (var reader = Command(connection, sql, args).ExecuteReader())
                while (reader.Read()) rows.Add(map(reader));
            return rows;
        }

        public static void Execute(string sql, params object[] args)
        {
            using (var connection = Open())
                Command(connection, sql, args).ExecuteNonQuery();
        }

        public static int? NullableInt(IDataRecord r, string name)
        {
            object v = r[name];
            return v == null || v is DBNull ? (int?)null : Convert.ToInt32(v);
        }
    }
}
