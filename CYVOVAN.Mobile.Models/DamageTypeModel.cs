/*
 * Lookup entry pairing a damage type's id with its display name.
 */
namespace CYVOVAN.Mobile.Models
{
    public class DamageTypeModel
    {
        public int DamageTypeId { get; set; }

        public string DamageTypeName { get; set; }
    }
}
