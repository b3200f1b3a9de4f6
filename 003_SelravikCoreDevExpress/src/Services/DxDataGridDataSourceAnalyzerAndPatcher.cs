using DevExtreme.AspNet.Mvc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Selravik.Core.DevExpress.Models;
using Selravik.Core.DevExpress.Services.QueryParameterPatcher;
using Selravik.Core.Extensions;

namespace Selravik.Core.DevExpress.Services;

public class DxDataGridDataSourceAnalyzerAndPatcher : IDxDataGridSourceAnalyzer, IDxDataGridDataSourcePatcher
{
    public DxDataGridDataSourceAnalyzerAndPatcher(IQueryParameterPatcher<TimeSpan> timeSpanQueryParameterPatcher)
    {
        m_timeSpanQueryParameterPatcher = timeSpanQueryParameterPatcher;
    }
    #region Enabled Filter Sortable Patching

    public async Task PatchQueryParameterAsync(DataSourceLoadOptions loadOptions, string fieldName,
        Func<ValueBuilderParameter, ValueBuilderParameter> valueBuilder)
    {
        if (IsRowSelectionQuery(loadOptions))
            return;

        await AnalyzeOrPatchFilterCoreAsync(loadOptions, fieldName, null, x =>
        {
            var valueBuilderParameter = new ValueBuilderParameter(x.operation, x.fieldValue ?? throw new InvalidOperationException());
            var result = valueBuilder(valueBuilderParameter);
            return Task.FromResult(result.Value);
        });
    }

