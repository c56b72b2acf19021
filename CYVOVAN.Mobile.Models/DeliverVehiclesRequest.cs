using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class DeliverVehiclesRequest : BaseRequest
    {
        /// <summary>
        /// the TruckDispatchId that is being updated
        /// </summary>
        public int TruckDispatchId { get; set; }

        /// <summary>
        /// A key used to group vehicles by to display a string in the view.  This
        /// key may or may not be visible.  For Mobile Phones the groupby will be to 
        /// the details list and for tablets it will list according to the invoice level. (Unless the stakeholder says otherwise)
        /// </summary>
        public string MobileGroupByKey { get; set; }

        /// <summary>
        /// the type of signature we are sending these is needed because sometimes
        /// there are loads that don't require a dealer signature
        /// </summary>
        public SignatureTypes SignatureTypeId { get; set; }

        /// <summary>
        /// the name of the person who is signing the form
        /// </summary>
        public string SignorName { get; set; }

        /// <summary>
        /// Filled for the accepted vehicles. RejectSignature goes with RejectedVINs.
        /// </summary>
        public Image64 AcceptSignature { get; set; }

        public Image64 RejectSignature { get; set; }

        /// <summary>
        /// Used when the dealer asks for a delivery receipt; see
        /// LoadDealerModel.IsDealerDeliveryReceipt.
        /// </summary>
        public Image64 DealerDeliveryReceipt { get; set; }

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
        /// Vehicles that will have there VehicleVehicleStatusType changes to the 'DELIVERED'
        /// </summary>
        public List<LoadVehicleModel> AcceptedVINs { get; set; }

        /// <summary>
        /// Vehicles that will have there VehicleVehicleStatusType changes to the 'DAMAGE', signature gathered 
        /// saved for later review (for now we may not use this but we need to collect the signature) and a damage report is saved
        /// to the database.
        /// </summary>
        public List<LoadVehicleModel> RejectedVINs { get; set; }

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
