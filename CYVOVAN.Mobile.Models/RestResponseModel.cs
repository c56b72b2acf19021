/*
 * Holds the parts of an HTTP reply: content type, content length, status code and body text.
 */
namespace CYVOVAN.Mobile.Models
{
    public class RestResponseModel
    {
        public string content_type { get; set; }

        public long content_length { get; set; }

        public int status_code { get; set; }

        public string response_body { get; set; }
    }
}
