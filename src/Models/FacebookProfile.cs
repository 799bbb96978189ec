/*
 * Maps the email and name fields of Facebook's JSON user data onto properties through
 * Newtonsoft.Json attribute names.
 */
using Newtonsoft.Json;

namespace WebviewProject.Models
{
    public class FacebookProfile
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }
    }
}
