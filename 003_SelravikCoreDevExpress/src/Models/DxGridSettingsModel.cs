/*
 * Pairs a grid identifier with its settings, stored as JSON text.
 */
namespace Selravik.Core.DevExpress.Models;

public class DxGridSettingsModel
{
    public string? Identifier { get; set; }
    public string? SettingsJson { get; set; }
}
