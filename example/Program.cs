// The stand-in phone: it does the platform head's part (what MainActivity does on Android).
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using WebviewProject;
using WebviewProject.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Example
{
    public class Program : ICloseApplication
    {
        public static MainPage Home;
        public static WebViewRenderer Web;
        public static bool Closed;
        static readonly MainThread mainThread = new MainThread();

        public void closeApplication()
        {
            Console.WriteLine("app closed");
            Closed = true;
        }

        public static void Main(string[] args)
        {
            Start(args.Length > 1 && args[0] == "--site" ? args[1] : null);
            string line;
            while (!Closed && (line = Console.ReadLine()) != null)
                Console.WriteLine(Run(line));
        }

        public static void Start(string site = null)
        {
            if (site != null)
                App.SiteUrl = site;
            Forms.Init();
            DependencyService.Register<ICloseApplication, Program>();
            SynchronizationContext.SetSynchronizationContext(mainThread);
            //a new start in the same process keeps none of the last app's subscriptions
            var subscriptions = (IDictionary)typeof(MessagingCenter).GetField("_subscriptions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MessagingCenter.Instance);
            subscriptions.Clear();
            Closed = false;
            MessagingCenter.Subscribe<object, string>(mainThread, "webviewUrl", (sender, url) => Console.WriteLine("webviewUrl: " + url));
            var app = new App();
            Home = (MainPage)((NavigationPage)app.MainPage).RootPage;
            Web = new WebViewRenderer(WebView);
            app.MainPage.SendAppearing();
            //MainPage subscribes to the page's calls inside a Task.Run: wait for the last one
            SpinWait.SpinUntil(() =>
            {
                try { return subscriptions.Keys.Cast<Tuple<string, Type, Type>>().Any(key => key.Item1 == "callFacebookNative"); }
                catch (Exception) { return false; }
            }, 5000);
        }

        //does one command as the user does it and tells what the screen shows then
        public static string Run(string line)
        {
            var words = line.Split(' ', 2);
            var argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "back": Application.Current.MainPage.SendBackButtonPressed(); break;
                case "pull": Home.FindByName<RefreshView>("pr").IsRefreshing = true; break;
                case "rotate": DeviceDisplay.Rotate(Enum.Parse<DisplayOrientation>(argument, true)); break;
                case "go": Web.Go(argument); break;
                case "page": WebView.InvokeAction(argument); break;
                case "tap": Home.FindByName<Button>(argument + "Button").SendClicked(); break;
                case "open": MessagingCenter.Send<string>(argument, "ChangeWebViewKey"); break;
            }
            mainThread.Pump();
            return Screen();
        }

        public static string Screen()
        {
            var splash = Home.FindByName<Image>("imageData");
            return $"url={Web.Url} splash={Shown(splash)}:{((FileImageSource)splash.Source).File} webview={Shown(WebView)}"
                + $" loading={UserDialogs.Instance.Loading ?? "none"} top={((NavigationPage)Application.Current.MainPage).CurrentPage.GetType().Name}"
                + $" popups={PopupNavigation.Instance.PopupStack.Count} refreshing={Home.FindByName<RefreshView>("pr").IsRefreshing}";
        }

        static HybridWebView WebView => Home.FindByName<HybridWebView>("webViewElement");

        static string Shown(VisualElement element) => element.IsVisible ? "shown" : "hidden";
    }

    //the phone's main thread: what is posted to it runs when the command loop pumps it
    class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> posted = new BlockingCollection<Action>();
        int operations;

        public override void Post(SendOrPostCallback callback, object state) => posted.Add(() => callback(state));
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        //runs what is posted until no async operation begun on the main thread is left
        public void Pump()
        {
            while (posted.TryTake(out var action, operations > 0 ? 10000 : 0))
                action();
        }
    }
}
