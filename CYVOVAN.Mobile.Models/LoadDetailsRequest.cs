using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// Request for Load Details
    /// </summary>
    public class LoadDetailsRequest : BaseRequest
    {
        /// <summary>
        /// the TruckDispatchId that is being updated
        /// </summary>
        public int TruckDispatchId { get; set; }
    }
}
