/*
 * Carries the outcome of a device file operation: success, or failure with a message taken from an
 * exception.
 */
using System;

namespace Selravik.Neon.Client.Core.Device
{
    public class FileOperationResult
    {
        public bool IsSuccessful { get; set; }
        public string ErrorText { get; set; }

        public static FileOperationResult Successful()
        {
            return new FileOperationResult { IsSuccessful = true };
        }

        public static FileOperationResult Failed(Exception e)
        {
            // Uses only the outer exception's message, unlike Error.
            return new FileOperationResult { IsSuccessful = false, ErrorText = e.Message };
        }

        /// <summary>
        /// Keeps the given message followed by the message of the innermost exception.
        /// </summary>
        public static FileOperationResult Error(Exception e, string errorMessage)
        {
            // E.g. "Copy failed." with an innermost message "Disk full" gives "Copy failed. Disk
            // full".
            return new FileOperationResult { IsSuccessful = false, ErrorText = errorMessage + " " + e.GetBaseException().Message };
        }
    }
}
