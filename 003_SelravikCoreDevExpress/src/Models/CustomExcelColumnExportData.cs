/*
 * Immutable record wrapping an array of Excel column export entries; record equality compares the
 * array by reference.
 */
namespace Selravik.Core.DevExpress.Models;
public record CustomExcelColumnExportData(ExcelColumnExportEntry[] Entries);
