/*
 * Holds one shared message string as a compile-time constant.
 */
namespace Selravik.Core.Helpers;

public static class SelravikConstants
{
    public const string DevToolsSuccessMessage = "*** DevTools ran successfully ***";
}
