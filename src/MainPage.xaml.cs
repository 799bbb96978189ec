/*
 * Hosts the site in a web view behind a splash image, and shows the web view on the first
 * completed navigation or on a "finishLoading" message. The constructor wires the navigation
 * events and the MessagingCenter subscriptions that change the web view's URL, show a notification
 * popup, push an error page or start a native Facebook login. Each navigation checks connectivity
 * and pushes ErrorPage when offline. A loading dialog is shown and hidden only once the splash is
 * gone. The Facebook login deserializes the profile, posts it to the site's external-login
 * endpoint and loads the path that comes back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.FacebookClient;
using Rg.Plugins.Popup.Services;
using RestSharp;
using WebviewProject.Controls;
using WebviewProject.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Page = Xamarin.Forms.Page;

namespace WebviewProject
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        DeviceFeaturesHelper _deviceFeaturesHelper;

        /// <summary>
        /// The shared Facebook client whose OnUserData event delivers the profile that
        /// LoginFacebookAsync waits for.
        /// </summary>
        IFacebookClient _facebookService = CrossFacebookClient.Current;
        public MainPage()
        {
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, WindowSoftInputModeAdjust.Resize);
            InitializeComponent();
            BindingContext = new MainViewModel(webViewElement);
            // The first load is the site root, with a trailing slash added to App.SiteUrl.
            webViewElement.Source = App.SiteUrl + "/";
            // Navigating shows the loading dialog and Navigated removes the splash, so both must
            // be attached before the first page finishes loading.
            webViewElement.Navigating += WebViewPage_Navigating;
            webViewElement.Navigated += WebViewPage_Navigated;
            _deviceFeaturesHelper = new DeviceFeaturesHelper();



            // Lets other code hide the splash before any Navigated event fires; the message text
            // is ignored.
            MessagingCenter.Subscribe<object, string>(this, "finishLoading", (sender, msg) =>
                {
                    hideImage();
                }
            );

            Task.Run(async () =>
            {
                // Removing this page's earlier subscription first keeps at most one
                // ChangeWebViewKey handler for this page.
                MessagingCenter.Unsubscribe<string>(this, "ChangeWebViewKey");

                // This overload has no payload, so the sender itself is the new URL string.
                MessagingCenter.Subscribe<string>
                (this, "ChangeWebViewKey", (newWebViewUrl) =>
                {
                    // The handler may run off the UI thread, and setting Source is a UI change, so
                    // it is marshalled to the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                       webViewElement.Source = newWebViewUrl;



                    });
                });


                MessagingCenter.Subscribe<object, string>(this, "check Notification",(sender, msg) =>
                {
                    // The message text is ignored; every "check Notification" message pushes a new
                    // popup.
                    PopupNavigation.Instance.PushAsync(new notificationPopup());
                }
                );
                MessagingCenter.Subscribe<object, string>(this, "noInternet", (sender, msg) =>
                {
                    Navigation.PushAsync(new ErrorPage());
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                }
                );

                // LoginFacebookAsync is async void, so the handler starts the login and returns at
                // once.
                MessagingCenter.Subscribe<object, string>(this, "callFacebookNative", (sender, obj) =>
                    { LoginFacebookAsync();  }
                );



            });

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

        }





        //On App Display
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Re-applies Resize on each appearance so the soft keyboard shrinks the page instead
            // of covering the web view.
            Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

            DeviceDisplay.MainDisplayInfoChanged += displayChanged;
            var orientation = DeviceDisplay.MainDisplayInfo.Orientation;
            // Orientation is compared by its enum name; any other value leaves the current splash
            // image in place.
            if (orientation.ToString() == "Landscape")
            {
                imageData.Source = "splash_screen_land.png";
            }

            else if (orientation.ToString() == "Portrait")
            {
                imageData.Source = "splash_screen.png";
            }
        }



        //Choose whether use android Back Button Pressed Navigation or WebView Back Navigation
        protected override bool OnBackButtonPressed()
        {

            // Checked first, so an offline back press also brings up ErrorPage.
            checkConnectivity();

            // Web history is used before leaving; only with no history left is the platform close
            // service called.
            if (webViewElement.CanGoBack)
            {
                webViewElement.GoBack();
            }
            else
            {
                DependencyService.Get<ICloseApplication>().closeApplication();
            }

            if (Device.RuntimePlatform == "Android")
            {
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, WindowSoftInputModeAdjust.Resize);
            }
            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            return true;
        }

        async void OnBackButtonClicked(object sender, EventArgs e)
        {

            checkConnectivity();

            if (webViewElement.CanGoBack)
                webViewElement.GoBack();
            else
                await Navigation.PopAsync();

            if (Device.RuntimePlatform == "Android")
            {
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, WindowSoftInputModeAdjust.Resize);
            }

        }

        void OnForwardButtonClicked(object sender, EventArgs e)
        {
            if (webViewElement.CanGoForward)
                webViewElement.GoForward();
        }

        private void checkConnectivity()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                // Looks at the top of the stack so repeated checks while offline do not stack
                // several ErrorPages.
                if (!(Navigation.NavigationStack.Last() is ErrorPage))
                    Navigation.PushAsync(new ErrorPage());
                // Hides any loading dialog so it does not stay over the error page.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        //to check connectivity and show loading when navigating once the splash image is gone
        private void WebViewPage_Navigating(object sender, WebNavigatingEventArgs e)
        {

            // While the splash is visible it already covers the loading, so the dialog is shown
            // only after the splash is gone.
            if (!imageData.IsVisible)
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading", MaskType.Black);
            }

            checkConnectivity();

        }

        //to check connectivity and hide loading after navigated
        private void WebViewPage_Navigated(object sender, WebNavigatedEventArgs e)
        {

            checkConnectivity();

            //send webview url to subscribers
            MessagingCenter.Send<object, string>(this, "webviewUrl", e.Url);

            // Tested before the splash is hidden below, so the first navigation never hides a
            // dialog it did not show.
            if (!imageData.IsVisible)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            imageData.IsVisible = false;
            webViewElement.IsVisible = true;

            hideImage();
        }

        public void hideImage()
        {
            // The guard makes repeated calls from Navigated and "finishLoading" harmless.
            if (imageData.IsVisible)
            {
                imageData.IsVisible = false;
                webViewElement.IsVisible = true;
            }
        }

        //on orientation changed
        private void displayChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            // Same orientation-to-image mapping as in OnAppearing, applied when the display
            // rotates.
            var orientation = e.DisplayInfo.Orientation;
            if(orientation.ToString() == "Landscape")
            {
                imageData.Source = "splash_screen_land.png";
            }

            else if(orientation.ToString() == "Portrait")
            {
                imageData.Source = "splash_screen.png";
            }
        }

        /// <summary>
        /// log in natively with Facebook and pass the user data to the external login
        /// </summary>
        private async void LoginFacebookAsync()
        {
            try
            {
                // Any existing session is ended before user data is requested again.
                if (_facebookService.IsLoggedIn)
                {
                    _facebookService.Logout();
                }
                // Declared as null first so the lambda can refer to itself when it detaches.
                EventHandler<FBEventArgs<string>> userDataDelegate = null;
                userDataDelegate = async (object sender, FBEventArgs<string> e) =>
                {
                    if (e == null)
                    {
                        return;
                    }
                    // Only Completed builds a login model; other statuses just fall through to the
                    // detach.
                    switch (e.Status)
                    {
                        case FacebookActionStatus.Completed:

                            //user data response will deserialize to model
                            var facebookProfile = await Task.Run(() =>
                            {
                                // JSON deserialization runs on a background thread.
                                return JsonConvert.DeserializeObject<FacebookProfile>(e.Data);
                            });


                            var model = new SocialLoginViewModel()
                            {
                                Email = facebookProfile.Email,
                                FullName = facebookProfile.FirstName + " " + facebookProfile.LastName,
                            };

                            extrnalLoginHandler(model);


                            break;
                    }
                    // The handler detaches after one response, so a later login does not run this
                    // closure again.
                    _facebookService.OnUserData -= userDataDelegate;
                };

                _facebookService.OnUserData += userDataDelegate;

                //declaring which data type need
                string[] fbRequestFields = new string[] { "email", "first_name", "gender", "last_name" };
                string[] fbPermisions = new string[] { "email" };

                //open native login page 
                await _facebookService.RequestUserDataAsync(fbRequestFields, fbPermisions, FacebookPermissionType.Read);
            }
            catch (Exception ex)
            {

            }
        }


        // for native login
        public void extrnalLoginHandler(SocialLoginViewModel data)
        {

            try
            {


                // The POST is sent with RestClient's blocking Post, so it runs on whichever thread
                // calls this method.
                var client = new RestClient();
                var request = new RestRequest()
                {
                    Resource = App.SiteUrl + "/mobile-external-login"
                };
                request.AddHeader("Content-type", "application/json");
                request.AddJsonBody(data);

                var response = client.Post(request);
                if (response.IsSuccessful)
                {
                    // The response body is used as a path, so a body of "/home" loads App.SiteUrl
                    // + "/home"; a failed response leaves the page unchanged.
                    webViewElement.Source = App.SiteUrl + response.Content;
                }

            }
            catch (Exception rex)
            {
                // Exceptions are only written to the console, and the web view stays where it was.
                Console.WriteLine($"rex:{rex}");
            }
        }
    }

}
