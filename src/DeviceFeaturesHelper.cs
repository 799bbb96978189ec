/*
 * Declares an empty class that holds no state or behavior.
 */
namespace WebviewProject
{
    public class DeviceFeaturesHelper
    {
    }
}
