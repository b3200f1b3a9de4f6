namespace Selravik.Core.Contracts.Models
{
    using System;

    /// <summary>
    /// Specifies serialization options.
    /// </summary>
    public class SerializationOptions
    {
        /// <summary>
        /// Indicates if the camel case property naming convention should be used.
        /// </summary>
        public bool UseCamelCasePropertyNames { get; set; } = false;

        /// <summary>
        /// Specifies what properties to ignore during serialization and deserialization.
        /// </summary>
        public string[] PropertiesToIgnore { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Configures to use the camel case naming convention.
        /// </summary>
        public static SerializationOptions WithCamelCasePropertyNames() => new()
        {
            UseCamelCasePropertyNames = true
        };
    }
}
