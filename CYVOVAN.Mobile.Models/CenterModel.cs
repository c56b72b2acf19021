/*
 * Lookup entry pairing a center's id with its name and VPC.
 */
namespace CYVOVAN.Mobile.Models
{
    public class CenterModel
    {
        public int CenterId { get; set; }

        public string CenterName { get; set; }

        public string VPC { get; set; }
    }
}
