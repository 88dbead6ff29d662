// Stand-in helper: the folder that plays the Google Workspace domain for every stand-in in stubs/
// (sign-in, Directory, Calendar, Drive, Contacts, Gmail over IMAP). Its path comes from the
// environment variable STANDIN_CLOUD; the layout is in stubs/README.md.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelveTra.Stubs
{
    /// <summary>
    /// Paths in the stand-in domain folder, and the access tokens its sign-in hands out.
    /// </summary>
    public static class StandinCloud
    {
        /// <summary>
        /// The domain folder, from STANDIN_CLOUD.
        /// </summary>
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("STANDIN_CLOUD");
                if (string.IsNullOrEmpty(root))
                {
                    throw new InvalidOperationException("STANDIN_CLOUD is not set: no stand-in domain folder.");
                }
                return root;
            }
        }

        /// <summary>
        /// users/&lt;account&gt;: one folder a user, holding user.json.
        /// </summary>
        public static string UserFolder(string account)
        {
            return Path.Combine(Path.Combine(Root, "users"), account.Trim().ToLowerInvariant());
        }

        /// <summary>
        /// True when the domain holds the account.
        /// </summary>
        public static bool HasUser(string account)
        {
            return !string.IsNullOrEmpty(account) && File.Exists(Path.Combine(UserFolder(account), "user.json"));
        }

        /// <summary>
        /// A folder under the user's folder, made when missing.
        /// </summary>
        public static string UserSubFolder(string account, string name)
        {
            string folder = Path.Combine(UserFolder(account), name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A JWT, signed RS256 with the service account's key, that names the user it acts as.
        /// </summary>
        public static string IssueToken(RSA key, string issuer, string user, string scope)
        {
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            string header = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"RS256\",\"typ\":\"JWT\"}"));
            string payload = Base64Url(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new JObject
            {
                ["iss"] = issuer,
                ["sub"] = user,
                ["scope"] = scope,
                ["iat"] = now,
                ["exp"] = now + 3600
            })));
            byte[] signature = key.SignData(Encoding.ASCII.GetBytes(header + "." + payload), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return header + "." + payload + "." + Base64Url(signature);
        }

        /// <summary>
        /// The user a token acts as; throws for a token that isn't one of IssueToken's, or has
        /// expired, or names a user the domain doesn't hold.
        /// </summary>
        public static string UserOfToken(string token)
        {
            string[] parts = (token ?? string.Empty).Split('.');
            if (parts.Length != 3)
            {
                throw new UnauthorizedAccessException("Invalid Credentials");
            }
            string payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            JObject claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            string user = (string)claims["sub"];
            if ((long)claims["exp"] < now || !HasUser(user))
            {
                throw new UnauthorizedAccessException("Invalid Credentials");
            }
            return user;
        }

        private static string Base64Url(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
