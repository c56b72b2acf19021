using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class ChangeVehiclesStatusRequest : BaseRequest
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
        public VehicleStatusType NewVehicleStatusType { get; set; }

        /// <summary>
        /// Since some of the damaged status don't work on a single vehicle the status set by the user will be triggered at
        /// the Load level.  For example: some dealers prefer driver to mark all vehicles to say damaged at the beginning of 
        /// the deliver process because the driver is driving through a snow storm.  They don't care about a specific vehicle, because
        /// all the vehicles were damaged by the snow storm.  Another example is the marking the entire load as damaged because the vehicle
        /// fell off the truck during transit.  The safest way to trigger this is at the load level(the truckdispatch).  Rather than create
        /// a whole new API, new set of validations, new SPs and new Mobile API's we will reuse this codeblock.  If the GroupBy is set to null 
        /// or empty string we know to set the status at the vehicle level.  If the MobileGroupByKey has a value then the status will be triggered
        /// for every vehicle that has the MobileGroupByKey.
        /// </summary>
        public string MobileGroupByKey { get; set; }

        /// <summary>
        /// Flag used for monthly loads for a driver keeps cash for a load.  They often will prefer just to deliver the vehicles
        /// vs a kept cash on every dealer.
        /// </summary>
        public bool IsKeptCash { get; set; }

        /// <summary>
        /// Cash Amount for the load.  This is set by the API during Deliverd based on settings.
        /// </summary>
        public decimal KeptCashAmount { get; set; }

        /// <summary>
        /// Vehicles that will have there VehicleVehicleStatusType changes to the 'NewVehicleStatus'
        /// </summary>
        [Required(ErrorMessage = "Vehicles are required")]
        public List<LoadVehicleModel> Vehicles { get; set; }

        /// <summary>
        /// Gets set to true if the driver opts in for a safe place request. This typically happens
        /// after they reject a gate signature.
        /// </summary>
        public bool IsSafePlace { get; set; }

        /// <summary>
        /// Gets set by the driver who opts in for a safe place request. This typically happens
        /// after they reject a gate signature.
        /// </summary>
        public string SafePlaceComments { get; set; }
    }
}
