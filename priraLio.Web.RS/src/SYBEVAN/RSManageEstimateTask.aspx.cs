/*
 * Hosts the form for adding or editing one task of an estimate.
 */
using System;
using com.Bliss.UI.Common;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageEstimateTask : RSBasePage
    {
        int _companyid = 0;
        int _Estimateid = 0;
        int _taskid = 0;
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The ids are read on every request, postbacks included, but the form is only loaded
            // on the first request.
            if (Request.QueryString["Estimateid"] != null) _Estimateid = Convert.ToInt32(Request.QueryString["Estimateid"].ToString());
            if (Request.QueryString["taskid"] != null) _taskid = Convert.ToInt32(Request.QueryString["taskid"].ToString());
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");
                RSUserIdentity userIdentity = GetRSUserIdentity();
                _companyid = userIdentity.RSCompanyId;
                if (_companyid > 0)
                {
                    if (Request.QueryString["action"] == "add")
                        SetRSPageHeader("Add Estimate Task");
                    else
                        SetRSPageHeader("Edit Estimate Task");

                    // The task control loads only for a positive estimate id. A missing taskid is
                    // passed as 0.
                    if (_Estimateid > 0)
                    {
                        var result = ucEstimateTaskControl.LoadEstimateTaskDataByID(_companyid, _Estimateid, _taskid);
                    }
                    
                }

            }
        }
    }
}
