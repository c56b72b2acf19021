/*
 * Implemented by LoadDealerModel and LoadVehicleModel, each returning its own key and display
 * string.
 */
namespace CYVOVAN.Mobile.Models
{
    public interface IKeyValue
    {
        string GetKey();

        string GetValue();
    }
}
