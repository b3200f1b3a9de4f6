/*
 * Provides the fixture for the data tests: two Sqlite in-memory databases, one for the main
 * context and one for the log context. Each database is kept alive by a connection held open for
 * the lifetime of DataTestDb. Contexts are built with a model customizer that strips SQL Server
 * max column types and with an AuditStorage driven by a settable clock. NoSqlAppLock replaces the
 * database application lock. Each test class instance creates its own DataTestDb and disposes it,
 * which closes the connections and discards the data.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Selravik.Core.Contracts.Models;
using Selravik.Core.Contracts.ServiceInterfaces;
using Selravik.Core.EntityFrameworkCore.Database;
using Selravik.Core.EntityFrameworkCore.Entities.Licensing;
using Selravik.Core.EntityFrameworkCore.EntityTypeBuilders;
using Selravik.Core.EntityFrameworkCore.Services;
using Selravik.Core.EntityFrameworkCore.Services.Locks;
using Selravik.Core.Logging.Database;

namespace Selravik.Core.Tests.Data;

/// <summary>An entity without schema, so raw SQL by table name runs on Sqlite.</summary>
public class TestItem : IEntityWithIntId
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
}

/// <summary>The host-side context the core parts expect: identity, organizations, audit, licences.</summary>
public class TestDbContext(IAuditStorage auditStorage, DbContextOptions<TestDbContext> options) : DbContextBase(auditStorage, options)
{
    /// <summary>
    /// Items adds the TestItem table alongside the sets of the base context.
    /// </summary>
    public DbSet<TestItem> Items { get; set; } = null!;

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);
        // Licence configuration is applied after the base model, so licence rows can be stored
        // through this context.
        builder.Entity<LicenseEntity>().Configure();
    }
}

public class FixedNow : INowProvider
{
    /// <summary>
    /// Tests move the clock by setting Now. Every reading comes from this one value, so times taken
    /// before and after a save compare exactly.
    /// </summary>
    public DateTimeOffset Now { get; set; } = new(2026, 3, 1, 10, 0, 0, TimeSpan.Zero);
    public DateTimeOffset GetUtcNow() => Now;
    /// <summary>
    /// UtcDateTime yields a DateTime of kind Utc, which is what the audit tests compare stored
    /// dates against.
    /// </summary>
    public DateTime GetUtcNowWithoutOffset() => Now.UtcDateTime;
}

/// <summary>Stands in for sp_getapplock, which needs SQL Server.</summary>
public class NoSqlAppLock : ISqlAppLock
{
    public Exception? Failure { get; set; }
    /// <summary>
    /// Nothing is ever reported as locked, and waiting succeeds at once.
    /// </summary>
    public Task<bool> IsLockedAsync(DbContext dbContext, string lockName) => Task.FromResult(false);
    public Task<bool> WaitUntilLockReleasedAsync(DbContext dbContext, string lockName, TimeSpan timeout) => Task.FromResult(true);
    /// <summary>
    /// Both overloads funnel into AcquireDistributedLockAsync, the first with a zero timeout.
    /// Setting Failure therefore makes every acquire fault with that exception.
    /// </summary>
    public Task<IAsyncDisposable> AcquireLockAsync(DbContext dbContext, string lockName) => AcquireLockAsync(dbContext, lockName, TimeSpan.Zero);
    public Task<IAsyncDisposable> AcquireLockAsync(DbContext dbContext, string lockName, TimeSpan timeout) => AcquireDistributedLockAsync(dbContext, lockName, timeout);
    public Task<IAsyncDisposable> AcquireDistributedLockAsync(DbContext dbContext, string lockName, TimeSpan timeout)
        => Failure is null ? Task.FromResult<IAsyncDisposable>(new NoLock()) : Task.FromException<IAsyncDisposable>(Failure);

    private sealed class NoLock : IAsyncDisposable
    {
        /// <summary>
        /// Releasing the returned handle does nothing.
        /// </summary>
        public ValueTask DisposeAsync() => ValueTask.CompletedTask;
    }
}

/// <summary>Sqlite cannot parse SQL Server's "(max)" column types; it stores text without them.</summary>
public class SqliteColumnTypes(ModelCustomizerDependencies dependencies) : RelationalModelCustomizer(dependencies)
{
    public override void Customize(ModelBuilder modelBuilder, DbContext context)
    {
        base.Customize(modelBuilder, context);
        foreach (var property in modelBuilder.Model.GetEntityTypes().SelectMany(t => t.GetProperties()))
        {
            // Only types containing (max) are cleared. A null column type lets the Sqlite provider
            // choose its default for the property's CLR type.
            if (property.GetColumnType()?.Contains("(max)") == true)
            {
                property.SetColumnType(null);
            }
        }
    }
}

/// <summary>Sqlite in memory; the connection lives as long as this object.</summary>
public sealed class DataTestDb : IDisposable
{
    private readonly SqliteConnection _connection = new("Data Source=:memory:");
    private readonly SqliteConnection _logConnection = new("Data Source=:memory:");

    public DataTestDb()
    {
        // Connections are opened before any context is created, because an in-memory Sqlite
        // database exists only while a connection to it is open. EnsureCreated then builds the
        // schema inside it.
        _connection.Open();
        _logConnection.Open();
        Context = CreateContext();
        Context.Database.EnsureCreated();
        LogContext = new LogDbContext(new DbContextOptionsBuilder<LogDbContext>().UseSqlite(_logConnection).ReplaceService<IModelCustomizer, SqliteColumnTypes>().Options);
        LogContext.Database.EnsureCreated();
    }

    public FixedNow Now { get; } = new();
    public TestDbContext Context { get; }
    public LogDbContext LogContext { get; }

    /// <summary>A second context on the same database, to read what was really stored.</summary>
    public TestDbContext CreateContext()
        => new(new AuditStorage(Now), new DbContextOptionsBuilder<TestDbContext>().UseSqlite(_connection).ReplaceService<IModelCustomizer, SqliteColumnTypes>().Options);

    public void Dispose()
    {
        // Contexts are disposed before the connections they use.
        Context.Dispose();
        LogContext.Dispose();
        _connection.Dispose();
        _logConnection.Dispose();
    }
}
