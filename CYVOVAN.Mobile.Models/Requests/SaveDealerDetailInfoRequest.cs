/*
 * Request carrying one LoadDealerModel whose dealer details are to be saved.
 */
namespace CYVOVAN.Mobile.Models.Requests
{
    public class SaveDealerDetailInfoRequest : BaseRequest
    {
        public LoadDealerModel Dealer { get; set; }
    }
}
