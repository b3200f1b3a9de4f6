/*
 * Checks which organization ids the organization repository returns for different kinds of
 * invoking user. The constructor seeds the system organization with id 0, three created
 * organizations and one pending organization, and makes user u1 a member of B. It then resolves
 * the repository from a service collection that shares the test's context. The remembered ids let
 * each test compare sorted id lists without depending on the values Sqlite assigned.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Selravik.Core.Contracts.Models;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.Contracts.Types;
using Selravik.Core.EntityFrameworkCore.Entities.Organizations;
using Selravik.Core.EntityFrameworkCore.Entities.Users;
using Selravik.Core.EntityFrameworkCore.Repositories;
using Xunit;

namespace Selravik.Core.Tests.Data;

public class OrganizationRepositoryTests : IDisposable
{
    private readonly DataTestDb _db = new();
    private readonly ServiceProvider _services;
    private readonly IOrganizationRepository _repository;
    private readonly int _a, _b, _c, _pending;

    public OrganizationRepositoryTests()
    {
        // the system organization has id 0, which only explicit SQL can insert
        _db.Context.Database.ExecuteSqlRaw("INSERT INTO Organizations (Id, Name, CreationState, IsEnabled, IsPartnerOrganizationActivated, UsersWithTestLicensesCount, ProductiveUsersCount, DateCreated, DateModified) " +
                                           "VALUES (0, 'SYSTEM', 'Created', 1, 0, 0, 0, '2026-01-01', '2026-01-01')");
        var orgs = new[] { "A", "B", "C" }.Select(n => new OrganizationEntity { Name = n, CreationState = OrganizationCreationState.Created })
            .Append(new OrganizationEntity { Name = "P", CreationState = OrganizationCreationState.Pending }).ToArray();
        _db.Context.AddRange(orgs);
        _db.Context.Add(new UserEntity { Id = "u1", UserName = "u1" });
        // Membership is set through the navigation, so the user link gets B's id once SaveChanges
        // assigns it.
        _db.Context.Add(new UserOrganizationEntity { UserId = "u1", Organization = orgs[1] });
        _db.Context.SaveChanges();
        (_a, _b, _c, _pending) = (orgs[0].Id, orgs[1].Id, orgs[2].Id, orgs[3].Id);

        // Registering the existing context as a singleton makes the repositories work on the
        // seeded data.
        _services = new ServiceCollection().AddLogging().AddSingleton(_db.Context).AddCoreRepositories<TestDbContext>().BuildServiceProvider();
        _repository = _services.GetRequiredService<IOrganizationRepository>();
    }

    public void Dispose()
    {
        _services.Dispose();
        _db.Dispose();
    }

    /// <summary>
    /// A user counts as a partner admin exactly when partner organization ids are passed, and the
    /// other admin flags default to false.
    /// </summary>
    private static InvokingUser User(bool systemAdmin = false, bool admin = false, int[]? partnerOrganizations = null, string userId = "")
        => new()
        {
            UserId = userId, ClientId = "", UserName = userId, IsAdmin = admin, IsSystemAdmin = systemAdmin, IsOrganizationAdmin = false,
            IsPartnerAdmin = partnerOrganizations is not null, PartnerOrganizationIds = partnerOrganizations ?? []
        };

    /// <summary>
    /// Sorting removes any dependence on the order in which the repository returns ids.
    /// </summary>
    private static int[] Ids(IEnumerable<OrganizationId> ids) => ids.Select(x => x.Id).Order().ToArray();

    [Fact]
    public void Rights_filter_gives_admins_all_partner_admins_their_partners_and_users_their_memberships()
    {
        Assert.Equal([_a, _b, _c], Ids(_repository.GetAllOrganizationIdsExceptSystemOrganization(User(systemAdmin: true))));
        // Admins and system admins both see every created organization except the system one.
        Assert.Equal([_a, _b, _c], Ids(_repository.GetAllOrganizationIdsExceptSystemOrganization(User(admin: true))));
        Assert.Equal([_a, _c], Ids(_repository.GetAllOrganizationIdsExceptSystemOrganization(User(partnerOrganizations: [_a, _c]))));
        Assert.Equal([_b], Ids(_repository.GetAllOrganizationIdsExceptSystemOrganization(User(userId: "u1"))));
        // A user with no membership gets an empty result, not an error.
        Assert.Empty(_repository.GetAllOrganizationIdsExceptSystemOrganization(User(userId: "nobody")));
    }

    [Fact]
    public async Task System_and_pending_organizations_appear_only_where_asked_for()
    {
        var admin = User(systemAdmin: true);
        // Only this call includes id 0 and only the next one includes the pending organization.
        // The plain Query below leaves the pending organization out.
        Assert.Equal([0, _a, _b, _c], Ids(await _repository.GetAllOrganizationIdsIncludingSystemOrganizationAsync(admin)));
        Assert.Equal([_a, _b, _c, _pending], Ids(_repository.GetAllOrganizationIdsIncludingPendingOrganizationsExceptSystemOrganization(admin)));
        Assert.Equal("P", (await _repository.GetByKeyIncludingPendingOrganizationsAsync(_pending)).Name);
        Assert.Empty(await _repository.Query().Where(o => o.Id == _pending).ToArrayAsync());
    }

    [Fact]
    public async Task Id_filter_modes_include_exclude_or_return_all_within_the_users_rights()
    {
        var admin = User(systemAdmin: true);
        // Include keeps only the listed ids, Exclude returns the rest, and All ignores the list.
        Assert.Equal([_a], (await _repository.GetAllOrganizationIdsExceptSystemOrganizationWithFilterAsync([_a], OrganizationIdsFilterMode.Include, admin)).Order());
        Assert.Equal([_b, _c], (await _repository.GetAllOrganizationIdsExceptSystemOrganizationWithFilterAsync([_a], OrganizationIdsFilterMode.Exclude, admin)).Order());
        Assert.Equal([_a, _b, _c], (await _repository.GetAllOrganizationIdsExceptSystemOrganizationWithFilterAsync([_a], OrganizationIdsFilterMode.All, admin)).Order());
        // Filtering stays within the user's rights, so a partner admin for A and C who excludes A
        // is left with C.
        Assert.Equal([_c], (await _repository.GetAllExceptSystemOrganizationWithFilterAsync([_a], OrganizationIdsFilterMode.Exclude, User(partnerOrganizations: [_a, _c]))).Select(o => o.Id));
    }
}
