/*
 * Audit cleanup settings, adding nothing to the shared cleanup base fields.
 */
namespace Selravik.Core.Contracts.Models;

public class AuditCleanupSettingsModel : CleanupSettingsModelBase;
