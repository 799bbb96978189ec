using Xamarin.Forms;

namespace WebviewProject
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new MainPage());
        }
    }
}
