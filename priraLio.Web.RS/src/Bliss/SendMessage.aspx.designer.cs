namespace priraLio.Web.RS.Bliss
{

    public partial class SendMessage
    {

        protected global::priraLio.Web.RS.Bliss.Controls.SendMessage SendMessage1;
    }
}
