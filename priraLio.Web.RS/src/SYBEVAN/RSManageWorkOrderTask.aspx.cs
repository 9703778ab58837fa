/*
 * Hosts the work order task editor. The work order and task ids are read from the query string on
 * every request. On first load the header is set to add or edit mode from the "action" value, and
 * the task control is loaded when the work order id is positive.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using priraLio.Web;
using priraLio.Business;
using com.Bliss.UI.Common;

using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public class RSManageWorkOrderTask : RSBasePage
    {
        protected System.Web.UI.WebControls.Panel pnlTask;
        protected priraLio.Web.RS.SYBEVAN.Controls.WorkOrderTaskControl ucWorkOrderTaskControl;

        private int _companyid = 0;
        private int _workorderid = 0;
        private int _taskid = 0;


		#region OnInit

		override protected void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}
		#endregion

        #region Page_Load

        protected void Page_Load(object sender, EventArgs e)
        {

            // Both ids are parsed on every request, including postbacks. A missing value leaves 0,
            // and a non-numeric one throws a FormatException.
            if (Request.QueryString["workorderid"] != null)
                _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

            if (Request.QueryString["taskid"] != null)
                _taskid = Convert.ToInt32(Request.QueryString["taskid"].ToString());


            if (!Page.IsPostBack)
            {
                // No header is passed here; it is set just below once the mode is known.
                InitializeNordaVioPage();
                RSUserIdentity usid = GetRSUserIdentity();
                _companyid = usid.RSCompanyId;

                if (_companyid > 0)
                {
                    // Only the exact value "add" selects add mode. Any other value, or no value,
                    // shows the edit header.
                    if (Request.QueryString["action"] == "add")
                       SetRSPageHeader("Add WorkOrder Task");
                    else
                       SetRSPageHeader("Edit WorkOrder Task");

                    if (_workorderid > 0)
                    {
                        // A task id of 0 is still passed through when the query string omits it.
                        // Only the work order id must be positive.
                        bool IsValid = ucWorkOrderTaskControl.LoadWorkOrderTaskDataByID(_companyid, _workorderid, _taskid);
                    
                    }
                }
            }
        }
        #endregion

    }
}
