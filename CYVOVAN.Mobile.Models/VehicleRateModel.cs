/*
 * Holds a vehicle's driver and contract rates, each with an FSC amount, and computes the driver's
 * total rate.
 */
using System;

namespace CYVOVAN.Mobile.Models
{
    public class VehicleRateModel
    {
        public int VehicleId { get; set; }
        public Decimal DriverRate { get; set; }
        public Decimal DriverFSC { get; set; }
        public Decimal ContractRate { get; set; }
        public Decimal ContractFSC { get; set; }

        public Decimal CalculateTotalDriverRate(int ManufacturerTypeId)
        {
            // Only manufacturer type ids 3 and 6 add DriverFSC: with DriverRate 100 and DriverFSC
            // 12.50, id 3 gives 112.50 and id 5 gives 100.
            if (
                (ManufacturerTypeId == 3 ||
                 ManufacturerTypeId == 6)
                 )
            {
                return this.DriverRate + this.DriverFSC;
            }

            return this.DriverRate;//do not include FSC for all other manufacturers
        }
    }
}
