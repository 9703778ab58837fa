// Designer fields of StatusCounterControl: the four count grids its code binds.
namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class StatusCounterControl
    {
        protected global::System.Web.UI.WebControls.GridView gvCallCount;
        protected global::System.Web.UI.WebControls.GridView gvIssueCount;
        protected global::System.Web.UI.WebControls.GridView gvEstimateCount;
        protected global::System.Web.UI.WebControls.GridView gvWorkOrderCount;
    }
}
