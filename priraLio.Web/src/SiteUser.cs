// Stand-in for the host portal, in its plainest working form: its user (priraLio.Business.SiteUser), kept in the portal's SQLite store through priraLio.Data.SqliteHelper.
using System;
using System.Data;
using Mono.Data.Sqlite;
using priraLio.Data;

namespace priraLio.Business
{
    /// <summary>
    /// One row of mp_Users plus its rows in mp_UserProperties; every string property starts as an
    /// empty string, so a new user carries no nulls into Create.
    /// </summary>
    public class SiteUser
    {
        public int UserId { get; set; }
        public string LoginName { get; set; } = "";
        public string Password { get; set; } = "";
        public string Email { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string MobilePin { get; set; } = "";
        public string SSOToken { get; set; } = "";

        /// <summary>
        /// Finds the user by exact LoginName through a named SQLite parameter; returns null when no
        /// row matches, and only the first row read when several rows share the name.
        /// </summary>
        public static SiteUser GetByLoginName(string loginName)
        {
            using (IDataReader reader = SqliteHelper.ExecuteReader(PortalStore.ConnectionString,
                "SELECT UserID, LoginName, Password, Email, FirstName, LastName, MobilePin, SSOToken FROM mp_Users WHERE LoginName = :LoginName",
                new SqliteParameter(":LoginName", loginName)))
            {
                if (!reader.Read()) return null;
                // Each text column goes through ToString, so a NULL column comes back as an empty
                // string, since DBNull.ToString gives one; UserID must not be NULL, because
                // Convert.ToInt32 throws on DBNull.
                return new SiteUser
                {
                    UserId = Convert.ToInt32(reader["UserID"]),
                    LoginName = reader["LoginName"].ToString(),
                    Password = reader["Password"].ToString(),
                    Email = reader["Email"].ToString(),
                    FirstName = reader["FirstName"].ToString(),
                    LastName = reader["LastName"].ToString(),
                    MobilePin = reader["MobilePin"].ToString(),
                    SSOToken = reader["SSOToken"].ToString()
                };
            }
        }

        /// <summary>Adds the user to the store and takes its new id.</summary>
        public void Create()
        {
            // The column names and values are paired by position; the returned id replaces UserId,
            // which SetCustomProperty keys its rows by, so Create must run before any property is
            // set.
            UserId = PortalStore.Insert("mp_Users",
                new[] { "LoginName", "Password", "Email", "FirstName", "LastName", "MobilePin", "SSOToken" },
                new object[] { LoginName, Password, Email, FirstName, LastName, MobilePin, SSOToken });
        }

        public void SetCustomProperty(string propertyName, string value)
        {
            // INSERT OR REPLACE overwrites an earlier value only if mp_UserProperties has a unique
            // key on UserID and PropertyName; otherwise each call adds another row.
            SqliteHelper.ExecuteNonQuery(PortalStore.ConnectionString,
                "INSERT OR REPLACE INTO mp_UserProperties (UserID, PropertyName, PropertyValue) VALUES (:UserID, :PropertyName, :PropertyValue)",
                new SqliteParameter(":UserID", UserId), new SqliteParameter(":PropertyName", propertyName),
                new SqliteParameter(":PropertyValue", value));
        }

        /// <summary>The stored value of a custom property, or an empty string when the user has none.</summary>
        public string GetCustomPropertyAsString(string propertyName)
        {
            object value = SqliteHelper.ExecuteScalar(PortalStore.ConnectionString,
                "SELECT PropertyValue FROM mp_UserProperties WHERE UserID = :UserID AND PropertyName = :PropertyName",
                new SqliteParameter(":UserID", UserId), new SqliteParameter(":PropertyName", propertyName));
            // A null result (no matching row) and DBNull (a stored NULL) both become an empty
            // string, so a missing property cannot be told from an empty one.
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }
    }
}
