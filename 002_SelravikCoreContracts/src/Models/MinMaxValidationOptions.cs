/*
 * A plain pair of integer bounds, Min and Max, with no checks of its own.
 */
namespace Selravik.Core.Contracts.Models
{
    public class MinMaxValidationOptions
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }
}
