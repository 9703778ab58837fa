/*
 * Shows one product from either the equipment or the parts inventory. The cat query value picks
 * the page header and whether the product is treated as equipment. When both the company id and
 * the productid query value are positive, the product control loads that product.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;
using System.Web.UI.HtmlControls;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSManageProduct : RSBasePage
    {
        #region Controls - start

        protected Panel pnlProduct;
        protected priraLio.Web.RS.SYBEVAN.Controls.ProductControl ucProductControl;

        #endregion Controls - finish

        #region Variables - start

        private int _companyid = 0;
        private int _productid = 0;

        #endregion Variables - finish

        #region Paging Event - start

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void btnAddProduct_Click(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string strPageHeader = "";
                bool isEquip = false;

                // The match is exact and case-sensitive. "equip" gives the equipment header and
                // isEquip true, "part" gives the parts header with isEquip false, and any other
                // value gives an empty header with isEquip false.
                if (Request.QueryString["cat"] == "equip")
                {
                    strPageHeader = "Equipment Inventory"; isEquip = true;
                }
                if (Request.QueryString["cat"] == "part")
                {
                    strPageHeader = "Parts Inventory";
                }

                InitializeNordaVioPage(strPageHeader);
                //get the session information of the user
                RSUserIdentity rsUser = GetRSUserIdentity();
                _companyid = rsUser.RSCompanyId;

                if (!string.IsNullOrEmpty(Request.QueryString["productid"]))
                    _productid = Convert.ToInt32(Request.QueryString["productid"].ToString());

                // Without a positive product id the control is not loaded, so it keeps whatever
                // its own defaults are.
                if (_companyid > 0 && _productid > 0)
                {
                    bool _intInsert = ucProductControl.LoadProductDataByID(_companyid, _productid, isEquip);
                }
            }
        }

        #endregion Paging Event - finish
    }
}
