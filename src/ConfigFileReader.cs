/*
 * Plain data holders with public fields and no logic. ConfigJsonStruct groups the admin account,
 * domain, service-account, backup and path settings, and lists extra domains as DomainInfo
 * entries, each pairing an admin account with a domain name.
 */
using System.Collections.Generic;
using Google.Apis.Auth.OAuth2;
using System.Security.Cryptography.X509Certificates;
using System.Security;

namespace PelveTra
{
    public class DomainInfo
    {
        public string adminAccount;
        public string domainName;

        public DomainInfo()
        {

        }
    }

    public class ConfigJsonStruct
    {
        public string adminAccount;
        public string domainName;
        public string serviceAccountClientID;
        public string serviceAccountEmail;
        public string p12FilePath;
        public List<string> backupItems;
        public int backupInterval;
        public int backupHour;
        public string backupPath;
        public int backupAllMail;
        public int backupSpamMail;
        public int backupTrashMail;
        public int backupSharedFiles;
        public List<DomainInfo> additionalDomains;

    }
}
