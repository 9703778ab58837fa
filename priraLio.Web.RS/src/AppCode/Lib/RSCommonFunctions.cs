/*
 * Shared static helpers for the RS web pages. They look up the signed-in user's employee and
 * company rows by PIN, enable or disable form controls, and apply per-company rules that hide or
 * relabel panels and grid columns. They also convert check box list selections to and from ";
 * "-joined text and send mail. The main database maps a PIN to a company, and that row names the
 * company database's connectionStrings entry. Each method that reads company data first runs this
 * lookup through GetRSCompanyConnectionString, and that lookup throws when the PIN has no match.
 * Every query opens and closes its own connection, and no state is kept between calls.
 */
using priraLio.Business;
using priraLio.Web;
using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Configuration;
using System.Net.Mail;
using System.Net;

namespace priraLio.Web.RS.AppCode.Lib
{
    /// <summary>
    /// Every member is static and reads no instance state, so callers use the class name rather
    /// than an instance of the control.
    /// </summary>
    public class RSCommonFunctions : System.Web.UI.UserControl
    {
        /// <summary>
        /// Sets Enabled on text boxes, drop-down lists, check boxes, check box lists and link
        /// buttons among pnl's children. It descends only into child Panel and UpdatePanel
        /// controls, and other control types and containers are left as they are. bState defaults
        /// to false, so a call with one argument disables the form.
        /// </summary>
        public static void SetControlsEnabledState(System.Web.UI.Control pnl, bool bState = false)
        {
            
            foreach (System.Web.UI.Control c in pnl.Controls)
            {
                if (c is System.Web.UI.UpdatePanel)
                {
                    SetControlsEnabledState(c, bState);
                }
                if (c is System.Web.UI.WebControls.Panel)
                {
                    SetControlsEnabledState(c, bState);
                }
                if (c is System.Web.UI.WebControls.TextBox)
                {
                    ((System.Web.UI.WebControls.TextBox)c).Enabled = bState;
                }
                if (c is System.Web.UI.WebControls.DropDownList)
                {
                    ((System.Web.UI.WebControls.DropDownList)c).Enabled = bState;
                }
                // RadioButton derives from CheckBox, so radio buttons are switched by this branch
                // too.
                if (c is System.Web.UI.WebControls.CheckBox)
                {
                    ((System.Web.UI.WebControls.CheckBox)c).Enabled = bState;
                }
                if (c is System.Web.UI.WebControls.CheckBoxList)
                {
                    ((System.Web.UI.WebControls.CheckBoxList)c).Enabled = bState;
                }
                if (c is System.Web.UI.WebControls.LinkButton)
                {
                    // Link buttons whose text contains any of these words, by case-sensitive
                    // substring, keep their current state. With bState false, "View Details" or
                    // "Add Note" stay clickable while "Delete" is disabled, and lower-case text
                    // such as "view" does not match.
                    if (((System.Web.UI.WebControls.LinkButton)c).Text.Contains("View") ||
                        ((System.Web.UI.WebControls.LinkButton)c).Text.Contains("Add") ||
                        ((System.Web.UI.WebControls.LinkButton)c).Text.Contains("Map") ||
                        ((System.Web.UI.WebControls.LinkButton)c).Text.Contains("Roll") ||
                        ((System.Web.UI.WebControls.LinkButton)c).Text.Contains("Convert") ||
                        ((System.Web.UI.WebControls.LinkButton)c).Text.Contains("Manage Permission") ||
                        ((System.Web.UI.WebControls.LinkButton)c).Text.Contains("Generate Invoice"))
                    {
                        // do nothing
                    }
                    else
                        ((System.Web.UI.WebControls.LinkButton)c).Enabled = bState;
                }
            }
        }

