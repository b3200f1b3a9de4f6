/*
 * Checks through IWebClient whether the server accepts job imports, and uploads a local audio file
 * together with its description in one multipart POST to the upload route.
 */
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Selravik.Neon.Web.Contracts.Models;
using Selravik.Neon.Web.Contracts.Rest;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    public class JobImportEndpoint : IJobImportEndpoint
    {
        private readonly IWebClient _webClient;

        public JobImportEndpoint(IWebClient webClient)
        {
            _webClient = webClient;
        }

        public Task<ValidationResult<bool>> CanImportJobsAsync()
            => _webClient.GetAsync<ValidationResult<bool>>(NeonWebApiRoutes.CanImportJobs);

        /// <summary>
        /// Multipart form: part "file" with the audio file, part "fileInfo" with the model as JSON.
        /// </summary>
        public async Task UploadJobAsync(string filepath, AudioFileInfoModel fileInfo)
        {
            // Disposing the multipart content after the send also disposes its parts, which closes
            // the file stream opened below.
            using (var content = new MultipartFormDataContent())
            {
                // The file is opened for reading only when the upload is built, and the part's
                // file name is the last segment of the local path.
                content.Add(new StreamContent(File.OpenRead(filepath)), "file", Path.GetFileName(filepath));
                // The model is serialized with Newtonsoft.Json default settings and sent as UTF-8
                // JSON.
                content.Add(new StringContent(JsonConvert.SerializeObject(fileInfo), Encoding.UTF8, "application/json"), "fileInfo");
                await _webClient.SendAsync(HttpMethod.Post, NeonWebApiRoutes.UploadJob, content);
            }
        }
    }
}
