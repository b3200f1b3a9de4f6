using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Selravik.Core.Contracts.Authorization;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.Services;

namespace Selravik.Core.DevExpress.Controllers;

/// <summary>
/// A DataGrid handling controller that is always available regardless of tenants specific grids.
/// </summary>
[AuthorizeAllHumanUsers]
public class DxDataGridSharedController : Controller
{
    /// <summary>
    /// This is a heartbeat ping so we know the session lives, or if we're logged out.
    /// </summary>
    /// <returns>200 Ok-Response</returns>
    [HttpPost("api/data-grid/ping")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public IActionResult Ping()
    {
        // Any authenticated human user receives 200; unauthenticated calls are rejected by the
        // authorization attribute before reaching here.
        return Ok();
    }

    /// <summary>
    /// Logs an exported data grid.
    /// </summary>
    [HttpPost("api/data-grid/log-grid-export")]
    public void LogGridExport(
        OrganizationId? orgId,
        string exportName,
        string fileFormat,
        [FromServices] ICurrentUserService currentUserService,
        [FromServices] ILogger<DxDataGridSharedController> logger)
    {
        // The export is only logged; orgId is accepted but never used.
        var userId = currentUserService.GetCurrentUserId();

        logger.LogInformation("User '{UserId}' exported data of grid '{ExportName}' in format '{FileFormat}'.",
            userId,
            exportName,
            fileFormat);
    }
}