    public async Task PatchQueryParameterAsync(DataSourceLoadOptions loadOptions, string fieldName,
        DxDataGridQueryParameterType parameterType)
    {
        switch (parameterType)
        {
            case DxDataGridQueryParameterType.TimeSpan:
                await PatchQueryParameterAsync(loadOptions, fieldName, m_timeSpanQueryParameterPatcher.PatchQueryParameter);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(parameterType), parameterType.ToString());
        }
    }

    #endregion Enabled Filter Sortable Patching

    private readonly static string[] s_reservedFilterWords = ["and", "or", "!"];
    private readonly static string s_fieldToBeRemoved = Guid.NewGuid().ToString();
    private readonly IQueryParameterPatcher<TimeSpan> m_timeSpanQueryParameterPatcher;

    public async Task<T?> GetFilterValueAndRemoveFromLoadOptionsAsync<T>(DataSourceLoadOptions loadOptions,
        string fieldName)
    {
        object? filterValue = null;
        await WithFilterValueAsync(loadOptions, fieldName, (value) =>
        {
            var underlyingType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (underlyingType.IsEnum)
                filterValue = (T)Enum.Parse(underlyingType, value.ToString()!, true);
            else
                filterValue = Convert.ChangeType(value, typeof(T).ToNonNullableType());
            return new AnalyzeAction { RemoveFilterFromLoadOptions = true };
        });
        if (filterValue is null)
            return default;
        return (T)filterValue;
    }

    private async Task WithFilterValueAsync(
        DataSourceLoadOptions loadOptions, string fieldName,
        Func<object, AnalyzeAction> analyzeFn)
    {
        if (IsRowSelectionQuery(loadOptions))
            return;

        await AnalyzeOrPatchFilterCoreAsync(loadOptions, fieldName, x => analyzeFn(x.fieldValue), null);
    }

    private bool IsRowSelectionQuery(DataSourceLoadOptions loadOptions)
    {
        return loadOptions.Select != null && loadOptions.Select.Length == 1 && loadOptions.Select.Single() == "Id";
    }
    private async Task AnalyzeOrPatchFilterCoreAsync(DataSourceLoadOptions loadOptions, string nameOfFieldToPatch,
        Func<(string fieldName, object fieldValue), AnalyzeAction>? analysisFn,
        Func<(string operation, object fieldValue), Task<object?>>? patchFilterFn)
    {
        if (loadOptions.Filter is null)
            return;
        var filterList = loadOptions.Filter.Cast<object>().ToList();

        // keep a non-patched copy for logging purposes
        var originalFilterJson = JsonSerializer.Serialize(filterList);

        List<object> preparedFilterList;
        if (filterList is [string, _, _])
            preparedFilterList = [.. filterList];
        else
            preparedFilterList = filterList;
        var clonedFilterJson = JsonSerializer.Serialize(preparedFilterList);
        var rootNode = JsonNode.Parse(clonedFilterJson)!;
        await TraverseAndPatchFilterQueryParametersAsync(rootNode, new PatchItem());
        var patchedFilterJson = rootNode.ToJsonString();
        IList patchedFilter = JsonSerializer.Deserialize<IList>(patchedFilterJson, new JsonSerializerOptions
        {
            Converters = { new MyJsonConverter() }
        })!;
        var patchedFilterWithoutEmptyEntries = RemoveEmptyEntries(patchedFilter);
        loadOptions.Filter = patchedFilterWithoutEmptyEntries;
        ReportFiltersToConsoleInDebugBuild(originalFilterJson, patchedFilterJson);

        async Task TraverseAndPatchFilterQueryParametersAsync(JsonNode jsonNode, PatchItem pendingPatchItem)
        {
            if (pendingPatchItem.Operation is not null && jsonNode is not JsonValue)
            {
                pendingPatchItem.Reset();
                return;
            }
            switch (jsonNode)
            {
                case JsonValue jsonValue:
                    {
                        var nodeValue = jsonValue.ToString();
                        if (s_reservedFilterWords.Contains(nodeValue))
                            return;

                        if (pendingPatchItem is not null && pendingPatchItem.FieldName is null &&
                            nameOfFieldToPatch.Equals(nodeValue, StringComparison.OrdinalIgnoreCase))
                        {
                            pendingPatchItem.FieldName = nodeValue;
                        }
                        else if (pendingPatchItem.FieldName is not null && pendingPatchItem.Operation is null)
                        {
                            pendingPatchItem.Operation = nodeValue;
                        }
                        else if (pendingPatchItem.FieldName is not null && pendingPatchItem.Operation is not null)
                        {
                            pendingPatchItem.Value = nodeValue;
                            if (analysisFn is not null && pendingPatchItem.Value is not null)
                            {
                                var analyzeAction = analysisFn((pendingPatchItem.FieldName, pendingPatchItem.Value));
                                if (analyzeAction.RemoveFilterFromLoadOptions)
                                    jsonValue.ReplaceWith(JsonValue.Create(s_fieldToBeRemoved));
                            }
                            if (patchFilterFn is not null)
                            {
                                var patchedValue = await patchFilterFn((pendingPatchItem.Operation, pendingPatchItem.Value));
                                jsonValue.ReplaceWith(JsonValue.Create(patchedValue));
                            }

                            pendingPatchItem.Reset();
                        }

                        break;
                    }
                case JsonArray jsonArray:
                    {
                        foreach (var element in jsonArray.ToArray())
                            await TraverseAndPatchFilterQueryParametersAsync(element!, pendingPatchItem);
                        break;
                    }
            }
        }
    }
    private IList RemoveEmptyEntries(IList sourceFilter)
    {
        List<object> removeEntriesResult = [];
        // analyzes filter structure and entireley removes empty entries and way too many "and" or "or" reservedWords that make no sense and actually cause problems with EvalTree (ambigous reference "and")
        //   { field1: "", operation: "like", value: "not quite empty, but reduced to empty by our patches (e.g. empty after removal of special character %)." },
        bool reservedWordEnsureNoConsequtiveOccurences = false;
        foreach (var listItem in sourceFilter)
        {
            if (IsReservedWord(listItem) && reservedWordEnsureNoConsequtiveOccurences is true)
            {
                reservedWordEnsureNoConsequtiveOccurences = false;
            }
            else if (listItem is List<object> listItemList && listItemList.Count == 0)
            {
                reservedWordEnsureNoConsequtiveOccurences = true;
            }
            else if (listItem is List<object> subList && subList.Count > 0)
            {
                var cleanedSubList = RemoveEmptyEntries(subList);
                if (cleanedSubList.Count > 0)
                {
                    removeEntriesResult.Add(cleanedSubList);
                }
                else
                {
                    reservedWordEnsureNoConsequtiveOccurences = true;
                }
            }
            else
            {
                removeEntriesResult.Add(listItem);
            }
        }

        if (removeEntriesResult.Any() && IsReservedWord(removeEntriesResult.Last()))
            removeEntriesResult.RemoveLast();

        return removeEntriesResult;
    }

    private static void ReportFiltersToConsoleInDebugBuild(string originalFilterJson, string patchedJson)
    {
#if DEBUG
        if (patchedJson != originalFilterJson)
        {
            Console.WriteLine("\n original:" + string.Join(", ", originalFilterJson));
            Console.WriteLine(" after  :" + string.Join(", ", patchedJson) + "\n");
        }
#endif
    }

    #region JsonNode Filter Patching (serializes and deserializes from/to string)

    internal static bool IsReservedWord(object? item) => item is string reservedWord && s_reservedFilterWords.Contains(reservedWord);

    class PatchItem
    {
        public string? FieldName { get; set; }
        public string? Operation { get; set; }
        public object? Value { get; set; }

        public void Reset()
        {
            FieldName = null;
            Operation = null;
            Value = null;
        }
    }

    class MyJsonConverter : JsonConverter<IList>
    {
        public override IList? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var listResult = new List<object?>();

            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndArray)
                {
                    return listResult;
                }
                if (reader.TokenType == JsonTokenType.StartArray)
                {
                    listResult.Add(Read(ref reader, typeToConvert, options));
                }
                else
                {
                    var element = JsonElement.ParseValue(ref reader);
                    var jsonValue = ConvertJsonElement(element);
                    if (jsonValue?.ToString() == s_fieldToBeRemoved)
                    {
                        // remove "field", "="
                        listResult.RemoveRange(listResult.Count - 2, 2);
                    }
                    else
                    {
                        listResult.Add(jsonValue);
                    }
                }
            }

            throw new JsonException("unexpected end of JSON stream");
        }

        private object? ConvertJsonElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.Null:
                    return null;
                default:
                    throw new JsonException($"unsupported token type: {element.ValueKind}");
            }
        }

        public override void Write(Utf8JsonWriter writer, IList value, JsonSerializerOptions options)
        {
            throw new NotSupportedException(); // not called as of now
        }
    }

    #endregion JsonNode Filter Patching (serializes and deserializes from/to string)


}
