/*
 * Holds one priced product entry (id, name, quantity, unit price, parent id, model number) as
 * plain read-write properties filled by an optional-argument constructor.
 */
namespace priraLio.Web.RS.SYBEVAN.AppCode.Lib 
{
    public class ShoppingPart
    {
        int prodid;
        string productname;
        int quantity;
        decimal unitprice;
        int _parentid;
        string _modelno;
        /// <summary>
        /// None of the properties validate, so negative quantities or prices and null strings are
        /// stored as given.
        /// </summary>
        public int ProductId
        {
            get { return prodid; }
            set { prodid = value; }
        }
        public string ProductName
        {
            get { return productname; }
            set { productname = value; }
        }
        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }
        public decimal UnitPrice
        {
            get { return unitprice; }
            set { unitprice = value; }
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
        /// Every argument has a default, so new ShoppingPart() gives zero numbers and empty
        /// strings; quantity comes before productname in the argument order.
        /// </summary>
        public ShoppingPart(int productid = 0, int quantity = 0, string productname = "", decimal price = 0, int parentid = 0, string modelno = "")
        {
            ProductId = productid;
            ProductName = productname;
            Quantity = quantity;
            UnitPrice = price;
            ParentId = parentid;
            ModelNo = modelno;
        }

    }
}
