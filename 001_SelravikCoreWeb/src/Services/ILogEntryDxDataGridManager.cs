using Selravik.Core.DevExpress.Services;

namespace Selravik.Core.Web.Services;

/// <summary>
/// Data grid manager for the log entries of the current organization.
/// </summary>
public interface ILogEntryDxDataGridManager : IDxDataGridManager
{
}
