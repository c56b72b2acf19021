using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// Request for Truck Listing so a driver can see all the Trucks for a given user
    /// </summary>
    public class UserTrucksRequest : BaseRequest
    {
        /// <summary>
        /// Null asks for all trucks instead of filtering by owner operator.
        /// </summary>
        public int? OwnerOperatorId { get; set; }

    }
}
