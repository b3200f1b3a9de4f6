/*
 * Extends VpClaims with three claim-name string constants for the device-management licence, the
 * importer licence and workflow-manager status.
 */
using Selravik.Core.Contracts.Authorization;

namespace Selravik.Neon.Web.Contracts.Types
{
    public class NeonClaims : VpClaims
    {
        public const string LicenseDeviceManagement = "license_device_management";
        public const string LicenseImporter = "license_importer";
        public const string IsWorkflowManager = "is_workflow_manager";
    }
}
