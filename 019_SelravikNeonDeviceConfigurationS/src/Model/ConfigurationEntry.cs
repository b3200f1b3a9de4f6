/*
 * Defines the base for configuration entries: an id, a caption and a value definition set once by
 * the constructor and changeable afterwards. Subclasses override virtual defaults: readable from
 * the device, no special client handling, never a forced update. The generic subclass fixes
 * ValueType to its type argument.
 */
using System;
using System.Collections.Generic;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public abstract class ConfigurationEntry : IConfigurationEntry
    {
        protected ConfigurationEntry(string id, string caption, IConfigurationEntryValueDefinition valueDefinition)
        {
            Id = id;
            Caption = caption;
            ValueDefinition = valueDefinition;
        }

        public abstract Type ValueType { get; }
        public string Id { get; set; }
        public string Caption { get; set; }
        public IConfigurationEntryValueDefinition ValueDefinition { get; set; }
        public bool IsForDeviceOnly { get; set; }
        public bool IsForGroupOnly { get; set; }

        public virtual bool CanReadFromDevice => true;

        public virtual bool HasSpecialHandlingOnClient => false;
        /// <summary>
        /// The base ignores the values passed and returns false; only an override can force an
        /// update.
        /// </summary>
        public virtual bool IsForcedUpdate(IEnumerable<DeviceConfigurationValue> deviceConfigurationValues) => false;


    }

    public abstract class ConfigurationEntry<TValue> : ConfigurationEntry
    {
        protected ConfigurationEntry(string id, string caption, IConfigurationEntryValueDefinition valueDefinition) : base(id, caption, valueDefinition)
        {
        }

        /// <summary>
        /// For example, a subclass of ConfigurationEntry&lt;bool&gt; reports typeof(bool) without
        /// any override.
        /// </summary>
        public override Type ValueType => typeof(TValue);
    }
}
