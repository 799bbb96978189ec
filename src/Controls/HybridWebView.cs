using Xamarin.Forms;

namespace WebviewProject.Controls
{
    public class HybridWebView : WebView
    {
        //called by the platform's script bridge when the page calls invokeCSharpAction(data)
        public void InvokeAction(string data)
        {
            MessagingCenter.Send<object, string>(this, data, data);
        }
    }
}
