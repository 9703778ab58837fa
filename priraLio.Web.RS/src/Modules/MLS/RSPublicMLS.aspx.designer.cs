namespace priraLio.Web.RS.Modules.MLS
{
    public partial class RSPublicMLS
    {
        protected priraLio.Web.RS.Modules.MLS.Controls.PublicMLSControl ucPublicMLSControl;
    }
}
