/*
 * Hosts the MLS editing control and, on the first request only, tells it what to load from the
 * query string. With action=add it loads id 0, and with action=edit plus an item value it loads
 * that property id.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Modules.MLS.Controls;
using priraLio.Web.RS.Models.Core;

namespace priraLio.Web.RS.Modules.MLS
{
	/// <summary>
	/// Summary description for RSMLS.
	/// </summary>
	public class RSMLS : RSBasePage
	{

		#region override
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}
		#endregion

		#region protected event(s)
		protected void Page_Load(Object sender, EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				if (Request.QueryString["action"] == "add")
					this.ucMLSControl.LoadMLSData(0);

				if (Request.QueryString["action"] == "edit")
				{
					if (Request.QueryString["item"] != null)
					{
						// int.Parse throws on a non-numeric item such as "abc", and action=edit
						// without an item loads nothing.
						int propertyid = int.Parse(Request.QueryString["item"].ToString());
						this.ucMLSControl.LoadMLSData(propertyid);
					}
				}


			}

		}

		protected MLSControl ucMLSControl;

		#endregion
	}
}
