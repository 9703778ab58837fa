namespace priraLio.Web.RS.SYBEVAN.Components.GoogleMap
{
    public partial class GoogleMapControl
    {
        protected global::Artem.Google.UI.GoogleMap GoogleMap1;
    }
}
