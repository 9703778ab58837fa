/*
 * Shows a modal popup that holds a Google map with markers for records looked up by id. Each
 * ShowMap method that has a body opens its own SQL connection and runs a parameterised query. The
 * query joins street, city, state and zip into one Location string. The method then builds an HTML
 * info text per row and passes it to LoadMap, which also centres the map, or, for all company
 * locations, to LoadMultipleMarkers. The map is made visible only when rows come back, the popup
 * is always shown, and btnModalMapOK_Click hides both again, so the next lookup must find rows
 * before the map reappears.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Configuration;

using System.Net.Mail;
using System.Security;
using System.Security.Cryptography;

using priraLio.Web;

using priraLio.Web.RS.Controls;

using Artem.Google.UI;
using Telerik.Web.UI;

namespace priraLio.Web.RS.Controls
{
    public partial class ModalViewMapControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Sets the map centre to the address and adds one marker there. It is called once per row,
        /// so with several rows the centre ends on the last row while every marker stays. Nothing
        /// here clears GoogleMap1.Markers, so markers added by earlier calls on the same control
        /// instance remain.
        /// </summary>
        private void LoadMap(string address, string title, string info)
        {
            Marker address2 = new Marker();
            address2.Address = address;
            address2.Title = title;
            address2.Info = info;
            GoogleMap1.Address = address;
            GoogleMap1.Markers.Add(address2);
        }

        /// <summary>
        /// Adds one marker at the given address as LoadMap does, but leaves the map centre alone,
        /// so a caller can place many markers in one view.
        /// </summary>
        private void LoadMultipleMarkers(string address, string title, string info)
        {
            Marker marker = new Marker();
            marker.Address = address;
            marker.Title = title;
            marker.Info = info;
            GoogleMap1.Markers.Add(marker);
        }

        /// <summary>
        /// Places a marker for every distinct address among the company's locations; these markers
        /// get no title, and their info is only the encoded address.
        /// </summary>
        public void ShowMapAllLocations(int companyid)
        {
            string strAddress = "";
            string strTitle = "";
            string strInfo = "";
 
            // DISTINCT compares the joined string, so two locations with the same street, city,
            // state and zip give one marker; for example, 12 Main St, Springfield, IL and 62701
            // become "12 Main St, Springfield, IL 62701". In SQL Server with default settings, a
            // NULL in any part makes the whole Location NULL.
            string strSELECT = "SELECT DISTINCT Street + ', ' + City + ', ' + State + ' ' + Zip AS Location "
                + "FROM dbo.rs_tblLocation "
                + "WHERE CompanyId=@CompanyId";

            SqlConnection conMain;
            SqlCommand cmdMain;
            SqlParameter sqlParam;

            // GetRSCompanyConnectionString gives the name of the company's connection string entry
            // in configuration; if no entry has that name the indexer returns null and ToString
            // throws.
            conMain = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            cmdMain = new SqlCommand(strSELECT, conMain);

            // Typed as Int, so the company id is sent as a parameter value and not spliced into
            // the SQL text.
            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@companyid";
            sqlParam.Value = companyid;
            cmdMain.Parameters.Add(sqlParam);

            conMain.Open();
            // CommandBehavior.CloseConnection ties the connection to the reader, so closing the
            // reader would also close the connection; the explicit Close below ends it here.
            SqlDataReader dreader = cmdMain.ExecuteReader(CommandBehavior.CloseConnection);

            // Declared outside the loop because its last value is used after the loop. It is empty
            // when no rows came back or when the last row's Location was NULL.
            string locations = "";
            if (dreader.HasRows)
            {
                // Visible is set only when the query found rows; with no rows the popup still
                // opens below, with the map left as it was.
                GoogleMap1.Visible = true;
                while (dreader.Read())
                {
                    // Reset per row so that a NULL Location does not reuse the previous row's
                    // address.
                    locations = "";
                    strAddress = "";
                    strTitle = "";
                    strInfo = "";

                    if (dreader["Location"] != System.DBNull.Value) { locations = dreader["Location"].ToString(); }

                    // HtmlEncode makes any markup in the stored address show as plain text in the
                    // info window.
                    strInfo = HttpUtility.HtmlEncode(locations);

                    // Rows whose Location was NULL are skipped instead of adding a marker at an
                    // empty address.
                    if (locations != "")
                    {
                        LoadMultipleMarkers(locations, strTitle, strInfo);
                    }
                }
            }
            // The map is centred on the last location read.
            GoogleMap1.Address = locations;
            conMain.Close();

            // The popup opens whether or not any marker was added.
            mpeModalViewMap.Show();
        }

        /// <summary>
        /// Maps one location of the company and centres on it. Because of the CompanyId filter, a
        /// location id that belongs to another company returns no row and no marker.
        /// </summary>
        public void ShowMapDataByLocationID(int companyid, int locationid)
        {
            string strAddress = "";
            string strTitle = "";
            string strInfo = "";

            string strSELECT = "SELECT Street + ', ' + City + ', ' + State + ' ' + Zip AS Location, LocationId "
                + "FROM dbo.rs_tblLocation "
                + "WHERE LocationId=@LocationId "
                + "AND CompanyId=@CompanyId";

            SqlConnection conMain;
            SqlCommand cmdMain;
            SqlParameter sqlParam;

            conMain = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            cmdMain = new SqlCommand(strSELECT, conMain);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@locationid";
            sqlParam.Value = locationid;
            cmdMain.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@companyid";
            sqlParam.Value = companyid;
            cmdMain.Parameters.Add(sqlParam);

            conMain.Open();
            SqlDataReader dreader = cmdMain.ExecuteReader(CommandBehavior.CloseConnection);

            if (dreader.HasRows)
            {
                GoogleMap1.Visible = true;
                while (dreader.Read())
                {
                    strAddress = "";
                    strTitle = "";
                    strInfo = "";
                    if (dreader["Location"] != System.DBNull.Value) { strAddress = dreader["Location"].ToString(); }
                    // The title is plain text such as "LocationID: 7". The info joins the encoded
                    // title and address with a <br/>, giving for example "LocationID: 7<br/>12
                    // Main St, Springfield, IL 62701".
                    if (dreader["LocationID"] != System.DBNull.Value) { strTitle = "LocationID: " + dreader["LocationID"].ToString(); }
                    strInfo = HttpUtility.HtmlEncode(strTitle) + "<br/>" + HttpUtility.HtmlEncode(strAddress);

                    // LoadMap both centres and marks, so this single-row lookup gives a map
                    // centred on its one marker.
                    if (strAddress != "") LoadMap(strAddress, strTitle, strInfo);
                }
            }
            conMain.Close();

            mpeModalViewMap.Show();
        }

        /// <summary>
        /// Takes the same steps as ShowMapDataByLocationID but reads rs_tblProperty, giving a title
        /// such as "PropertyID: 15".
        /// </summary>
        public void ShowMapDataByPropertyID(int companyid, int propertyid)
        {
            string strAddress = "";
            string strTitle = "";
            string strInfo = "";

            string strSELECT = "SELECT Street + ', ' + City + ', ' + State + ' ' + Zip AS Location, PropertyID "
                + "FROM dbo.rs_tblProperty "
                + "WHERE PropertyID=@propertyid "
                + "AND CompanyId=@CompanyId";

            SqlConnection conMain;
            SqlCommand cmdMain;
            SqlParameter sqlParam;

            conMain = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            cmdMain = new SqlCommand(strSELECT, conMain);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@propertyid";
            sqlParam.Value = propertyid;
            cmdMain.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@companyid";
            sqlParam.Value = companyid;
            cmdMain.Parameters.Add(sqlParam);

            conMain.Open();
            SqlDataReader dreader = cmdMain.ExecuteReader(CommandBehavior.CloseConnection);

            if (dreader.HasRows)
            {
                GoogleMap1.Visible = true;
                while (dreader.Read())
                {
                    strAddress = "";
                    strTitle = "";
                    strInfo = "";
                    if (dreader["Location"] != System.DBNull.Value) { strAddress = dreader["Location"].ToString(); }
                    if (dreader["PropertyID"] != System.DBNull.Value) { strTitle = "PropertyID: " + dreader["PropertyID"].ToString(); }
                    strInfo = HttpUtility.HtmlEncode(strTitle) + "<br/>" + HttpUtility.HtmlEncode(strAddress);

                    if (strAddress != "") LoadMap(strAddress, strTitle, strInfo);
                }
            }
            conMain.Close();

            mpeModalViewMap.Show();
        }

        /// <summary>
        /// Unlike the other lookups, this one filters only on MLSID and takes no company id: it
        /// reads the main database, as the public MLS list does, so a visitor can map a listing.
        /// </summary>
        public void ShowMapDataByMLSID(int mlsid)
        {
            string strAddress = "";
            string strTitle = "";
            string strInfo = "";

            string strSELECT = "SELECT Street + ', ' + City + ', ' + State + ' ' + Zip AS Location, MLSID "
                + "FROM dbo.rs_tblMLS "
                + "WHERE MLSID=@mlsid";

            SqlConnection conMain;
            SqlCommand cmdMain;
            SqlParameter sqlParam;

            conMain = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());

            cmdMain = new SqlCommand(strSELECT, conMain);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@mlsid";
            sqlParam.Value = mlsid;
            cmdMain.Parameters.Add(sqlParam);

            conMain.Open();
            SqlDataReader dreader = cmdMain.ExecuteReader(CommandBehavior.CloseConnection);

            if (dreader.HasRows)
            {
                GoogleMap1.Visible = true;
                while (dreader.Read())
                {
                    strAddress = "";
                    strTitle = "";
                    strInfo = "";
                    if (dreader["Location"] != System.DBNull.Value) { strAddress = dreader["Location"].ToString(); }
                    // Gives a title such as "MLSID: 301"; the info then holds the encoded title
                    // and address joined by a <br/>.
                    if (dreader["MLSID"] != System.DBNull.Value) { strTitle = "MLSID: " + dreader["MLSID"].ToString(); }
                    strInfo = HttpUtility.HtmlEncode(strTitle) + "<br/>" + HttpUtility.HtmlEncode(strAddress);

                    if (strAddress != "") LoadMap(strAddress, strTitle, strInfo);
                }
            }
            conMain.Close();

            mpeModalViewMap.Show();
        }
        public void ShowMapDataByCallID(int companyid, int callid)
        {
        }

        /// <summary>
        /// Maps one work order of the company from the rs_vwMapWorkOrder view. Because of SELECT *,
        /// the view must expose Location, workorderid, AssignTo, WorkOrderName and TypeName. Each
        /// is read by name below, and a column that is absent makes the reader throw
        /// IndexOutOfRangeException.
        /// </summary>
        public void ShowMapDataByWorkOrderID(int companyid, int WorkOrderid)
        {
            string strAddress = "";
            string strTitle = "";
            string strInfo = "";
            string strAssignTo = "";
            string strSELECT = "SELECT * FROM rs_vwMapWorkOrder "
                                + "WHERE workorderid=@WorkOrderId "
                                + "AND CompanyId=@CompanyId";

            SqlConnection conMain;
            SqlCommand cmdMain;
            SqlParameter sqlParam;

            conMain = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            cmdMain = new SqlCommand(strSELECT, conMain);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@WorkOrderid";
            sqlParam.Value = WorkOrderid;
            cmdMain.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@companyid";
            sqlParam.Value = companyid;
            cmdMain.Parameters.Add(sqlParam);

            conMain.Open();
            SqlDataReader dreader = cmdMain.ExecuteReader(CommandBehavior.CloseConnection);

            if (dreader.HasRows)
            {
                GoogleMap1.Visible = true;
                while (dreader.Read())
                {
                    strAddress = "";
                    strTitle = "";
                    strInfo = "";
                    if (dreader["Location"] != System.DBNull.Value) strAddress = dreader["Location"].ToString();

                    // The title keeps its " - " even when WorkOrderName is NULL, so it can end as
                    // "WorkOrder ID: 42 - ".
                    strTitle = "WorkOrder ID: " + dreader["workorderid"].ToString() + " - ";
                    // AssignTo is encoded here and carries its own <br/> tags, so it is later
                    // appended to the info as finished HTML.
                    if (dreader["AssignTo"] != System.DBNull.Value) { strAssignTo = "<br/>AssignTo:<br/>" + HttpUtility.HtmlEncode(dreader["AssignTo"].ToString()); }
                    if (dreader["WorkOrderName"] != System.DBNull.Value)
                    {
                        strTitle += dreader["WorkOrderName"].ToString();
                    }
                    // Info is built in this order: encoded title, TypeName when present, encoded
                    // address, then AssignTo. For example: "WorkOrder ID: 42 - Roof
                    // repair<br/>Repair<br/>12 Main St, Springfield, IL
                    // 62701<br/>AssignTo:<br/>Crew 2".
                    strInfo = HttpUtility.HtmlEncode(strTitle);
                    if (dreader["TypeName"] != System.DBNull.Value) { strInfo = strInfo + "<br/>" + HttpUtility.HtmlEncode(dreader["TypeName"].ToString()); }
                    strInfo = strInfo + "<br/>" + HttpUtility.HtmlEncode(strAddress);
                    strInfo = strInfo + strAssignTo;
                    
                    if (strAddress != "") LoadMap(strAddress, strTitle, strInfo);
                }
            }
            conMain.Close();

            mpeModalViewMap.Show();
        }

        /// <summary>
        /// Maps one estimate from the rs_vwMapEstimate view, with the same info layout as work
        /// orders but without the AssignTo part. The view must expose Location, EstimateID,
        /// WorkOrderName and TypeName.
        /// </summary>
        public void ShowMapDataByEstimateID(int companyid, int Estimateid)
        {
            string strAddress = "";
            string strTitle = "";
            string strInfo = "";

            string strSELECT = "SELECT * FROM rs_vwMapEstimate "
                + "WHERE EstimateId=@EstimateId "
                + "AND CompanyId=@CompanyId";

            SqlConnection conMain;
            SqlCommand cmdMain;
            SqlParameter sqlParam;

            conMain = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            cmdMain = new SqlCommand(strSELECT, conMain);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@Estimateid";
            sqlParam.Value = Estimateid;
            cmdMain.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@companyid";
            sqlParam.Value = companyid;
            cmdMain.Parameters.Add(sqlParam);

            conMain.Open();
            SqlDataReader dreader = cmdMain.ExecuteReader(CommandBehavior.CloseConnection);

            if (dreader.HasRows)
            {
                GoogleMap1.Visible = true;
                while (dreader.Read())
                {
                    strAddress = "";
                    strTitle = "";
                    strInfo = "";
                    if (dreader["Location"] != System.DBNull.Value) strAddress = dreader["Location"].ToString();

                    // Produces, for example, "Estimate ID: 9 - ", followed by WorkOrderName when
                    // it is not NULL.
                    strTitle = "Estimate ID: " + dreader["EstimateID"].ToString() + " - ";
                    if (dreader["WorkOrderName"] != System.DBNull.Value)
                    {
                        strTitle += dreader["WorkOrderName"].ToString();
                    }
                    strInfo = HttpUtility.HtmlEncode(strTitle);
                    if (dreader["TypeName"] != System.DBNull.Value) { strInfo = strInfo + "<br/>" + HttpUtility.HtmlEncode(dreader["TypeName"].ToString()); }
                    strInfo = strInfo + "<br/>" + HttpUtility.HtmlEncode(strAddress);

                    if (strAddress != "") LoadMap(strAddress, strTitle, strInfo);
                }
            }
            conMain.Close();

            mpeModalViewMap.Show();
        }

        /// <summary>
        /// Maps a client's billing address, built from the Billing street, city, state and zip code
        /// columns of rs_tblClient.
        /// </summary>
        public void ShowMapDataByBillingClientID(int companyid, int Clientid)
        {
            string strAddress = "";
            string strTitle = "";
            string strInfo = "";

            string strSELECT = "SELECT BillingStreet + ', ' + BillingCity + ', ' + BillingState + ' ' + BillingZipCode AS Location, ClientId "
                + "FROM dbo.rs_tblClient "
                + "WHERE ClientId=@ClientId "
                + "AND CompanyId=@CompanyId";

            SqlConnection conMain;
            SqlCommand cmdMain;
            SqlParameter sqlParam;

            conMain = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            cmdMain = new SqlCommand(strSELECT, conMain);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@Clientid";
            sqlParam.Value = Clientid;
            cmdMain.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = SqlDbType.Int;
            sqlParam.ParameterName = "@companyid";
            sqlParam.Value = companyid;
            cmdMain.Parameters.Add(sqlParam);

            conMain.Open();
            SqlDataReader dreader = cmdMain.ExecuteReader(CommandBehavior.CloseConnection);

            if (dreader.HasRows)
            {
                GoogleMap1.Visible = true;
                while (dreader.Read())
                {
                    strAddress = "";
                    strTitle = "";
                    strInfo = "";
                    if (dreader["Location"] != System.DBNull.Value) { strAddress = dreader["Location"].ToString(); }
                    // strTitle is never filled in this method, so the marker has no title and the
                    // info starts with a bare <br/> before the encoded address.
                    strInfo = HttpUtility.HtmlEncode(strTitle) + "<br/>" + HttpUtility.HtmlEncode(strAddress);

                    if (strAddress != "") LoadMap(strAddress, strTitle, strInfo);
                }
            }
            conMain.Close();

            mpeModalViewMap.Show();
        }
        public void ShowMapDataByWorkOrderStatusID(int companyid, int WorkOrderstatusid)
        {
        }
        #region Buttons
        /// <summary>
        /// Hiding the map as well as the popup means a later ShowMap call shows the map again only
        /// if its query returns rows.
        /// </summary>
        protected void btnModalMapOK_Click(object sender, EventArgs e)
        {
            GoogleMap1.Visible = false;
            mpeModalViewMap.Hide();
        }
        #endregion

        protected void btnLocationDetail_Click(object sender, EventArgs e)
        {
        }
    }
}
