/*
 * An empty user control that has only a parameterless constructor and no members of its own.
 */
using System.Web.UI;
using System.Net.Mail;
using System.Security;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace priraLio.Web.RS.AppCode.Lib
{
    public class RSSMTPMailer : UserControl
    {
        public RSSMTPMailer()
        {
        }
    }
}
