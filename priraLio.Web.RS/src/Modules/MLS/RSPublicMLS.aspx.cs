/*
 * Hosts the public MLS editor control and, on the first request only, tells it which record to
 * load from the query string: action=add loads id 0 and action=edit loads the numeric id given in
 * item.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using priraLio.Web.RS.AppCode;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.PRM.AppCode.Lib;
using priraLio.Web.RS.AppCode.Security;
using priraLio.Business.WebHelpers;

using System.Data.SqlClient;
using System.Data.Common;

namespace priraLio.Web.RS.Modules.MLS
{
    public partial class RSPublicMLS : RSBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading only when the page is not a postback means LoadMLSData is not called again
            // when the control posts back.
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["action"] == "add")    //Add New 
                {
                    ucPublicMLSControl.LoadMLSData(0);
                }

                if (Request.QueryString["action"] == "edit")    //Item To Edit
                {
                    if (Request.QueryString["item"] != null)
                    {
                        // int.Parse throws FormatException for a non-numeric item such as "abc".
                        // An edit request without item loads nothing.
                        int _id = int.Parse(Request.QueryString["item"].ToString());
                        ucPublicMLSControl.LoadMLSData(_id);
                    }
                }
            }
        }

    }
}
