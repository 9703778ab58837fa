/*
 * Searches the signed-in user's company contacts and shows them in a paged, sortable grid. A
 * search click calls LoadContactListData with the company id from the user's identity. That method
 * builds a WHERE clause from the filled search boxes, binds the result and stores the table in
 * Session, where the sort handler reads it back. The add button checks write permission before
 * redirecting to the contact detail page, and reset reloads the page to clear the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ContactListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The company always comes from the signed-in identity, never from a form field, so a
        /// search stays within that company.
        /// </summary>
        protected void btnSearchContacts_Click(object sender, EventArgs e)
        {
            LoadContactListData(GetRSUserIdentity().RSCompanyId);
        }

        protected void btnResetSearch_Click(object sender, EventArgs e)
        {
            // Redirecting to the same URL turns the postback into a fresh GET, so every search box
            // and the grid go back to their initial markup state.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Builds the query text and a list of parameter names side by side. Every clause appended
        /// to cmdParamstr adds its placeholder to cmdparamlist, and the loop below creates one
        /// parameter per name, so clauses and names must change together.
        /// </summary>
        public void LoadContactListData(int companyid)
        {
            SqlCommand cmd;
            string cmdText = @"SELECT * FROM [rs_tblContact]";
            string cmdParamstr = " where companyid=@companyid";

            List<string> cmdparamlist = new List<string>();
            cmdparamlist.Add("@companyid");

            // Any text in the ID box, even spaces, takes this branch and the name filters are
            // ignored; ID "42" with first name "Ann" searches by ID alone.
            if (txtContactID.Text != "")
            {
                cmdParamstr = cmdParamstr + " and contactid=@contactid";
                cmdparamlist.Add("@contactid");
            }
            else
            {
                if (txtFirstName.Text != "")
                {
                    // CHARINDEX gives the 1-based position of the search text, or 0 when it is
                    // absent, so this is a contains match: "ann" is found at position 3 of
                    // "Joanne" and that row is kept.
                    cmdParamstr = cmdParamstr + " and (CHARINDEX(@firstname, firstname)>0)";
                    cmdparamlist.Add("@firstname");
                }
                if (txtLastName.Text != "")
                {
                    cmdParamstr = cmdParamstr + " and (CHARINDEX(@lastname, lastname)>0)";
                    cmdparamlist.Add("@lastname");
                }
            }

            SqlParameter cmdParam;

            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            // Clauses are joined by AND, so each extra filled box narrows the result; rows come
            // back ordered by last name, then first name.
            cmd = new SqlCommand(cmdText + " " + cmdParamstr + "  ORDER BY LastName, FirstName ", myConnection);

            // Parameters are matched to placeholders by name, not position, so the list order only
            // decides the order in which they are added.
            for (int i = 0; i < cmdparamlist.Count(); i++)
            {
                if (cmdparamlist[i] == "@companyid")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.Int;
                    cmdParam.ParameterName = "@companyid";
                    cmdParam.Value = companyid;
                    cmd.Parameters.Add(cmdParam);
                }

                if (cmdparamlist[i] == "@contactid")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.Int;
                    cmdParam.ParameterName = "@contactid";
                    // Non-numeric text in the ID box matches no contact.
                    int contactid;
                    cmdParam.Value = int.TryParse(txtContactID.Text.Trim(), out contactid) ? (object)contactid : DBNull.Value;
                    cmd.Parameters.Add(cmdParam);
                }

                if (cmdparamlist[i] == "@firstname")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.NVarChar;
                    cmdParam.ParameterName = "@firstname";
                    // The trimmed box text is what gets searched for, so spaces typed around a
                    // name are not part of the match.
                    cmdParam.Value = txtFirstName.Text.Trim();
                    cmd.Parameters.Add(cmdParam);
                }

                if (cmdparamlist[i] == "@lastname")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.NVarChar;
                    cmdParam.ParameterName = "@lastname";
                    cmdParam.Value = txtLastName.Text.Trim();
                    cmd.Parameters.Add(cmdParam);
                }
            }

            SqlDataAdapter cmdListItem = new SqlDataAdapter(cmd);
            myConnection.Open();
            DataSet dsListItem = new DataSet();
            cmdListItem.Fill(dsListItem);

            // The sort handler rebuilds the grid from this stored table without a new query. The
            // key "DATATABLE" is also written by the employee, estimate task and location lists,
            // so whichever list loaded last in the session is the one held.
            Session["DATATABLE"] = dsListItem.Tables[0];

            gvContacts.DataSource = dsListItem;
            gvContacts.DataBind();

            // Counts every matching row, not just the rows on the grid's current page.
            lblContactCount.Text = dsListItem.Tables[0].Rows.Count.ToString();
            myConnection.Close();
        }

        protected void btnAddNewContact_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            // Without write permission the user stays on the page and sees a modal message instead
            // of the redirect.
            if (RSUserInfo.RSCanWrite)
            {
                Response.Redirect("~/RS/SYBEVAN/RSContactDetail.aspx?action=add");
            }
            else
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Any value other than the two cases returns an empty string, which leaves only the column
        /// name in the sort text; DataView then sorts ascending.
        /// </summary>
        private string ConvertSortDirectionToSql(SortDirection sortDirection)
        {
            string newSortDirection = String.Empty;

            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    newSortDirection = "ASC";
                    break;

                case SortDirection.Descending:
                    newSortDirection = "DESC";
                    break;
            }

            return newSortDirection;
        }

        protected void gvContacts_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvContacts.PageIndex = e.NewPageIndex;
            gvContacts.DataBind();
        }

        protected void gvContacts_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
        {
            DataTable dt = Session["DATATABLE"] as DataTable;

            if (dt != null)
            {
                //Sort the data.
                DataView dv = new DataView(dt);
                // The direction comes from NextSortDirection, given the ViewState and the clicked
                // column. The sorted view is bound but not saved back to Session.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                dv.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvContacts.DataSource = dv;
                gvContacts.DataBind();
            }
        }
    }
}
