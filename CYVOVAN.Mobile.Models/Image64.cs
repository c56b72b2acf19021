using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class Image64
    {
        /// <summary>
        /// Lower case names are kept as they are because clients bind to these names.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Base64 encoded full size image data.
        /// </summary>
        public string base64 { get; set; }

        /// <summary>
        /// This will be a small image that the Mobile UI uses that is ~8 to 10k max that streams with the main Base64.  This can be null
        /// and will have to be generated at runtime.
        /// </summary>
        public string tnBase64 { get; set; }

    }
}
