/*
 * Carries the input for pre-creating devices: a type Guid, a group id, a facility string and
 * serial numbers, which start as an empty array rather than null.
 */
using System;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class PreCreateDevicesModel
    {
        public Guid Type { get; set; }
        public int GroupId { get; set; }
        public string WinscribeFacility { get; set; }
        public string[] SerialNumbers { get; set; } = Array.Empty<string>();
    }
}
