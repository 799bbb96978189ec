/*
 * Drives the example host with the commands a user would give and checks the screen summary
 * Program.Screen returns, the console lines caught in output and the stubs' state. xUnit builds a
 * new instance per test, so the constructor restarts the app on the default site before each one;
 * static stub state such as the display orientation, popup stack and loading dialog still carries
 * over.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Acr.UserDialogs;
using Example;
using Rg.Plugins.Popup.Services;
using WebviewProject;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class JobsTests
    {
        /// <summary>
        /// Read when the class is first used, before any test changes App.SiteUrl, so each restart
        /// can put back the default that the Facebook test replaces.
        /// </summary>
        static readonly string site = App.SiteUrl;
        readonly StringWriter output = new StringWriter();

        public JobsTests()
        {
            Console.SetOut(output);
            App.SiteUrl = site;
            Program.Start();
        }

        WebView WebView => Program.Home.FindByName<WebView>("webViewElement");

        [Fact]
        public void StartShowsTheSiteOnceTheFirstNavigationHidesTheSplash()
        {
            Assert.Same(Program.Home, ((NavigationPage)Application.Current.MainPage).CurrentPage);
            Assert.StartsWith("url=https://app.example/ splash=hidden:splash_screen.png webview=shown", Program.Screen());
        }

        [Fact]
        public void TheSplashFollowsTheDisplay()
        {
            Assert.Contains(":splash_screen_land.png ", Program.Run("rotate landscape"));
            // The new page meets a display that is already landscape, so this checks the splash is
            // chosen at start, not only on a change event.
            Program.Start();
            Assert.Contains(":splash_screen_land.png ", Program.Screen());
            Assert.Contains(":splash_screen.png ", Program.Run("rotate portrait"));
        }

        [Fact]
        public void ANavigationShowsLoadingUntilNavigatedAndSendsItsUrl()
        {
            string loading = null;
            // Catches the loading title mid-navigation; the Run result shows it gone once the
            // navigation ends.
            WebView.Navigating += (sender, e) => loading = UserDialogs.Instance.Loading;
            Assert.Contains("loading=none", Program.Run("go https://app.example/a"));
            Assert.Equal("Loading", loading);
            // The first line comes from the start's own navigation; Console.WriteLine ends lines
            // with Environment.NewLine, so this text matches where that is \n.
            Assert.Equal($"webviewUrl: {site}/\nwebviewUrl: {site}/a\n", output.ToString());
        }

        [Fact]
        public void PullReloadsAndClearsTheIndicator()
        {
            WebNavigationEvent? navigated = null;
            WebView.Navigated += (sender, e) => navigated = e.NavigationEvent;
            Assert.Contains("refreshing=False", Program.Run("pull"));
            Assert.Equal(WebNavigationEvent.Refresh, navigated);
        }

        [Fact]
        public void BackGoesBackInTheWebThenClosesTheApp()
        {
            Program.Run("go https://app.example/a");
            Assert.StartsWith($"url={site}/ ", Program.Run("back"));
            Assert.False(Program.Closed);
            // No web history is left, so this press ends in closeApplication.
            Program.Run("back");
            Assert.True(Program.Closed);
        }

        [Fact]
        public void TheOnScreenButtonsGoBackAndForward()
        {
            Program.Run("go https://app.example/a");
            Assert.StartsWith($"url={site}/ ", Program.Run("tap back"));
            Assert.StartsWith($"url={site}/a ", Program.Run("tap forward"));
        }

        [Fact]
        public void ThePagesCallsReachTheApp()
        {
            Program.Home.FindByName<Image>("imageData").IsVisible = true;
            Assert.Contains("splash=hidden", Program.Run("page finishLoading"));
            Program.Run("page check Notification");
            // Last is read because the static popup stack can keep popups from earlier tests.
            Assert.IsType<notificationPopup>(PopupNavigation.Instance.PopupStack.Last());
            // Shown first so the check proves noInternet hides it.
            UserDialogs.Instance.ShowLoading("Loading");
            Assert.Contains("loading=none top=ErrorPage", Program.Run("page noInternet"));
        }

        [Fact]
        public void OfflineANavigationPushesOneErrorPage()
        {
            // In a new network namespace the connectivity stub finds no network; MainPage on top
            // after one back press means the start pushed a single ErrorPage.
            Assert.Contains("top=MainPage", Process.Start(new ProcessStartInfo("sh", "-c \"echo back | unshare -n dotnet Example.dll\"")
                { RedirectStandardOutput = true }).StandardOutput.ReadToEnd());
        }

        [Fact]
        public void ANotificationOpensItsUrl()
        {
            Assert.StartsWith("url=https://app.example/news ", Program.Run("open https://app.example/news"));
        }

        [Fact]
        public void FacebookSignInOpensThePathThatTheSiteAnswers()
        {
            var account = Path.GetTempFileName();
            File.WriteAllText(account, "{\"email\":\"ann@example.com\",\"first_name\":\"Ann\",\"last_name\":\"Lee\"}");
            Environment.SetEnvironmentVariable("FACEBOOK_ACCOUNT", account);
            // Port 0 lets the system pick a free port, which is released again for HttpListener.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            var posted = new List<string>();
            var status = 200;
            Task.Run(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    posted.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                    context.Response.StatusCode = status;
                    using (var writer = new StreamWriter(context.Response.OutputStream))
                        writer.Write("/account/ann");
                }
            });
            Program.Start(url);
            Assert.StartsWith($"url={url}/account/ann ", Program.Run("page callFacebookNative"));
            // FullName joins first_name and last_name with a space.
            Assert.Equal("{\"Email\":\"ann@example.com\",\"FullName\":\"Ann Lee\"}", posted.Single());
            // A failed answer leaves the web view on the site root.
            status = 500;
            Program.Start(url);
            Assert.StartsWith($"url={url}/ ", Program.Run("page callFacebookNative"));
            // Without the account file the stub cancels, so no third post is made.
            Environment.SetEnvironmentVariable("FACEBOOK_ACCOUNT", null);
            Program.Run("page callFacebookNative");
            Assert.Equal(2, posted.Count);
            listener.Stop();
            File.Delete(account);
        }
    }
}
