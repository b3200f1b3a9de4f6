/*
 * Holds the settings for syncing inventory numbers from CSV files, with the directory, delimiter,
 * field numbers and a repeating sync schedule.
 */
using System;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class InventorySettingsModel
    {
        /// <summary>
        /// New instances start with the serial in field number 1, the inventory number in field 2
        /// and a sync count of 1; auto sync starts off and both enums take their zero value.
        /// </summary>
        public InventorySettingsModel()
        {
            FieldNumberSerial = 1;
            FieldNumberInventory = 2;
            SyncNumber = 1;
            // DateTime.Now gives the local time of construction, so an unset start time means the
            // schedule begins when the object was created.
            SyncStartDateTime = DateTime.Now;
        }

        public bool IsAutoSyncEnabled { get; set; }

        public string CsvDirectoryPath { get; set; }

        public InventoryCsvDelimiter Delimiter { get; set; }

        public int FieldNumberSerial { get; set; }

        public int FieldNumberInventory { get; set; }

        public InventorySyncTimeUnit SyncTimeUnit { get; set; }

        public int SyncNumber { get; set; }

        public DateTime SyncStartDateTime { get; set; }
    }
}
