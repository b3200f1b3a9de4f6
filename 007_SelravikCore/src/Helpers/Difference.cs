/*
 * Holds a named pair of string values and formats them as one line for display.
 */
namespace Selravik.Core.Helpers
{
    public class Difference
    {
        public Difference(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string ValueA { get; set; }
        public string ValueB { get; set; }

        public override string ToString()
        {
            return ToString("ValueA", "ValueB");
        }

        /// <summary>
        /// For Name "Port", ValueA "80" and ValueB "8080", ToString("old", "new") gives Port: old =
        /// '80', new = '8080'; a null value prints as nothing between the quotes.
        /// </summary>
        public string ToString(string valueADescription, string valueBDescription)
        {
            return
                Name +
                ": " +
                valueADescription +
                " = '" +
                ValueA +
                "', " +
                valueBDescription +
                " = '" +
                ValueB +
                "'";
        }
    }
}
