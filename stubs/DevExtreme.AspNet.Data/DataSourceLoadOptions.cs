// Stand-in for DevExtreme.AspNet.Data / DevExtreme.AspNet.Mvc (not served here): the grid's load options and
// their binding from the query string the DevExtreme data grid sends (skip, take, sort, group, filter, ... as JSON).
using System.Collections;
using System.Globalization;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace DevExtreme.AspNet.Data
{
    public class SortingInfo
    {
        public string Selector { get; set; } = "";
        public bool Desc { get; set; }
    }

    /// <summary>
    /// DevExtreme's GroupingInfo also carries GroupInterval; this stub has none, so an interval
    /// sent by the grid is dropped when binding.
    /// </summary>
    public class GroupingInfo : SortingInfo
    {
        public bool? IsExpanded { get; set; }
    }

    public class SummaryInfo
    {
        public string Selector { get; set; } = "";
        public string SummaryType { get; set; } = "";
    }

    public class DataSourceLoadOptionsBase
    {
        public int Skip { get; set; }
        public int Take { get; set; }
        public bool RequireTotalCount { get; set; }
        public bool RequireGroupCount { get; set; }
        public bool IsCountQuery { get; set; }
        public SortingInfo[]? Sort { get; set; }
        public GroupingInfo[]? Group { get; set; }
        public IList? Filter { get; set; }
        public SummaryInfo[]? TotalSummary { get; set; }
        public SummaryInfo[]? GroupSummary { get; set; }
        public string[]? Select { get; set; }
    }
}

namespace DevExtreme.AspNet.Mvc
{
    using DevExtreme.AspNet.Data;

    [ModelBinder(BinderType = typeof(DataSourceLoadOptionsBinder))]
    public class DataSourceLoadOptions : DataSourceLoadOptionsBase
    {
    }

    public class DataSourceLoadOptionsBinder : IModelBinder
    {
        private static readonly JsonSerializerOptions s_json = new() { PropertyNameCaseInsensitive = true };

        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            string? Get(string key) => bindingContext.ValueProvider.GetValue(key).FirstValue;
            bool GetBool(string key) => bool.TryParse(Get(key), out var b) && b;
            T? GetJson<T>(string key) => Get(key) is { Length: > 0 } s ? JsonSerializer.Deserialize<T>(s, s_json) : default;

            // Only these keys are read; the isSummaryQuery flag that DevExtreme's own parser also
            // binds is ignored here.
            var options = new DataSourceLoadOptions
            {
                Skip = int.TryParse(Get("skip"), out var skip) ? skip : 0,
                Take = int.TryParse(Get("take"), out var take) ? take : 0,
                RequireTotalCount = GetBool("requireTotalCount"),
                RequireGroupCount = GetBool("requireGroupCount"),
                IsCountQuery = GetBool("isCountQuery"),
                Sort = GetJson<SortingInfo[]>("sort"),
                Group = GetJson<GroupingInfo[]>("group"),
                TotalSummary = GetJson<SummaryInfo[]>("totalSummary"),
                GroupSummary = GetJson<SummaryInfo[]>("groupSummary"),
                Select = GetJson<string[]>("select"),
                Filter = Get("filter") is { Length: > 0 } filter ? (IList?)ToPlain(JsonDocument.Parse(filter).RootElement) : null
            };
            bindingContext.Result = ModelBindingResult.Success(options);
            return Task.CompletedTask;
        }

        // Filter arrays become nested List<object> holding strings, numbers, booleans and nulls.
        internal static object? ToPlain(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Array => e.EnumerateArray().Select(ToPlain).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out var l) ? l : e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }
}
