using Microsoft.Extensions.Logging;
using System;
using Selravik.Core.DevExpress.Models;

namespace Selravik.Core.DevExpress.Services.QueryParameterPatcher;

internal class TimeSpanQueryParameterPatcher : IQueryParameterPatcher<TimeSpan>
{
    public TimeSpanQueryParameterPatcher(ILogger<TimeSpanQueryParameterPatcher> logger)
    {
        m_logger = logger;
    }
    /// <summary>
    /// Widens a >= or <= time-of-day bound so rows whose seconds round to the displayed value still
    /// match; anything unparsable becomes zero.
    /// </summary>
    public ValueBuilderParameter PatchQueryParameter(ValueBuilderParameter parameter)
    {
        // why "-0.5"?
        // because: an existing issue (even when not within a query e.g. like E:1/10/2023 11:54:56 PM)
        // 1.) the analysis is only done during grid-load and not for the pivot- (totals) and search-requests
        // 2.) the query is based on the time(based on the grid-load, like above) BUT the displayed value may not fit exactly on that time (e.g. 1/10/2023 11:55:57 PM)
        try
        {
        var value = TimeSpan.Parse(parameter.Value.ToString()!);
        switch (parameter.Operation)
        {
            case ">=":
                // Example: ">= 11:54:56" becomes ">= 11:54:55.5".
                value = value.Subtract(TimeSpan.FromMilliseconds(500));
                break;
            case "<=":
                // Example: "<= 11:54:56" becomes "<= 11:54:56.499", keeping the range half a
                // second wide on each side without overlapping the next second.
                value = value.Add(TimeSpan.FromMilliseconds(499));
                break;
            default:
                // Any other operator keeps its value as it came.
                return parameter;
        }
        return parameter with { Value = value.ToString() };
        }
        catch (Exception)
        {
            m_logger.LogInformation("cannot parse to time span: " + parameter.Value);
            return parameter with { Value = TimeSpan.Zero.ToString() };
        }
    }

    private readonly ILogger<TimeSpanQueryParameterPatcher> m_logger;
}
