/*
 * Options for whether data access logging is enabled and which data type it records.
 */
namespace Selravik.Core.DevExpress.Models;

public class DataAccessLogOptions
{
    public bool IsDataAccessLogEnabled { get; set; }

    public required string DataAccessLogDataType { get; set; }

    /// <summary>
    /// Builds a new instance on each call, with logging disabled.
    /// </summary>
    public static DataAccessLogOptions Default()
    {
        return
            new DataAccessLogOptions
            {
                IsDataAccessLogEnabled = false,
                DataAccessLogDataType = ""
            };
    }
}
