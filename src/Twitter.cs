/*
 * Runs Twitter's PIN-based OAuth through Twitterizer and keeps the resulting credentials in static
 * fields shared by every instance. It uses them to post tweets or read the account profile. OAuth
 * or OAuth2 fetch a request token into _oatr, and register exchanges it with the user's PIN for an
 * access token, filling _tokens through setToken. saveAccessToken and loadAccessToken keep the
 * token pair DES-encrypted in user.xml under the current directory. Loading only fills the
 * strings, so setToken must follow before tweet or GetUserDetails.
 */
using System;
using System.Text;
using System.Diagnostics;
using Twitterizer;
using System.IO;
using System.Xml.Serialization;


namespace GameNow
{
    public class Twitter
    {

        public static string ACCESS_TOKEN = "";
        public static string ACCESS_TOKEN_SECRET = "";
        public const string CONSUMER_KEY = "YOUR_CONSUMER_KEY";
        public const string CONSUMER_SECRET = "YOUR_CONSUMER_SECRET";

        /// <summary>
        /// The credentials passed to every Twitterizer call; they stay empty until setToken copies
        /// the strings in.
        /// </summary>
        public static OAuthTokens _tokens = new OAuthTokens();
        private static OAuthTokenResponse _oatr = null;

        // ユーザー情報

        public static string userId = "";
        /// <summary>
        /// These profile fields are filled only by a successful GetUserDetails and are left
        /// untouched by reset.
        /// </summary>
        public static string userName = "";
        public static string userImage = "";

        // 履歴削除
        public void reset()
        {
            // 設定ファイルが存在したら消してくる

            String path = System.Environment.CurrentDirectory;
            // The path follows the process's current directory, so saving and loading must run
            // from the same one.
            String localPath = path + "\\user.xml";
            if (File.Exists(localPath))
            { 
                File.Delete(localPath);
            }

            // 静的変数も削除

            ACCESS_TOKEN = "";
            ACCESS_TOKEN_SECRET = "";
            // Fresh empty objects, so register, or a load followed by setToken, must run again
            // before posting.
            _tokens = new OAuthTokens();
            _oatr = null;

        }

        // アクセストークンの記録

        public bool saveAccessToken()
        {
            try {
                String currentPath = System.Environment.CurrentDirectory;

                // loadAccessToken must use the same key bytes, or the stored values cannot be
                // decrypted.
                byte[] key = System.Text.Encoding.UTF8.GetBytes("\\/.,mju7");
                byte[] access = DES.EncryptText(ACCESS_TOKEN, key);
                byte[] access_s = DES.EncryptText(ACCESS_TOKEN_SECRET, key);

                C c = new C();
                // The encrypted token goes into a and the secret into b; loadAccessToken reads
                // them back the same way.
                c.a = access;
                c.b = access_s;

                String path = currentPath + "\\user.xml";
                XmlSerializer serializer = new XmlSerializer(typeof(C));

                FileStream fs = new FileStream(path, FileMode.Create);

                serializer.Serialize(fs, c);

                fs.Close();
           
            } catch (Exception)
            {
                // Any failure while encrypting, serializing or writing is reported only as false.
                return false;
            }

            return true;
        }

        // アクセストークンの取出し

        public bool loadAccessToken()
        {
            try
            { 
                String currentPath = System.Environment.CurrentDirectory;

                String path = currentPath + "\\user.xml";
                XmlSerializer serializer = new XmlSerializer(typeof(C));
               
                C c;
                using (FileStream fs = new FileStream(path, FileMode.Open))
                {
                    c = (C)serializer.Deserialize(fs);
                }

                byte[] key = System.Text.Encoding.UTF8.GetBytes("\\/.,mju7");
                // The decrypted bytes are decoded as UTF-8 back into the token strings.
                ACCESS_TOKEN = System.Text.Encoding.UTF8.GetString(DES.DecryptText(c.a, key));
                ACCESS_TOKEN_SECRET = System.Text.Encoding.UTF8.GetString(DES.DecryptText(c.b, key));
            }
            catch (Exception)
            {
                // A missing file, unreadable XML or a decryption error all end here as false.
                return false;
            }

            return true;
        }

        // OAuth

