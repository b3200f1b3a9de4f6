/*
 * Lists the known device types as public static readonly Guid fields and enumerates all of them
 * through reflection. The reflected field list is captured once when the type initializes, and
 * GetAllDeviceTypeIdentifiers reads each Guid field's value lazily while the caller iterates.
 * Adding a new public static Guid field is enough for it to appear in the enumeration, and no
 * separate list needs updating.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Selravik.Neon.Web.Contracts.Types
{
    [DataContract]
    public static class DeviceTypeIdentifier
    {
        /// <summary>
        /// The Static and Public flags pick up every public static field, including readonly ones
        /// and those marked Obsolete, but not this private array itself. GetFields promises no
        /// particular order, so callers should not rely on the order of the enumeration.
        /// </summary>
        private static readonly FieldInfo[] s_allStaticFieldInfos = typeof(DeviceTypeIdentifier).GetFields(BindingFlags.Static | BindingFlags.Public);

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated, and each new
        /// enumeration walks the cached field array again.
        /// </summary>
        public static IEnumerable<Guid> GetAllDeviceTypeIdentifiers()
        {
            foreach (FieldInfo fieldInfo in s_allStaticFieldInfos)
            {
                // Filtering by declared type means any public static field that is not a Guid is
                // skipped instead of failing the cast.
                if (fieldInfo.FieldType == typeof(Guid))
                {
                    // The instance argument is null because the fields are static, and reading
                    // s_allStaticFieldInfos has already forced the type initializer, so each field
                    // holds its assigned Guid.
                    yield return (Guid)fieldInfo.GetValue(null);
                }
            }
        }

        public static readonly Guid SpeechMike3500Rev1 = new Guid("166EC312-5272-4B82-8966-FF07E9B7CB76");
        public static readonly Guid SpeechMike3500Rev2 = new Guid("1C2FEC7E-E650-498A-98D5-2EA063D4A167");

        public static readonly Guid SpeechMike3510Rev1 = new Guid("9E4F2EAE-137A-4076-A5FB-859A466C6D82");
        public static readonly Guid SpeechMike3510Rev2 = new Guid("90F08535-E1AE-43F7-AC6A-1F2A4062F420");

        public static readonly Guid SpeechMike3520Rev1 = new Guid("9C3A82BF-6DE2-461D-BCCA-7D5D25635415");
        public static readonly Guid SpeechMike3520Rev2 = new Guid("90806E9E-3B1C-48F6-9F2A-1E497AA7605E");

        /// <summary>
        /// Obsolete only raises compiler warnings at direct references and reflection ignores it,
        /// so these four Guids are still returned by GetAllDeviceTypeIdentifiers.
        /// </summary>
        [Obsolete("device not officially supported by Selravik")]
        public static readonly Guid SpeechMike3600Rev1 = new Guid("A75D4AE9-93C3-406A-ACC1-27AB7849D874");
        [Obsolete("device not officially supported by Selravik")]
        public static readonly Guid SpeechMike3600Rev2 = new Guid("A6F485E5-737E-46C3-91DA-4BF251848E74");

        [Obsolete("device not officially supported by Selravik")]
        public static readonly Guid SpeechMike3610Rev1 = new Guid("C7EC7B6D-AC84-4214-8CE6-4125863B28DE");
        [Obsolete("device not officially supported by Selravik")]
        public static readonly Guid SpeechMike3610Rev2 = new Guid("C8815099-795B-45BC-A9E8-EC59447B5F24");

        public static readonly Guid SpeechMike3700 = new Guid("216FAF03-C43D-488C-ADE3-3F32B185EA9D");

        public static readonly Guid SpeechMike3710 = new Guid("D0863159-BE55-4E79-9A76-13FFDA0DAE53");

        public static readonly Guid SpeechMike3720 = new Guid("1E22C375-7794-4B00-B305-A6E572608F3B");

        public static readonly Guid SpeechMike3800 = new Guid("927AAEE7-A749-4E15-9C42-0A659054B31C");

        public static readonly Guid SpeechMike3810 = new Guid("ADC1D701-1EE1-4975-82A8-4F6BEAB496D9");

        public static readonly Guid SpeechMike4000 = new Guid("5DB4F9C1-181A-4CF2-AA05-B2C928C7A43A");

        public static readonly Guid SpeechMike4010 = new Guid("D4E69DD2-46E6-4DC7-81D6-D5985C6A81ED");

        // DPM 
        public static readonly Guid DPM8000 = new Guid("7CC881E4-AF58-4C9B-8481-E0AD44403D5A");
        public static readonly Guid DPM8500 = new Guid("F3F3A737-F1CD-4AEF-B1ED-C0C08A5B522F");
        public static readonly Guid DPM8200 = new Guid("79FC8920-ECB8-4A81-8749-A7CB695D5336");

        // RecMic 
        public static readonly Guid RecMic4010N = new Guid("9AF9360D-6EEA-4D62-AD53-09E4D4DA9C50");
        public static readonly Guid RecMic4010 = new Guid("3411B7EE-8841-4595-94A3-25D0A6E15885");
        public static readonly Guid RecMic4015 = new Guid("4FBE12E9-8707-430F-B9BC-45279489FF4C");
        public static readonly Guid RecMic4100 = new Guid("EB7984EC-28A5-456B-89C8-8B627A61CDE2");
        public static readonly Guid RecMic4110 = new Guid("EDFD6480-1AFD-407F-A48A-D5A929CD6E27");

        // Desktop Microphone
        public static readonly Guid DS9000 = new Guid("3ABA6C45-F108-4F14-A779-8D98D4F2C275");
        public static readonly Guid DS9100 = new Guid("8017CF7A-593D-4DE1-A3D7-839AA8E95A09");
        public static readonly Guid DS9500 = new Guid("707013FA-407E-4138-9C75-CEB452392913");
    }
}
