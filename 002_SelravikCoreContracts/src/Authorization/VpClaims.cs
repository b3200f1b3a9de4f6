/*
 * Holds the claim-name strings shared by the authorization attributes and by other code that reads
 * a user's claims. It is marked with three SharedConstantsTargetFile attributes naming TypeScript
 * files under web and shared, each with the Int enum type. The constants group into admin-role
 * flags, organization scope (OrganizationIds, PartnerOrganizationIds, AllOrganizations) and
 * markers for clients, system processes, end-to-end test runners and protected entries.
 */
using Selravik.Core.Contracts.Attributes;
using SharedConstantsEnumType = Selravik.Core.Contracts.Attributes.SharedConstantsEnumType;

namespace Selravik.Core.Contracts.Authorization;

[SharedConstantsTargetFile(@"web\cypress\lib\support\vp-claims.ts", SharedConstantsEnumType.Int)]
[SharedConstantsTargetFile(@"web\projects\lib-core\src\lib\common\platform\vp-claims.ts", SharedConstantsEnumType.Int)]
[SharedConstantsTargetFile(@"shared\e2e\api\vp-claims.ts", SharedConstantsEnumType.Int)]
public class VpClaims
{
    public const string UserCulture = "user_culture";
    public const string IsSystemAdmin = "is_sys_admin";
    public const string IsAdmin = "is_admin";
    public const string IsOrganizationAdmin = "is_org_admin";

    public const string IsPartnerAdmin = "is_partner_admin";

    public const string OrganizationIds = "organization_ids";
    public const string PartnerOrganizationIds = "partner_organization_ids";
    public const string AllOrganizations = "all_organizations";

    public const string IsClient = "is_client";
    public const string IsSystemProcess = "is_system_process";
    public const string IsE2ETestRunner = "is_e2e_test_runner";
    public const string IsNotEditable = "is_not_editable";
    public const string IsNotRemovable = "is_not_removable";
}
