/*
 * Holds the identity and permission profile of the current site user. The constructor fetches the
 * current site user once through SiteUtils.GetCurrentSiteUser and stores it in the public siteUser
 * field. The generic attributes, UserId through SSOToken, read and write that object directly, so
 * they all depend on siteUser being non-null. The RS-prefixed properties keep their own backing
 * fields instead. Those fields start at zero, false or null and change only when a caller assigns
 * them, with nothing here linking them to siteUser.
 */
using System.Security.Principal;
using System.Web.Security;
using Resources;
using priraLio;
using priraLio.Web;
using priraLio.Business;
using System.Web;

namespace priraLio.Web.RS
{
    /// <summary>
    /// Because siteUser is a public field, a caller can replace the wrapped object, and every
    /// delegating property then reads and writes the new one.
    /// </summary>
    public class NordaVioUser
    {
        // CLASS CONSTRUCTOR
        public NordaVioUser()
        {
            // SITE USER
            siteUser = priraLio.Web.SiteUtils.GetCurrentSiteUser();
        } // END FUNCTION

        // SITE USER
        public priraLio.Business.SiteUser siteUser;

        // GENERIC USER ATTRIBUTE
        public int UserId 
        {
            // If siteUser is null, reading or writing UserId or any other delegating property
            // throws a NullReferenceException.
            get { return siteUser.UserId; }
            // These setters write the value through to the wrapped site user.
            set { siteUser.UserId = value; }
        }
        /// <summary>
        /// FirstName reads the wrapped site user, while RSFirstName further down is a separate
        /// field; setting one does not change the other.
        /// </summary>
        public string FirstName
        {
            get { return siteUser.FirstName; }
            set { siteUser.FirstName = value; }
        }
        public string LastName
        {
            get { return siteUser.LastName; }
            set { siteUser.LastName = value; }
        }
        /// <summary>
        /// Email comes from the site user and is independent of RSUserEmail, which has its own
        /// backing field.
        /// </summary>
        public string Email
        {
            get { return siteUser.Email; }
            set { siteUser.Email = value; }
        }        
        public string LoginName
        {
            get { return siteUser.LoginName; }
            set { siteUser.LoginName = value; }
        }
        /// <summary>
        /// Password and MobilePin are passed through to the site user unchanged; this class does no
        /// hashing or checking of them.
        /// </summary>
        public string Password
        {
            get { return siteUser.Password; }
            set { siteUser.Password = value; }
        }
        public string MobilePin
        {
            get { return siteUser.MobilePin; }
            set { siteUser.MobilePin = value; }
        }
        public string SSOToken
        {
            get { return siteUser.SSOToken; }
            set { siteUser.SSOToken = value; }
        }
       
        // EMPLOYEE 
        private int _RSEmployeeId;
        /// <summary>
        /// Defaults to 0 until assigned, like every int field in this class.
        /// </summary>
        public int RSEmployeeId
        {
            get { return _RSEmployeeId; }
            set { _RSEmployeeId = value; }
        } // END PROPERTY

        // COMPANY 
        private int _RSCompanyId;
        public int RSCompanyId
        {
            get { return _RSCompanyId; }
            set { _RSCompanyId = value; }
        } // END PROPERTY

        // USER HIERARCHY 
        private int _RSReportsTo;
        /// <summary>
        /// Holds whatever id a caller assigns for the user hierarchy; it stays 0 until set and is
        /// not derived from siteUser.
        /// </summary>
        public int RSReportsTo
        {
            get { return _RSReportsTo; }
            set { _RSReportsTo = value; }
        } // END PROPERTY

        // COMPANY NAME
        private string _RSCompanyName;
        public string RSCompanyName
        {
            get { return _RSCompanyName; }
            set { _RSCompanyName = value; }
        }//  END PROPERTY

        // COMPANY EMAIL
        private string _RSCompanyEmail;
        public string RSCompanyEmail
        {
            get { return _RSCompanyEmail; }
            set { _RSCompanyEmail = value; }
        }//  END PROPERTY

        // COMPANY PHONE
        private string _RSCompanyPhone;
        public string RSCompanyPhone
        {
            get { return _RSCompanyPhone; }
            set { _RSCompanyPhone = value; }
        }//  END PROPERTY

        // USER EMAIL
        private string _RSUserEmail;
        public string RSUserEmail
        {
            get { return _RSUserEmail; }
            set { _RSUserEmail = value; }
        }//  END PROPERTY

        // CURRENT USER
        private string _RSCurrentUser;
        public string RSCurrentUser
        {
            get { return _RSCurrentUser; }
            set { _RSCurrentUser = value; }
        }//  END PROPERTY

        // FIRSTNAME 
        private string _RSFirstName;
        public string RSFirstName
        {
            get { return _RSFirstName; }
            set { _RSFirstName = value; }
        } // END PROPERTY

        // LASTNAME
        private string _RSLastName;
        public string RSLastName
        {
            get { return _RSLastName; }
            set { _RSLastName = value; }
        }//  END PROPERTY

        // ROLENAME  
        private string _RSRoleName;
        public string RSRoleName
        {
            get { return _RSRoleName; }
            set { _RSRoleName = value; }
        }//  END PROPERTY

        // GROUPNAME  
        private string _RSGroupName;
        public string RSGroupName
        {
            get { return _RSGroupName; }
            set { _RSGroupName = value; }
        }//  END PROPERTY

        // SPECIAL PERMISSON 
        private string _RSSpecialPermission;
        public string RSSpecialPermission
        {
            get { return _RSSpecialPermission; }
            set { _RSSpecialPermission = value; }
        }//  END PROPERTY

        // CANWRITE
        private bool _RSCanWrite;
        /// <summary>
        /// The write, read and delete flags all default to false, so a newly constructed user has
        /// none of these rights until they are set.
        /// </summary>
        public bool RSCanWrite
        {
            get { return _RSCanWrite; }
            set { _RSCanWrite = value; }
        } // END PROPERTY

        //CANREAD 
        private bool _RSCanRead;
        public bool RSCanRead
        {
            get { return _RSCanRead; }
            set { _RSCanRead = value; }
        }//  END PROPERTY

        //CANDELETE 
        private bool _RSCanDelete;
        public bool RSCanDelete
        {
            get { return _RSCanDelete; }
            set { _RSCanDelete = value; }
        }//  END PROPERTY

        // ISUSERAUTHENTICATED
        private bool _RSIsUserAuthenticated;
        /// <summary>
        /// This property only records the value it is given; setting it to true performs no
        /// authentication.
        /// </summary>
        public bool RSIsUserAuthenticated
        {
            get { return _RSIsUserAuthenticated; }
            set { _RSIsUserAuthenticated = value; }
        }//  END PROPERTY

        // RSISLICENSED 
        private bool _RSisLicensed;
        public bool RSisLicensed
        {
            get { return _RSisLicensed; }
            set { _RSisLicensed = value; }
        }//  END PROPERTY

        // RS PHOTOPATH 
        private string _RSPhotoPath;
        /// <summary>
        /// Null until assigned; no path checking or normalising happens here.
        /// </summary>
        public string RSPhotoPath
        {
            get { return _RSPhotoPath; }
            set { _RSPhotoPath = value; }
        } // END PROPERTY

        // RS ATTACHMENTPATH 
        private string _RSAttachmentPath;
        public string RSAttachmentPath
        {
            get { return _RSAttachmentPath; }
            set { _RSAttachmentPath = value; }
        }//  END PROPERTY

    } // END CLASS
} // END NAMESPACE
