/*
 * Makes the shared SQL helper available under the PRM namespace by inheriting it unchanged and
 * adding no members.
 */
#region using
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using priraLio.Business;

#endregion

namespace priraLio.Web.RS.PRM.AppCode.Lib
{
    public class SQLHelper : priraLio.Web.RS.AppCode.Lib.SQLHelper
    {
    }
}