        public static string GetRSCompanyConnectionString()
        {
            string retVal = string.Empty;
            SiteUser m_currentUser = SiteUtils.GetCurrentSiteUser();
            // With a null or empty PIN no query runs and retVal stays empty, which leads to the
            // exception below.
            if ((m_currentUser != null) && (m_currentUser.MobilePin != null) && (m_currentUser.MobilePin.Length > 0))
            {
                // The PIN must belong to an employee with both EnableLogin and IsActive set, and
                // the inner join also requires the employee's company row to exist.
                string strSQL = "select e.companyid, c.connectionstring from rs_tblEmployee e inner join rs_tblcompany c on e.companyid=c.companyid where e.PIN=@pin and e.EnableLogin=1 and e.IsActive=1";
                SqlCommand myCommand;
                SqlParameter param;
                // The PIN-to-company mapping lives in the main database, reached through the
                // NordaVioConnectionStringMain entry.
                SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());
                myCommand = new SqlCommand(strSQL, myConnection);
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.NVarChar;
                param.ParameterName = "@pin";
                param.Value = m_currentUser.MobilePin;
                myCommand.Parameters.Add(param);
                myConnection.Open();
                // CloseConnection closes the connection when the reader closes; the explicit Close
                // below closes it in any case.
                SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    // Only the first matching row is read, so if several employees share the PIN,
                    // the row the server returns first decides the company.
                    dr.Read();
                    retVal = dr["ConnectionString"].ToString();
                }
                myConnection.Close();
            }
            
