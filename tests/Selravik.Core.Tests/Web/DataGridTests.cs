/*
 * Runs the data-grid manager and the filter analyzer against a real EF Core query over SQLite, so
 * the library evaluates the filtering, sorting, paging, grouping and summaries. Each test class
 * instance seeds five items with amounts 10 to 50 in categories A, B and C. The manager subclass
 * returns the whole table as its query and passes the served ids to a recording logger.
 */
using DevExtreme.AspNet.Data;
using DevExtreme.AspNet.Data.ResponseModel;
using DevExtreme.AspNet.Mvc;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Selravik.Core.DevExpress.Models;
using Selravik.Core.DevExpress.Services;
using Microsoft.Extensions.DependencyInjection;
using Selravik.Core.DevExpress;
using Selravik.Core.Logging.Services;
using Xunit;

namespace Selravik.Core.Tests.Web;

public sealed class DataGridTests : IDisposable
{
    /// <summary>
    /// An in-memory SQLite database exists only while a connection to it is open. So this
    /// connection is opened in the constructor and closed last in Dispose.
    /// </summary>
    private readonly SqliteConnection _connection = new("DataSource=:memory:");
    private readonly WebTestDbContext _db;

    public DataGridTests()
    {
        _connection.Open();
        _db = new WebTestDbContext(new DbContextOptionsBuilder<WebTestDbContext>().UseSqlite(_connection).Options);
        // Creates the schema straight from the model, without migrations.
        _db.Database.EnsureCreated();
        _db.Items.AddRange(
            new ItemEntity { Name = "Alpha", Category = "A", Amount = 10 },
            new ItemEntity { Name = "Beta", Category = "B", Amount = 20 },
            new ItemEntity { Name = "Gamma", Category = "A", Amount = 30 },
            new ItemEntity { Name = "Delta", Category = "B", Amount = 40 },
            new ItemEntity { Name = "Omega", Category = "C", Amount = 50 });
        _db.SaveChanges();
    }

    public void Dispose()
    {
        _db.Dispose();
        _connection.Dispose();
    }

    /// <summary>
    /// Minimal grid manager. The whole Items table is the query and models need no enrichment. The
    /// Name column has the fixed drop-down values x and y, and data-access logging is on so served
    /// ids reach the logger.
    /// </summary>
    private sealed class ItemGridManager(WebTestDbContext db, IDataAccessLogger dataAccessLogger)
        : DxDataGridManagerBase<ItemEntity, ItemEntity, int>(new DxDataSourceLoaderFacade(), dataAccessLogger, NullLogger<DxDataGridManagerBase<ItemEntity, ItemEntity, int>>.Instance)
    {
        public override Task<IQueryable<ItemEntity>> CreateQueryAsync(DataSourceLoadOptions loadOptions) => Task.FromResult<IQueryable<ItemEntity>>(db.Items);
        public override Task<ItemEntity[]> GetEnrichedModelsAsync(ItemEntity[] loadModels) => Task.FromResult(loadModels);
        public override Task<DropDownValueDefinition?> GetDropDownValueDefinitionAsync(string columnName) =>
            Task.FromResult(columnName == "Name" ? new DropDownValueDefinition(["x", "y"]) : null);
        protected override Task<DataAccessLogOptions> GetDataAccessLogOptionsAsync() =>
            Task.FromResult(new DataAccessLogOptions { IsDataAccessLogEnabled = true, DataAccessLogDataType = "item" });
    }

    /// <summary>
    /// Keeps every id handed to the logger, boxed and in call order, so a test can compare them
    /// with the ids of the returned rows.
    /// </summary>
    private sealed class RecordingDataAccessLogger : IDataAccessLogger
    {
        public List<object> LoggedIds { get; } = [];
        public void LogDataAccessTrace<TKey>(TKey[] ids, string dataTypeName, string dataSource) => LoggedIds.AddRange(ids.Cast<object>());
    }

    // the grid's filter as the query-string binder hands it over: nested lists of strings, numbers and booleans
    private static List<object> L(params object[] items) => items.ToList();

    [Fact]
    public async Task LoadGridData_FiltersSortsPagesAndLogsViewedIds()
    {
        var log = new RecordingDataAccessLogger();
        // Trace: Amount > 10 drops Alpha (10), and the negated contains on ALP then has nothing
        // left to drop. That leaves Beta, Gamma, Delta and Omega, a total count of 4. Sorted by
        // Amount descending they are Omega, Delta, Gamma, Beta, and skipping one and taking two
        // gives Delta and Gamma. The summaries cover all four filtered rows, not just the page:
        // sum 20+30+40+50 = 140, max 50.
        var result = await new ItemGridManager(_db, log).LoadGridDataAsync(new DataSourceLoadOptions
        {
            Filter = L(L("Amount", ">", 10L), "and", L("!", L("Name", "contains", "ALP"))),
            Sort = [new SortingInfo { Selector = "Amount", Desc = true }],
            Skip = 1,
            Take = 2,
            RequireTotalCount = true,
            TotalSummary = [new SummaryInfo { Selector = "Amount", SummaryType = "sum" }, new SummaryInfo { Selector = "Amount", SummaryType = "max" }]
        });

        var rows = Assert.IsAssignableFrom<IEnumerable<ItemEntity>>(result.data).ToArray();
        Assert.Equal(["Delta", "Gamma"], rows.Select(r => r.Name));
        Assert.Equal(4, result.totalCount);
        Assert.Equal([140, 50], result.summary!.Select(Convert.ToInt32));
        // Only the ids of the returned page are logged, in row order, not those of every row that
        // matched the filter.
        Assert.Equal(rows.Select(r => (object)r.Id), log.LoggedIds);
    }

