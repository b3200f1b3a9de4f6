/*
 * Checks the generic repository's create, read, update and delete operations, its key lookups and
 * its query helpers against the TestItem table. Each test seeds through a repository on the
 * fixture's main context. Where it matters, the test reads through a second context to see what
 * was stored rather than what is tracked.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Selravik.Core.EntityFrameworkCore;
using Xunit;

namespace Selravik.Core.Tests.Data;

public class RepositoryTests : IDisposable
{
    private readonly DataTestDb _db = new();

    private Repository<TestItem, TestDbContext, int> CreateRepository(TestDbContext? context = null)
        => new(context ?? _db.Context, NullLogger.Instance);

    private async Task<TestItem[]> SeedAsync(params string[] names)
    {
        var items = names.Select(n => new TestItem { Name = n }).ToArray();
        await CreateRepository().AddRangeAsync(items);
        return items;
    }

    public void Dispose() => _db.Dispose();

    [Fact]
    public async Task Create_read_update_delete_go_to_the_database()
    {
        var repository = CreateRepository();
        // The id is filled in by the database on save, so a non-zero value shows the insert really
        // ran.
        var entry = await repository.AddAsync(new TestItem { Name = "a" });
        var id = entry!.Entity.Id;
        Assert.NotEqual(0, id);

        var item = await repository.GetByKeyAsync(id);
        item.Name = "b";
        await repository.UpdateAsync(item);
        // A second context cannot return the tracked instance, so the new name shows that
        // UpdateAsync wrote to the database.
        await using (var other = _db.CreateContext())
        {
            Assert.Equal("b", (await CreateRepository(other).GetByKeyAsNoTrackingAsync(id)).Name);
        }

        await repository.RemoveAsync(item);
        Assert.Empty(await repository.GetAllAsync());
        // Looking up a removed key throws KeyNotFoundException instead of returning null.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => repository.GetByKeyAsync(id));
    }

    [Fact]
    public async Task Key_lookups_skip_missing_keys()
    {
        var items = await SeedAsync("a", "b", "c");
        var repository = CreateRepository();

        // The unknown key 999 is skipped rather than causing an error. The result is keyed by id,
        // so names are sorted before comparing.
        var byKey = await repository.GetEntitiesByKeyAsync([items[0].Id, items[2].Id, 999]);
        Assert.Equal(["a", "c"], byKey.Values.Select(x => x.Name).Order());

        var raw = await repository.GetEntitiesAsync([items[1].Id, 999]);
        Assert.Equal("b", Assert.Single(raw).Name);

        await Assert.ThrowsAsync<KeyNotFoundException>(() => repository.GetByKeyIgnoringQueryFiltersAsync(999));
    }

    [Fact]
    public async Task RemoveRangeAsync_by_keys_deletes_only_those_rows()
    {
        var items = await SeedAsync("a", "b", "c");
        var repository = CreateRepository();

        await repository.RemoveRangeAsync([items[0].Id, items[2].Id]);
        // An empty key list is accepted and deletes nothing.
        await repository.RemoveRangeAsync(Array.Empty<int>());

        Assert.Equal("b", Assert.Single(await repository.QueryAsNoTracking().ToArrayAsync()).Name);
    }

    [Fact]
    public async Task GetManyAsync_applies_query_modifier_and_predicate()
    {
        await SeedAsync("a1", "a2", "b1");
        IRepository<TestItem> repository = CreateRepository();

        // The query modifier narrows to names starting with a, and the predicate then keeps only
        // those ending in 2.
        var modified = await repository.GetManyAsync((query, _) => Task.FromResult(query.Where(x => x.Name.StartsWith("a"))), x => x.Name.EndsWith("2"));
        // Without a predicate the modified query is returned unchanged, so all three seeded items
        // come back.
        var unmodified = await repository.GetManyAsync((query, _) => Task.FromResult(query));

        Assert.Equal("a2", Assert.Single(modified).Name);
        Assert.Equal(3, unmodified.Length);
    }
}
