/*
 * Internal definition of the attribute that the C# compiler uses, by its full name, to mark
 * members that need a named compiler feature.
 */
using System;

namespace System.Runtime.CompilerServices;

internal class CompilerFeatureRequiredAttribute : Attribute
{
    public CompilerFeatureRequiredAttribute(string name)
    {
    }
}
