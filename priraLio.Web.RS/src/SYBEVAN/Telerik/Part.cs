// Part (an inventory row for the tree lists) and SelectedItem (a part picked in RSAddProduct), used by both InventoryData classes and RSAddProduct.
namespace priraLio.Web.RS.SYBEVAN.Telerik
{
    public class Part
    {
        public string ProductID { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// UnitsInStock is held as text and is separate from InStock; the constructor sets both as
        /// given without checking that they agree.
        /// </summary>
        public string UnitsInStock { get; set; }
        /// <summary>
        /// Nullable: a part may have no price, so callers must handle null before doing arithmetic
        /// with it.
        /// </summary>
        public decimal? UnitPrice { get; set; }
        public bool InStock { get; set; }
        public string ParentID { get; set; }

        public Part(string productid, string productname, string unitsinstock, decimal? unitprice, bool instock, string parentid)
        {
            ProductID = productid;
            ProductName = productname;
            UnitsInStock = unitsinstock;
            UnitPrice = unitprice;
            InStock = instock;
            ParentID = parentid;
        }
    }

    public class SelectedItem
    {
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// Quantity is kept as the entered text; nothing here parses or checks it, so a caller must
        /// convert it before using it as a number.
        /// </summary>
        public string Quantity { get; set; }

        public SelectedItem(string productid, string productname, string quantity)
        {
            ProductId = productid;
            ProductName = productname;
            Quantity = quantity;
        }
    }
}
