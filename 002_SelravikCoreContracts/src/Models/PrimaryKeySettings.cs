/*
 * Maps string names to integer seed values; the dictionary starts empty rather than null.
 */
namespace Selravik.Core.Contracts.Models
{
    public class PrimaryKeySettings
    {
        public Dictionary<string, int> Seed { get; set; } = new();
    }
}
