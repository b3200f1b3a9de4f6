/*
 * Units for the inventory sync interval, numbered implicitly: Day 0, Hour 1, Minute 2.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    [System.Runtime.Serialization.DataContract]
    public enum InventorySyncTimeUnit
    {
        Day,

        Hour,

        Minute,
    }
}
