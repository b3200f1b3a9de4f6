/*
 * Holds the answer a filter analysis callback returns: whether the analyzed filter condition is
 * removed from the load options.
 */
namespace Selravik.Core.DevExpress.Services;

public class AnalyzeAction
{
    public required bool RemoveFilterFromLoadOptions { get; init; }
}
