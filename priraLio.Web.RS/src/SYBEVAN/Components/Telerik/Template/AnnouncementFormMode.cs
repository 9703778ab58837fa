/*
 * Lists the two modes, Insert and Edit, for an announcement form template.
 */
namespace priraLio.Web.RS.SYBEVAN.Components.Telerik.Template
{
    using System.Security.Principal;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using global::Telerik.Web.UI;

    public enum AnnouncementFormMode
    {
        Insert,
        Edit
    }
}
