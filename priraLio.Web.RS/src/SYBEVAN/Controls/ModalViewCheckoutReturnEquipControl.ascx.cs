/*
 * Shows a modal popup with a grid of work-order equipment lines for the current user's company.
 * The lines are either all returned or all still checked out. ShowModalCheckoutReturnEquip sets
 * the header, loads the grid and opens the popup, and the OK button hides it again. Each row joins
 * an equipment line with its work order and inventory item, and a subquery adds the status name.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
public partial class ModalViewCheckoutReturnEquipControl : RSBaseUserControl
{
      
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// The one flag picks both the header text and the isreturned filter, so the header always
    /// matches the rows shown.
    /// </summary>
    public void ShowModalCheckoutReturnEquip(bool isreturned)
    {
        if (isreturned)
            lblCheckoutReturnEquipHeader.Text = "Equipment Returned";
        else
            lblCheckoutReturnEquipHeader.Text = "Equipment Checked Out";
        RSUserIdentity occupuser = GetRSUserIdentity();
        // The company comes from the signed-in user's identity, not from a parameter.
        gvCheckoutReturnEquip.DataSource = GetCheckoutReturnEquipDataSet(occupuser.RSCompanyId, isreturned);
        gvCheckoutReturnEquip.DataBind();
        // Show modal
        mpeModalCheckoutReturnEquip.Show();

    }
    protected void btnModalOK_Click(object sender, EventArgs e)
    {
        mpeModalCheckoutReturnEquip.Hide();
    }
    /// <summary>
    /// Returns a DataSet that the adapter fills with a single table from the query, sorted by
    /// product name.
    /// </summary>
    private DataSet GetCheckoutReturnEquipDataSet(int companyid, bool isreturned)
    {
        const string strSQL =
            "select pe.WorkOrderproductid, pe.productid, pe.quantity as checkoutqty, pe.returnqty, pe.isreturned, i.productname, i.ModelNo, i.productcode,"
            + " p.WorkOrderid, p.locationid, p.startdt, p.assignto, (select statusname from rs_tblStatus s where s.StatusId=p.WorkOrderstatusid) WorkOrderstatus"
            + " from rs_tblWorkOrderequip pe"
            + " inner join rs_tblWorkOrder p on pe.workorderid=p.WorkOrderid"
            + " inner join rs_tblInventory i on pe.ProductId=i.ProductId"
            + " where pe.isreturned=@isreturned and pe.companyid=@companyid"
            + " order by i.productname";

        SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

        SqlCommand cmd = new SqlCommand(strSQL, sqlCon);

        SqlParameter p;
        p = new SqlParameter();
        p.SqlDbType = SqlDbType.Int;
        p.ParameterName = "@companyid";
        p.Value = companyid;
        cmd.Parameters.Add(p);

        p = new SqlParameter();
        // The flag is sent as Bit, so true and false compare against 1 and 0 in the isreturned
        // column.
        p.SqlDbType = SqlDbType.Bit;
        p.ParameterName = "@isreturned";
        p.Value = isreturned;
        cmd.Parameters.Add(p);

        SqlDataAdapter da = new SqlDataAdapter(cmd);
        // Fill leaves a connection open if it was already open when Fill was called, so the
        // explicit Close below is what releases it.
        sqlCon.Open();

        DataSet ds = new DataSet();
        da.Fill(ds);
        sqlCon.Close();
        return ds;

    }



}
}
