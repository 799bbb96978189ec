// Stand-in for Plugin.FacebookClient (not served), a sign-in service: it signs in the account in the JSON
// file that FACEBOOK_ACCOUNT names, else cancels.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Plugin.FacebookClient
{
    /// <summary>
    /// Only two statuses here; the plugin also has Unauthorized and Error.
    /// </summary>
    public enum FacebookActionStatus { Completed, Canceled }
    public enum FacebookPermissionType { Read }

    public class FBEventArgs<T> : EventArgs
    {
        public T Data { get; set; }
        public FacebookActionStatus Status { get; set; }
    }

    public interface IFacebookClient
    {
        bool IsLoggedIn { get; }
        event EventHandler<FBEventArgs<string>> OnUserData;
        void Logout();
        Task RequestUserDataAsync(string[] fields, string[] permissions, FacebookPermissionType permissionType);
    }

    public class CrossFacebookClient : IFacebookClient
    {
        public static IFacebookClient Current { get; } = new CrossFacebookClient();
        public bool IsLoggedIn { get; private set; }
        public event EventHandler<FBEventArgs<string>> OnUserData;

        public void Logout() => IsLoggedIn = false;

        /// <summary>
        /// Finishes at once and returns a bare Task, unlike the plugin, whose task also yields the
        /// response.
        /// </summary>
        public Task RequestUserDataAsync(string[] fields, string[] permissions, FacebookPermissionType permissionType)
        {
            var file = Environment.GetEnvironmentVariable("FACEBOOK_ACCOUNT");
            var answer = new FBEventArgs<string> { Status = FacebookActionStatus.Canceled };
            if (file != null)
            {
                var account = JObject.Parse(File.ReadAllText(file));
                var data = new JObject(fields.Where(field => account[field] != null).Select(field => new JProperty(field, account[field])));
                answer = new FBEventArgs<string> { Data = data.ToString(), Status = FacebookActionStatus.Completed };
                IsLoggedIn = true;
            }
            OnUserData?.Invoke(this, answer);
            return Task.CompletedTask;
        }
    }
}