    [Fact]
    public async Task LoadGridData_GroupsWithCountsAndAnswersFixedDropDownsWithoutQuery()
    {
        var manager = new ItemGridManager(_db, new RecordingDataAccessLogger());
        // Grouping by Category with IsExpanded false returns one group per category with count and
        // sum but no item list. A holds 10 and 30 (sum 40), B holds 20 and 40 (sum 60), and C
        // holds 50.
        var grouped = await manager.LoadGridDataAsync(new DataSourceLoadOptions
        {
            Group = [new GroupingInfo { Selector = "Category", IsExpanded = false }],
            GroupSummary = [new SummaryInfo { Selector = "Amount", SummaryType = "sum" }],
            RequireGroupCount = true
        });
        var groups = Assert.IsAssignableFrom<IEnumerable<Group>>(grouped.data).ToArray();
        Assert.Equal(3, grouped.groupCount);
        Assert.Equal(["A", "B", "C"], groups.Select(g => g.key));
        Assert.Equal([2, 2, 1], groups.Select(g => g.count!.Value));
        Assert.Equal([40, 60, 50], groups.Select(g => Convert.ToInt32(g.summary![0])));
        Assert.All(groups, g => Assert.Null(g.items));

        // Name has a drop-down definition, so grouping by it returns the fixed values x and y as
        // group keys instead of the five names in the table.
        var dropDown = await manager.LoadGridDataAsync(new DataSourceLoadOptions { Group = [new GroupingInfo { Selector = "Name" }] });
        Assert.Equal(["x", "y"], ((Group[])dropDown.data!).Select(g => g.key));
    }

    [Fact]
    public async Task Analyzer_TakesFilterValueOutAndPatchesTimeSpans()
    {
        // Resolved from the container that AddDevExpressServices fills. The cast fails if the
        // registered patcher is of another type.
        var services = new ServiceCollection().AddLogging().AddDevExpressServices().BuildServiceProvider();
        var patcher = (DxDataGridDataSourceAnalyzerAndPatcher)services.GetRequiredService<IDxDataGridDataSourcePatcher>();
        var options = new DataSourceLoadOptions { Filter = L(L("Category", "=", "B"), "and", L("Name", "contains", "e")) };

        // The field name matches regardless of case, and the condition is removed from the filter.
        // What remains, Name contains e, returns Beta, Delta and Omega. With Category = B still in
        // place, Omega would be missing.
        Assert.Equal("B", await patcher.GetFilterValueAndRemoveFromLoadOptionsAsync<string>(options, "category"));
        var remaining = await new ItemGridManager(_db, new RecordingDataAccessLogger()).LoadGridDataAsync(options);
        Assert.Equal(["Beta", "Delta", "Omega"], ((IEnumerable<ItemEntity>)remaining.data!).Select(r => r.Name).Order());

        // a blank value or a range on the field is no scalar to take out, and the conditions after it stay as they are
        var blankOptions = new DataSourceLoadOptions { Filter = L(L("Category", "=", null!), "and", L("Name", "contains", "e")) };
        Assert.Null(await patcher.GetFilterValueAndRemoveFromLoadOptionsAsync<string>(blankOptions, "category"));
        var rangeOptions = new DataSourceLoadOptions { Filter = L(L("Start", "between", L("10:00:00", "12:00:00")), "and", L("Name", "contains", "e")) };
        await patcher.PatchQueryParameterAsync(rangeOptions, "Start", DxDataGridQueryParameterType.TimeSpan);
        Assert.Equal(["Name", "contains", "e"], (IEnumerable<object>)rangeOptions.Filter![2]!);

        var timeOptions = new DataSourceLoadOptions { Filter = L("Start", ">=", "11:54:56") };
        await patcher.PatchQueryParameterAsync(timeOptions, "Start", DxDataGridQueryParameterType.TimeSpan);
        // A >= on a time is moved back half a second, from 11:54:56 to 11:54:55.5, while a strict
        // > keeps its value.
        Assert.Equal("11:54:55.5000000", timeOptions.Filter![2]);
        var greaterOptions = new DataSourceLoadOptions { Filter = L("Start", ">", "11:54:56") };
        await patcher.PatchQueryParameterAsync(greaterOptions, "Start", DxDataGridQueryParameterType.TimeSpan);
        Assert.Equal("11:54:56", greaterOptions.Filter![2]);
    }
}
