/*
 * Lookup entry pairing a damage area's id with its display name.
 */
namespace CYVOVAN.Mobile.Models
{
    public class DamageAreaModel
    {
        public int DamageAreaId { get; set; }

        public string DamageAreaName { get; set; }
    }
}
