/*
 * Contract for jobs that open a logging scope enriched with a given organization id.
 */
using Selravik.Core.Contracts.Models.Organization;

namespace Selravik.Core.Contracts.ServiceInterfaces
{
    public interface IHangfireJob
    {
        void BeginEnrichedLogScope(OrganizationId organizationId);
    }
}
