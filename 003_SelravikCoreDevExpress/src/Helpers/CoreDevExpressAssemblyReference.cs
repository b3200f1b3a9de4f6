/*
 * Returns the assembly that contains this class, found through its own type.
 */
using System.Reflection;

namespace Selravik.Core.DevExpress.Helpers;

public static class CoreDevExpressAssemblyReference
{
    public static Assembly GetAssembly() => typeof(CoreDevExpressAssemblyReference).Assembly;
}
