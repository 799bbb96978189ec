/*
 * Shows a single label saying the device has no internet connection.
 */
using Xamarin.Forms;

namespace WebviewProject
{
    public class ErrorPage : ContentPage
    {
        public ErrorPage()
        {
            Content = new Label { Text = "No internet connection" };
        }
    }
}
