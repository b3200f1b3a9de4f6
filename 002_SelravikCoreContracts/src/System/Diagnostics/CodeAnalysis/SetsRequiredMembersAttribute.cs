/*
 * Internal definition of the attribute that the C# compiler recognizes by its full name on
 * constructors that set every required member.
 */
using System;

namespace System.Diagnostics.CodeAnalysis
{
    internal class SetsRequiredMembersAttribute : Attribute;
}
