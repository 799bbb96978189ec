using System;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using Example;
using Rg.Plugins.Popup.Services;
using WebviewProject;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    //each test starts the app on the stand-in phone; they share its statics, so they run one at a time
    public class JobsTests
    {
        readonly StringWriter output = new StringWriter();

        public JobsTests()
        {
            Console.SetOut(output);
            Program.Start();
        }

        WebView WebView => Program.Home.FindByName<WebView>("webViewElement");

        [Fact]
        public void StartShowsTheSiteOnceTheFirstNavigationHidesTheSplash()
        {
            var navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.Same(Program.Home, navigation.CurrentPage);
            Assert.Equal("https://app.example/", ((UrlWebViewSource)WebView.Source).Url);
            Assert.Contains("splash=hidden:splash_screen.png webview=shown", Program.Screen());
        }

        [Fact]
        public void TheSplashFollowsTheDisplay()
        {
            Assert.Contains(":splash_screen_land.png ", Program.Run("rotate landscape"));
            Program.Start();
            Assert.Contains(":splash_screen_land.png ", Program.Screen());
            Assert.Contains(":splash_screen.png ", Program.Run("rotate portrait"));
        }

        [Fact]
        public void ANavigationShowsLoadingUntilNavigatedAndSendsItsUrl()
        {
            string loading = null;
            WebView.Navigating += (sender, e) => loading = UserDialogs.Instance.IsLoading ? UserDialogs.Instance.Title : null;
            Assert.Contains("loading=none", Program.Run("go https://app.example/a"));
            Assert.Equal("Loading", loading);
            Assert.Contains("webviewUrl: https://app.example/" + Environment.NewLine + "webviewUrl: https://app.example/a", output.ToString());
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
            Assert.StartsWith("url=https://app.example/ ", Program.Run("back"));
            Assert.False(Program.Closed);
            Program.Run("back");
            Assert.True(Program.Closed);
        }

        [Fact]
        public void TheOnScreenButtonsGoBackAndForward()
        {
            Program.Run("go https://app.example/a");
            Assert.StartsWith("url=https://app.example/ ", Program.Run("tap back"));
            Assert.StartsWith("url=https://app.example/a ", Program.Run("tap forward"));
        }

        [Fact]
        public void ThePagesCallsReachTheApp()
        {
            Program.Home.FindByName<Image>("imageData").IsVisible = true;
            Assert.Contains("splash=hidden", Program.Run("page finishLoading"));
            Program.Run("page check Notification");
            Assert.IsType<notificationPopup>(PopupNavigation.Instance.PopupStack.Last());
            UserDialogs.Instance.ShowLoading("Loading");
            Assert.Contains("loading=none top=ErrorPage", Program.Run("page noInternet"));
        }

        [Fact]
        public void ANotificationOpensItsUrl()
        {
            Assert.StartsWith("url=https://app.example/news ", Program.Run("open https://app.example/news"));
        }
    }
}
