// One line of an ad-hoc invoice (work order, task or part), kept in Session INVOICE_ITEMLIST by RSAdHocInvoice.
using System;

namespace priraLio.Web.RS.SYBEVAN.AppCode.Lib
{
    [Serializable]
    public class InvoiceItem
    {
        public InvoiceItem(string itemType, string itemName, decimal amount, int quantity, decimal unitPrice, int productId)
        {
            ItemType = itemType;
            ItemName = itemName;
            Amount = amount;
            Quantity = quantity;
            UnitPrice = unitPrice;
            ProductId = productId;
        }

        public string ItemType { get; set; }

        public string ItemName { get; set; }

        public decimal Amount { get; set; }

        public int Quantity { get; set; }

        public decimal UnitPrice { get; set; }

        public int ProductId { get; set; }
    }
}
