using Selravik.Core.DevExpress.Services;

namespace Selravik.Core.DevExpress.Models;

/// <summary>
/// Represents custom Excel data for a grid cell.
/// Is used by the <see cref="IDxDataGridManager"/>
/// </summary>
public record CustomExcelColumnExportData<TRowId>(ExcelColumnExportEntry<TRowId>[] Entries);

/// <summary>
/// Represents custom Excel data for a grid cell.
/// Is used by the <see cref="IDxDataGridManager"/>
/// </summary>
public record ExcelColumnExportEntry(int RowId, string ExcelCellValue) : ExcelColumnExportEntry<int>(
    RowId, ExcelCellValue);

/// <summary>
/// One entry per row; RowId identifies the grid row and ExcelCellValue is the text written to that
/// row's cell instead of the grid value.
/// </summary>
public record ExcelColumnExportEntry<TRowId>(TRowId RowId, string ExcelCellValue);
