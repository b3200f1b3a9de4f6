using System;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <inheritdoc cref="IValueDescriptionItem" />
    public class ValueDescriptionItem : IValueDescriptionItem
    {
        /// <summary>
        /// Instances come only from the Create methods, so Options is never null once they are
        /// built.
        /// </summary>
        private ValueDescriptionItem()
        {
        }

        public object Value { get; private set; } = null;

        public string Caption { get; private set; } = null;

        public ValueDescriptionItemOptions Options { get; private set; } = null;

        /// <summary>
        /// Creates instance of <see cref="ValueDescriptionItem"/> for the specified parameters. <br/>
        /// If <paramref name="defaultValue"/> is defined it tries to find out whether  <paramref name="value"/> is default.
        /// (e.g. otherwise all values that equals default value are marked as default)
        /// </summary>
        /// <typeparam name="T">Type of <paramref name="value"/> and <paramref name="defaultValue"/></typeparam>
        /// <param name="value">Value to be displayed in UI</param>
        /// <param name="resx">Resx caption to be displayed in UI</param>
        /// <param name="options">Additional options of value description item</param>
        /// <param name="defaultValue">Defines the value that should be initially selected</param>
        public static ValueDescriptionItem Create<T>(T value, string resx, ValueDescriptionItemOptions options = default, T? defaultValue = default)
            where T : struct
        {
            // A fresh options object is created when none is given, but a caller's options object
            // is changed in place.
            options ??= new ValueDescriptionItemOptions();

            if (defaultValue.HasValue)
            {
                // With a defaultValue, IsDefault is overwritten either way. For example, value 3
                // and default 5 clear a flag the caller set. With no defaultValue, the flag is
                // left as it was.
                options.IsDefault = object.Equals(value, defaultValue);
            }

            return new ValueDescriptionItem
            {
                Value = value,
                Caption = resx,
                Options = options
            };
        }


        /// <summary>
        /// Creates instance of <see cref="ValueDescriptionItem"/> for the specified parameters.
        /// </summary>
        /// <typeparam name="T">Type of <paramref name="value"/> and <paramref name="defaultValue"/></typeparam>
        /// <param name="value">Value to be displayed in UI</param>
        /// <param name="resx">Resx caption to be displayed in UI</param>
        /// <param name="defaultValue">Indicates whether <paramref name="value"/> represents default value</param>
        public static ValueDescriptionItem Create<T>(T value, string resx, T defaultValue) where T : struct
        {
            // This overload always passes a non-null default, so IsDefault is always worked out by
            // comparing the two values.
            return Create(value, resx, defaultValue: defaultValue as T?);
        }


        /// <summary>
        /// Creates instance of <see cref="ValueDescriptionItem"/> for the specified parameters and marks it as default.
        /// </summary>
        /// <typeparam name="T">Type of <paramref name="value"/> and <paramref name="defaultValue"/></typeparam>
        /// <param name="value">Value to be displayed in UI</param>
        /// <param name="resx">Resx caption to be displayed in UI</param>
        /// <param name="options">Additional options of value description item</param>
        public static ValueDescriptionItem CreateDefaultItem<T>(T value, string resx, ValueDescriptionItemOptions options = default) where T : struct
        {
            // IsDefault is set before Create is called. Create passes no defaultValue, so it keeps
            // the flag as it is.
            options ??= new ValueDescriptionItemOptions();
            options.IsDefault = true;
            return Create(value, resx, options);
        }
    }
}
