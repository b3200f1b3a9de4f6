/*
 * Route path constants for the task dashboard, hubs, the API surfaces, Swagger, the /connect token
 * endpoints, password reset and Microsoft sign-in. Every value begins with a slash. Each one is a
 * compile-time const, so its value is copied into the assemblies that use it at build time, and
 * changing one means rebuilding each of those assemblies.
 */
using System.Runtime.Serialization;

namespace Selravik.Core.Contracts.Models
{
    [DataContract]
    public static class PathNames
    {
        public const string TaskScheduler = "/hangfire/tasks";

        public const string Hubs = "/hubs";

        public const string Api = "/api";
        public const string MobileApi = "/mobile-api";
        public const string DesktopApi = "/desktop-api";
        public const string PartnerApi = "/partner-api";

        public const string Swagger = "/swagger";

        public const string Login = "/connect/token";
        public const string Revocation = "/connect/revocation";
        public const string Logout = "/connect/logout";

        public const string ValidateEmailServerConnectionForPasswordReset = "/validate-email-server-connection-for-password-reset";
        /// <summary>
        /// ForgotPassword and ResetPassword use camelCase, while the other multi-word paths use
        /// hyphens, so requests must match each path exactly as written.
        /// </summary>
        public const string ForgotPassword = "/forgotPassword";
        public const string ResetPassword = "/resetPassword";

        public const string MicrosoftLogin = "/microsoft-login";
        public const string MicrosoftLoginCallback = "/microsoft-login-callback";
    }
}
