/*
 * Keeps a COM error code as an int; unchecked keeps its high bit, making it negative.
 */
namespace Selravik.Neon.Web.Contracts.Errors;

public static class ComErrors
{
    public const int ClassNotRegistered = unchecked((int)0x80040154);
}
