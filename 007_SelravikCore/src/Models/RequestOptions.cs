/*
 * Flags whether a request and its response are public or confidential and whether the response is
 * truncated; the static factories build the usual combinations.
 */
namespace Selravik.Core.Models
{
    /// <summary>
    /// As a record, two instances are equal when RequestIsPublic, ResponseIsPublic and
    /// ResponseIsTruncated all match.
    /// </summary>
    public record RequestOptions
    {      
        /// <summary>
        /// Returns a new instance on every read, so callers may change it without affecting others;
        /// both request and response are confidential.
        /// </summary>
        public static RequestOptions Default => WithConfidentialRequestAndResponse();

        public static RequestOptions WithPublicRequestAndResponse()
        {
            return new RequestOptions { RequestIsPublic = true, ResponseIsPublic = true };
        }

        public static RequestOptions WithPublicRequestAndPublicTruncatedResponse()
        {
            return new RequestOptions { RequestIsPublic = true, ResponseIsPublic = true, ResponseIsTruncated = true };
        }

        public static RequestOptions WithPublicRequestAndConfidentialResponse()
        {
            return new RequestOptions { RequestIsPublic = true, ResponseIsPublic = false };
        }
        
        public static RequestOptions WithConfidentialRequestAndPublicResponse()
        {
            return new RequestOptions { RequestIsPublic = false, ResponseIsPublic = true };
        }

        public static RequestOptions WithConfidentialRequestAndResponse()
        {
            return new RequestOptions { RequestIsPublic = false, ResponseIsPublic = false };
        }

        /// <summary>
        /// Both flags default to false, so new RequestOptions() also means a confidential request
        /// and response.
        /// </summary>
        public bool RequestIsPublic { get; set; }
        public bool ResponseIsPublic { get; set; }

        public bool ResponseIsTruncated { get; set; }

        /// <summary>
        /// The confidential properties store nothing of their own: setting RequestIsConfidential =
        /// true sets RequestIsPublic to false.
        /// </summary>
        public bool RequestIsConfidential { get => !RequestIsPublic; set => RequestIsPublic = !value; }
        public bool ResponseIsConfidential { get => !ResponseIsPublic; set => ResponseIsPublic = !value; }
    }






}
