/*
 * Opens MainPage as the root of a navigation stack and holds the site's address.
 */
using Xamarin.Forms;

namespace WebviewProject
{
    public class App : Application
    {
        public static string SiteUrl { get; set; } = "https://app.example";

        public App()
        {
            MainPage = new NavigationPage(new MainPage());
        }
    }
}
