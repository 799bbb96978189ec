// Stand-in for Xamarin.Essentials' DeviceDisplay (the device's display): the host turns it as the user turns the phone.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Has no Unknown value, unlike Xamarin.Essentials, so a default DisplayInfo reads Portrait.
    /// </summary>
    public enum DisplayOrientation { Portrait, Landscape }

    public class DisplayInfo
    {
        public DisplayOrientation Orientation { get; set; }
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfo DisplayInfo { get; set; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; private set; } = new DisplayInfo();
        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        public static void Rotate(DisplayOrientation orientation)
        {
            MainDisplayInfo = new DisplayInfo { Orientation = orientation };
            MainDisplayInfoChanged?.Invoke(null, new DisplayInfoChangedEventArgs { DisplayInfo = MainDisplayInfo });
        }
    }
}
