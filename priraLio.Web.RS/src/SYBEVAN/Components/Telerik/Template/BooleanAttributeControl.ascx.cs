/*
 * Wraps one checkbox as bindable strings: Value turns the checked state into "True" or "False" and
 * back for two-way binding, and Label sets the checkbox caption or reads it back trimmed.
 */
using System;

namespace priraLio.Web.RS.SYBEVAN.Components.Telerik.Template
{
    public partial class BooleanAttributeControl : System.Web.UI.UserControl
    {
        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.Yes, System.ComponentModel.BindingDirection.TwoWay)]
        public string Value
        {
            get { return AttributeValue.Checked.ToString(); }
            set
            {
                // Null or empty input clears the box here, because Convert.ToBoolean throws a
                // FormatException on an empty string.
                if (String.IsNullOrEmpty(value))
                {
                    AttributeValue.Checked = false;
                }
                else
                {
                    AttributeValue.Checked = Convert.ToBoolean(value);
                }
            }
        }

        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.Yes, System.ComponentModel.BindingDirection.OneWay)]
        public string Label
        {
            get { return AttributeValue.Text.Trim(); }
            set { AttributeValue.Text = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
