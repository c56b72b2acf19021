using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models.Requests
{
    public class SendInspectionDamageReportRequest : BaseRequest
    {
        /// <summary>
        /// the TruckDispatchId that is being updated
        /// </summary>
        [Required(ErrorMessage = "TruckDispatchId is required")]
        public int TruckDispatchId { get; set; }

        /// <summary>
        /// A key used to group vehicles by to display a string in the view.  This
        /// key may or may not be visible.  For Mobile Phones the groupby will be to 
        /// the details list and for tablets it will list according to the invoice level. (Unless the stakeholder says otherwise)
        /// </summary>
        [Required(ErrorMessage = "MobileGroupByKey is required")]
        public string MobileGroupByKey { get; set; }

        /// <summary>
        /// Required rejects an empty string, but the list format is not checked here.
        /// </summary>
        [Required(ErrorMessage = "Email Address is required")]
        public string EmailAddressList { get; set; }
    }
}
