using System;
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class ChangeLoadStatusRequest : BaseRequest
    {
        /// <summary>
        /// the TruckDispatchId that is being updated
        /// </summary>
        [Required(ErrorMessage = "TruckDispatchId is required")]
        public int TruckDispatchId { get; set; }

        /// <summary>
        /// the date of the new status
        /// </summary>
        [Required(ErrorMessage = "NewStatusDate is required")]
        public DateTime NewStatusDate { get; set; }

        /// <summary>
        /// the type of status we want to set the load/vehicles to
        /// </summary>
        [Required(ErrorMessage = "NewTruckDispatchStatusType is required")]
        public TruckDispatchStatusType NewTruckDispatchStatusType { get; set; }
    }
}
