/*
 * Reads one pending value by entry id and parses it into the requested type.
 */
using System.Collections.Generic;
using System.Linq;

using Selravik.Core.Helpers;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Extensions
{
  public static class DeviceConfigurationPendingValueExtensions
  {
    public static T GetValueOrDefault<T>(
        this IEnumerable<DeviceConfigurationPendingValue> values,
        string id)
    {
      // SingleOrDefault throws if two pending values share the id; an absent entry or a null
      // TargetValue ends up as default(T) below.
      var value = values.SingleOrDefault(v => v.ConfigurationEntryId == id)?.TargetValue ?? string.Empty;

      if (string.IsNullOrEmpty(value))
      {
        return default(T);
      }

      return StringHelpers.Parse<T>(value);
    }
  }
}
