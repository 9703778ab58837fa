/*
 * Lists appointments in a grid, either for one location or for a whole company, and handles
 * adding, opening and deleting them from that grid. A host page calls LoadAppointmentDataByID or
 * LoadAppointmentDataByAll to fill gvLocationAppointment. The ByID path stores the location id in
 * hfLocationId so that later postback handlers can read it. When that field is empty, the select
 * and delete handlers look the location up from the appointment id instead. Adding and deleting
 * depend on the user's rights, and both adding and opening go through
 * ucModalManageAppointmentControl.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{

    public partial class LocationAppointmentListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the appointment modal for the location held in hfLocationId, passing 0 as the
        /// appointment id where the select handler passes an existing one. An empty field gives 0
        /// and nothing opens; a non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        protected void btnAddAppointmentToLocation_Click(object sender, EventArgs e)
        {
            RSUserIdentity user = GetRSUserIdentity();
            if (user.RSCanWrite)
            {
                int p_company = user.RSCompanyId;
                int p_Locationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                if (p_Locationid > 0)
                    ucModalManageAppointmentControl.ShowModal(p_company, p_Locationid, 0);
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            }
        }

        /// <summary>
        /// Deleting needs both write and delete rights. The row's first data key is read as the
        /// appointment id.
        /// </summary>
        protected void gvAppointments_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            RSUserIdentity user = GetRSUserIdentity();
            if (user.RSCanWrite && user.RSCanDelete)
            {

                int p_company = user.RSCompanyId;
                int appointmentId = Convert.ToInt32(gvLocationAppointment.DataKeys[e.RowIndex].Value);
                int locationId = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                // With no stored location, as after LoadAppointmentDataByAll, the location is
                // looked up from the appointment so that RemoveAppointment receives a positive
                // location id.
                if (locationId == 0) locationId = RSSBMCommonFunctions.GetLocationIDByAppointmentID(p_company, appointmentId);
                RemoveAppointment(p_company, locationId, appointmentId);
                // This success message follows whether or not RemoveAppointment's guard let the
                // delete run.
                ucModalActionMessageControl.ShowModal("Appointment deleted successfully!", Request.RawUrl, true);
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            }
        }

        /// <summary>
        /// Deletes one appointment row only when all three ids are positive. It matches on company
        /// and location as well as appointment id, so an id from another company or location
        /// removes nothing.
        /// </summary>
        private void RemoveAppointment(int p_companyid, int p_locationid, int p_appoimentid)
        {
            if (p_companyid > 0 && p_locationid > 0 && p_appoimentid > 0)
            {
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();

                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@locationid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, p_locationid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, p_companyid);
                SQLHelper.AddParamToSQLCmd(cmd, "@appointmentid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, p_appoimentid);
                SQLHelper.SetCommandType(cmd, System.Data.CommandType.Text, "DELETE FROM rs_tblAppointment WHERE AppointmentId=@appointmentId AND LocationId=@locationid AND  CompanyId=@companyid");
                SQLHelper.ExecuteScalarCmd(cmd);
                int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            }
        }

        /// <summary>
        /// Opens the modal for the clicked row's appointment. Unlike the add and delete handlers,
        /// it checks no rights.
        /// </summary>
        protected void gvAppointments_SelectedIndexChanged(object sender, EventArgs e)
        {
            RSUserIdentity user = GetRSUserIdentity();
            int p_company = user.RSCompanyId;
            int appointmentId = Convert.ToInt32(gvLocationAppointment.SelectedValue.ToString());
            int locationId = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
            if (locationId == 0) locationId = RSSBMCommonFunctions.GetLocationIDByAppointmentID(p_company, appointmentId);
            ucModalManageAppointmentControl.ShowModal(p_company, locationId, appointmentId);
        }

        /// <summary>
        /// Fills the grid with one location's appointments, newest Start first, with the type name
        /// looked up in rs_tblType by AppointmentTypeID. If either id is not positive, only the
        /// label changes and the grid is not rebound.
        /// </summary>
        public void LoadAppointmentDataByID(int companyid, int locationid)
        {

            lblAppointment.Text = "Location Scheduled Visit History";
            if (companyid > 0 && locationid > 0)
            {
                // Stored before the query so that later postbacks to the add, select and delete
                // handlers know the location.
                hfLocationId.Value = locationid.ToString();
                SqlCommand cmd;
                SqlParameter paraid;
                SqlConnection conn;
                string strFields = "SELECT AppointmentId, Subject,[Start],[End],Description,Response,Location,AssignTo as EmployeeName,(select t.typename from rs_tbltype t where t.typeid=AppointmentTypeID) as AppointmentType,Status,LocationId FROM [rs_tblAppointment] WHERE CompanyId=@CompanyID AND LocationId=@LocationID ORDER BY Start DESC";
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                cmd = new SqlCommand(strFields, conn);

                paraid = new SqlParameter();
                paraid.SqlDbType = System.Data.SqlDbType.Int;
                paraid.ParameterName = "@companyid";
                paraid.Value = companyid;
                cmd.Parameters.Add(paraid);

                paraid = new SqlParameter();
                paraid.SqlDbType = System.Data.SqlDbType.Int;
                paraid.ParameterName = "@locationid";
                paraid.Value = locationid;
                cmd.Parameters.Add(paraid);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Opened explicitly, so Fill leaves it open and the Close below is what releases
                // it.
                conn.Open();

                DataSet ds = new DataSet();
                da.Fill(ds);
                gvLocationAppointment.DataSource = ds;
                gvLocationAppointment.DataBind();
                conn.Close();
            }
        }

        /// <summary>
        /// Lists every appointment of the company with the same columns and order as
        /// LoadAppointmentDataByID. The add button is hidden because adding needs a location.
        /// hfLocationId is not set here, so the select and delete handlers resolve each row's
        /// location through GetLocationIDByAppointmentID.
        /// </summary>
        public void LoadAppointmentDataByAll(int companyid)
        {
            btnAddAppointment.Visible = false;
            lblAppointment.Text = "Service Visits";
            if (companyid > 0)
            {
                SqlCommand cmd;
                SqlParameter paraid;
                SqlConnection conn;
                string strFields = "SELECT AppointmentId, Subject,[Start],[End],Description,Response,Location,AssignTo as EmployeeName,(select t.typename from rs_tbltype t where t.typeid=AppointmentTypeID) as AppointmentType,Status,LocationId FROM [rs_tblAppointment] WHERE CompanyId=@CompanyID ORDER BY Start DESC";
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                cmd = new SqlCommand(strFields, conn);

                paraid = new SqlParameter();
                paraid.SqlDbType = System.Data.SqlDbType.Int;
                paraid.ParameterName = "@companyid";
                paraid.Value = companyid;
                cmd.Parameters.Add(paraid);
                
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                conn.Open();

                DataSet ds = new DataSet();
                da.Fill(ds);
                gvLocationAppointment.DataSource = ds;
                gvLocationAppointment.DataBind();
                conn.Close();
            }
        }

    }

}
