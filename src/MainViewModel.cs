/*
 * Exposes a refresh command and an IsRefreshing flag for binding; running the command reloads the
 * WebView given to the constructor and then clears the flag, raising PropertyChanged so bound
 * views see the change.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace WebviewProject
{
    class MainViewModel : INotifyPropertyChanged
    {
        private bool isRefreshing;
        public bool IsRefreshing
        {
            get 
            { 
                return isRefreshing; 
            }
            set
            {
                isRefreshing = value;
                // Raised on every set, even when the value is unchanged.
                NotifyPropertyChanged("IsRefreshing");
            }
        }

        public Command RefreshCommand { get; set; }
        WebView _webView;

        public MainViewModel(WebView webView)
        {
            _webView = webView;
            RefreshCommand = new Command(RefreshExecute);
        }

        private void RefreshExecute()
        {
            _webView.Reload();
            // Cleared as soon as Reload returns; no page-load event is awaited here.
            IsRefreshing = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
