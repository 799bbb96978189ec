// Stand-in for Rg.Plugins.Popup (not served): it draws nothing and keeps the pushed popups.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : Xamarin.Forms.ContentPage { }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();
        public List<PopupPage> PopupStack { get; } = new List<PopupPage>();

        public Task PushAsync(PopupPage page)
        {
            PopupStack.Add(page);
            return Task.CompletedTask;
        }
    }
}
