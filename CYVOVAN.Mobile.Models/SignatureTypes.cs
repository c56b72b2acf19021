/*
 * Who signs a delivery: the dealer (1) or the driver (2).
 */
namespace CYVOVAN.Mobile.Models
{
    public enum SignatureTypes
    {
        Dealer_Signature = 1,
        Driver_Signature = 2
    }
}
