// Stand-in for Google.Apis.Auth's TokenResponse (package Google.Apis.Auth): the token
// ServiceAccountCredential signed for its user.
namespace Google.Apis.Auth.OAuth2.Responses
{
    public class TokenResponse
    {
        public string AccessToken { get; set; }
    }
}
