/*
 * Pairs a name with a value; init also lets object initializers overwrite what the constructor
 * set.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class OptionalItem
    {
        public OptionalItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; init; }
        public string Value { get; init; }
    }
}
