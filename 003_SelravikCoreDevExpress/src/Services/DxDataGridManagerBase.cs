/*
 * Runs the DevExtreme grid load pipeline, which subclasses shape through their overrides. A group
 * request for a column that has a drop-down definition is answered from fixed values and never
 * touches the database. Otherwise the load options are patched, the subclass builds the query, and
 * the facade executes it. Loaded rows are then enriched into grid models, and their ids are logged
 * when data access logging is enabled.
 */
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;
using Selravik.Core.Logging.Services;
using DevExtreme.AspNet.Data.ResponseModel;
using DevExtreme.AspNet.Mvc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selravik.Core.DevExpress.Models;
using Selravik.Core.Contracts.Models;
using Selravik.Core.Extensions;
using Selravik.Core.EntityFrameworkCore.Extensions;

namespace Selravik.Core.DevExpress.Services;

public abstract class DxDataGridManagerBase<TQueryableModel, TGridModel, TKey>
    where TQueryableModel : class
    where TGridModel : TQueryableModel, IModelWithId<TKey>
{
    protected DxDataGridManagerBase(IDxDataSourceLoaderFacade dxDataSourceLoaderFacade,
        IDataAccessLogger dataAccessLogger, ILogger<DxDataGridManagerBase<TQueryableModel, TGridModel, TKey>> logger)
    {
        m_DxDataSourceLoaderFacade = dxDataSourceLoaderFacade;
        m_dataAccessLogger = dataAccessLogger;
        m_logger = logger;
    }
    public async Task<LoadResult> LoadGridDataAsync(DataSourceLoadOptions loadOptions)
    {
        // A non-null result returns early, which skips patching, querying, enrichment and data
        // access logging.
        var fixedDropDownValues = await GetFixedDropDownValuesAsync(loadOptions);
        if (fixedDropDownValues is not null)
            return new LoadResult { data = fixedDropDownValues };
        // This runs before CreateQueryAsync, so both query building and loading see the patched
        // options.
        await PatchDataSourceAsync(loadOptions);
        var queryResult = await CreateQueryAsync(loadOptions);
        var loadModel = await queryResult.ExecuteWithDebugBuildLoggingAsync(async queryToExecute =>
        {
            try
            {
                return await m_DxDataSourceLoaderFacade.LoadAsync(queryToExecute, loadOptions);
            }
            catch (SqlException sqlEx)
            {
                // Every SqlException lands here and is logged as a warning. The grid then gets an
                // empty result with totalCount 0 instead of an error.
                m_logger.LogWarning(sqlEx, "Sql timeout exception occured while executing the grid query.");
                return new LoadResult{ totalCount = 0};
            }
        }, "load grid data");
        // Any other data shape is returned unchanged, without enrichment or logging.
        if (loadModel.data is IEnumerable<TQueryableModel> enumerable)
        {
            var entriesToView = await GetEnrichedModelsAsync(enumerable.ToArray());
            loadModel.data = entriesToView;
            await LogDataAccessIfEnabledAsync(entriesToView);
        }
        return loadModel;
    }

    public abstract Task<IQueryable<TQueryableModel>> CreateQueryAsync(DataSourceLoadOptions loadOptions);
    public abstract Task<TGridModel[]> GetEnrichedModelsAsync(TQueryableModel[] loadModels);
    public virtual Task PatchDataSourceAsync(DataSourceLoadOptions loadOptions) => Task.CompletedTask;
    public virtual Task<DropDownValueDefinition?> GetDropDownValueDefinitionAsync(string columnName) => Task.FromResult<DropDownValueDefinition?>(null);
    protected virtual Task<DataAccessLogOptions> GetDataAccessLogOptionsAsync() => Task.FromResult(DataAccessLogOptions.Default());

    internal virtual async Task<DevExtreme.AspNet.Data.ResponseModel.Group[]?> GetFixedDropDownValuesAsync(DataSourceLoadOptions loadOptions)
    {
        // Group selectors are checked in request order, and the first one with a definition wins.
        // For example, values ["Open", "Closed"] become two groups, each with count 1.
        var fields = loadOptions.Group.NotNull().Select(g => g.Selector).ToArray();
        foreach (var fieldName in fields)
        {
            var definition = await GetDropDownValueDefinitionAsync(fieldName);
            if (definition is not null)
                return definition.DropDownValues.Select(d => new Group
                {
                    count = 1,
                    key = d
                }).ToArray();
        }
        return null;
    }
    protected Task<DropDownValueDefinition?> DropDownValueDefinitionNull => Task.FromResult<DropDownValueDefinition?>(null);
    /// <summary>
    /// Keeps only each lookup item's Value, in the same order.
    /// </summary>
    protected DropDownValueDefinition CreateDropDownValueDefinition(LookupColumnItem[] lookupColumnItems) =>
        new DropDownValueDefinition(lookupColumnItems.Select(x => x.Value).ToArray());
    private readonly IDxDataSourceLoaderFacade m_DxDataSourceLoaderFacade;
    private readonly IDataAccessLogger m_dataAccessLogger;
    private readonly ILogger<DxDataGridManagerBase<TQueryableModel, TGridModel, TKey>> m_logger;
    /// <summary>
    /// Logs the ids of the enriched grid models, not the raw query rows, under the source label
    /// "Dx-Grid". The options are fetched again on every load.
    /// </summary>
    private async Task LogDataAccessIfEnabledAsync(TGridModel[] resultModels)
    {
        var dataAccessLogOptions = await GetDataAccessLogOptionsAsync();
        if (dataAccessLogOptions.IsDataAccessLogEnabled)
        {
            var entryIdsToLog = resultModels.Select(model => model.Id).ToArray();
            m_dataAccessLogger.LogDataAccessTrace(entryIdsToLog, dataAccessLogOptions.DataAccessLogDataType, "Dx-Grid");
        }
    }
}
