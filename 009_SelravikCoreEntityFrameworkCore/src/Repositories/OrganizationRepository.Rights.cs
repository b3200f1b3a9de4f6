/*
 * Builds the filter expression that limits organization queries to those the invoking user may
 * see. The expression stays untranslated until the caller applies it to a query. Entity Framework
 * then turns the partner list into an IN clause and the assignment check into an EXISTS subquery
 * against UserOrganizationEntity, all within one SQL statement. The captured id values are fixed
 * when the method runs.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Selravik.Core.Contracts.Models;
using Selravik.Core.EntityFrameworkCore.Entities.Organizations;

namespace Selravik.Core.EntityFrameworkCore.Repositories
{
    internal partial class OrganizationRepository<TDbContext>
    {
        /// <summary>
        /// Rechtefilter: System- und Kunden-Admins sehen alle Organisationen, Partner-Admins ihre Partner-Organisationen,
        /// alle anderen die Organisationen, denen sie zugeordnet sind.
        /// </summary>
        private Expression<Func<OrganizationEntity, bool>> InvokingUserHasRightsForOrganization(InvokingUser user)
        {
            if (user.IsSystemAdmin || user.IsAdmin)
            {
                return o => true;
            }

            if (user.IsPartnerAdmin)
            {
                var partnerOrganizationIds = user.PartnerOrganizationIds;
                return o => partnerOrganizationIds.Contains(o.Id);
            }

            var userOrganizations = DbContext.Set<UserOrganizationEntity>();
            var userId = user.UserId;
            return o => userOrganizations.Any(uo => uo.OrganizationId == o.Id && uo.UserId == userId);
        }
    }
}
