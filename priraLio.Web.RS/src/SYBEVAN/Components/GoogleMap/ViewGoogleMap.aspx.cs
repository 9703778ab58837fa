/*
 * Code-behind for a page that declares a head, form, script manager, panel and GoogleMapControl as
 * fields, with no logic of its own.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace priraLio.Web.RS.SYBEVAN.Components.GoogleMap
{
    public class ViewGoogleMap : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected Panel WebZoneColumn2;
        protected GoogleMapControl ucGoogleMapControl;

        /// <summary>
        /// Does nothing on load, so this page passes no settings to the map control.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }        
    }
}
