// Stand-in for Acr.UserDialogs (not served): it draws nothing and remembers the loading dialog.
namespace Acr.UserDialogs
{
    public enum MaskType { Black }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        //the loading dialog's title while it shows, else null
        public string Loading { get; private set; }

        public void ShowLoading(string title = null, MaskType? maskType = null) => Loading = title ?? "";

        public void HideLoading() => Loading = null;
    }
}
