/*
 * Supplies this attribute type in its framework namespace, where the compiler looks for it.
 */
using System;

namespace System.Diagnostics.CodeAnalysis;

internal class SetsRequiredMembersAttribute : Attribute
{
}
