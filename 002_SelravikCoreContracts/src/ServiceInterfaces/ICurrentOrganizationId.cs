/*
 * Reads and sets the organization id held in the current context, and reports whether that context
 * belongs to a customer organization.
 */
using Selravik.Core.Contracts.Models.Organization;

namespace Selravik.Core.Contracts.ServiceInterfaces
{
    public interface ICurrentOrganizationId
    {
        OrganizationId GetOrganizationIdFromCurrentContext();
        void SetOrganizationIdInCurrentContext(OrganizationId organizationId);
        bool IsCustomerOrganizationInCurrentContext();
    }
}
