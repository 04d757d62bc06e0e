using System;
using System.IO;
using System.Drawing;
using System.Text.RegularExpressions;
using Xunit;

namespace GameNow.Tests
{
    public class TwitterTests
    {
        private static readonly string StandIn = Path.Combine(Path.GetTempPath(), "twitter-standin");
        private readonly Twitter twitter = new Twitter();

        public TwitterTests()
        {
            // xUnit builds a new instance per test, so each test gets its own folder.
            string folder = Path.Combine(Path.GetTempPath(), "gamenow-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            // Clears any token left in static fields by an earlier test.
            twitter.reset();
        }

        private void SignIn()
        {
            twitter.OAuth2();
            string pin = Regex.Match(File.ReadAllText(Path.Combine(StandIn, "authorize.html")), @"\d{7}").Value;
            Assert.True(twitter.register(pin));
        }

        [Fact]
        public void KeepsLoadsAndForgetsTheAccessToken()
        {
            // A fresh folder holds no user.xml, so loading fails.
            Assert.False(twitter.loadAccessToken());

            Twitter.ACCESS_TOKEN = "token-1234";
            Twitter.ACCESS_TOKEN_SECRET = "secret-5678";
            Assert.True(twitter.saveAccessToken());
            string xml = File.ReadAllText("user.xml");
            // The saved tokens must not appear as plain text in the file.
            Assert.DoesNotContain("token-1234", xml);
            Assert.DoesNotContain("secret-5678", xml);

            // Clearing both first proves the values really come back from the file.
            Twitter.ACCESS_TOKEN = Twitter.ACCESS_TOKEN_SECRET = "";
            Assert.True(twitter.loadAccessToken());
            Assert.Equal("token-1234", Twitter.ACCESS_TOKEN);
            Assert.Equal("secret-5678", Twitter.ACCESS_TOKEN_SECRET);

            twitter.reset();
            Assert.False(File.Exists("user.xml"));
            Assert.Equal("", Twitter.ACCESS_TOKEN);
            // reset also clears the access token held in _tokens.
            Assert.Null(Twitter._tokens.AccessToken);
        }

        [Fact]
        public void SignsInOnlyWithTheIssuedPin()
        {
            // Before OAuth2 there is no request token, so any PIN is refused.
            Assert.False(twitter.register("1234567"));

            twitter.OAuth2();
            // A PIN that was not issued is refused even after OAuth2.
            Assert.False(twitter.register("0"));

            SignIn();
            Assert.NotEqual("", Twitter.ACCESS_TOKEN);
            // register copies the new token and secret into _tokens as well.
            Assert.Equal(Twitter.ACCESS_TOKEN, Twitter._tokens.AccessToken);
            Assert.Equal(Twitter.ACCESS_TOKEN_SECRET, Twitter._tokens.AccessTokenSecret);
        }

        [Fact]
        public void TweetsAndReadsTheUserAfterSignIn()
        {
            SignIn();
            string text = "shot " + Guid.NewGuid();
            // A null image sends text only.
            Assert.True(twitter.tweet(text, null));
            Assert.True(twitter.tweet(text + " with image", ImageManager.ConvertImageToJpegBytes(Images.Filled(4, 4, Color.Red))));

            string timeline = File.ReadAllText(Path.Combine(StandIn, "timeline.txt"));
            // A newline right after the text shows the first post has no media column.
            Assert.Contains(text + Environment.NewLine, timeline);
            // The second post has a tab and a media file name after its text.
            Assert.Matches(Regex.Escape(text) + @" with image\tmedia-", timeline);

            twitter.GetUserDetails();
            Assert.Equal(Environment.UserName, Twitter.userId);
            Assert.Equal(Environment.UserName, Twitter.userName);
        }

        [Fact]
        public void FailedTweetIsLogged()
        {
            Twitter.ACCESS_TOKEN = "never-issued";
            Twitter.ACCESS_TOKEN_SECRET = "never-issued";
            twitter.setToken();

            Assert.False(twitter.tweet("hello", null));
            // trace.log is read from this test's own current directory.
            string log = File.ReadAllText("trace.log");
            Assert.Contains("Unauthorized", log);
            Assert.Contains("Could not authenticate you.", log);
        }
    }
}
