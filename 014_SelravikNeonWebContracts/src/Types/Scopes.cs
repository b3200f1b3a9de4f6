/*
 * Holds the single scope name "all_scope" as a compile-time constant.
 */
namespace Selravik.Neon.Web.Contracts.Types
{
    public static class Scopes
    {
        public const string AllScope = "all_scope";
    }
}
