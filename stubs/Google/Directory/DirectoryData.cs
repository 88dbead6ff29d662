// Stand-in for the data classes of Google.Apis.Admin.Directory.directory_v1 (package
// Google.Apis.Admin.Directory.directory_v1), with the JSON names of orgunits.json and user.json
// in the stand-in domain folder.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Admin.Directory.directory_v1.Data
{
    public class OrgUnit
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("orgUnitPath")]
        public string OrgUnitPath { get; set; }

        [JsonProperty("parentOrgUnitPath")]
        public string ParentOrgUnitPath { get; set; }
    }

    public class OrgUnits
    {
        [JsonProperty("organizationUnits")]
        public IList<OrgUnit> OrganizationUnits { get; set; }
    }

    /// <summary>
    /// Only five of the API's user fields are here, so any other key in user.json is dropped when
    /// it is read.
    /// </summary>
    public class User
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("primaryEmail")]
        public string PrimaryEmail { get; set; }

        [JsonProperty("name")]
        public UserName Name { get; set; }

        [JsonProperty("orgUnitPath")]
        public string OrgUnitPath { get; set; }

        [JsonProperty("suspended")]
        public bool? Suspended { get; set; }
    }

    public class UserName
    {
        [JsonProperty("fullName")]
        public string FullName { get; set; }
    }

    public class Users
    {
        [JsonProperty("users")]
        public IList<User> UsersValue { get; set; }

        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }
    }
}
