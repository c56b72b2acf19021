/*
 * Lookup entry for a dealer, holding its id, name, dealer number and alias.
 */
namespace CYVOVAN.Mobile.Models
{
    public class DealerModel
    {
        public int DealerId { get; set; }

        public string DealerName { get; set; }

        public string DealerNumber { get; set; }

        public string DealerAlias { get; set; }
    }
}
