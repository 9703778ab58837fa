/*
 * Shows one property listing in a form that can be viewed, added, edited, saved with a photo, or
 * deleted, reading from and writing to the company database. The public LoadMLSData and
 * LoadPropertyData fill the lookup lists and copy a stored row into the inputs. On the first
 * request, Page_Load picks either add mode or a read-only view. Edit, Save and Delete each check
 * the signed-in user's rights from GetRSUserIdentity before touching data. Save sends every field
 * to a stored procedure, takes its return value as the listing id, and may then store an uploaded
 * photo under that id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.Modules.MLS.Controls
{
    /// <summary>
    /// Most inputs below are filled by the load methods and read back by btnSave_Click. A new field
    /// therefore has to be added on both sides and to the save parameters.
    /// </summary>
    public class MLSControl : RSBaseUserControl
    {
        #region Controls
        protected Label lblMessage;
        /// <summary>
        /// Holds the listing id as text. It is empty on a new listing, which Save and Delete turn
        /// into 0, and LoadMLSData fills it from the stored row.
        /// </summary>
        protected TextBox txtMLSID;
        protected DropDownList ddlMLSStatus;
        protected CheckBox chkIsOccupied;
        /// <summary>
        /// Shows the stored PhotoPath. It is only set when that column is not null, so otherwise it
        /// keeps the URL it already had.
        /// </summary>
        protected System.Web.UI.WebControls.Image imgPropertyPhoto;
        /// <summary>
        /// Optional photo upload. It is read only after a successful save, and only when its file
        /// name passes IsImageFileName.
        /// </summary>
        protected FileUpload FileUpload1;
        /// <summary>
        /// The text of the selected item decides, through SetPricingModel, whether the single list
        /// price or the sale and rent prices are shown.
        /// </summary>
        protected DropDownList ddlMLSType;
        protected Label lblListPrice;
        protected TextBox txtListPrice;
        /// <summary>
        /// Holds the sale and rent price boxes. It is visible only for a listing type whose text
        /// names both sale and lease.
        /// </summary>
        protected Panel pnlSaleLeasePrice;
        protected TextBox txtSalePrice;
        protected TextBox txtRentPrice;
        protected TextBox txtTax;
        protected TextBox txtHOAFee;
        protected DropDownList ddlHOATerm;
        protected TextBox txtSubdivisionName;
        protected TextBox txtYearBuilt;
        protected RequiredFieldValidator RequiredField_YearBuilt;
        protected TextBox txtSqFt;
        protected DropDownList ddlBedNum;
        protected DropDownList ddlBathNum;
        protected DropDownList ddlPropertyType;
        protected TextBox txtStreet;
        protected TextBox txtCity;
        protected TextBox txtCounty;
        protected TextBox txtState;
        protected TextBox txtZip;
        protected TextBox txtCountry;
        protected TextBox txtElementarySchool;
        protected TextBox txtMiddleSchool;
        protected TextBox txtHighSchool;
        protected TextBox txtDescription;
        protected Button btnEdit;
        protected Button btnSave;
        protected Button btnReturn;
        /// <summary>
        /// Receives the return URL and true after a save or delete. For permission failures it
        /// receives an empty URL and false.
        /// </summary>
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs only the first-request set-up. On postbacks it does nothing, so the button
        /// visibility and enabled state set by earlier handlers carry over.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // With action=add the form opens editable with Save shown. Any other or missing
                // action value gives a read-only view until Edit is pressed.
                if (Request.QueryString["action"] == "add")
                {
                    btnEdit.Visible = false;
                    btnSave.Visible = true;
                }
                else
                {
                    SetControlEnabledState(false);
                }
            }
        }


        /// <summary>
        /// Expects either Session["PreviousURL"] or a referring page to be present. The session
        /// entry wins when both exist.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string strPreviousPage = string.Empty;

            if (Session["PreviousURL"] != null)
                strPreviousPage = Session["PreviousURL"].ToString();
            else
                strPreviousPage = Request.UrlReferrer.ToString();

            Response.Redirect(strPreviousPage);
        }


        /// <summary>
        /// Switching to edit mode only changes the form. Nothing is stored until btnSave_Click
        /// runs, and that handler checks write rights again on its own.
        /// </summary>
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            RSUserIdentity MyRSUserIdentity = GetRSUserIdentity();

            if (MyRSUserIdentity.RSCanWrite)
            {
                SetControlEnabledState(true);

                btnEdit.Visible = false;
                btnSave.Visible = true;
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Needs both write and delete rights; write alone is not enough.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            RSUserIdentity MyRSUserIdentity = GetRSUserIdentity();

            if (MyRSUserIdentity.RSCanWrite && MyRSUserIdentity.RSCanDelete)
            {
                // Empty text means an unsaved listing and becomes 0. Non-numeric text makes
                // int.Parse throw before any database call.
                int nMLSID = (txtMLSID.Text == "") ? 0 : int.Parse(txtMLSID.Text);

                //A new listing that is not saved yet has no id: nothing is deleted
                if (nMLSID > 0)
                {
                    SqlCommand myCommand = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(myCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(myCommand, "@MLSID", SqlDbType.Int, 0, ParameterDirection.Input, nMLSID);
                    SQLHelper.AddParamToSQLCmd(myCommand, "@CompanyID", SqlDbType.Int, 0, ParameterDirection.Input, MyRSUserIdentity.RSCompanyId);
                    // The CompanyID condition limits the delete to the signed-in user's company,
                    // so an id belonging to another company matches no row.
                    SQLHelper.SetCommandType(myCommand, CommandType.Text, "DELETE FROM rs_tblMLS WHERE MLSID=@MLSID AND CompanyID=@CompanyID");
                    SQLHelper.ExecuteScalarCmd(myCommand);

                    //Redirect to a URL
                    string strPreviousPage = string.Empty;

                    if (Session["PreviousURL"] != null)
                        strPreviousPage = Session["PreviousURL"].ToString();
                    else
                        strPreviousPage = Request.UrlReferrer.ToString();

                    // The modal gets the return URL and true only after the delete has run.
                    ucModalActionMessageControl.ShowModal("Property Successfully Deleted!", strPreviousPage, true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
        #endregion

        #region Exposed Functions
        /// <summary>
        /// Called with false for the read-only view and with true by Edit. Both calls go through
        /// the shared helper, which is given this whole control.
        /// </summary>
        public void SetControlEnabledState(bool bstate)
        {
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }

        /// <summary>
        /// Fills the property-type and status lists first. Only when both ids are positive does it
        /// copy the matching property row into the form. It returns true only if a row was found;
        /// otherwise the fields keep their current values.
        /// </summary>
        public bool LoadPropertyData(int companyid, int propertyid)
        {
            Boolean bData = false;

            //Load/Populate DropDown List
            RSDataLookupLoader.LoadTypeDDL(companyid, "PROPERTY_CAT", ddlPropertyType, "< Please select >", "0");
            // Only these two lists are loaded here, so the bed and bath values set below must
            // already be items of their lists.
            RSDataLookupLoader.LoadPublicStatusDDL("MLS_CAT", ddlMLSStatus, "< Please select >", "0");

            if (companyid > 0 && propertyid > 0)
            {
                // Both the property id and the company id filter the row. If several rows match,
                // the ORDER BY makes the newest by Audit_CreateDt the one that is read.
                string sqlCommand = "SELECT * FROM rs_tblProperty WHERE PropertyID=@PropertyID AND CompanyID=@CompanyID ORDER BY Audit_CreateDt DESC";

                SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                SqlCommand myCommand = new SqlCommand(sqlCommand, myConnection);

                SqlParameter myCompanyIDParam = new SqlParameter();
                myCompanyIDParam.SqlDbType = SqlDbType.Int;
                myCompanyIDParam.ParameterName = "@CompanyID";
                myCompanyIDParam.Value = companyid;
                myCommand.Parameters.Add(myCompanyIDParam);

                SqlParameter myPropertyIDParam = new SqlParameter();
                myPropertyIDParam.SqlDbType = SqlDbType.Int;
                myPropertyIDParam.ParameterName = "@PropertyID";
                myPropertyIDParam.Value = propertyid;
                myCommand.Parameters.Add(myPropertyIDParam);

                myConnection.Open();

                // CloseConnection ties the connection to the reader. Only the first row is read,
                // and the connection is closed explicitly afterwards.
                SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                if (myReader.HasRows)
                {
                    myReader.Read();

                    // A null text column yields an empty string here, because DBNull converts to
                    // an empty string.
                    txtStreet.Text = myReader["Street"].ToString();
                    txtCity.Text = myReader["City"].ToString();
                    txtCounty.Text = myReader["County"].ToString();
                    txtState.Text = myReader["State"].ToString();
                    txtCountry.Text = myReader["Country"].ToString();
                    txtZip.Text = myReader["Zip"].ToString();
                    txtSubdivisionName.Text = myReader["SubdivisionName"].ToString();
                    txtSqFt.Text = myReader["SqFt"].ToString();

                    ddlBedNum.SelectedValue = myReader["BedNum"].ToString();
                    ddlBathNum.SelectedValue = myReader["BathNum"].ToString();

                    txtYearBuilt.Text = myReader["YearBuilt"].ToString();
                    txtDescription.Text = myReader["Description"].ToString();
                    txtElementarySchool.Text = myReader["ElementarySchool"].ToString();
                    txtMiddleSchool.Text = myReader["MiddleSchool"].ToString();
                    txtHighSchool.Text = myReader["HighSchool"].ToString();

                    // Nullable columns are guarded, so a null leaves the control's current state
                    // rather than failing the conversion or the list lookup.
                    if (!myReader["IsOccupied"].Equals(DBNull.Value))
                    {
                        bool bNum = Convert.ToBoolean(myReader["IsOccupied"]);
                        chkIsOccupied.Checked = bNum;
                    }

                    if (!myReader["PropertyTypeID"].Equals(DBNull.Value))
                    {
                        string sNum = myReader["PropertyTypeID"].ToString();
                        ddlPropertyType.SelectedValue = sNum;
                    }

                    if (!myReader["PhotoPath"].Equals(DBNull.Value))
                    {
                        imgPropertyPhoto.ImageUrl = myReader["PhotoPath"].ToString();
                    }

                    // Edit is made visible only when a row was loaded. With no row, the button
                    // keeps whatever visibility the markup or Page_Load gave it.
                    btnEdit.Visible = true;
                    bData = true;
                }

                myConnection.Close();
            }

            return bData;
        }

        /// <summary>
        /// Loads every lookup list, including bed and bath lists generated from the bounds 0–20 and
        /// 0–10. It then fills the whole form from rs_uspGetMLSByID and returns true only when a
        /// row came back. An id of 0 or less only loads the lists.
        /// </summary>
        public bool LoadMLSData(int mlsid)
        {
            Boolean bData = false;

            //Load/Populate DropDown List
            RSDataLookupLoader.LoadPublicTypeDDL("PROPERTY_CAT", ddlPropertyType, "< Please select >", "0");
            RSDataLookupLoader.LoadPublicTypeDDL("MLS_CAT", ddlMLSType, "< Please select >", "0");
            RSDataLookupLoader.LoadPublicTypeDDL("HOATERM_CAT", ddlHOATerm, "< Please select >", "0");
            RSDataLookupLoader.LoadIntegerGenDDL(this.ddlBedNum, 0, 20);
            RSDataLookupLoader.LoadDigitGenDDL(this.ddlBathNum, 0, 10);
            RSDataLookupLoader.LoadPublicStatusDDL("MLS_CAT", ddlMLSStatus, "< Please select >", "0");

            if (mlsid > 0)
            {
                RSUserIdentity MyRSUserIdentity = GetRSUserIdentity();

                // The parameters are matched by name, so the order of the Add calls below does not
                // have to follow the order in the EXEC text.
                string sqlCommand = "EXEC rs_uspGetMLSByID @MLSID, @CompanyID";

                SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                SqlCommand myCommand = new SqlCommand(sqlCommand, myConnection);

                SqlParameter myParam = new SqlParameter();
                myParam.SqlDbType = SqlDbType.NVarChar;
                myParam.ParameterName = "@CompanyID";
                // The company comes from the signed-in identity, not from a method argument.
                myParam.Value = MyRSUserIdentity.RSCompanyId;
                myCommand.Parameters.Add(myParam);

                myParam = new SqlParameter();
                myParam.SqlDbType = SqlDbType.Int;
                myParam.ParameterName = "@MLSID";
                myParam.Value = mlsid;
                myCommand.Parameters.Add(myParam);

                myConnection.Open();

                SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                if (myReader.HasRows)
                {
                    myReader.Read();

                    txtMLSID.Text = myReader["MLSID"].ToString();
                    txtListPrice.Text = myReader["ListPrice"].ToString();
                    txtSalePrice.Text = myReader["SalePrice"].ToString();
                    txtRentPrice.Text = myReader["RentPrice"].ToString();
                    txtHOAFee.Text = myReader["HOAFee"].ToString();
                    txtTax.Text = myReader["Tax"].ToString();
                    txtStreet.Text = myReader["Street"].ToString();
                    txtCity.Text = myReader["City"].ToString();
                    txtCounty.Text = myReader["County"].ToString();
                    txtState.Text = myReader["State"].ToString();
                    txtCountry.Text = myReader["Country"].ToString();
                    txtZip.Text = myReader["Zip"].ToString();
                    txtSubdivisionName.Text = myReader["SubdivisionName"].ToString();
                    txtSqFt.Text = myReader["SqFt"].ToString();

                    // Each value must match an item in the lists generated above, or the
                    // SelectedValue setter throws.
                    ddlBedNum.SelectedValue = myReader["BedNum"].ToString();
                    ddlBathNum.SelectedValue = myReader["BathNum"].ToString();

                    txtYearBuilt.Text = myReader["YearBuilt"].ToString();
                    txtDescription.Text = myReader["Description"].ToString();
                    txtElementarySchool.Text = myReader["ElementarySchool"].ToString();
                    txtMiddleSchool.Text = myReader["MiddleSchool"].ToString();
                    txtHighSchool.Text = myReader["HighSchool"].ToString();

                    // Status, HOA term, listing type and property type are ids matched against the
                    // item values of their lists. The unselected entry has the value "0".
                    if (!myReader["Status"].Equals(DBNull.Value))
                    {
                        string sNum = myReader["Status"].ToString();
                        ddlMLSStatus.SelectedValue = sNum;
                    }

                    if (!myReader["IsOccupied"].Equals(DBNull.Value))
                    {
                        bool bNum = Convert.ToBoolean(myReader["IsOccupied"]);
                        chkIsOccupied.Checked = bNum;
                    }

                    if (!myReader["PropertyTypeID"].Equals(DBNull.Value))
                    {
                        string sNum = myReader["PropertyTypeID"].ToString();
                        ddlPropertyType.SelectedValue = sNum;
                    }

                    if (!myReader["HOATerm"].Equals(DBNull.Value))
                    {
                        string sNum = myReader["HOATerm"].ToString();
                        ddlHOATerm.SelectedValue = sNum;
                    }

                    if (!myReader["MLSType"].Equals(DBNull.Value))
                    {
                        string sNum = myReader["MLSType"].ToString();
                        ddlMLSType.SelectedValue = sNum;
                    }

                    if (!myReader["PhotoPath"].Equals(DBNull.Value))
                    {
                        imgPropertyPhoto.ImageUrl = myReader["PhotoPath"].ToString();
                    }

                    btnEdit.Visible = true;
                    bData = true;

                    // Runs after ddlMLSType has been set, so the price boxes shown match the
                    // stored listing type.
                    SetPricingModel();
                }

                myConnection.Close();
            }

            return bData;
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            RSUserIdentity MyRSUserIdentity = GetRSUserIdentity();

            if (!MyRSUserIdentity.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }

            int nMLSID = (txtMLSID.Text == "") ? 0 : int.Parse(txtMLSID.Text);
            // Bed and bath are parsed as float rather than int, so a list value with a fractional
            // part is kept.
            float nBedNum = float.Parse(ddlBedNum.SelectedValue);
            float nBathNum = float.Parse(ddlBathNum.SelectedValue);
            int nSqFt = (txtSqFt.Text == "") ? 0 : int.Parse(txtSqFt.Text);
            int nYearBuilt = (txtYearBuilt.Text == "") ? 0 : int.Parse(txtYearBuilt.Text);
            // The "< Please select >" entries carry the value "0". An unselected property type,
            // HOA term, listing type or status is therefore saved as 0.
            int nPropertyType = int.Parse(ddlPropertyType.SelectedValue);
            string sStreet = txtStreet.Text;
            string sCity = txtCity.Text;
            string sState = txtState.Text;
            string sZip = txtZip.Text;
            string sCounty = txtCounty.Text;
            string sCountry = txtCountry.Text;
            string sSubdivisionName = txtSubdivisionName.Text;
            string sDescription = txtDescription.Text;
            string sElementarySchool = txtElementarySchool.Text;
            string sMiddleSchool = txtMiddleSchool.Text;
            string sHighSchool = txtHighSchool.Text;
            // The currency style accepts a currency symbol and group separators in the current
            // culture, and the cast drops the fraction. For example, "$1,250.75" becomes 1250.75
            // and then 1250 under a US culture. A value beyond the int range makes the cast throw
            // OverflowException.
            int nTax = (txtTax.Text == "") ? 0 : (int)decimal.Parse(txtTax.Text, System.Globalization.NumberStyles.Currency);
            int nListPrice = (txtListPrice.Text == "") ? 0 : (int)decimal.Parse(txtListPrice.Text, System.Globalization.NumberStyles.Currency);
            int nSalePrice = (txtSalePrice.Text == "") ? 0 : (int)decimal.Parse(txtSalePrice.Text, System.Globalization.NumberStyles.Currency);
            int nRentPrice = (txtRentPrice.Text == "") ? 0 : (int)decimal.Parse(txtRentPrice.Text, System.Globalization.NumberStyles.Currency);
            int nHOAFee = (txtHOAFee.Text == "") ? 0 : (int)decimal.Parse(txtHOAFee.Text, System.Globalization.NumberStyles.Currency);
            int nHOATerm = int.Parse(ddlHOATerm.SelectedValue);
            int nMLSType = int.Parse(ddlMLSType.SelectedValue);
            int nMLSStatus = int.Parse(ddlMLSStatus.SelectedValue);
            bool bIsOccupied = chkIsOccupied.Checked;
            // Every save from this form marks the listing as confirmed and approved.
            bool bIsConfirmed = true;
            bool bIsApproved = true;

            //Audit Fields
            RSUserIdentity MyIdentity = GetRSUserIdentity();
            
            SqlCommand myCommand = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(myCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(myCommand, "@BedNum", SqlDbType.Float, 0, ParameterDirection.Input, nBedNum);
            SQLHelper.AddParamToSQLCmd(myCommand, "@BathNum", SqlDbType.Float, 0, ParameterDirection.Input, nBathNum);
            SQLHelper.AddParamToSQLCmd(myCommand, "@SqFt", SqlDbType.Int, 0, ParameterDirection.Input, nSqFt);
            SQLHelper.AddParamToSQLCmd(myCommand, "@YearBuilt", SqlDbType.Int, 0, ParameterDirection.Input, nYearBuilt);
            SQLHelper.AddParamToSQLCmd(myCommand, "@Street", SqlDbType.NVarChar, 250, ParameterDirection.Input, sStreet);
            SQLHelper.AddParamToSQLCmd(myCommand, "@City", SqlDbType.NVarChar, 50, ParameterDirection.Input, sCity);
            SQLHelper.AddParamToSQLCmd(myCommand, "@State", SqlDbType.NVarChar, 50, ParameterDirection.Input, sState);
            SQLHelper.AddParamToSQLCmd(myCommand, "@County", SqlDbType.NVarChar, 50, ParameterDirection.Input, sCounty);
            SQLHelper.AddParamToSQLCmd(myCommand, "@Country", SqlDbType.NVarChar, 50, ParameterDirection.Input, sCountry);            
            SQLHelper.AddParamToSQLCmd(myCommand, "@Zip", SqlDbType.NVarChar, 10, ParameterDirection.Input, sZip);
            SQLHelper.AddParamToSQLCmd(myCommand, "@SubdivisionName", SqlDbType.NVarChar, 250, ParameterDirection.Input, sSubdivisionName);
            SQLHelper.AddParamToSQLCmd(myCommand, "@Description", SqlDbType.NVarChar, 250, ParameterDirection.Input, sDescription);
            SQLHelper.AddParamToSQLCmd(myCommand, "@MLSType", SqlDbType.Int, 0, ParameterDirection.Input, nMLSType);
            SQLHelper.AddParamToSQLCmd(myCommand, "@HOAFee", SqlDbType.Int, 0, ParameterDirection.Input, nHOAFee);
            SQLHelper.AddParamToSQLCmd(myCommand, "@HOATerm", SqlDbType.Int, 0, ParameterDirection.Input, nHOATerm);
            SQLHelper.AddParamToSQLCmd(myCommand, "@Tax", SqlDbType.Int, 0, ParameterDirection.Input, nTax);
            SQLHelper.AddParamToSQLCmd(myCommand, "@ListPrice", SqlDbType.Int, 0, ParameterDirection.Input, nListPrice);
            SQLHelper.AddParamToSQLCmd(myCommand, "@SalePrice", SqlDbType.Int, 0, ParameterDirection.Input, nSalePrice);
            SQLHelper.AddParamToSQLCmd(myCommand, "@RentPrice", SqlDbType.Int, 0, ParameterDirection.Input, nRentPrice);
            SQLHelper.AddParamToSQLCmd(myCommand, "@ElementarySchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, sElementarySchool);
            SQLHelper.AddParamToSQLCmd(myCommand, "@MiddleSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, sMiddleSchool);
            SQLHelper.AddParamToSQLCmd(myCommand, "@HighSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, sHighSchool);
            SQLHelper.AddParamToSQLCmd(myCommand, "@IsOccupied", SqlDbType.Bit, 0, ParameterDirection.Input, bIsOccupied);
            SQLHelper.AddParamToSQLCmd(myCommand, "@IsConfirmed", SqlDbType.Bit, 0, ParameterDirection.Input, bIsConfirmed);
            SQLHelper.AddParamToSQLCmd(myCommand, "@IsApproved", SqlDbType.Bit, 0, ParameterDirection.Input, bIsApproved);
            SQLHelper.AddParamToSQLCmd(myCommand, "@Status", SqlDbType.Int, 0, ParameterDirection.Input, nMLSStatus);
            SQLHelper.AddParamToSQLCmd(myCommand, "@PropertyTypeID", SqlDbType.Int, 0, ParameterDirection.Input, nPropertyType);
            // The signed-in employee is sent as the agent on every save, and the company id comes
            // from the identity rather than from the form.
            SQLHelper.AddParamToSQLCmd(myCommand, "@AgentID", SqlDbType.Int, 0, ParameterDirection.Input, MyIdentity.RSEmployeeId);
            SQLHelper.AddParamToSQLCmd(myCommand, "@MLSID", SqlDbType.Int, 0, ParameterDirection.Input, nMLSID);            
            SQLHelper.AddParamToSQLCmd(myCommand, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, MyIdentity.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(myCommand, "@CompanyID", SqlDbType.Int, 0, ParameterDirection.Input, MyIdentity.RSCompanyId);
            SQLHelper.SetCommandType(myCommand, CommandType.StoredProcedure, "rs_uspSaveMLS");

            SQLHelper.ExecuteScalarCmd(myCommand);

            // The procedure's return value is taken as the saved listing's id. For a new listing,
            // this is the id used in the photo name below.
            int nMLSID_New = Convert.ToInt32(myCommand.Parameters["@ReturnValue"].Value);

            //Check status of the stored procedure execution
            if (nMLSID_New > 0)
            {
                //Set the image URL                    
                if (FileUpload1.HasFile && IsImageFileName(FileUpload1.FileName))
                {
                    // The virtual photo path and its mapped disk path get the same suffix, so the
                    // stored URL names the file that was written. For example, id 57 and "front
                    // view.jpg" give the suffix "57_front_view.jpg".
                    string strDestinationPath = MyIdentity.RSPhotoPath;
                    string strMapPath = Server.MapPath(strDestinationPath);
                    string strSourcePath = FileUpload1.FileName.Replace(" ", "_");

                    strDestinationPath = strDestinationPath + nMLSID_New + "_" + strSourcePath;
                    strMapPath = strMapPath + nMLSID_New + "_" + strSourcePath;

                    // Uploading the same file name again for the same listing writes to the same
                    // path as before.
                    FileUpload1.SaveAs(strMapPath);

                    //Save the image URL to the DB
                    nMLSID = nMLSID_New;

                    // This update is keyed only by MLSID, the id just returned by the save for the
                    // user's company.
                    string sqlCommand = "UPDATE rs_tblMLS SET PhotoPath=@PhotoPath WHERE MLSID=@MLSID";
                    myCommand = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(myCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(myCommand, "@PhotoPath", SqlDbType.NVarChar, 150, ParameterDirection.Input, strDestinationPath);
                    SQLHelper.AddParamToSQLCmd(myCommand, "@MLSID", SqlDbType.Int, 0, ParameterDirection.Input, nMLSID);
                    SQLHelper.SetCommandType(myCommand, CommandType.Text, sqlCommand);

                    SQLHelper.ExecuteScalarCmd_NordaVioMain(myCommand);
                }

                //Redirect to a URL
                string strPreviousPage = string.Empty;

                // Same return target as Return and Delete: the session entry if it is set,
                // otherwise the referring page.
                if (Session["PreviousURL"] != null)
                    strPreviousPage = Session["PreviousURL"].ToString();
                else
                    strPreviousPage = Request.UrlReferrer.ToString();

                ucModalActionMessageControl.ShowModal("Property Successfully Saved!", strPreviousPage, true);

                //Disable Save Button to prevent duplicate information
                btnSave.Enabled = false;

            }
        }        
        #endregion

        #region Helper Functions
        /// <summary>
        /// Re-applies the price layout whenever the listing type changes.
        /// </summary>
        protected void ddlMLSType_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            SetPricingModel();
        }

        /// <summary>
        /// Example: an item text containing both "For Sale" and "Lease" shows the sale and rent
        /// boxes and hides the single list price. "For Sale" alone, or the unselected entry, shows
        /// the list price. Contains is case-sensitive here.
        /// </summary>
        private void SetPricingModel()
        {
            string strMLSType = ddlMLSType.SelectedItem.Text;

            if (strMLSType.Contains("For Sale") && strMLSType.Contains("Lease"))
            {
                pnlSaleLeasePrice.Visible = true;
                lblListPrice.Visible = false;
                txtListPrice.Visible = false;
            }
            else
            {
                pnlSaleLeasePrice.Visible = false;
                lblListPrice.Visible = true;
                txtListPrice.Visible = true;
            }
        }
        #endregion

        /// <summary>
        /// Accepts a name only when its extension, in any case, appears in some installed GDI+
        /// decoder's extension list, as the other photo uploads do; the photo folder lies inside the web site.
        /// </summary>
        private static bool IsImageFileName(string fileName)
        {
            // GetExtension keeps the dot, e.g. ".jpg", and returns empty for a name without one;
            // such a name is rejected.
            string ext = System.IO.Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(ext)) return false;

            foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
            {
                // Each codec lists its patterns separated by semicolons in the form "*.EXT".
                // Trimming the star leaves ".EXT" to compare with the extension, so "house.Jpeg"
                // matches ".JPEG".
                foreach (string pattern in codec.FilenameExtension.Split(';'))
                {
                    if (string.Equals(pattern.Trim().TrimStart('*'), ext, StringComparison.OrdinalIgnoreCase)) return true;
                }
            }

            // Reached only when no installed decoder lists the extension.
            return false;
        }
    }
}
