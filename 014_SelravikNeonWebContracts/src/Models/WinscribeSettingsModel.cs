/*
 * Holds the Winscribe integration settings: on/off flags, facilities starting as an empty array,
 * and two sync intervals in minutes.
 */
using System;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class WinscribeSettingsModel
    {
        public bool IsWinscribeIntegrationEnabled { get; set; }
        public bool UseSelectedFacilities { get; set; }
        public string[] Facilities { get; set; } = Array.Empty<string>();
        public bool IsWorkflowSyncEnabled { get; set; }
        /// <summary>
        /// The workflow sync defaults to every 15 minutes and the base-data sync to every 5
        /// minutes.
        /// </summary>
        public int RunWorkflowSyncEveryXMinutes { get; set; } = 15;
        public int RunBaseDataSyncEveryXMinutes { get; set; } = 5;
    }
}
