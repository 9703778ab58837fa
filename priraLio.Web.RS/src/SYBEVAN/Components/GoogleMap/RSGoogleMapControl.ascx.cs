/*
 * User control that adds one fixed demonstration marker, placed by street address, to its map on
 * every load, postbacks included.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Artem.Google.UI;

namespace priraLio.Web.RS.SYBEVAN.Components.GoogleMap
{
    public partial class GoogleMapControl : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            LoadMap();
        }

        private void LoadMap()
        {
            //for marker demo
            Marker marker = new Marker();

            marker.Address = "100 Sample Street, Exampleton, ST 00000";
            marker.Title = "Sample User lives here";
            marker.Info = "this is INFO";

            GoogleMap1.Markers.Add(marker);
        }

        public void PopulateMapMarker()
        {
            
        }

    }
}
