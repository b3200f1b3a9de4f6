/*
 * Immutable record pairing one id of type TId with its AssignmentState.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;

namespace Selravik.Core.Contracts.Models;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public record IdStateMap<TId>
{
    public required TId Id { get; init; }

    public required AssignmentState State { get; init; }
}