        public void OAuth()
        {
            // The "oob" callback selects the PIN flow: the user authorizes in the browser opened
            // below and receives a PIN to pass to register.
            _oatr = OAuthUtility.GetRequestToken(CONSUMER_KEY, CONSUMER_SECRET, "oob");
            Uri uri = OAuthUtility.BuildAuthorizationUri(_oatr.Token);
            Process.Start(uri.ToString());
        }

        // OAuth2

        public void OAuth2()
        {
            _oatr = OAuthUtility.GetRequestToken(CONSUMER_KEY, CONSUMER_SECRET, "oob");
        }

        // OAuthの後に行う必要がある

        public bool register(string pin)
        {
            // Without a request token from OAuth or OAuth2 there is nothing to exchange the PIN
            // against.
            if (_oatr == null)
            {
                return false;
            }
         
            OAuthTokenResponse res = null;
            try
            {
                // Any exception from the exchange is reported as false, leaving the stored tokens
                // unchanged.
                res = OAuthUtility.GetAccessToken(CONSUMER_KEY, CONSUMER_SECRET, _oatr.Token, pin);
            } catch (Exception)
            {
                return false;
            }

            ACCESS_TOKEN = res.Token;
            ACCESS_TOKEN_SECRET = res.TokenSecret;
            // Copies the new pair into _tokens so later calls are authenticated; it does not write
            // them to disk.
            setToken();

            return true;
        }

        public void setToken()
        {
            _tokens.AccessToken = ACCESS_TOKEN;
            _tokens.AccessTokenSecret = ACCESS_TOKEN_SECRET;

            _tokens.ConsumerKey = CONSUMER_KEY;
            _tokens.ConsumerSecret = CONSUMER_SECRET;
        }


        #region ツイート
        public bool tweet(string text, byte[] image)
        {
            return DoUpdate(text, image);
        }

        #endregion

        #region 画像つきツイート
        private static bool DoUpdate(string body, byte[] image)
        {
            try
            {
                // Statusの作成
                TwitterResponse<TwitterStatus> tweetResponse = null;
                // A null image posts text only; otherwise the bytes are sent as media with no
                // extra options.
                if (image == null)
                {
                    tweetResponse = TwitterStatus.Update(_tokens, body);
                }
                else
                {
                    // 画像付きツイート
                    tweetResponse = TwitterStatus.UpdateWithMedia(_tokens ,body, image, null);
                }

                // Only RequestResult.Success returns true; every other result is logged and falls
                // through to false.
                if (tweetResponse.Result == RequestResult.Success)
                {
                    // サーバーにしっかりリクエストが通って正常に処理を完了した場合
                    Console.WriteLine("Tweet posted successfully!");
                    return true;
                }
                else
                {
                    // エラーの場合

                    LOG.WriteTraceLog(tweetResponse.Result.ToString(), null);
                    LOG.WriteTraceLog(tweetResponse.ErrorMessage, null);

                    Console.WriteLine("Something bad happened");
                }
            }
            catch (Exception e)
            {
                // 何か見直せない例外が発生した
                LOG.WriteTraceLog("例外", e);
                Console.WriteLine(e.Message);
            }
            return false;

        }


        public void GetUserDetails()
        {
            
                try
                {
                    // Checks the current _tokens against the account; on failure the profile
                    // fields keep their previous values.
                    TwitterResponse<TwitterUser> tweetResponse = TwitterAccount.VerifyCredentials(_tokens);

                    if (tweetResponse.Result == RequestResult.Success)
                    {
                        Console.WriteLine(tweetResponse.ResponseObject.Name);
                        Console.WriteLine(tweetResponse.ResponseObject.ScreenName);

                        // userId receives the screen name, not a numeric ID.
                        userId = tweetResponse.ResponseObject.ScreenName;
                        userName = tweetResponse.ResponseObject.Name;
                        userImage = tweetResponse.ResponseObject.ProfileImageSecureLocation;
                    }
                    else
                    {
                        // エラーの場合

                        Console.WriteLine(tweetResponse.ErrorMessage);
                    }
                }
                catch (Exception e)
                {
                    // 何か見直せない例外が発生した

                    Console.WriteLine(e.Message);
                }
                   
        }
        #endregion



    }
}
