// Stand-in for the Twitterizer client library and the Twitter service behind it, holding only what
// GameNow's Twitter class calls. It plays the service on this machine: its state lives in the folder
// "twitter-standin" under the system temp folder, so tokens issued in one run are honoured in the next.
//   requests.txt   request token and the PIN issued for it
//   access.txt     access token, secret and user
//   authorize.html the authorization page showing the PIN
//   timeline.txt   user and text of each status posted, and the media file beside it
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Twitterizer
{
    public class OAuthTokens
    {
        public string AccessToken { get; set; }
        public string AccessTokenSecret { get; set; }
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
    }

    public class OAuthTokenResponse
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
    }

    public enum RequestResult
    {
        Success,
        BadRequest,
        Unauthorized
    }

    public class TwitterResponse<T>
    {
        public RequestResult Result { get; set; }
        public string ErrorMessage { get; set; }
        public T ResponseObject { get; set; }
    }

    public class TwitterUser
    {
        public string Name { get; set; }
        public string ScreenName { get; set; }
        public string ProfileImageSecureLocation { get; set; }
    }

    public static class OAuthUtility
    {
        /// <summary>
        /// Ignores the consumer key, secret and callback address and asks no server, whereas
        /// Twitterizer obtains the request token from Twitter with a signed request.
        /// </summary>
        public static OAuthTokenResponse GetRequestToken(string consumerKey, string consumerSecret, string callbackAddress)
        {
            string token = Service.NewToken();
            string pin = (1000000 + BitConverter.ToUInt32(Service.RandomBytes(4), 0) % 9000000).ToString();
            Service.Append("requests.txt", token + "\t" + pin);
            File.WriteAllText(Service.PathOf("authorize.html"),
                "<html><body><p>Authorize this application with the PIN:</p><p id=\"pin\">" + pin + "</p></body></html>");
            return new OAuthTokenResponse { Token = token };
        }

        public static Uri BuildAuthorizationUri(string requestToken)
        {
            // The request token is ignored and a local file path comes back, whereas Twitterizer
            // builds Twitter's authorize address carrying that token.
            return new Uri(Service.PathOf("authorize.html"));
        }

        public static OAuthTokenResponse GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string verifier)
        {
            if (!Service.Records("requests.txt").Any(r => r[0] == requestToken && r[1] == verifier))
            {
                throw new InvalidOperationException("The request token or the PIN was refused.");
            }
            OAuthTokenResponse response = new OAuthTokenResponse { Token = Service.NewToken(), TokenSecret = Service.NewToken() };
            Service.Append("access.txt", response.Token + "\t" + response.TokenSecret + "\t" + Environment.UserName);
            return response;
        }
    }

    public class TwitterStatus
    {
        public static TwitterResponse<TwitterStatus> Update(OAuthTokens tokens, string text)
        {
            return UpdateWithMedia(tokens, text, null, null);
        }

        /// <summary>
        /// options is ignored here, while Twitterizer applies the update options it is given.
        /// </summary>
        public static TwitterResponse<TwitterStatus> UpdateWithMedia(OAuthTokens tokens, string text, byte[] file, object options)
        {
            TwitterResponse<TwitterStatus> response = new TwitterResponse<TwitterStatus>();
            string user = Service.UserOf(tokens);
            if (user == null)
            {
                response.Result = RequestResult.Unauthorized;
                response.ErrorMessage = "Could not authenticate you.";
            }
            else if (string.IsNullOrEmpty(text) && file == null)
            {
                response.Result = RequestResult.BadRequest;
                response.ErrorMessage = "Missing status.";
            }
            else
            {
                string line = user + "\t" + text;
                if (file != null)
                {
                    string media = "media-" + Service.NewToken();
                    File.WriteAllBytes(Service.PathOf(media), file);
                    line += "\t" + media;
                }
                Service.Append("timeline.txt", line);
                response.Result = RequestResult.Success;
                response.ResponseObject = new TwitterStatus();
            }
            return response;
        }
    }

    public static class TwitterAccount
    {
        public static TwitterResponse<TwitterUser> VerifyCredentials(OAuthTokens tokens)
        {
            TwitterResponse<TwitterUser> response = new TwitterResponse<TwitterUser>();
            string user = Service.UserOf(tokens);
            if (user == null)
            {
                response.Result = RequestResult.Unauthorized;
                response.ErrorMessage = "Could not authenticate you.";
                return response;
            }
            response.Result = RequestResult.Success;
            response.ResponseObject = new TwitterUser
            {
                Name = user,
                ScreenName = user,
                ProfileImageSecureLocation = new Uri(Service.PathOf("profile.png")).AbsoluteUri
            };
            return response;
        }
    }

    internal static class Service
    {
        internal static string PathOf(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "twitter-standin");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        internal static byte[] RandomBytes(int count)
        {
            byte[] bytes = new byte[count];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return bytes;
        }

        internal static string NewToken()
        {
            return BitConverter.ToString(RandomBytes(16)).Replace("-", "").ToLowerInvariant();
        }

        internal static void Append(string name, string line)
        {
            File.AppendAllText(PathOf(name), line + Environment.NewLine);
        }

        internal static string[][] Records(string name)
        {
            string path = PathOf(name);
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToArray() : new string[0][];
        }

        internal static string UserOf(OAuthTokens tokens)
        {
            string[] record = Records("access.txt").FirstOrDefault(r => r[0] == tokens.AccessToken && r[1] == tokens.AccessTokenSecret);
            return record == null ? null : record[2];
        }
    }
}
