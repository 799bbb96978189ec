/*
 * The contract for closing the app, which Program implements and registers with DependencyService.
 */
namespace WebviewProject
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
