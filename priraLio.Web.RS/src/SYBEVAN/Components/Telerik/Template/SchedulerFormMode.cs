/*
 * Lists the two modes, Insert and Edit, for a scheduler form template.
 */
namespace priraLio.Web.RS.SYBEVAN.Components.Telerik.Template
{
    #region

    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using global::Telerik.Web.UI;

    #endregion

    public enum SchedulerFormMode
    {
        Insert,
        Edit
    }
}
