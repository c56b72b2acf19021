using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// Request for Load Listing so a driver can see all the loads for a given center
    /// </summary>
    public class LoadListRequest : BaseRequest
    {
        /// <summary>
        /// the CenterId loads are being requested for
        /// </summary>
        public int CenterId { get; set; }

        /// <summary>
        /// Specifies an owner operator under the company the MobileUserModel belongs too.
        /// If not supplied then loads for all Operators(in the circuit) assigned to this center 
        /// will be returned back to the caller.
        /// </summary>
        public int? OwnerOperatorId { get; set; }
    }
}
