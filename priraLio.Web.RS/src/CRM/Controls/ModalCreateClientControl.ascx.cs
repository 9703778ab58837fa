/*
 * Presents a popup form for entering a new client and inserts it as a row in rs_tblClient.
 * ShowModal clears the hfIsDirty flag and opens the popup. btnSaveClient_Click reads the trimmed
 * text boxes, adds the logged-in user's company and employee ids, runs a parameterized INSERT
 * through SQLHelper, and then marks the form as saved. btnModalOK_Click closes the popup and, only
 * when that flag shows a save happened, redirects to the current URL so the host page is rebuilt
 * with the new client.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Models.Core;


namespace priraLio.Web.RS.CRM.Controls
{
	public class ModalCreateClientControl : RSBaseUserControl
	{
		protected Panel pnlModalCreateClient;
		protected UpdatePanel UpdatePanelCreateClient;
		/// <summary>
		/// Carries state between the handlers across postbacks: it is "" after ShowModal and "1"
		/// after a successful save, and btnModalOK_Click compares it with "1" to decide whether to
		/// reload.
		/// </summary>
		protected HiddenField hfIsDirty;
		protected ImageButton btnModalOK;
		protected Label lblCreateClientHeader;
		protected Panel pnlCreateClient;
		protected TextBox txtAccountOwner;
		protected TextBox txtInsuredAnnuitantName;
		protected TextBox txtAccountNumber;
		protected TextBox txtAccountType;
		protected RequiredFieldValidator RequiredField_FirstName;
		protected TextBox txtFirstName;
		protected TextBox txtMiddleName;
		protected RequiredFieldValidator RequiredField_LastName;
		protected TextBox txtLastName;
		protected TextBox txtTitle;
		protected TextBox txtEmail;
		protected TextBox txtPhone;
		protected TextBox txtMobile;
		protected TextBox txtFax;
		protected Button btnSaveClient;
		protected Button btnReturn;
		protected Button btnModalHidden;
		protected LinkButton lnkButtonFake;
		/// <summary>
		/// Shown by ShowModal and hidden by btnModalOK_Click; btnSaveClient_Click leaves it open,
		/// so the success message stays visible until OK is pressed.
		/// </summary>
		protected AjaxControlToolkit.ModalPopupExtender mpeModalCreateClient;

		#region protected event(s)
		protected void Page_Load(object sender, EventArgs e)
		{ 
			
		}

		#region modal popup
		/// <summary>
		/// Resetting the flag first means that a reload on OK follows only from a save made after
		/// this opening, not from one made during an earlier opening.
		/// </summary>
		public void ShowModal(int companyid, int EmployeeID)
		{
			this.hfIsDirty.Value = "";
			this.mpeModalCreateClient.Show();
		}
		#endregion

		protected void btnModalOK_Click(object sender, EventArgs e)
		{

			this.mpeModalCreateClient.Hide();

			// A redirect to Request.RawUrl issues a fresh GET of the same page, so its data
			// reflects the inserted row; with no save the page keeps its current state.
			if (this.hfIsDirty.Value == "1")
			{
				Response.Redirect(Request.RawUrl);
			}
		}

		protected void btnSaveClient_Click(object sender, EventArgs e)
		{
			// Company and agent come from the signed-in identity rather than the form, so the new
			// row is tied to the current user's company id and employee id.
			RSUserIdentity userIdentity = GetRSUserIdentity();
			int iCompanyId = userIdentity.RSCompanyId;

			string strSQL;
			// Every user-entered value goes in as a parameter; only Audit_CreateDt is computed in
			// SQL, by GETDATE() on the database server.
			strSQL = "INSERT INTO rs_tblClient (";
			strSQL += "AccountOwner, ";
			strSQL += "InsuredAnnuitantName, ";
			strSQL += "AccountNumber, ";
			strSQL += "AccountType, ";
			strSQL += "FirstName, ";
			strSQL += "MiddleName, ";
			strSQL += "LastName, ";
			strSQL += "Title, ";
			strSQL += "Email, ";
			strSQL += "Phone, ";
			strSQL += "Mobile, ";
			strSQL += "Fax, ";
			strSQL += "Audit_CreateBy, ";
			strSQL += "Audit_CreateDt, ";
			strSQL += "AgentId, ";
			strSQL += "CompanyId) VALUES (";
			strSQL += "@AccountOwner, ";
			strSQL += "@InsuredAnnuitantName, ";
			strSQL += "@AccountNumber, ";
			strSQL += "@AccountType, ";
			strSQL += "@FirstName, ";
			strSQL += "@MiddleName, ";
			strSQL += "@LastName, ";
			strSQL += "@Title, ";
			strSQL += "@Email, ";
			strSQL += "@Phone, ";
			strSQL += "@Mobile, ";
			strSQL += "@Fax, ";
			strSQL += "@CurrentUser, ";
			strSQL += "GETDATE(), ";
			strSQL += "@AgentId, ";
			strSQL += "@CompanyId)";

			// Trim removes leading and trailing spaces, so a box holding only spaces gives an
			// empty string rather than blanks.
			string iAccountOwner = txtAccountOwner.Text.Trim();
			string iInsuredAnnuitantName = txtInsuredAnnuitantName.Text.Trim();
			string iAccountNumber = txtAccountNumber.Text.Trim();
			string iAccountType = txtAccountType.Text.Trim();
			string iFirstName = txtFirstName.Text.Trim();
			string iMiddleName = txtMiddleName.Text.Trim();
			string iLastName = txtLastName.Text.Trim();
			string iTitle = txtTitle.Text.Trim();
			string iEmail = txtEmail.Text.Trim();
			string iPhone = txtPhone.Text.Trim();
			string iMobile = txtMobile.Text.Trim();
			string iFax = txtFax.Text.Trim();
			int iEmployeeId = userIdentity.RSEmployeeId;

			SqlCommand objCommand = new SqlCommand();
			SQLHelper.AddParamToSQLCmd(objCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
			SQLHelper.AddParamToSQLCmd(objCommand, "@AccountOwner", SqlDbType.NVarChar, 50, ParameterDirection.Input, iAccountOwner);
			SQLHelper.AddParamToSQLCmd(objCommand, "@InsuredAnnuitantName", SqlDbType.NVarChar, 50, ParameterDirection.Input, iInsuredAnnuitantName);

			SQLHelper.AddParamToSQLCmd(objCommand, "@AccountType", SqlDbType.NVarChar, 20, ParameterDirection.Input, iAccountType);
			SQLHelper.AddParamToSQLCmd(objCommand, "@AccountNumber", SqlDbType.NVarChar, 15, ParameterDirection.Input, iAccountNumber);

			SQLHelper.AddParamToSQLCmd(objCommand, "@Fax", SqlDbType.NVarChar, 15, ParameterDirection.Input, iFax);
			SQLHelper.AddParamToSQLCmd(objCommand, "@Phone", SqlDbType.NVarChar, 15, ParameterDirection.Input, iPhone);
			SQLHelper.AddParamToSQLCmd(objCommand, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, iEmail);
			SQLHelper.AddParamToSQLCmd(objCommand, "@Mobile", SqlDbType.NVarChar, 15, ParameterDirection.Input, iMobile);
			SQLHelper.AddParamToSQLCmd(objCommand, "@Title", SqlDbType.NVarChar, 25, ParameterDirection.Input, iTitle);

			SQLHelper.AddParamToSQLCmd(objCommand, "@FirstName", SqlDbType.NVarChar, 25, ParameterDirection.Input, iFirstName);
			SQLHelper.AddParamToSQLCmd(objCommand, "@MiddleName", SqlDbType.NVarChar, 25, ParameterDirection.Input, iMiddleName);
			SQLHelper.AddParamToSQLCmd(objCommand, "@LastName", SqlDbType.NVarChar, 25, ParameterDirection.Input, iLastName);

			SQLHelper.AddParamToSQLCmd(objCommand, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, userIdentity.RSCurrentUser);
			SQLHelper.AddParamToSQLCmd(objCommand, "@AgentId", SqlDbType.Int, 0, ParameterDirection.Input, iEmployeeId);
			SQLHelper.AddParamToSQLCmd(objCommand, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, iCompanyId);

			SQLHelper.SetCommandType(objCommand, CommandType.Text, strSQL);
			SQLHelper.ExecuteScalarCmd(objCommand);
			Int32 clientID = Convert.ToInt32(objCommand.Parameters["@ReturnValue"].Value);

			// Disabling the save button keeps a second click in this popup from inserting the same
			// client again, and setting hfIsDirty to "1" makes the OK button reload the page.
			lblCreateClientHeader.Text = "Client Successfully Created!";
			lblCreateClientHeader.ForeColor = System.Drawing.Color.DarkBlue;
			btnSaveClient.Enabled = false;

			this.hfIsDirty.Value = "1";

		}

		#endregion

	}
}
