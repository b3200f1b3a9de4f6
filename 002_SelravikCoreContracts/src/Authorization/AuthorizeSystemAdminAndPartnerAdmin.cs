/*
 * Declares authorization attributes whose parameterless constructors each hand the base
 * AuthorizeAttribute a fixed array of claim names from VpClaims, so every attribute stands for one
 * set of admin-type claims. The sets overlap: all of them include IsPartnerAdmin, and the broadest
 * adds IsOrganizationAdmin, IsAdmin and IsSystemAdmin.
 */
namespace Selravik.Core.Contracts.Authorization;

public class AuthorizeSystemAdminAndPartnerAdmin : AuthorizeAttribute
{
    public AuthorizeSystemAdminAndPartnerAdmin()
        : base([
            VpClaims.IsSystemAdmin,
            VpClaims.IsPartnerAdmin
        ])
    {
    }
}

public class AuthorizeCustomerAdminAndPartnerAdmin : AuthorizeAttribute
{
    public AuthorizeCustomerAdminAndPartnerAdmin()
        : base([
            VpClaims.IsAdmin,
            VpClaims.IsPartnerAdmin
        ])
    {
    }
}

public class AuthorizeSystemAndCustomerAdminAndPartnerAdmin : AuthorizeAttribute
{
    public AuthorizeSystemAndCustomerAdminAndPartnerAdmin()
        : base([
            VpClaims.IsAdmin,
            VpClaims.IsSystemAdmin,
            VpClaims.IsPartnerAdmin
        ])
    {
    }
}

public class AuthorizeAllAdminsAndPartnerAdminsAttribute : AuthorizeAttribute
{
    public AuthorizeAllAdminsAndPartnerAdminsAttribute()
        : base([
            VpClaims.IsOrganizationAdmin,
            VpClaims.IsAdmin,
            VpClaims.IsSystemAdmin,
            VpClaims.IsPartnerAdmin
        ])
    {
    }
}

public class AuthorizeAllOrganizationAdminsAndPartnerAdminsAttribute : AuthorizeAttribute
{
    /// <summary>
    /// Unlike the others, this set includes AllOrganizations, a claim that does not mark an admin
    /// role, alongside the two admin flags.
    /// </summary>
    public AuthorizeAllOrganizationAdminsAndPartnerAdminsAttribute()
        : base([
            VpClaims.IsOrganizationAdmin,
            VpClaims.AllOrganizations,
            VpClaims.IsPartnerAdmin
        ])
    {
    }
}
