// Stand-in for the platform's web view renderer: a history that reports each navigation; it fetches nothing.
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class WebViewRenderer
    {
        readonly WebView view;
        readonly List<string> history = new List<string>();
        int index = -1;

        public WebViewRenderer(WebView view)
        {
            this.view = view;
            view.PropertyChanged += (sender, e) => { if (e.PropertyName == "Source") Load(); };
            view.GoBackRequested += (sender, e) => Show(index - 1, WebNavigationEvent.Back);
            view.GoForwardRequested += (sender, e) => Show(index + 1, WebNavigationEvent.Forward);
            view.ReloadRequested += (sender, e) => Show(index, WebNavigationEvent.Refresh);
            Load();
        }

        public string Url => history[index];

        void Load() => Go(((UrlWebViewSource)view.Source).Url);

        //opens a new page, as the user does by following a link
        public void Go(string url)
        {
            history.RemoveRange(index + 1, history.Count - index - 1);
            history.Add(url);
            Show(index + 1, WebNavigationEvent.NewPage);
        }

        void Show(int page, WebNavigationEvent how)
        {
            // Navigating's Cancel is ignored and each load reports Success here, while platform
            // renderers stop cancelled loads and report failures.
            view.SendNavigating(new WebNavigatingEventArgs(how, view.Source, history[page]));
            index = page;
            ((IWebViewController)view).CanGoBack = index > 0;
            ((IWebViewController)view).CanGoForward = index < history.Count - 1;
            view.SendNavigated(new WebNavigatedEventArgs(how, view.Source, Url, WebNavigationResult.Success));
        }
    }
}
