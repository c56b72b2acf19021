/*
 * Pairs a truck's numeric id with its truck number string.
 */
namespace CYVOVAN.Mobile.Models
{
    public class TruckModel
    {
        public int TruckId { get; set; }

        public string TruckNumber { get; set; }
        
    }
}
