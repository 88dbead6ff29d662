using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Google.Apis.Auth.OAuth2;

namespace PelveTra
{
    /// <summary>
    /// An access token as the token endpoint hands it out.
    /// </summary>
    public struct AccessTokenStruct
    {
        public string access_token;
    }

    /// <summary>
    /// Gets the service account's access token for one scope, acting as one account, for the
    /// APIs that take a bare token rather than a credential.
    /// </summary>
    public class JWTAccessToken
    {
        private string m_scope;
        private string m_userAccount;

        public JWTAccessToken(string scope, string userAccount)
        {
            m_scope = scope;
            m_userAccount = userAccount;
        }

        /// <summary>
        /// Signs in with the same credential the other API classes use; a failed sign-in is
        /// logged and gives the struct with no token.
        /// </summary>
        public AccessTokenStruct GetAccessToken()
        {
            AccessTokenStruct accessToken = new AccessTokenStruct();
            try
            {
                X509Certificate2 certificate = new X509Certificate2(GlobalVars.P12FilePath, "notasecret",
                    X509KeyStorageFlags.Exportable);

                ServiceAccountCredential credential = new ServiceAccountCredential(
                        new ServiceAccountCredential.Initializer(GlobalVars.ServiceAccountEmail)
                        {
                            Scopes = new[] { m_scope },
                            User = m_userAccount
                        }.FromCertificate(certificate));

                credential.RequestAccessTokenAsync(CancellationToken.None).Wait();

                accessToken.access_token = credential.Token.AccessToken;
            }
            catch (Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Getting the access token failed for " + m_userAccount + ".  Error message: " + ex.GetBaseException().Message);
            }
            return accessToken;
        }
    }
}
