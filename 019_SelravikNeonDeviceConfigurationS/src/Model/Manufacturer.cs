/*
 * Defines three manufacturers as nested subclasses of an abstract base, each with a display
 * description and the device types it offers. Callers reach them through the static singleton
 * fields on the base class.
 */
using Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Devices;
using Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Devices;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public abstract class Manufacturer : IManufacturer
    {
        protected Manufacturer()
        {
        }

        public abstract string Description { get; }
        public abstract IDeviceType[] DeviceTypes { get; }

        /// <summary>
        /// These shared instances are created once, when the class is first used. Their DeviceTypes
        /// arrays are still rebuilt on every read.
        /// </summary>
        public static readonly PhilipsManufacturer Philips = new();
        public static readonly OlympusManufacturer Olympus = new();
        public static readonly OMSystemManufacturer OMSystem = new();

        public class PhilipsManufacturer : Manufacturer
        {
            public override string Description => "PHILIPS";
            /// <summary>
            /// Expression-bodied, so every read builds a new array with new device type instances;
            /// changes to one result do not reach later reads. The same holds for the other two
            /// manufacturers.
            /// </summary>
            public override IDeviceType[] DeviceTypes => new IDeviceType[]
            {
                new Dpm8000(),
                new Dpm8200(),
                new Dpm8500()
            };
        }


        public class OlympusManufacturer : Manufacturer
        {
            public override string Description => "OLYMPUS";

            public override IDeviceType[] DeviceTypes => new IDeviceType[]
            {
                new Ds9000(),
                new Ds9500()
            };
        }

        public class OMSystemManufacturer : Manufacturer
        {
            public override string Description => "OM_SYSTEM";

            public override IDeviceType[] DeviceTypes => new IDeviceType[]
            {
                new Ds9100()
            };
        }
    }
}
