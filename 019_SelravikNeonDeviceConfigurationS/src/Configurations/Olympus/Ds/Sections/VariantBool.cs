// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    /// <summary>
    /// Short values following the COM VARIANT_BOOL convention: true is -1 and false is 0.
    /// </summary>
    public static class VariantBool
    {
        public const short True = -1;
        public const short False = 0;
    }
}
