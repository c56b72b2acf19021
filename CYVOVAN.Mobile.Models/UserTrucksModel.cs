/*
 * Wraps the list of trucks returned for a user.
 */
using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models
{
    public class UserTrucksModel
    {
        public List<TruckModel> Trucks { get; set; }
    }
}
