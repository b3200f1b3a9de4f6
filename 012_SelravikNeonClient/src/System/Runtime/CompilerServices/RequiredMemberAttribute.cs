/*
 * Supplies this required-member marker in its framework namespace, where the compiler expects it.
 */
using System;

namespace System.Runtime.CompilerServices;

internal class RequiredMemberAttribute : Attribute
{
}
