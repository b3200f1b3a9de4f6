/*
 * Internal definition of the attribute that the C# compiler places on types and members declared
 * with the required keyword.
 */
using System;

namespace System.Runtime.CompilerServices
{
    internal class RequiredMemberAttribute : Attribute;
}
