/*
 * Declares an empty subclass of RSCommonFunctions for the CRM area; it adds no members, so
 * everything it offers comes from the base class.
 */
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
using System.Web.Security;

using priraLio.Business;
using priraLio.Web;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.AppCode.Lib.Errors;
using priraLio.Web.RS.AppCode.Lib.PageLog;

using priraLio.Business.RS.CRM;


namespace priraLio.Web.RS.CRM.AppCode.Lib
{
    public class RSCRMCommonFunctions : RSCommonFunctions
    {
        public RSCRMCommonFunctions()
        {
        } // END FUNCTION

    } // END CLASS
} //END NAME SPACE
