/*
 * Immutable record that pairs the ids whose assignments change with the id-and-state entries to
 * apply to all of them.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;

namespace Selravik.Core.Contracts.Models;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public record AssignmentUpdateModel<TSelectedId, TAssignmentEntryId>
{
    public required TSelectedId[] SelectedIdsToUpdateAssignments { get; init; }

    public required IdStateMap<TAssignmentEntryId>[] AssignmentEntries { get; init; }
}
