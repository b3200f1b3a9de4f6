/*
 * The four inventory CSV separator choices, numbered 0 to 3 in declaration order.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    [System.Runtime.Serialization.DataContract]
    public enum InventoryCsvDelimiter
    {
        Semicolon,

        Comma,

        Pipe,

        Tab
    }
}
