/*
 * An operation and value pair that query parameter patchers take and return.
 */
namespace Selravik.Core.DevExpress.Models;

public record ValueBuilderParameter(string Operation, object Value);
