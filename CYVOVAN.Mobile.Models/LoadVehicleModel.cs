using System;
using System.Collections.Generic;

using CYVOVAN.Mobile.Models.Models;

namespace CYVOVAN.Mobile.Models
{
    public class LoadVehicleModel : BaseModel, IKeyValue
    {
        /// <summary>
        /// Backing fields for the properties that raise change notices.
        /// </summary>
        bool isKeptCash;
        bool isAccepted;

        /// <summary>
        /// A key used to group vehicles by to display a string in the view.  This
        /// key may or may not be visible.  For Mobile Phones the groupby will be to 
        /// the details list and for tablets it will list according to the invoice level. (Unless the stakeholder says otherwise)
        /// </summary>
        public string MobileGroupByKey { get; set; }

        public int VehicleId { get; set; }

        public string VIN { get; set; }
            
        public int DealerId { get; set; }

        public string BayLoc { get; set; }

        public string Yard { get; set; }

        public string Model { get; set; }

        public string VehicleType { get; set; }

        public string Color { get; set; }

        public string Status { get; set; }

        public int VehicleStatusId { get; set; }

        public decimal Rate { get; set; }

        public int ManufacturerId { get; set; }

        public decimal KeptCashAmount { get; set; }

        /// <summary>
        /// The setter raises a change notice on every assignment, even when the value is the same.
        /// </summary>
        public bool IsKeptCash 
        {
            get { return isKeptCash; }
            set { isKeptCash = value; onPropertyChanged(this, "IsKeptCash"); }
        }

        public int KeptCashTypeID { get; set; }

        public bool IsAccepted
        {
            get { return isAccepted; }
            set { isAccepted = value; onPropertyChanged(this, "IsAccepted"); }
        }

        public DateTime DispatchDate { get; set; }

        #region Changes 12-06-2016
        public Image64 ManufacturerImage { get; set; }

        // contains any notifications that this vehicle has
        public List<Notification> Notifications { get; set; }
        #endregion

        /// <summary>
        /// The key is the vehicle id, not MobileGroupByKey. Use MobileGroupByKey for grouping.
        /// </summary>
        public string GetKey()
        {
            return VehicleId.ToString();
        }

        public string GetValue()
        {
            return VIN;
        }

        /// <summary>
        /// Shows the last 8 VIN characters with a star prefix. For example, a VIN ending "ABCD1234"
        /// with Yard "3" and BayLoc "12" gives "*ABCD1234 Bay:Y3-12". A VIN under 8 characters is
        /// shown whole. VIN must not be null.
        /// </summary>
        public string VIN8AndBay
        {
            get
            {
                if (VIN.Length >= 8)
                {
                    return $"*{VIN.Substring(VIN.Length - 8)} Bay:Y{Yard}-{BayLoc}";
                }
                else
                {
                    return $"{VIN} Bay:Y{Yard}-{BayLoc}";
                }

            }
        }
    }
}
