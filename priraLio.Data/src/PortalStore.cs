// The portal's SQLite store: its file (the appSetting PortalStore, or a path a program sets) and its connection string.
using System.Configuration;
using System.IO;
using System.Web.Hosting;

namespace priraLio.Data
{
    public static class PortalStore
    {
        private static string path;
        private static string connectionString;

        /// <summary>The store's file; an app-relative setting (~/...) is mapped to the site's folder.</summary>
        public static string Path
        {
            get
            {
                if (path == null)
                {
                    string setting = ConfigurationManager.AppSettings["PortalStore"];
                    path = setting.StartsWith("~") ? HostingEnvironment.MapPath(setting) : setting;
                }
                return path;
            }
            set { path = value; connectionString = null; }
        }

        /// <summary>Creates the store from the schema this assembly ships (db/portal.sql) on first use.</summary>
        public static string ConnectionString
        {
            get
            {
                if (connectionString != null) return connectionString;
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
                string cs = "version=3,URI=file:" + Path;
                using (StreamReader schema = new StreamReader(typeof(PortalStore).Assembly.GetManifestResourceStream("portal.sql")))
                    SqliteHelper.ExecuteNonQuery(cs, schema.ReadToEnd());
                return connectionString = cs;
            }
        }

        /// <summary>Inserts a row of the given column names and values and returns its new id.</summary>
        public static int Insert(string table, string[] columns, object[] values)
        {
            var parameters = new Mono.Data.Sqlite.SqliteParameter[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                parameters[i] = new Mono.Data.Sqlite.SqliteParameter(":" + columns[i], values[i]);
            string sql = "INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (:" + string.Join(", :", columns) + "); SELECT last_insert_rowid();";
            return System.Convert.ToInt32(SqliteHelper.ExecuteScalar(ConnectionString, sql, parameters));
        }
    }
}
