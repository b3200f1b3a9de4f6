using System;

namespace Selravik.Core.Contracts.Attributes;

/// <summary>
/// Marks a property that holds a secret.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public sealed class SensitiveWebApiDataAttribute : Attribute
{
}
