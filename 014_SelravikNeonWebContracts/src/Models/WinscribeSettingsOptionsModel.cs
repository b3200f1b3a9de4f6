/*
 * Holds the facility options as an array that starts empty rather than null.
 */
using System;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class WinscribeSettingsOptionsModel
    {
        public WinscribeFacilityModel[] Facilities { get; set; } = Array.Empty<WinscribeFacilityModel>();
    }
}
