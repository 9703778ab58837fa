/*
 * Read-only lookups against the company database, all static and sharing no state, so they can be
 * called in any order. Each method builds its own connection from the connection string named by
 * the inherited GetRSCompanyConnectionString. It runs one parameterized SELECT filtered by company
 * id and maps the result to a list, a formatted address or name, or an int id. Lookups that return
 * a single value read only the first row and fall back to 0 or an empty string when nothing
 * matches. The int lookups skip the database entirely unless both ids are positive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Configuration;
using System.Data.SqlClient;

using priraLio.Business;
using priraLio.Business.WebHelpers;
using priraLio.Web;
using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN.AppCode.Lib
{
    /// <summary>
    /// Inherits from RSCommonFunctions to get GetRSCompanyConnectionString, which every method here
    /// uses to find its connection string by name.
    /// </summary>
    public class RSSBMCommonFunctions : RSCommonFunctions
    {

        #region Public Methods

        /// <summary>
        /// Returns all locations of one company as LocationAddress objects ordered by city, then
        /// street, then state. Only id, street, city, state and zip are copied, although more
        /// columns are selected. A company with no locations gives an empty list, not null.
        /// </summary>
        public static List<LocationAddress> GetLocationFullAddress(int companyid)
        {
            List<LocationAddress> returnLocationList = new List<LocationAddress>();
            String sqlStatement = "select LocationId,LocationName,Street,City,County,State,Country,Zip,Note,CompanyId from rs_tblLocation where companyid=@companyid order by city, street, state";
            // A new connection is created for each call from the configured connection string that
            // the base class names, so no connection is shared between calls.
            SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
            SqlParameter param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            cmd.Connection.Open();
            // CloseConnection ties the connection to the reader, so closing the reader also closes
            // the connection.
            SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            if (dr.HasRows)
            {
                // These locals are overwritten on every row before each object is built, so no
                // value carries over from one row to the next.
                int LocationId = 0;
                String Street = "";
                string City = "";
                string State = "";
                string Zip = "";
                while (dr.Read())
                {
                    // LocationId goes through its string form, so a NULL id becomes an empty
                    // string and Convert.ToInt32 throws. NULL text columns below simply become
                    // empty strings.
                    LocationId = Convert.ToInt32(dr["LocationId"].ToString());
                    Street = dr["Street"].ToString();
                    City = dr["City"].ToString();
                    State = dr["State"].ToString();
                    Zip = dr["Zip"].ToString();

                    returnLocationList.Add(new LocationAddress(LocationId, Street, City, State, Zip));
                }
            }
            // Closes the connection once every row has been read; the reader is not used after
            // this point.
            cmd.Connection.Close();

            return returnLocationList;

        }

        /// <summary>
        /// Get Contact Full Name
        /// </summary>
        /// <param name="companyid"></param>
        /// <param name="contactid"></param>
        /// <returns></returns>
        public static string GetContactFullNameByID(int companyid, int contactid)
        {
            string contactName = String.Empty;

            // Both ids must match, so a contact that belongs to another company gives no row and
            // the method returns an empty string.
            String sqlStatement = "select FirstName, LastName from rs_tblContact where contactid=@contactid and companyid=@companyid";
            SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
            SqlParameter param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@contactid";
            param.Value = contactid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            cmd.Connection.Open();
            SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            if (dr.HasRows)
            {
                dr.Read();
                // Joins the names with one space: FirstName F and LastName L give F L. A NULL
                // column becomes an empty string, so a missing last name leaves F followed by a
                // trailing space.
                contactName = dr["FirstName"].ToString() + " " + dr["LastName"].ToString();
            }
            cmd.Connection.Close();

            return contactName;
        }

        /// <summary>
        /// GetLocationFullAddressByID
        /// </summary>
        /// <returns></returns>
        public static string GetLocationFullAddressByID(int companyid, int locationid)
        {
            // Stays empty when the company has no location with this id.
            string locationAddress = String.Empty;

            String sqlStatement = "select LocationId,LocationName,Street,City,County,State,Country,Zip,Note,CompanyId from rs_tblLocation where locationid=@locationid and companyid=@companyid";
            SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
            SqlParameter param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@locationid";
            param.Value = locationid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            cmd.Connection.Open();
            SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            if (dr.HasRows)
            {
                dr.Read();
                // Formats the address as Street, City, State Zip; for example, values A, B, C and
                // D give A, B, C D. The other selected columns are not used.
                locationAddress = dr["Street"].ToString() + ", ";
                locationAddress += dr["City"].ToString() + ", ";
                locationAddress += dr["State"].ToString() + " " + dr["Zip"].ToString();
            }
            cmd.Connection.Close();

            return locationAddress;
        }

        public static string GetBillingLocationFullAddress(int companyid, int contactid)
        {
            string locationAddress = String.Empty;

            // The subquery finds the contact's billing location id and the outer query loads that
            // location. Because @companyid is used in both, the contact and the location must
            // belong to the same company. A missing contact, or one with no billing location,
            // gives an empty string.
            String sqlStatement = "select l.LocationId,l.LocationName,l.Street,l.City,l.County,l.State,l.Country,l.Zip,l.CompanyId from rs_tblLocation l " +
                "where l.companyid=@companyid and l.locationid in (select c.billinglocationid from rs_tblcontact c where c.contactid=@contactid and c.companyid=@companyid)";
            SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
            SqlParameter param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@contactid";
            param.Value = contactid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            cmd.Connection.Open();
            SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            if (dr.HasRows)
            {
                dr.Read();
                // Uses the same format as GetLocationFullAddressByID: Street A, City B, State C
                // and Zip D give A, B, C D.
                locationAddress = dr["Street"].ToString() + ", ";
                locationAddress += dr["City"].ToString() + ", ";
                locationAddress += dr["State"].ToString() + " " + dr["Zip"].ToString();
            }
            cmd.Connection.Close();

            return locationAddress;
        }

        public static int GetLocationIDByInvoiceID(int companyid, int invoiceid)
        {
            int locationID = 0;
            // Non-positive ids skip the query and return 0, so a 0 result means either not found
            // or not looked up.
            if (companyid > 0 && invoiceid > 0)
            {
                String sqlStatement = "SELECT LocationId FROM rs_tblInvoice WHERE invoiceid=@invoiceid AND CompanyId=@CompanyId";
                SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@invoiceid";
                param.Value = invoiceid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    // Only the first row is read; with no ORDER BY, which row comes first among
                    // duplicates is not fixed. A NULL LocationId becomes an empty string, which
                    // int.Parse rejects with a FormatException.
                    locationID = int.Parse(dr["LocationId"].ToString());
                }
                // Closing the reader also closes its connection because of CloseConnection, so no
                // separate connection close follows.
                dr.Close();
            }
            return locationID;
        }

        public static int GetLocationIDByAppointmentID(int companyid, int appointmentid)
        {
            int locationID = 0;
            // Follows the same steps as GetLocationIDByInvoiceID, but for appointments: it returns
            // 0 for non-positive ids or when no appointment of this company matches.
            if (companyid > 0 && appointmentid > 0)
            {
                String sqlStatement = "SELECT LocationId FROM rs_tblAppointment WHERE AppointmentID=@AppointmentID AND CompanyId=@CompanyId";
                SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@AppointmentID";
                param.Value = appointmentid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    locationID = int.Parse(dr["LocationId"].ToString());
                }
                dr.Close();
            }
            return locationID;
        }

        public static int GetLocationIDByEstimateID(int companyid, int estimateid)
        {
            int locationID = 0;
            // Follows the same steps for estimates: 0 for non-positive ids or when the estimate is
            // not found for this company.
            if (companyid > 0 && estimateid > 0)
            {
                String sqlStatement = "SELECT LocationId FROM rs_tblEstimate WHERE estimateid=@estimateid AND CompanyId=@CompanyId";
                SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@estimateid";
                param.Value = estimateid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    locationID = int.Parse(dr["LocationId"].ToString());
                }
                dr.Close();
            }
            return locationID;

        }

        public static int GetLocationIDByWorkOrderID(int companyid, int WorkOrderid)
        {
            int locationID = 0;
            // Follows the same steps for work orders; a work order of another company gives 0.
            if (companyid > 0 && WorkOrderid > 0)
            {
                String sqlStatement = "SELECT LocationId FROM rs_tblWorkOrder WHERE workorderid=@WorkOrderId AND CompanyId=@CompanyId";
                SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@WorkOrderid";
                param.Value = WorkOrderid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    locationID = int.Parse(dr["LocationId"].ToString());
                }
                dr.Close();
            }
            return locationID;

        }

        public static int GetWorkOrderIDByInvoiceID(int companyid, int invoiceid)
        {
            int WorkOrderid = 0;
            if (companyid > 0 && invoiceid > 0)
            {
                // Reads from the vw_WorkOrderInvoice view keyed by invoice id. Of the three
                // selected columns, only WorkOrderId is used.
                String sqlStatement = "SELECT WorkOrderId, LocationId, CompanyId FROM vw_WorkOrderInvoice WHERE InvoiceId=@InvoiceId AND CompanyId=@CompanyId";
                SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@InvoiceId";
                param.Value = invoiceid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    // The reader's column-name lookup falls back to a case-insensitive match, so
                    // workorderid finds the WorkOrderId column.
                    WorkOrderid = int.Parse(dr["workorderid"].ToString());
                }
                dr.Close();
            }
            return WorkOrderid;

        }

        public static int GetEstimateIDByEstimateID(int companyid, int estimateid)
        {
            int estimateID = 0;
            if (companyid > 0 && estimateid > 0)
            {
                // Returns the passed estimate id itself when vw_Estimate holds it for this
                // company, and 0 otherwise. For example, estimate 7 gives 7 if found and 0 if not,
                // so the method acts as a company-scoped existence check.
                String sqlStatement = "SELECT EstimateId, LocationId, CompanyId FROM vw_Estimate WHERE EstimateId=@EstimateId AND CompanyId=@CompanyId";
                SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@EstimateId";
                param.Value = estimateid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    estimateID = int.Parse(dr["EstimateId"].ToString());
                }
                dr.Close();
            }
            return estimateID;
        }

        public static int GetEstimateIDByTaskID(int companyid, int taskid)
        {
            int estimateID = 0;
            if (companyid > 0 && taskid > 0)
            {
                // Maps a task to its estimate through rs_tblEstimateTask. If the task appears in
                // several rows, only the first row returned is used.
                String sqlStatement = "SELECT EstimateId, LocationId, CompanyId FROM rs_tblEstimateTask WHERE taskid=@taskid AND CompanyId=@CompanyId";
                SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@taskid";
                param.Value = taskid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    estimateID = int.Parse(dr["EstimateId"].ToString());
                }
                dr.Close();
            }
            return estimateID;
        }

        public static int GetWorkOrderIDByTaskID(int companyid, int taskid)
        {
            int workOrderID = 0;
            if (companyid > 0 && taskid > 0)
            {
                // Maps a task to its work order through rs_tblWorkOrderTask, using only the first
                // row when there are several; no match gives 0.
                String sqlStatement = "SELECT WorkOrderId, LocationId, CompanyId FROM rs_tblWorkOrderTask WHERE taskid=@taskid AND CompanyId=@CompanyId";
                SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@taskid";
                param.Value = taskid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    workOrderID = int.Parse(dr["workorderid"].ToString());
                }
                dr.Close();
            }
            return workOrderID;
        }

        public static int GetWorkOrderIDByIssueID(int companyid, int issueid)
        {
            int workOrderID = 0;
            if (companyid > 0 && issueid > 0)
            {
                // Maps an issue to its work order. A NULL WorkOrderId on the issue row makes
                // int.Parse throw rather than return 0.
                String sqlStatement = "SELECT WorkOrderId, LocationId, CompanyId FROM rs_tblIssue WHERE issueid=@issueid AND CompanyId=@CompanyId";
                SqlCommand cmd = new SqlCommand(sqlStatement, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@issueid";
                param.Value = issueid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                // The try/finally closes the reader, and through CloseConnection the connection,
                // even when int.Parse throws.
                try
                {
                    if (dr.HasRows)
                    {
                        dr.Read();
                        workOrderID = int.Parse(dr["workorderid"].ToString());
                    }
                }
                finally
                {
                    dr.Close();
                }
            }
            return workOrderID;
        }
        #endregion
    }

}
