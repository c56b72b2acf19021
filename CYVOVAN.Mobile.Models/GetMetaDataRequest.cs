/*
 * Request for metadata carrying a Message string plus the BaseRequest user data.
 */
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class GetMetaDataRequest : BaseRequest
    {
        public string Message { get; set; }
    }
}
