/*
 * Checks that saving through the test context writes audit entries, and that AuditStorage fills in
 * user and date fields and deletes old entries in batches. Each test gets fresh in-memory
 * databases from DataTestDb. ReadEntries reads through a second context on the same connection, so
 * objects tracked by the main context cannot hide what was actually stored.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Selravik.Core.Contracts.Types;
using Selravik.Core.EntityFrameworkCore.Entities.Audit;
using Selravik.Core.EntityFrameworkCore.Entities.Organizations;
using Selravik.Core.EntityFrameworkCore.Services;
using Xunit;
using Z.EntityFramework.Plus;

namespace Selravik.Core.Tests.Data;

public class AuditStorageTests : IDisposable
{
    private readonly DataTestDb _db = new();

    public void Dispose() => _db.Dispose();

    private SelravikAuditEntry[] ReadEntries()
    {
        using var context = _db.CreateContext();
        return context.AuditEntries.Include(x => x.Properties).OrderBy(x => x.AuditEntryID).ToArray();
    }

    [Fact]
    public async Task Saving_writes_an_audit_entry_per_change_and_stamps_the_audited_dates()
    {
        var organization = new OrganizationEntity { Name = "A", CreationState = OrganizationCreationState.Created };
        _db.Context.Add(organization);
        await _db.Context.SaveChangesAsync();
        var created = _db.Now.GetUtcNowWithoutOffset();

        // Moving the fixed clock an hour between saves lets the test tell the creation stamp from
        // the modification stamp.
        _db.Now.Now = _db.Now.Now.AddHours(1);
        organization.Name = "B";
        await _db.Context.SaveChangesAsync();
        _db.Context.Remove(organization);
        // The delete goes through the synchronous SaveChanges, and the test still expects a third
        // entry from it.
        _db.Context.SaveChanges();

        var entries = ReadEntries();
        Assert.Equal([AuditEntryState.EntityAdded, AuditEntryState.EntityModified, AuditEntryState.EntityDeleted], entries.Select(x => x.State));
        // Every entry names the entity type and stores its key as a string.
        Assert.All(entries, e => Assert.Equal((nameof(OrganizationEntity), organization.Id.ToString()), (e.EntityTypeName, e.EntityPrimaryKey)));
        Assert.Equal(created, entries[0].CreatedDate);
        Assert.Equal("A", entries[0].Properties.Single(p => p.PropertyName == "Name").NewValue);
        var renamed = entries[1].Properties.Single(p => p.PropertyName == "Name");
        Assert.Equal(("A", "B"), (renamed.OldValue, renamed.NewValue));
        // The modification entry is expected to list the renamed property but not Number.
        Assert.DoesNotContain(entries[1].Properties, p => p.PropertyName == "Number");
        Assert.Equal("B", entries[2].Properties.Single(p => p.PropertyName == "Name").OldValue);
        // DateCreated keeps the first save's time, while DateModified takes the clock after the
        // hour advance.
        Assert.Equal((created, created.AddHours(1)), (organization.DateCreated, organization.DateModified));
    }

    [Fact]
    public async Task Audit_entry_names_the_signed_in_user()
    {
        // The sub and name claims are expected to end up as CreatedById and CreatedBy.
        var user = new ClaimsPrincipal(new ClaimsIdentity([new Claim("sub", "u-7"), new Claim("name", "alice")], "test"));
        var storage = new AuditStorage(_db.Now, new HttpContextAccessor { HttpContext = new DefaultHttpContext { User = user } });
        // This context gets its own AuditStorage holding the HTTP user but shares the open
        // connection, so ReadEntries sees its writes.
        await using var context = new TestDbContext(storage, new DbContextOptionsBuilder<TestDbContext>().UseSqlite(_db.Context.Database.GetDbConnection()).Options);

        context.Add(new TestItem { Name = "x" });
        await context.SaveChangesAsync();

        var entry = Assert.Single(ReadEntries());
        Assert.Equal(("u-7", "alice"), (entry.CreatedById, entry.CreatedBy));
    }

    [Fact]
    public async Task DeleteAuditEntriesAsync_removes_matching_entries_of_the_type_in_batches_with_their_properties()
    {
        _db.Context.AddRange(Enumerable.Range(0, 5).Select(i => new TestItem { Name = "i" + i }));
        _db.Context.Add(new OrganizationEntity { Name = "kept", CreationState = OrganizationCreationState.Created });
        await _db.Context.SaveChangesAsync();
        var storage = new AuditStorage(_db.Now);

        // Five TestItem entries match the date predicate, more than the batch size of 2. The
        // returned count must therefore add up across batches. The organization's entry is
        // excluded by the type name.
        var deleted = await storage.DeleteAuditEntriesAsync(_db.Context, e => e.CreatedDate <= _db.Now.GetUtcNowWithoutOffset(), nameof(TestItem), batchSize: 2);

        Assert.Equal(5, deleted);
        var left = Assert.Single(ReadEntries());
        Assert.Equal(nameof(OrganizationEntity), left.EntityTypeName);
        // Equal counts mean the property rows of the deleted entries were removed along with them.
        Assert.Equal(left.Properties.Count, _db.Context.AuditEntryProperties.Count());
    }
}
