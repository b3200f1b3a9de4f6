/*
 * Identifies firmware families. The explicit values do not follow declaration order; for example,
 * PhilipsSpeechMikePremiumRev2 is 7.
 */
namespace Selravik.Neon.Web.Contracts.Types
{
    [System.Runtime.Serialization.DataContract]
    public enum FirmwareDeviceType
    {
        PhilipsSpeechMikePremiumRev1 = 00,

        PhilipsSpeechMikePremiumTouch = 01,

        OlympusRecMic = 02,

        PhilipsDPM8000Series = 03,

        /// <summary>
        /// Still declared, so value 4 keeps its name, but FirmwareDeviceTypeMapping lists no device
        /// types for it.
        /// </summary>
        [System.Obsolete("Not supported since R4")]
        OlympusDS7000 = 04,

        OlympusDS9000 = 05,

        OlympusDS9500 = 06,

        PhilipsSpeechMikePremiumRev2 = 07,

        PhilipsSpeechMikePremiumAir = 08,

        OmSystemDS9100 = 09,

        OmSystemRecMic = 10
    }
}
