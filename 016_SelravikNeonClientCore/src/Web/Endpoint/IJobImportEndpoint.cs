using System.Threading.Tasks;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    /// <summary>
    /// CanImportJobsAsync returns ValidationResult&lt;bool&gt;, the same type
    /// IJobImportState.JobImportValidation holds, so its result can be stored there directly.
    /// </summary>
    public interface IJobImportEndpoint
    {
        /// <summary>
        /// Determines whether client can import jobs.
        /// </summary>
        /// <returns>The async ValidationResult with TResult of bool (whether can import jobs or not, with possible messages).</returns>
        Task<ValidationResult<bool>> CanImportJobsAsync();

        /// <summary>
        /// Upload the job.
        /// </summary>
        /// <param name="filepath">The file path of the file to upload.</param>
        /// <param name="fileInfo">A <see cref="AudioFileInfoModel"/> instance holding metadata.</param>
        /// <returns>An async Task.</returns>
        Task UploadJobAsync(string filepath, AudioFileInfoModel fileInfo);
    }
}
