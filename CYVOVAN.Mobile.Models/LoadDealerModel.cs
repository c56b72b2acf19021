using CYVOVAN.Mobile.Models.Models;
using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// The key is the grouping key, so dealers line up with vehicles that share the same
    /// MobileGroupByKey.
    /// </summary>
    public class LoadDealerModel : IKeyValue
    {
        public string MobileGroupByKey { get; set; }

        public int DealerId { get; set; }

        public string DealerName { get; set; }

        public string DealerPhone { get; set; }

        public string DealerAddress { get; set; }

        public string DealerCity { get; set; }

        public string DealerState { get; set; }

        public string DealerZIP { get; set; }

        public string DealerAlias { get; set; }

        public string DeliveryAddress { get; set; }

        public string DeliveryCity { get; set; }

        public string DeliveryState { get; set; }

        public string DeliveryZIP { get; set; }

        /// <summary>
        /// A per-dealer flag, separate from the load level IsKeptCash on requests.
        /// </summary>
        public bool IsSTI { get; set; }

        public bool IsKeptCash { get; set; }

        public string GetKey()
        {
            // Can be null when the dealer has no grouping key.
            return MobileGroupByKey;
        }

        public string GetValue()
        {
            return DealerName;
        }

        #region Changes 12-05-2016
        public string DealerEmail { get; set; }

        public string DealerDelivery { get; set; }

        /// <summary>
        /// Extra recipients added to the dealer email.
        /// </summary>
        public string EmailToAdd { get; set; }

        public bool IsEmailPOP { get; set; }

        public bool IsEmailPOD { get; set; }

        public bool IsEmailInvoice { get; set; }

        /// <summary>
        /// When true, a DealerDeliveryReceipt image is expected in DeliverVehiclesRequest.
        /// </summary>
        public bool IsDealerDeliveryReceipt { get; set; }

        public Image64 ManufacturerImage { get; set; }

        // This contains any notifications this dealer has
        // note that it contains ALL notifications for this
        // dealer, not just shown notifications at a certain point in the app.
        // So one notification might not show every time if set to Dismiss = false.
        public List<Notification> Notifications { get; set; }

        /// <summary>
        /// The dealer side copy of the safe place fields on DeliverVehiclesRequest.
        /// </summary>
        public bool IsSafePlace { get; set; }

        public string SafePlaceComments { get; set; }

        #endregion
    }
}
