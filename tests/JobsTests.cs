using System;
using System.IO;
using Example;
using WebviewProject;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    //every test starts the app as the stand-in phone does; they share its statics, so they run one at a time
    public class JobsTests
    {
        readonly StringWriter output = new StringWriter();

        public JobsTests()
        {
            Console.SetOut(output);
            Program.Start();
        }

        [Fact]
        public void StartShowsTheSiteOnceTheFirstNavigationHidesTheSplash()
        {
            var navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.Same(Program.Home, navigation.CurrentPage);
            Assert.Equal("https://app.example/", ((UrlWebViewSource)Program.Home.FindByName<WebView>("webViewElement").Source).Url);
            Assert.Contains("splash=hidden:splash_screen.png webview=shown", Program.Screen());
        }
    }
}
