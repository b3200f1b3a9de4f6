/*
 * Outcome of one workflow write: keyword number, index, old and new value, and any exception.
 */
using System;

namespace Selravik.Neon.Client.Core.Device
{
    public class UpdateWorkflowsResult
    {
        public int KeywordNumber { get; set; }
        public int Index { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public Exception Exception { get; set; }
    }
}
