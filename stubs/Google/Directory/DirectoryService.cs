// Stand-in for Google.Apis.Admin.Directory.directory_v1's DirectoryService (package
// Google.Apis.Admin.Directory.directory_v1): org units and users read from the stand-in domain
// folder (STANDIN_CLOUD: orgunits.json, users/<email>/user.json), acting as the credential's User.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelveTra.Stubs;

namespace Google.Apis.Admin.Directory.directory_v1
{
    public class DirectoryService
    {
        public static class Scope
        {
            public const string AdminDirectoryUserReadonly = "https://www.googleapis.com/auth/admin.directory.user.readonly";
            public const string AdminDirectoryOrgunitReadonly = "https://www.googleapis.com/auth/admin.directory.orgunit.readonly";
        }

        public DirectoryService(BaseClientService.Initializer initializer)
        {
            Orgunits = new OrgunitsResource(initializer);
            Users = new UsersResource(initializer);
        }

        public OrgunitsResource Orgunits { get; private set; }

        public UsersResource Users { get; private set; }
    }

    public class OrgunitsResource
    {
        private BaseClientService.Initializer m_initializer;

        internal OrgunitsResource(BaseClientService.Initializer initializer)
        {
            m_initializer = initializer;
        }

        /// <summary>
        /// The customerId is ignored, so every org unit in orgunits.json is a candidate, whereas
        /// the API lists only that customer's units.
        /// </summary>
        public ListRequest List(string customerId)
        {
            return new ListRequest(m_initializer);
        }

        /// <summary>
        /// The org units of orgunits.json whose parent is OrgUnitPath ("/" when unset).
        /// </summary>
        public class ListRequest
        {
            private BaseClientService.Initializer m_initializer;

            public enum TypeEnum
            {
                Children
            }

            internal ListRequest(BaseClientService.Initializer initializer)
            {
                m_initializer = initializer;
            }

            public string OrgUnitPath { get; set; }

            /// <summary>
            /// Children, the only listing the stand-in gives.
            /// </summary>
            public TypeEnum? Type { get; set; }

            public OrgUnits Execute()
            {
                ServiceAccountCredential.ActingUser(m_initializer);
                string parentPath = OrgUnitPath ?? "/";
                List<OrgUnit> all = JsonConvert.DeserializeObject<List<OrgUnit>>(File.ReadAllText(Path.Combine(StandinCloud.Root, "orgunits.json")));
                return new OrgUnits
                {
                    OrganizationUnits = all.Where(o => string.Equals(o.ParentOrgUnitPath, parentPath, StringComparison.OrdinalIgnoreCase)).ToList()
                };
            }
        }
    }

    public class UsersResource
    {
        private BaseClientService.Initializer m_initializer;

        internal UsersResource(BaseClientService.Initializer initializer)
        {
            m_initializer = initializer;
        }

        public ListRequest List()
        {
            return new ListRequest(m_initializer);
        }

        public GetRequest Get(string userKey)
        {
            return new GetRequest(m_initializer, userKey);
        }

        /// <summary>
        /// The domain's users ordered by email, one page of MaxResults (100 when unset); the page
        /// token is the index of the page's first user.
        /// </summary>
        public class ListRequest
        {
            private BaseClientService.Initializer m_initializer;

            public enum OrderByEnum
            {
                Email
            }

            internal ListRequest(BaseClientService.Initializer initializer)
            {
                m_initializer = initializer;
            }

            /// <summary>
            /// Customer is never read, so Execute lists every user folder, unlike the API, which
            /// limits the list to the given customer.
            /// </summary>
            public string Customer { get; set; }

            public int? MaxResults { get; set; }

            public string PageToken { get; set; }

            /// <summary>
            /// Email, the only order the stand-in gives.
            /// </summary>
            public OrderByEnum? OrderBy { get; set; }

            public Data.Users Execute()
            {
                ServiceAccountCredential.ActingUser(m_initializer);
                List<User> all = System.IO.Directory.GetDirectories(Path.Combine(StandinCloud.Root, "users"))
                    .Where(f => File.Exists(Path.Combine(f, "user.json")))
                    .Select(f => JsonConvert.DeserializeObject<User>(File.ReadAllText(Path.Combine(f, "user.json"))))
                    .OrderBy(u => u.PrimaryEmail, StringComparer.OrdinalIgnoreCase)
                    .ToList();
                // A page token this stub did not make fails in int.Parse with a FormatException,
                // where the API answers a bad token with a GoogleApiException.
                int start = string.IsNullOrEmpty(PageToken) ? 0 : int.Parse(PageToken);
                int size = MaxResults ?? 100;
                return new Data.Users
                {
                    UsersValue = all.Skip(start).Take(size).ToList(),
                    NextPageToken = start + size < all.Count ? (start + size).ToString() : null
                };
            }
        }

        /// <summary>
        /// One user's user.json, cut to the comma-separated top-level Fields when they are set.
        /// </summary>
        public class GetRequest
        {
            private BaseClientService.Initializer m_initializer;
            private string m_userKey;

            internal GetRequest(BaseClientService.Initializer initializer, string userKey)
            {
                m_initializer = initializer;
                m_userKey = userKey;
            }

            public string Fields { get; set; }

            public User Execute()
            {
                ServiceAccountCredential.ActingUser(m_initializer);
                if (!StandinCloud.HasUser(m_userKey))
                {
                    throw new GoogleApiException("admin", "Resource Not Found: userKey [404]") { HttpStatusCode = HttpStatusCode.NotFound };
                }
                JObject user = JObject.Parse(File.ReadAllText(Path.Combine(StandinCloud.UserFolder(m_userKey), "user.json")));
                if (!string.IsNullOrEmpty(Fields))
                {
                    string[] fields = Fields.Split(',').Select(f => f.Trim()).ToArray();
                    foreach (JProperty property in user.Properties().ToList())
                    {
                        if (!fields.Contains(property.Name))
                        {
                            property.Remove();
                        }
                    }
                }
                return user.ToObject<User>();
            }
        }
    }
}
