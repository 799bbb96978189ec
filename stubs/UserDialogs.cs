// Stand-in for Acr.UserDialogs (not served): it draws nothing and remembers the loading dialog.
namespace Acr.UserDialogs
{
    public enum MaskType { Black }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();
        public bool IsLoading { get; private set; }
        public string Title { get; private set; }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            IsLoading = true;
            Title = title;
        }

        public void HideLoading() => IsLoading = false;
    }
}
