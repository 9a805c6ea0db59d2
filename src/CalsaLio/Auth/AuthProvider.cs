/*
 * Holds the string names of the auth providers, plus a separate namespaced KEY string.
 */
namespace CalsaLio.Auth
{
    public static class AuthProvider
    {
        public const string KEY = "CalsaLio.Auth.authProvider";

        public const string OFFLINE = "offline";
        public const string ANONYMOUS = "anonymous";
        public const string FACEBOOK = "facebook";
    }
}
