/*
 * A Rg.Plugins.Popup page that shows one notification label when pushed.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace WebviewProject
{
    public class notificationPopup : PopupPage
    {
        public notificationPopup()
        {
            Content = new Label { Text = "You have a new notification" };
        }
    }
}
