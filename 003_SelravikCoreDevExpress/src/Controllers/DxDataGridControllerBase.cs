using System.Buffers;
using System.Text.Json;
using DevExtreme.AspNet.Data.ResponseModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Selravik.Core.Contracts.JsonConverters;

namespace Selravik.Core.DevExpress.Controllers;

/// <summary>
/// A base class for a DataGrid that provides the actions for DxGrids to load (Paged, Filtered or Full) and delete items.
/// </summary>
/// <typeparam name="TGridModel">The item type of the grid</typeparam>
public abstract class DxDataGridControllerBase<TGridModel> : Controller
{
    [HttpGet("api/[controller]/pseudo-get-grid-model")]
    public TGridModel PseudoGet()
    {
        // This is needed because we want to use the TGridModel type in TypeScript for the DxDataGrids without manually declaring it.
        return default!;
    }

    /// <summary>
    /// Each Grid should handle Selection through it's resulting view and not in here,
    /// because there is no uniform way of defining how a Model/Selection should be handled.
    /// </summary>
    protected IActionResult ToActionResult(LoadResult loadResult)
    {
        // LoadResult is serialized with System.Text.Json here rather than the MVC output
        // formatters, so global JSON settings do not apply.
        return new DataGridActionResult(loadResult, UseCamelCasePropertyNames);
    }

    /// <summary>
    /// Whether the result is serialized with camel case property names. Defaults to false.
    /// </summary>
    protected virtual bool UseCamelCasePropertyNames => false;

    private class DataGridActionResult : ActionResult
    {
        private readonly object _value;
        private readonly JsonSerializerOptions? _serializerOptions;

        public DataGridActionResult(object value, bool useCamelCasePropertyNames)
        {
            _value = value ?? throw new ArgumentNullException(nameof(value));
            // A fresh options instance is built for each result, so no options are shared between
            // requests.
            _serializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = useCamelCasePropertyNames ? JsonNamingPolicy.CamelCase : null,
            };
            // Every DateTime in the result passes through DateTimeUtcJsonConverter.
            _serializerOptions.Converters.Add(new DateTimeUtcJsonConverter());
        }

        public override async Task ExecuteResultAsync(ActionContext context)
        {
            HttpResponse httpResponse = context.HttpContext.Response;
            httpResponse.ContentType = "application/json";

            // Writes straight to the response pipe; the content type has to be set before the
            // first byte is written.
            await using Utf8JsonWriter writer = new(httpResponse.BodyWriter, new JsonWriterOptions());
            JsonSerializer.Serialize(writer, _value, _serializerOptions);
            // Flushing is required, otherwise buffered bytes may not reach the response.
            await writer.FlushAsync();
        }
    }
}
