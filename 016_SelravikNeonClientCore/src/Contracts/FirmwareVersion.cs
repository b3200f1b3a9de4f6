/*
 * Wraps a parsed System.Version while keeping the text it came from, so equality and ordering
 * follow numeric version rules but ToString returns the input unchanged. Equals, every comparison
 * operator and GetIsDowngrade go through Compare, which orders null before any version.
 */
using System;

namespace Selravik.Neon.Client.Core.Contracts
{
    public class FirmwareVersion
    {
        private readonly string _versionString;
        private readonly Version _version;

        #region Construction/Destruction

        public FirmwareVersion(string version)
        {
            _versionString = version ?? throw new ArgumentNullException(nameof(version), "'version' cannot be null.");
            // Version.Parse throws for text that is not a version, so every instance holds a valid
            // version; "1.02" and "1.2" compare equal yet print differently.
            _version = Version.Parse(version);
        }
        #endregion Construction/Destruction

        #region public methods

        public override bool Equals(object obj)
        {
            var other = obj as FirmwareVersion;
            return other != null && Compare(this, other) == 0;
        }

        public override int GetHashCode()
        {
            var hashCode = -1200399147;
            // Hashes only the parsed version, matching Equals, so "1.02" and "1.2" share a hash.
            hashCode = hashCode * -1521134295 + _version.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            return _versionString;
        }
        #endregion public methods

        #region Public Static Methods

        public static int Compare(FirmwareVersion v1, FirmwareVersion v2)
        {
            // Uses object.Equals rather than == because == on this type calls Compare and would
            // recurse without end.
            if (Equals(v1, null) && Equals(v2, null))
            {
                return 0;
            }
            if (Equals(v1, null))
            {
                return -1;
            }
            if (Equals(v2, null))
            {
                return 1;
            }

            // Compares numerically per component: 1.10 is greater than 1.9, and 1.2 is less than
            // 1.2.0 because a missing build part ranks below 0.
            return v1._version.CompareTo(v2._version);
        }

        // downgrade if current > target else upgrade
        public static bool GetIsDowngrade(FirmwareVersion currentVersion, FirmwareVersion targetVersion)
        {
            // Equal versions count as an upgrade, and a null current version gives false for any
            // target.
            return currentVersion > targetVersion;
        }
        #endregion Public Static Methods

        #region Operator Overloads

        public static bool operator ==(FirmwareVersion v1, FirmwareVersion v2)
        {
            return Compare(v1, v2) == 0;
        }

        public static bool operator !=(FirmwareVersion v1, FirmwareVersion v2)
        {
            return Compare(v1, v2) != 0;
        }

        public static bool operator <(FirmwareVersion v1, FirmwareVersion v2)
        {
            return Compare(v1, v2) < 0;
        }

        public static bool operator >(FirmwareVersion v1, FirmwareVersion v2)
        {
            return Compare(v1, v2) > 0;
        }

        public static bool operator <=(FirmwareVersion v1, FirmwareVersion v2)
        {
            return Compare(v1, v2) <= 0;
        }

        public static bool operator >=(FirmwareVersion v1, FirmwareVersion v2)
        {
            return Compare(v1, v2) >= 0;
        }
        #endregion Operator Overloads
    }
}
