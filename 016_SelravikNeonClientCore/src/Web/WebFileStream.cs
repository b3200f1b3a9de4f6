using System.IO;
using System.Net.Http.Headers;

namespace Selravik.Neon.Client.Core.Web
{
    /// <summary>
    /// A downloaded file held in memory (seekable), with the Content-Disposition of the answer.
    /// </summary>
    public class WebFileStream : MemoryStream
    {
        public WebFileStream(byte[] content, ContentDispositionHeaderValue disposition)
            : base(content)
        {
            Disposition = disposition;
        }

        public ContentDispositionHeaderValue Disposition { get; }
    }
}
