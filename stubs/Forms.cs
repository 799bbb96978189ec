// Stand-in for the Xamarin.Forms platform that Forms.Init sets up on a phone; main-thread work runs at once.
using System;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class Forms : DispatchProxy, ISystemResourcesProvider
    {
        public static void Init()
        {
            Device.PlatformServices = Create<IPlatformServices, Forms>();
            DependencyService.Register<ISystemResourcesProvider, Forms>();
        }

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                case "get_RuntimePlatform": return Device.Android;
                case "get_IsInvokeRequired": return false;
                case "get_RequestedTheme": return OSAppTheme.Unspecified;
                case "BeginInvokeOnMainThread": ((Action)args[0])(); return null;
                case "GetAssemblies": return AppDomain.CurrentDomain.GetAssemblies();
                // Every named font size comes out as 14 here, whatever size or element is asked
                // for.
                case "GetNamedSize": return 14.0;
                default: throw new NotSupportedException(method.Name);
            }
        }
    }
}
