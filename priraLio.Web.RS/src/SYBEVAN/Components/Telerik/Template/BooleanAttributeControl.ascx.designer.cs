namespace priraLio.Web.RS.SYBEVAN.Components.Telerik.Template
{
    public partial class BooleanAttributeControl
    {
        protected global::System.Web.UI.WebControls.CheckBox AttributeValue;
    }
}
