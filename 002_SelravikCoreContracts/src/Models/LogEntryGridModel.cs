/*
 * Grid row record that can be built by copying its queryable base record.
 */
namespace Selravik.Core.Contracts.Models;

public record LogEntryGridModel : LogEntryGridQueryableModel
{
    public LogEntryGridModel(LogEntryGridQueryableModel parent)
        : base(parent)
    {
    }

    public LogEntryGridModel()
    {
    }
}
