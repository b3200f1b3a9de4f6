/*
 * Checks the log database side. It covers batch deletion of old log entries, API metrics upserted
 * under an application lock, and the migration script generated for the log context. It also
 * covers two NLog layout renderers and the target wrapper that gates database logging. The
 * deletion and metric tests run against the in-memory log database of DataTestDb with its fixed
 * clock, while the migration test only generates SQL Server script text. The wrapper test changes
 * a static switch that every logger shares, so the class sits in a shared collection and restores
 * the switch in a finally block.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.Logging.Abstractions;
using NLog;
using NLog.Config;
using NLog.Targets;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.Logging.Database;
using Selravik.Core.Logging.Entities;
using Selravik.Core.Logging.Models;
using Selravik.Core.Logging.NLogExtensions;
using Selravik.Core.Logging.Repositories;
using Xunit;

namespace Selravik.Core.Tests.Data;

// the web host's startup step switches the log database wrapper on
[Collection("Global state")]
public class LoggingTests : IDisposable
{
    private readonly DataTestDb _db = new();

    public void Dispose() => _db.Dispose();

    [Fact]
    public async Task DeleteOldLogEntriesAsync_deletes_older_entries_batch_by_batch()
    {
        var threshold = new DateTime(2026, 1, 10);
        // Timestamps fall three, two and one day before the threshold, on it, and one day after
        // it, so three entries are older than the threshold.
        _db.LogContext.LogEntries.AddRange(new[] { -3, -2, -1, 0, 1 }.Select(d => new LogEntryEntity { Level = "Info", Instance = "i", Logger = "l", Callsite = "c", Message = "m", Timestamp = threshold.AddDays(d) }));
        await _db.LogContext.SaveChangesAsync();
        var repository = new LogEntryRepository(_db.LogContext, NullLogger<LogEntryRepository>.Instance);

        var counts = new List<int>();
        for (var i = 0; i < 3; i++)
        {
            // Each call removes at most 2 rows. The three older entries go as 2 then 1, and the
            // third call finds nothing and returns 0. The entry exactly on the threshold is kept.
            counts.Add(await repository.DeleteOldLogEntriesAsync(threshold, 2));
        }

        Assert.Equal([2, 1, 0], counts);
        Assert.Equal([threshold, threshold.AddDays(1)], await _db.LogContext.LogEntries.AsNoTracking().Select(x => x.Timestamp).OrderBy(x => x).ToArrayAsync());
    }

    [Fact]
    public async Task Api_metrics_are_upserted_per_organization_path_and_day()
    {
        var sqlAppLock = new NoSqlAppLock();
        var repository = new ApiMetricsRepository(_db.LogContext, _db.Now, sqlAppLock, NullLogger<ApiMetricsRepository>.Instance);
        var org = new OrganizationId(3);

        Assert.True(await repository.AddOrUpdateEntryForTodayAsync(org, "api/a", 10, true));
        Assert.True(await repository.AddOrUpdateEntryForTodayAsync(org, "api/a", 30, true));
        // By the expected numbers, the false flag adds its 5 ms to the total and the minimum but
        // not to the call count. That gives 10 + 30 + 5 = 45 over 2 calls, and an integer average
        // of 22.
        Assert.True(await repository.AddOrUpdateEntryForTodayAsync(org, "api/a", 5, false));
        // One path for two organizations gives two rows, and the return value counts them.
        Assert.Equal(2, await repository.AddOrUpdateEntriesForTodayAsync([org, new OrganizationId(4)], ["api/b"], 7, true));
        // With the lock failing, the call returns false and the 99 ms never reach the stored row.
        sqlAppLock.Failure = new TimeoutException();
        Assert.False(await repository.AddOrUpdateEntryForTodayAsync(org, "api/a", 99, true));

        var rows = await _db.LogContext.Apis.AsNoTracking().OrderBy(x => x.Path).ThenBy(x => x.OrganizationId).ToArrayAsync();
        Assert.Equal([("api/a", 3), ("api/b", 3), ("api/b", 4)], rows.Select(x => (x.Path, x.OrganizationId)));
        var a = rows[0];
        Assert.Equal((2, 45L, 30L, 5L, 22L), (a.CallCount, a.TotalDurationInMilliSeconds, a.MaximumDurationInMilliSeconds, a.MinimumDurationInMilliSeconds, a.AverageDurationInMilliSeconds));
        // The row's date is expected to be the local-time date of the provider's current instant,
        // not the UTC date.
        Assert.Equal(DateOnly.FromDateTime(_db.Now.GetUtcNow().ToLocalTime().Date), a.Date);
    }

    [Fact]
    public void Log_database_migrations_create_a_fresh_database_in_order_and_match_the_model()
    {
        // The SQL Server provider is used only to build script text and to compare the model with
        // the snapshot. The test runs no query against a database.
        using var context = new LogDbContext(new DbContextOptionsBuilder<LogDbContext>().UseSqlServer("Server=127.0.0.1;Database=Log;Integrated Security=false").Options);

        var script = context.GetService<IMigrator>().GenerateScript();

        Assert.False(context.Database.HasPendingModelChanges());
        // The Api table must be created before its unique index is later dropped, which shows the
        // migrations come out in order.
        var create = script.IndexOf("CREATE TABLE [metrics].[Api]", StringComparison.Ordinal);
        Assert.True(create > 0);
        Assert.True(create < script.IndexOf("DROP INDEX [IX_Unique_Api_Path_Date]", StringComparison.Ordinal));
        Assert.Contains("DROP COLUMN [Application]", script);
        Assert.Contains("ALTER COLUMN [UserId] varchar(450) NULL", script);
    }

    [Fact]
    public void Layout_renderers_write_the_level_ordinal_and_the_merged_scopes_as_json()
    {
        // Warn renders as 3, its ordinal in NLog's level order.
        Assert.Equal("3", new LogLevelIdLayoutRenderer().Render(LogEventInfo.Create(NLog.LogLevel.Warn, "l", "m")));

        var renderer = new ScopeLayoutRenderer();
        var logEvent = LogEventInfo.CreateNullEvent();
        // With no scopes pushed, the renderer writes an empty string rather than an empty object.
        Assert.Equal("", renderer.Render(logEvent));
        using (ScopeContext.PushNestedState(new LogScope("UserId", "outer")))
        using (ScopeContext.PushNestedState("marker"))
        using (ScopeContext.PushNestedState(new LogScope("UserId", "inner")))
        {
            // Scopes merge into one object. The inner UserId replaces the outer one, and a plain
            // string scope becomes a key with an empty value.
            Assert.Equal("{\"UserId\":\"inner\",\"marker\":\"\"}", renderer.Render(logEvent));
        }
    }

    /// <summary>
    /// A target that throws while Fail is set, standing in for an unreachable database, and
    /// otherwise records each formatted message.
    /// </summary>
    private sealed class FlakyTarget : Target
    {
        public bool Fail { get; set; }
        public List<string> Messages { get; } = [];

        protected override void Write(LogEventInfo logEvent)
        {
            if (Fail)
            {
                throw new InvalidOperationException("database down");
            }
            Messages.Add(logEvent.FormattedMessage);
        }
    }

    [Fact]
    public void Status_wrapper_drops_events_until_enabled_and_reports_an_outage_once_the_database_is_back()
    {
        var target = new FlakyTarget();
        var config = new LoggingConfiguration();
        config.AddRuleForAllLevels(new LogDatabaseStatusTargetWrapper { WrappedTarget = target });
        using var factory = new LogFactory { Configuration = config };
        var logger = factory.GetLogger("test");

        try
        {
            LogDatabaseStatusTargetWrapper.IsWriteToLogDatabaseEnabled = false;
            // This event is written while the switch is off and is dropped without reaching the
            // target.
            logger.Info("before migration");
            LogDatabaseStatusTargetWrapper.IsWriteToLogDatabaseEnabled = true;
            target.Fail = true;
            // This write fails inside the target. Logging still continues with the next call, so
            // the wrapper must not let the error escape.
            logger.Info("lost");
            target.Fail = false;
            logger.Info("back");
            logger.Info("next");
        }
        finally
        {
            // Restoring the static switch keeps later tests in the collection from inheriting it.
            LogDatabaseStatusTargetWrapper.IsWriteToLogDatabaseEnabled = false;
        }

        Assert.Equal(3, target.Messages.Count);
        Assert.Equal("back", target.Messages[0]);
        // After the first successful write that follows the failure, the wrapper adds one outage
        // notice, and later events pass through normally.
        Assert.StartsWith("Database logs could not be written from", target.Messages[1]);
        Assert.Equal("next", target.Messages[2]);
    }
}