            // No matching row or a blank column value raises ArgumentNullException with the PIN in
            // its message, so callers never receive an empty name.
            if (string.IsNullOrEmpty(retVal)) 
            {
                throw new ArgumentNullException("ConnectionString is missing from NordaVioMain.dbo.rs_tblCompany for PIN: " + m_currentUser.MobilePin);
            }
            return retVal;
        }

        /// <summary>
        /// Returns true when at least one active, login-enabled employee with the current user's
        /// PIN exists and joins to a company row. Unlike GetRSCompanyConnectionString, it returns
        /// false rather than throwing when nothing matches.
        /// </summary>
        public static bool ValidateNordaVioUserPIN() 
        {
            bool retVal = false;
            SiteUser m_currentUser = SiteUtils.GetCurrentSiteUser();
            if ((m_currentUser != null) && (m_currentUser.MobilePin.Length>0))
            {
                string strSQL = "select e.companyid, e.pin from rs_tblEmployee e inner join rs_tblcompany c on e.companyid=c.companyid where e.PIN=@pin and e.EnableLogin=1 and e.IsActive=1";
                SqlCommand myCommand;
                SqlParameter param;
                SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());
                myCommand = new SqlCommand(strSQL, myConnection);
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.NVarChar;
                param.ParameterName = "@pin";
                param.Value = m_currentUser.MobilePin;
                myCommand.Parameters.Add(param);
                myConnection.Open();
                SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                // Only the presence of a row matters; no column is read.
                if (dr.HasRows)
                {
                    retVal = true;
                }
                myConnection.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Same check as ValidateNordaVioUserPIN(). On a match it also fills rsModule and
        /// rsLandingPageURL from the company row. Without a match both ref values are left as the
        /// caller passed them.
        /// </summary>
        public static bool ValidateNordaVioUserPIN(ref string rsModule, ref string rsLandingPageURL)
        {
            bool retVal = false;
            SiteUser m_currentUser = SiteUtils.GetCurrentSiteUser();
            if ((m_currentUser != null) && (m_currentUser.MobilePin.Length > 0))
            {
                string strSQL = "select e.companyid, c.module, c.landingpageurl, e.pin from rs_tblEmployee e inner join rs_tblcompany c on e.companyid=c.companyid where e.PIN=@pin and e.EnableLogin=1 and e.IsActive=1";
                SqlCommand myCommand;
                SqlParameter param;
                SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());
                myCommand = new SqlCommand(strSQL, myConnection);
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.NVarChar;
                param.ParameterName = "@pin";
                param.Value = m_currentUser.MobilePin;
                myCommand.Parameters.Add(param);
                myConnection.Open();
                SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    retVal = true;
                    // Only the first matching row's company values are copied into the ref
                    // arguments.
                    dr.Read();
                    rsModule = dr["module"].ToString();
                    rsLandingPageURL = dr["landingpageurl"].ToString();
                }
                myConnection.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Applies the current company's HIDE and RENAME rules to panels and labels found through
        /// ctr. A non-empty controlname replaces the request path as the text that rule Containers
        /// are searched in. An empty one uses the path, such as /RS/SYBEVAN/RSWorkOrderParts.aspx.
        /// </summary>
        public static void ApplyAttributeRule(System.Web.UI.Control ctr, int companyid, string controlname)
        {
            string curPath = "";
            if (controlname.Length > 0)
                curPath = controlname;
            else
                curPath = HttpContext.Current.Request.Url.AbsolutePath;

            // A companyid of zero or below applies no rules and opens no connection.
            if (companyid>0)
            {
                // CHARINDEX(Container, @Container) matches a rule when its Container is a
                // substring of the path. For example, Container "RSWorkOrder" matches
                // "/RS/SYBEVAN/RSWorkOrderParts.aspx", and an empty Container would match every page.
                string strSQL = "SELECT CommandName,PanelId,LabelId,LabelDisplayText,Container,CompanyId FROM rs_tblPageAttributeRule WHERE CompanyId=@CompanyId AND IsActive=1 AND (CHARINDEX(Container, @Container) > 0)";
                SqlCommand myCommand;
                SqlParameter param;
                // The ConnectionString column returned by GetRSCompanyConnectionString is used as
                // the name of a connectionStrings entry, not as a connection string itself. That
                // call runs its own query against the main database first.
                SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                myCommand = new SqlCommand(strSQL, myConnection);
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                myCommand.Parameters.Add(param);
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.NVarChar;
                param.ParameterName = "@Container";
                param.Value = curPath;
                myCommand.Parameters.Add(param);
                myConnection.Open();
                SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    string cmdName = "";
                    Panel curPanel = null;
                    Label curLabel = null;
                    // Rules apply in the order returned; when two RENAME rules target the same
                    // label, the last one read wins.
                    while (dr.Read())
                    {
                        cmdName = dr["CommandName"].ToString();
                        // CommandName is compared upper-cased, so "hide" and "Hide" both match,
                        // and any other command is ignored.
                        if (cmdName.ToUpper() == "HIDE")
                        {
                            // FindControl searches ctr's naming container by ID, and an ID that is
                            // not found is skipped. The cast requires PanelId to name a Panel and
                            // throws InvalidCastException for another control type.
                            curPanel = (Panel)(ctr.FindControl(dr["PanelId"].ToString()));
                            if (curPanel != null)
                                curPanel.Visible = false;
                        }
                        if (cmdName.ToUpper() == "RENAME")
                        {
                            curPanel = (Panel)(ctr.FindControl(dr["PanelId"].ToString()));
                            if (curPanel != null)
                            {
                                // The label is looked up through the panel, so LabelId must be
                                // findable from the panel's naming container.
                                curLabel = (Label)(curPanel.FindControl(dr["LabelId"].ToString()));
                                if (curLabel != null)
                                    curLabel.Text = dr["LabelDisplayText"].ToString();
                            }
                        }
                    }
                }
                myConnection.Close();
            }
        }

        public static void ApplyGridViewColumnRule(System.Web.UI.Control ctr, int companyid, string controlname)
        {
            string curPath = "";
            if (controlname.Length > 0)
                curPath = controlname;
            else
                curPath = HttpContext.Current.Request.Url.AbsolutePath;

            if (companyid > 0)
            {
                string strSQL = "SELECT Container,CommandName,GridViewId,ColumnIndex,ColumnHeaderText,CompanyId FROM rs_tblPageGridViewColumnRule WHERE CompanyId=@CompanyId AND IsActive=1 AND (CHARINDEX(Container, @Container) > 0)";
                SqlCommand myCommand;
                SqlParameter param;
                SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                myCommand = new SqlCommand(strSQL, myConnection);
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@Companyid";
                param.Value = companyid;
                myCommand.Parameters.Add(param);
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.NVarChar;
                param.ParameterName = "@Container";
                param.Value = curPath;
                myCommand.Parameters.Add(param);
                myConnection.Open();
                SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    string cmdName = "";
                    string headerText = "";
                    int idx = 0;
                    GridView curGridView = null;                    
                    while (dr.Read())
                    {
                        cmdName = dr["CommandName"].ToString();
                        if (cmdName.ToUpper() == "HIDE")
                        {
                            curGridView = (GridView)(ctr.FindControl(dr["GridViewId"].ToString()));
                            if (curGridView != null)
                            {
                                // ColumnIndex must hold an integer, since int.Parse throws on an
                                // empty or NULL value. An index of Columns.Count or more throws
                                // ArgumentOutOfRangeException, and a negative index such as -1
                                // skips the rule.
                                idx = int.Parse(dr["ColumnIndex"].ToString());
                                if (idx >= 0)
                                    curGridView.Columns[idx].Visible = false;
                            }
                        }
                        if (cmdName.ToUpper() == "RENAME")
                        {
                            curGridView = (GridView)(ctr.FindControl(dr["GridViewId"].ToString()));
                            if (curGridView != null)
                            {
                                idx = int.Parse(dr["ColumnIndex"].ToString());
                                if (idx >= 0)
                                {
                                    headerText = dr["ColumnHeaderText"].ToString();
                                    curGridView.Columns[idx].HeaderText = headerText;
                                }
                            }
                        }
                    }
                }
                myConnection.Close();
            }
        }

        /// <summary>
        /// True when every character passes Char.IsNumber, so "123" passes while "-1", "1.5" and "
        /// 1" fail. An empty string has no characters to check and returns true. Char.IsNumber also
        /// accepts non-ASCII digits and numeric symbols such as "½".
        /// </summary>
        public static bool IsNumeric(string value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (!Char.IsNumber(value, i))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True for an uploaded file's name that the web server would run or that configures it (or that names a
        /// stream): the attachment folders lie inside the web site.
        /// </summary>
        public static bool IsServerExecutableFile(string fileName)
        {
            string[] blocked = { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".cshtml", ".vbhtml", ".config", ".cer", ".shtml", ".shtm", ".stm", ".svc", ".soap", ".rem", ".master", ".php", ".exe", ".dll", ".bat", ".cmd", ".cs", ".vb" };
            // Trailing dots and spaces are removed before the extension is taken, since Windows
            // ignores them in file names: "page.aspx. " is tested as "page.aspx".
            string name = fileName.Trim().TrimEnd('.', ' ');
            // Any colon blocks the name outright, which covers drive-qualified paths and NTFS
            // stream names such as "a.txt:x".
            if (name.IndexOf(':') >= 0)
            {
                return true;
            }
            // Only the last extension counts, compared in lower case. "Shell.ASPX" gives ".aspx"
            // and is blocked, while "report.aspx.pdf" gives ".pdf" and is not. A name without an
            // extension is not in the list and returns false.
            string ext = System.IO.Path.GetExtension(name).ToLowerInvariant();
            return Array.IndexOf(blocked, ext) >= 0;
        }

        /// <summary>
        /// The direction for a sort of a code-bound GridView, which keeps no sort state of its own:
        /// a second sort on the same expression turns ascending into descending. The expression and
        /// the direction are kept in the caller's view state.
        /// </summary>
        public static SortDirection NextSortDirection(StateBag viewState, string sortExpression)
        {
            // Descending is chosen only when the same expression, compared ordinally, was last
            // sorted ascending. Trace: sorting on "Name" gives Ascending, again on "Name" gives
            // Descending, and a third time gives Ascending. Switching to "Date" then gives
            // Ascending, because the expression changed.
            SortDirection direction = (sortExpression == viewState["SortExpression"] as string && (viewState["SortDirection"] as SortDirection?) == SortDirection.Ascending) ? SortDirection.Descending : SortDirection.Ascending;
            // Both values are written back on every call, so the next call compares against this
            // sort.
            viewState["SortExpression"] = sortExpression;
            viewState["SortDirection"] = direction;
            return direction;
        }

        /// <summary>
        /// Builds the signed-in user's RS profile from the company database by login name and PIN.
        /// A found employee sets RSIsUserAuthenticated and copies employee, company, group and
        /// permission values. No match leaves the reset defaults, such as RSSpecialPermission
        /// "READ" with every RSCan flag false.
        /// </summary>
        public static NordaVioUser GetNordaVioUser()
        {
            NordaVioUser objRegisteredUser = new NordaVioUser();
            // The object was just constructed here, so this test depends on what the
            // NordaVioUser constructor fills in. When it fails, the RS fields below are never
            // reset.
            if ((objRegisteredUser.siteUser != null) && (objRegisteredUser.LastName != null) && (objRegisteredUser.MobilePin != null))
            { // login successfully
                string strSQL = "select e.*, g.groupname, g.rsrolename, c.CompanyName, c.CompanyEmail, c.CompanyPhone, c.PhotoPath, c.AttachmentPath from rs_tblEmployee e left join rs_tblGroup g on e.GroupId=g.GroupId inner join rs_tblCompany c on e.companyid=c.companyid where e.username=@username and e.pin=@pin and e.isactive=1 and e.enablelogin=1";
                SqlCommand myCommand;
                SqlParameter param;
                // The company connection comes from GetRSCompanyConnectionString, which throws
                // when the PIN maps to no company.
                SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                myCommand = new SqlCommand(strSQL, myConnection);
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.NVarChar;
                param.ParameterName = "@username";
                param.Value = objRegisteredUser.LoginName;
                myCommand.Parameters.Add(param);
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.NVarChar;
                param.ParameterName = "@pin";
                param.Value = objRegisteredUser.MobilePin;
                myCommand.Parameters.Add(param);
                myConnection.Open();
                SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                
                // The RS fields are reset before the row is read, so an unmatched login still
                // returns defined values with RSIsUserAuthenticated false.
                objRegisteredUser.RSEmployeeId = 0;
                objRegisteredUser.RSCompanyId = 0;
                objRegisteredUser.RSReportsTo = 0;
                objRegisteredUser.RSCompanyName = "";
                objRegisteredUser.RSCompanyEmail = "";
                objRegisteredUser.RSCompanyPhone = "";
                objRegisteredUser.RSRoleName = "";
                objRegisteredUser.RSGroupName = "";
                objRegisteredUser.RSIsUserAuthenticated = false;
                objRegisteredUser.RSSpecialPermission = "READ";
                objRegisteredUser.RSCanWrite = false;
                objRegisteredUser.RSCanRead = false;
                objRegisteredUser.RSCanDelete = false;
                objRegisteredUser.RSisLicensed = false;
                objRegisteredUser.RSPhotoPath = "";
                objRegisteredUser.RSAttachmentPath = "";
                objRegisteredUser.RSUserEmail = "";

                if (dr.HasRows)
                {
                    dr.Read();
                    objRegisteredUser.RSIsUserAuthenticated = true;
                    objRegisteredUser.RSFirstName = dr["FirstName"].ToString();
                    objRegisteredUser.RSLastName = dr["LastName"].ToString();
                    objRegisteredUser.RSUserEmail = dr["Email"].ToString();
                    objRegisteredUser.RSCompanyName = dr["CompanyName"].ToString();
                    objRegisteredUser.RSCompanyEmail = dr["CompanyEmail"].ToString();
                    objRegisteredUser.RSCompanyPhone = dr["CompanyPhone"].ToString();                    
                    // EmployeeId and ReportsTo must hold integers: a NULL reads as an empty string
                    // and int.Parse throws FormatException.
                    objRegisteredUser.RSEmployeeId = int.Parse(dr["EmployeeId"].ToString());
                    objRegisteredUser.RSReportsTo = int.Parse(dr["ReportsTo"].ToString());
                    // Built from the FirstName and LastName properties, not from the RSFirstName
                    // and RSLastName values just read.
                    objRegisteredUser.RSCurrentUser = objRegisteredUser.FirstName + " " + objRegisteredUser.LastName;
                    objRegisteredUser.RSPhotoPath = dr[dr.FieldCount - 2].ToString(); // c.PhotoPath: the name alone finds the employee's PhotoPath of e.*
                    objRegisteredUser.RSAttachmentPath = dr["AttachmentPath"].ToString();
                    if (dr["CompanyId"] != System.DBNull.Value) 
                        objRegisteredUser.RSCompanyId = int.Parse(dr["CompanyId"].ToString());
                    // The flags are checked in the order read, write, delete, and each true one
                    // overwrites RSSpecialPermission, so it ends as the highest granted. For
                    // example, CanRead and CanWrite true with CanDelete false gives "WRITE" and
                    // sets RSCanRead and RSCanWrite. Convert.ToBoolean accepts the "True"/"False"
                    // text of a bit column.
                    if (dr["CanRead"] != System.DBNull.Value)
                    {
                        if (System.Convert.ToBoolean(dr["CanRead"].ToString()))
                        {
                            objRegisteredUser.RSSpecialPermission = "READ";
                            objRegisteredUser.RSCanRead = true;
                        }
                    }
                    if (dr["CanWrite"] != System.DBNull.Value)
                    {
                        if (System.Convert.ToBoolean(dr["CanWrite"].ToString()))
                        {
                            objRegisteredUser.RSSpecialPermission = "WRITE";
                            objRegisteredUser.RSCanWrite = true;
                        }
                    }
                    if (dr["CanDelete"] != System.DBNull.Value)
                    {
                        if (System.Convert.ToBoolean(dr["CanDelete"].ToString()))
                        {
                            objRegisteredUser.RSSpecialPermission = "DELETE";
                            objRegisteredUser.RSCanDelete = true;
                        }
                    }
                    // Role and group names are stored upper-cased, the form ValidatePermission
                    // compares against.
                    if (dr["rsrolename"] != System.DBNull.Value)
                    {
                        objRegisteredUser.RSRoleName = dr["rsrolename"].ToString().ToUpper();
                    }
                    if (dr["groupname"] != System.DBNull.Value)
                    {
                        objRegisteredUser.RSGroupName = dr["groupname"].ToString().ToUpper();
                    }
                    if (dr["isLicensed"] != System.DBNull.Value)
                    {
                        if (System.Convert.ToBoolean(dr["isLicensed"].ToString()))
                        {
                            objRegisteredUser.RSisLicensed = true;
                        }
                    }
                }
                myConnection.Close();
            }
            return objRegisteredUser;
        }

        /// <summary>
        /// Joins the trimmed texts of the selected items in list order with "; ", such as "Alpha;
        /// Beta" for two selected items. No selection gives an empty string, and SetMultiSelectList
        /// reads this form back.
        /// </summary>
        public static string GetMultiSelectValue(CheckBoxList chkList)
        {
            string retVal = string.Empty;

            for (int i = 0; i < chkList.Items.Count; i++)
            {
                if (chkList.Items[i].Selected)
                {
                    if (retVal == string.Empty)
                        retVal = chkList.Items[i].Text.Trim();
                    else
                        retVal = retVal + "; " + chkList.Items[i].Text.Trim();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Call this before SetMultiSelectList when a stored value should replace the current
        /// selection rather than add to it.
        /// </summary>
        public static void ClearMultiSelectList(CheckBoxList chkList)
        {
            //reset the checkbox setting for all rows

            for (int i = 0; i < chkList.Items.Count; i++)
            {
                chkList.Items[i].Selected = false;
            }
        }

        /// <summary>
        /// Splits AssignTo on ';' and, for each trimmed token, selects the first item whose text
        /// matches ignoring case; existing selections are kept. A token with no matching item is
        /// appended untrimmed and selected. For example, "Alpha; Gamma" on a list of Alpha and Beta
        /// selects Alpha and adds " Gamma".
        /// </summary>
        public static void SetMultiSelectList(string AssignTo, CheckBoxList chkList)
        {
            string[] aAssignTo = AssignTo.Split(new char[] { ';' });

            bool found = false;
            foreach (string s in aAssignTo)
            {
                found = false;
                for (int i = 0; i < chkList.Items.Count; i++)
                {
                    if (chkList.Items[i].Text.ToLower() == s.Trim().ToString().ToLower())
                    {
                        chkList.Items[i].Selected = true;
                        found = true;
                        // Setting i past the count ends the loop after the first match, so among
                        // items with duplicate texts only the first is selected.
                        i = chkList.Items.Count + 1;
                    }
                }
                if (!found)
                {
                    // Empty tokens, such as those from an empty AssignTo or a trailing ';', add
                    // nothing.
                    if (s.Length > 0)
                    {
                        chkList.Items.Add(s.ToString());
                        // An item added from a string gets the same Value as Text, so FindByValue
                        // returns it unless an earlier item already had that value.
                        chkList.Items.FindByValue(s.ToString()).Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// The caller's group name must already be upper case, as GetNordaVioUser stores it.
        /// The config list of admin PINs may be separated by commas, semicolons, pipes or
        /// whitespace. PINs are compared exactly and case-sensitively.
        /// </summary>
        public static bool ValidatePermission(string RSGroupName, string RSPIN)
        {
            bool retVal = false;
            // The NordaVioSysAdminPIN appSetting must exist, otherwise ToString throws.
            string sysAdminPIN = System.Configuration.ConfigurationManager.AppSettings["NordaVioSysAdminPIN"].ToString();
            // For example, a setting of "p1, p2;p3" yields the three PINs p1, p2 and p3.
            string[] sysAdminPINs = sysAdminPIN.Split(new char[] { ',', ';', '|', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // ADMINISTRATOR, MANAGER or SUPERUSER grants permission without a PIN check; otherwise
            // a non-empty RSPIN must equal one of the configured PINs. Each configured entry is
            // trimmed but RSPIN is not, so " p1" does not match "p1".
            if (RSGroupName == "ADMINISTRATOR" || RSGroupName == "MANAGER" || RSGroupName == "SUPERUSER" || (!string.IsNullOrEmpty(RSPIN) && sysAdminPINs.Any(p => string.Equals(p.Trim(), RSPIN, StringComparison.Ordinal))))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Reads the address from the main database, not the company one, and formats it as HTML:
        /// "Street&lt;br /&gt;City, State Zip". An unknown companyid returns an empty string, and
        /// NULL columns become empty text while the separators remain.
        /// </summary>
        public static string GetCompanyFullAddress(int companyid)
        {
            string retVal = string.Empty;
            string strSQL = "select CompanyId,CompanyName,Street,City,State,Country,Zip from rs_tblCompany where companyid=@companyid";
            SqlCommand myCommand;
            SqlParameter param;
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());
            myCommand = new SqlCommand(strSQL, myConnection);
            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            myCommand.Parameters.Add(param);
            myConnection.Open();
            SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
            if (dr.HasRows)
            {
                dr.Read();
                retVal = dr["Street"].ToString() + "<br />";
                retVal = retVal + dr["City"].ToString() + ", ";
                retVal = retVal + dr["State"].ToString() + " " + dr["Zip"].ToString();
            }
            myConnection.Close();
            return retVal;
        }

        /// <summary>
        /// Returns "FirstName LastName" for the employee in the given company, or an empty string
        /// when none matches. The query runs against the company database found through
        /// GetRSCompanyConnectionString.
        /// </summary>
        public static string GetEmployeeNameByID(int companyid, int employeeid)
        {
            string retVal = string.Empty;
            string strSQL = "select e.companyid, e.firstname, e.lastname from rs_tblEmployee e where e.employeeid=@employeeid and e.companyid=@companyid";
            SqlCommand myCommand;
            SqlParameter param;
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            myCommand = new SqlCommand(strSQL, myConnection);
            param = new SqlParameter();
            param.SqlDbType = SqlDbType.NVarChar;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            myCommand.Parameters.Add(param);
            param = new SqlParameter();
            param.SqlDbType = SqlDbType.NVarChar;
            param.ParameterName = "@employeeid";
            param.Value = employeeid;
            myCommand.Parameters.Add(param);
            myConnection.Open();
            SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
            if (dr.HasRows)
            {
                dr.Read();
                retVal = dr["FirstName"].ToString() + " " + dr["LastName"].ToString();
                
            }
            myConnection.Close();
            return retVal;
        }


        /// <summary>
        /// A GUID's default text form is 32 lower-case hexadecimal digits joined by hyphens;
        /// removing the hyphens leaves a 32-character token.
        /// </summary>
        public static string GetRandomToken()
        {

            string retVal = System.Guid.NewGuid().ToString();
            retVal = retVal.Replace("-", string.Empty);
            return retVal;
        }

        /// <summary>
        /// Sends one HTML message through the host and credentials named by the SMTPServer,
        /// SMTPUser and SMTPPassword appSettings, and a missing key throws before anything is sent.
        /// toEmail and ccEmail may each hold several comma-separated addresses, which
        /// MailAddressCollection.Add parses. The port and other client settings come from
        /// SmtpClient defaults and the application's mail configuration.
        /// </summary>
        public static void SendEmail(string body, string subject, string fromEmail, string toEmail, string ccEmail = "")
        {

            MailMessage mail = new MailMessage();
            mail.IsBodyHtml = true;
            mail.Body = body;
            mail.From = new MailAddress(fromEmail);
            mail.To.Add(toEmail);
            // The default empty ccEmail adds no copy recipient.
            if (ccEmail.Length > 0)
                mail.CC.Add(ccEmail);
            mail.Subject = subject;
            SmtpClient SmtpServer = new SmtpClient();

            string Username = System.Configuration.ConfigurationManager.AppSettings["SMTPUser"].ToString();
            string Password = System.Configuration.ConfigurationManager.AppSettings["SMTPPassword"].ToString();
            string ServerName = System.Configuration.ConfigurationManager.AppSettings["SMTPServer"].ToString();
            SmtpServer.Credentials = new NetworkCredential(Username, Password);
            SmtpServer.Host = ServerName;
            SmtpServer.Send(mail);
            mail.Dispose();
        }

    }

}
