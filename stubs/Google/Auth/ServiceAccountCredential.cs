// Stand-in for Google.Apis.Auth's ServiceAccountCredential (package Google.Apis.Auth): instead of
// asking Google's sign-in server, it signs its own token for the impersonated user with the
// service account's key, through PelveTra.Stubs.StandinCloud, and refuses a user the stand-in
// domain (STANDIN_CLOUD) doesn't hold.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Http;
using Google.Apis.Services;
using PelveTra.Stubs;

namespace Google.Apis.Auth.OAuth2
{
    /// <summary>
    /// A service account acting as User, with the scopes it asks for.
    /// </summary>
    public class ServiceAccountCredential : IConfigurableHttpClientInitializer
    {
        /// <summary>
        /// The service account's email, the scopes, the impersonated user and the private key.
        /// </summary>
        public class Initializer
        {
            public Initializer(string serviceAccountEmail)
            {
                Id = serviceAccountEmail;
            }

            internal string Id { get; private set; }

            internal RSA Key { get; private set; }

            public IEnumerable<string> Scopes { get; set; }

            public string User { get; set; }

            /// <summary>
            /// Takes the private key of the .p12 certificate.
            /// </summary>
            public Initializer FromCertificate(X509Certificate2 certificate)
            {
                Key = certificate.GetRSAPrivateKey();
                return this;
            }
        }

        private Initializer m_initializer;

        public ServiceAccountCredential(Initializer initializer)
        {
            m_initializer = initializer;
        }

        public string User
        {
            get { return m_initializer.User; }
        }

        /// <summary>
        /// The last token RequestAccessTokenAsync got; null before.
        /// </summary>
        public TokenResponse Token { get; private set; }

        /// <summary>
        /// Gets a token for User; fails, as a refused token request does, for a user the domain
        /// doesn't hold.
        /// </summary>
        public Task<bool> RequestAccessTokenAsync(CancellationToken taskCancellationToken)
        {
            return Task.Run(() =>
            {
                Token = new TokenResponse { AccessToken = SignIn() };
                return true;
            }, taskCancellationToken);
        }

        /// <summary>
        /// The stand-in services make no HTTP requests: each request asks ActingUser instead.
        /// </summary>
        public void Initialize(ConfigurableHttpClient httpClient)
        {
        }

        /// <summary>
        /// The user a stand-in service's request acts as: the credential's User, signed in anew,
        /// so a request for a user the domain doesn't hold fails.
        /// </summary>
        internal static string ActingUser(BaseClientService.Initializer initializer)
        {
            ServiceAccountCredential credential = (ServiceAccountCredential)initializer.HttpClientInitializer;
            return StandinCloud.UserOfToken(credential.SignIn());
        }

        private string SignIn()
        {
            if (!StandinCloud.HasUser(User))
            {
                throw new UnauthorizedAccessException("invalid_grant: the domain holds no user " + User);
            }
            return StandinCloud.IssueToken(m_initializer.Key, m_initializer.Id, User, string.Join(" ", m_initializer.Scopes));
        }
    }
}
