using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// Request for Damage Listing
    /// </summary>
    public class DamageListRequest : BaseRequest
    {
        /// <summary>
        /// the TruckDispatchId that damages to be listed for
        /// </summary>
        public int TruckDispatchId { get; set; }

        /// <summary>
        /// A key used to group vehicles by to display a string in the view.  This
        /// key may or may not be visible.  For Mobile Phones the groupby will be to 
        /// the details list and for tablets it will list according to the invoice level. (Unless the stakeholder says otherwise)
        /// </summary>
        public string MobileGroupByKey { get; set; }

        /// <summary>
        /// A value the user can optionally pass to filter the damages 
        /// by the dealer referenced in the view.
        /// </summary>
        public int? DealerId { get; set; }
    }
}
