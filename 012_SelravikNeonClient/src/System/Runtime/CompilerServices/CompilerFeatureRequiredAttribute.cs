/*
 * Compiler-recognized marker for required members. The constructor discards the feature name.
 */
using System;

namespace System.Runtime.CompilerServices;

internal class CompilerFeatureRequiredAttribute : Attribute
{
	public CompilerFeatureRequiredAttribute(string name)
	{
	}
}
