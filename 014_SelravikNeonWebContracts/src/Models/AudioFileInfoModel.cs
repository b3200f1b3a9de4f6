/*
 * Carries descriptive data for one audio file as plain settable properties: its name, author, job
 * type and number, device serial, workstation, user, and creation and last-write timestamps.
 */
using System;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class AudioFileInfoModel
    {
        public string FileName { get; set; }
        public string Author { get; set; }
        public string JobType { get; set; }
        public int JobNumber { get; set; }
        public string SerialNumber { get; set; }
        public string Workstation { get; set; }
        public string Username { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime LastWriteDate { get; set; }
    }
}
