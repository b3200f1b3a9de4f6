/*
 * Tests the scheduling helpers on their own: the cron builders and parser, the job activator, the
 * concurrent-execution filter and the retention filters. Tests that need storage open their own
 * connections from one Hangfire in-memory storage, which is disposed after each test. The
 * BackgroundJob helper turns a lambda call into a job record, so the filters and the activator can
 * be given a context without enqueuing anything.
 */
using Hangfire;
using Hangfire.Common;
using Hangfire.InMemory;
using Hangfire.Server;
using Hangfire.States;
using Hangfire.Storage;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.Contracts.ServiceInterfaces;
using Selravik.Core.TaskScheduler.Common;
using Selravik.Core.TaskScheduler.Services.Infrastructure.Hangfire;
using Selravik.Core.TaskScheduler.Services.Infrastructure.JobActivator;
using Xunit;

namespace Selravik.Core.Tests.Data;

/// <summary>
/// Tests in the same xUnit collection run one after another, not in parallel with each other.
/// </summary>
[Collection("Global state")]
public class TaskSchedulerTests : IDisposable
{
    private readonly InMemoryStorage _storage = new();

    public void Dispose() => _storage.Dispose();

    [Fact]
    public void Cron_helpers_build_five_part_expressions()
    {
        // Each assertion pins the exact five-field string (minute, hour, day of month, month, day
        // of week) that a helper produces, so a change in field order or step syntax shows up
        // here.
        Assert.Equal("0 6 4/2 * *", CronExpression.Daily(2, 3, 6, 0).Expression);
        Assert.Equal("15 1/4 * * *", CronExpression.Hourly(4, 1, 15).Expression);
        Assert.Equal("0/5 * * * *", CronExpression.Minutely(5, 0).Expression);
        Assert.Equal("5-10 1 * 1/2 0-4", CronExpression.Parse("5-10 1 * 1/2 0-4").Expression);

        Assert.Equal("30 3 */2 * *", new CronConfig { RunJobEvery = TimeSpan.FromDays(2), StartAt = new TimeSpan(3, 30, 0) }.ToCronExpression().Expression);
        Assert.Equal("0 */3 * * *", new CronConfig { RunJobEvery = TimeSpan.FromHours(3) }.ToCronExpression().Expression);
        Assert.Equal("20 */3 * * *", new CronConfig { RunJobEvery = TimeSpan.FromHours(3), StartAt = TimeSpan.FromMinutes(20) }.ToCronExpression().Expression);
        Assert.Equal("*/15 * * * *", new CronConfig { RunJobEvery = TimeSpan.FromMinutes(15) }.ToCronExpression().Expression);
    }

    /// <summary>
    /// The empty string, a three-field string and a comma list in the minute field all throw
    /// ArgumentException, so a list is refused even though cron syntax allows it.
    /// </summary>
    [Theory]
    [InlineData("")]
    [InlineData("1 2 3")]
    [InlineData("1,2 * * * *")]
    public void Cron_parser_rejects_what_it_cannot_represent(string expression)
        => Assert.Throws<ArgumentException>(() => CronExpression.Parse(expression));

    /// <summary>
    /// Records the organization id passed to BeginEnrichedLogScope, so a test can see which id the
    /// activator opened the log scope with.
    /// </summary>
    public class Job : IHangfireJob
    {
        public OrganizationId? ScopeOrganization { get; private set; }
        public void BeginEnrichedLogScope(OrganizationId organizationId) => ScopeOrganization = organizationId;
        public void Run(OrganizationId organizationId) { }
    }

    /// <summary>
    /// Does not implement IHangfireJob. It is the type the activator must refuse, and it also
    /// serves as a plain job for the filter tests.
    /// </summary>
    public class NotAJob
    {
        public void Run() { }
    }

    /// <summary>
    /// Builds a job with id "1" and the current UTC time from the call expression.
    /// </summary>
    private BackgroundJob BackgroundJob<T>(System.Linq.Expressions.Expression<Action<T>> call) => new("1", Hangfire.Common.Job.FromExpression(call), DateTime.UtcNow);

    [Fact]
    public void Job_activator_opens_the_organization_log_scope_and_refuses_other_types()
    {
        using var connection = _storage.GetConnection();
        // The job call carries organization 7 as its argument, and the wrapped scope must read it
        // from there when it resolves the job instance.
        var context = new JobActivatorContext(connection, BackgroundJob<Job>(j => j.Run(new OrganizationId(7))), new JobCancellationToken(false));
        var scope = new JobActivatorScopeWrapper(new JobActivator().BeginScope(context), context);

        Assert.Equal(new OrganizationId(7), ((Job)scope.Resolve(typeof(Job))).ScopeOrganization);
        Assert.Throws<InvalidOperationException>(() => scope.Resolve(typeof(NotAJob)));
    }

    [Fact]
    public void Concurrent_execution_filter_holds_the_named_lock_while_the_job_runs()
    {
        var filter = new DisableConcurrentExecutionAttributeWithStringResourceKeyAttribute(0, "sync:7");
        using var connection = _storage.GetConnection();
        using var otherConnection = _storage.GetConnection();
        var perform = new PerformContext(_storage, connection, BackgroundJob<NotAJob>(j => j.Run()), new JobCancellationToken(false));

        // OnPerformed without an earlier OnPerforming throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => filter.OnPerformed(new PerformedContext(perform, null, false, null)));
        filter.OnPerforming(new PerformingContext(perform));
        // While the filter holds sync:7, a second connection that asks with zero wait fails at
        // once, so the lock is shared across connections.
        Assert.Throws<DistributedLockTimeoutException>(() => otherConnection.AcquireDistributedLock("sync:7", TimeSpan.Zero));
        filter.OnPerformed(new PerformedContext(perform, null, false, null));
        // After OnPerformed the same request succeeds, which shows the filter released the lock.
        otherConnection.AcquireDistributedLock("sync:7", TimeSpan.Zero).Dispose();
    }

    [Fact]
    public void Expiration_filters_set_the_job_retention()
    {
        using var connection = _storage.GetConnection();
        using var transaction = connection.CreateWriteTransaction();
        // A local function, so each filter gets its own fresh context on the same connection and
        // transaction, moving the job from Processing to Succeeded.
        ApplyStateContext Context() => new(_storage, connection, transaction, BackgroundJob<NotAJob>(j => j.Run()), new SucceededState(null, 0, 0), ProcessingState.StateName);

        var withDays = Context();
        new ExpirationTimeJobFilterAttribute(3).OnStateApplied(withDays, transaction);
        var withoutExpiry = Context();
        new NoExpirationTimeJobFilterAttribute().OnStateApplied(withoutExpiry, transaction);

        Assert.Equal(TimeSpan.FromDays(3), withDays.JobExpirationTimeout);
        // The no-expiration filter sets a fixed 9125-day timeout, not an absent one.
        Assert.Equal(TimeSpan.FromDays(9125), withoutExpiry.JobExpirationTimeout);
    }
}
