/*
 * Extends the grid manager so that it loads rows filtered by the selected assignment ids,
 * optionally keeping only fully assigned models.
 */
using DevExtreme.AspNet.Data.ResponseModel;
using DevExtreme.AspNet.Mvc;

namespace Selravik.Core.DevExpress.Services;

public interface IDxDataGridAssignmentManager<in TAssignmentId> : IDxDataGridManager
{
    Task<LoadResult> LoadGridDataWithAssignmentsAsync(DataSourceLoadOptions loadOptions,
        bool loadOnlyFullyAssignedModels, TAssignmentId[] selectedAssignmentIds);
}
