/*
 * Builds a new UserProfile from a Google Admin Directory user and a domain name. It copies the id,
 * primary email, full name and org unit path, and sets the cloud status from the suspended flag.
 */
using Limilabs.Client.IMAP;
using System.IO;

namespace PelveTra
{
    public class UserProfileUtilities
    {
        /// <summary>
        /// static method that creates instance.
        /// </summary>
        public static UserProfile GetUserProfile(
            Google.Apis.Admin.Directory.directory_v1.Data.User user,
            string domainName )
        {
            UserProfile userProfile = new UserProfile();
            userProfile.UId = user.Id;
            userProfile.Account = user.PrimaryEmail;
            userProfile.Name = user.Name.FullName;
            userProfile.Domain = domainName;
            userProfile.OrgUnitPath = user.OrgUnitPath;
            // Suspended is nullable, so null counts as not suspended.
            userProfile.CloudStatus = user.Suspended == true ? UserCloudStatus.Suspended : UserCloudStatus.Normal;
            // Every profile built here starts as Inactive, whatever the user's state.
            userProfile.BackupStatus = UserBackupStatus.Inactive;
            return userProfile;
        }
    }
}
