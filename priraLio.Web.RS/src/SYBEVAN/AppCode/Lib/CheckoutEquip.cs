/*
 * Holds one checkout equipment line as a mutable record of product id, name, quantity, unit price,
 * parent id and model number, with no validation or behavior beyond storing values.
 */
using System;
using System.Web;
using System.Web.UI;

namespace priraLio.Web.RS.SYBEVAN.AppCode.Lib
{
    public class CheckoutEquip
    {
        private int _productid;
        private string _productname;
        private int _quantity;
        /// <summary>
        /// Nullable, but the constructor always stores a value, so null appears only when a caller
        /// sets UnitPrice afterward.
        /// </summary>
        private Nullable<decimal> _unitprice;
        private int _parentid;
        private string _modelno;

        public int ProductId
        {
            get { return _productid; }
            set { _productid = value; }
        }
        public string ProductName
        {
            get { return _productname; }
            set { _productname = value; }
        }
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        public Nullable<decimal> UnitPrice
        {
            get { return _unitprice; }
            set { _unitprice = value; }
        }
        public int ParentId
        {
            get { return _parentid; }
            set { _parentid = value; }
        }
        public string ModelNo
        {
            get { return _modelno; }
            set { _modelno = value; }
        }

        /// <summary>
        /// Quantity comes before name here, unlike the property order, so new CheckoutEquip(5, 2)
        /// means product 5 with quantity 2; omitted arguments give zeros and empty strings.
        /// </summary>
        public CheckoutEquip(int productid = 0, int quantity = 0, string productname = "", decimal price = 0, int parentid = 0, string modelno = "")
        {
            this.ProductId = productid;
            this.ProductName = productname;
            this.Quantity = quantity;
            this.UnitPrice = price;
            this.ParentId = parentid;
            this.ModelNo = modelno;
        }
    }
}
