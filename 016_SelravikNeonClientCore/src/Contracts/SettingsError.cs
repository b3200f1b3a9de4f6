/*
 * Bit flags, so several settings failures can combine into one value.
 */
using System;

namespace Selravik.Neon.Client.Core.Contracts
{
    [Flags]
    public enum SettingsError
    {
        None = 0,
        ServerSettingsError = 1,
        UserSettingsError = 2,
        Unknown = 4,
    }
}
