/*
 * Builds Google Admin SDK Directory clients that authenticate as a service account from a P12
 * certificate and act as a domain administrator, with read-only user and org-unit scopes. The
 * constructor binds an instance to one admin and domain. The instance then lists child
 * organizational units or pages of users through the stored DirectoryService. The static
 * isUserValid finds the admin for a user's domain with GetDomainAdministrator, builds its own
 * client the same way, and asks whether the account is suspended. Failures are logged or turned
 * into null or false rather than thrown.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using Google.Apis.Services;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Http;

namespace PelveTra
{
    public class AdminDirectoryAPI
    {
        /// <summary>
        /// Set only when the constructor gets past both early returns; GetChildOrgs and
        /// GetDirectoryUsersInPage call through it, so they need such an instance.
        /// </summary>
        private DirectoryService m_directoryService;
        private string m_domainAdminAccount;
        private string m_domainName;
        
        /// <summary>
        /// Returns before setting any field if GlobalVars lacks the P12 path or service account
        /// email, or if either argument is empty. Otherwise the credential's User makes every
        /// request run as domainAdmin.
        /// </summary>
        public AdminDirectoryAPI(string domainAdmin, string domainName)
        {
            if (string.IsNullOrEmpty(GlobalVars.P12FilePath) ||
                string.IsNullOrEmpty(GlobalVars.ServiceAccountEmail))
            {
                return;
            }

            if (string.IsNullOrEmpty(domainAdmin) ||
                string.IsNullOrEmpty(domainName))
            {
                return;
            }

            m_domainAdminAccount = domainAdmin;
            m_domainName = domainName;

            // initialize directory service for domain admin user
            X509Certificate2 certificate = new X509Certificate2(GlobalVars.P12FilePath,
                 "notasecret",
                 X509KeyStorageFlags.Exportable);
            // The certificate is opened with its fixed password and as Exportable so the
            // credential can read its private key.
            ServiceAccountCredential credential = new ServiceAccountCredential(
                   new ServiceAccountCredential.Initializer(GlobalVars.ServiceAccountEmail)
                   {
                       Scopes = new[] {
                        DirectoryService.Scope.AdminDirectoryUserReadonly,
                        DirectoryService.Scope.AdminDirectoryOrgunitReadonly
                    },
                       User = m_domainAdminAccount
                   }.FromCertificate(certificate));

            // Create the directory service. 
            m_directoryService = new DirectoryService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = "PelveTra"
            });
        }
        /// <summary>
        /// Returns organizations under specified parent organization.
        /// </summary>
        public IList<OrgUnit> GetChildOrgs(string parentOrgPath)
        {
            // "my_customer" is the Directory API alias for the customer account of the
            // impersonated admin. An empty parentOrgPath leaves OrgUnitPath unset, so the API
            // default applies.
            OrgunitsResource.ListRequest request = m_directoryService.Orgunits.List("my_customer");
            if (!string.IsNullOrEmpty(parentOrgPath))
            {
                request.OrgUnitPath = parentOrgPath;
            }
            // Children limits the result to the units directly under the parent, not the whole
            // subtree.
            request.Type = OrgunitsResource.ListRequest.TypeEnum.Children;

            OrgUnits chilrenOrgs;
            try
            {
                chilrenOrgs = request.Execute();
            }
            catch (Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Retrieving Organizations failed.  Error message: " + ex.Message);
                // null tells the caller the request failed.
                return null;
            }

            return chilrenOrgs.OrganizationUnits;
        }
        /// <summary>
        /// Returns one page of at most 200 users ordered by email, or null on failure. Pass null or
        /// empty for the first page, then the previous result's NextPageToken.
        /// </summary>
        public Users GetDirectoryUsersInPage(string nextPageToken)
        {
            UsersResource.ListRequest request = m_directoryService.Users.List();
            request.MaxResults = 200;
            request.Customer = "my_customer";
            request.OrderBy = UsersResource.ListRequest.OrderByEnum.Email;

            if (!string.IsNullOrEmpty(nextPageToken))
            {
                request.PageToken = nextPageToken;
            }

            try
            {
                return request.Execute();
            }
            catch (Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Retrieving directory users failed. Error message: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// True only when the user's domain maps to an admin and the API does not report the
        /// account as suspended; a missing Suspended value counts as active. A null profile, empty
        /// or unknown domain, or any exception gives false.
        /// </summary>
        public static bool isUserValid(UserProfile up)
        {
            if (up == null)
            {
                return false;
            }
            if (String.IsNullOrEmpty(up.Domain))
            {
                return false;
            }
            string adminAccount = GetDomainAdministrator(up.Domain);

            if (string.IsNullOrEmpty(adminAccount))
            {
                return false;
            }

            // The client is built per call as the admin of the user's own domain, so users of
            // additional domains are checked through their own administrator.
            X509Certificate2 certificate = new X509Certificate2(GlobalVars.P12FilePath,
                    "notasecret",
                    X509KeyStorageFlags.Exportable);
            ServiceAccountCredential credential = new ServiceAccountCredential(
                   new ServiceAccountCredential.Initializer(GlobalVars.ServiceAccountEmail)
                   {
                       Scopes = new[] {
                        DirectoryService.Scope.AdminDirectoryUserReadonly,
                        DirectoryService.Scope.AdminDirectoryOrgunitReadonly
                    },
                       User = adminAccount
                   }.FromCertificate(certificate));

            // Create the directory service.
            DirectoryService service = new DirectoryService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = "PelveTra"
            });

            UsersResource.GetRequest request = service.Users.Get(up.Account);
            request.Fields = "suspended";
            try
            {
                bool? isSuspended = request.Execute().Suspended;
                return (isSuspended == null || isSuspended == false);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Checks GlobalVars.AppsDomain first, then AdditionalDomains in order, and returns the
        /// first match. Both sides are trimmed but case matters: " example.com" matches
        /// "example.com", "Example.com" does not.
        /// </summary>
        public static string GetDomainAdministrator(string domainName)
        {
            if (String.IsNullOrEmpty(domainName))
            {
                return null;
            }
            if (GlobalVars.AppsDomain.Trim() == domainName.Trim())
            {
                return GlobalVars.AdminAccount;
            }
            if (GlobalVars.AdditionalDomains != null)
            {
                foreach (DomainInfo di in GlobalVars.AdditionalDomains)
                {
                    if (domainName.Trim() == di.domainName.Trim())
                    {
                        return di.adminAccount;
                    }
                }
            }
            return null;
        }

        #region Properties
        /// <summary>
        /// The setters change only the stored values; m_directoryService keeps the credential built
        /// for the constructor's admin.
        /// </summary>
        public string DomainAdminAccount
        {
            get { return m_domainAdminAccount; }
            set { m_domainAdminAccount = value; }
        }
        public string DomainName
        {
            get { return m_domainName; }
            set { m_domainName = value; }
        }

        #endregion Properties
    }
}
