/*
 * Plain holder of an email and a full name for a social login.
 */
namespace WebviewProject.Models
{
    public class SocialLoginViewModel
    {
        public string Email { get; set; }
        public string FullName { get; set; }
    }
}
