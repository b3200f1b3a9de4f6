using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Selravik.Core.Contracts.ServiceInterfaces;

namespace Selravik.Core.Services
{
    public class FileAccessService : IFileAccessService
    {
        public FileAccessService(IFileService fileService)
        {
            this._fileService = fileService;
        }

        /// <summary>
        /// Waits for a file to be accessible for up to the specified timeout.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="logInfo">The log info.</param>
        /// <param name="logError">The log error.</param>
        /// <returns>true if the file can be accessed; otherwise, false</returns>
        public bool WaitForFileAccess(string fileName, TimeSpan timeout, Action<string>? logInfo, Action<string>? logError)
        {
            // This blocks the caller until the wait ends; Task.Run keeps the awaited delays off
            // the caller's synchronization context while it waits on Result.
            return Task.Run(async () =>
            {
                var sw = Stopwatch.StartNew();

                using var cts = new CancellationTokenSource(timeout);
                Exception? exception;
                // The access check runs before the timeout check, so a file that is already free
                // returns true even when the timeout is zero.
                while (!HasFileAccess(fileName, out exception) && !cts.IsCancellationRequested)
                {
                    // Polls every 100 ms, so the actual wait can overrun the timeout by up to one
                    // delay plus one open attempt.
                    await Task.Delay(100);
                }

                // The outcome of the last access check decides the result, so a file that became
                // free just as the timeout fired is still reported as accessible.
                if (exception != null)
                {
                    logError?.Invoke($"File was not accessible within timeout of {timeout.TotalSeconds} seconds ({fileName}). Exception: {exception?.Message}");
                }
                else
                {
                    logInfo?.Invoke($"Took {sw.ElapsedMilliseconds} ms for the file to be accessible ({fileName})");
                }

                return exception == null;
            }).Result;
        }


        private bool HasFileAccess(string fileName, out Exception? exception)
        {
            try
            {
                // FileShare.None succeeds only when no other handle is open on the file, which is
                // what "accessible" means here.
                using var _ = _fileService.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                exception = null;
                return true;
            }
            catch (IOException ex)
            {
                exception = ex;
                return false;
            }
        }


        private IFileService _fileService;

    }
}
