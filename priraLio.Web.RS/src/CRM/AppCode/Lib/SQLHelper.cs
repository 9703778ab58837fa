/*
 * Makes the shared SQLHelper available under the CRM namespace, adding no members of its own.
 */
namespace priraLio.Web.RS.CRM.AppCode.Lib
{
    public class SQLHelper : priraLio.Web.RS.AppCode.Lib.SQLHelper
    {

    }
}
