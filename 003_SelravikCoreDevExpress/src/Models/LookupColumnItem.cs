/*
 * One lookup column entry: a raw value and its display text.
 */
namespace Selravik.Core.DevExpress.Models;

public record LookupColumnItem(object? Value, string? Text);
