/*
 * Lookup entry pairing a damage code's id with its display name.
 */
namespace CYVOVAN.Mobile.Models
{
    public class DamageCodeModel
    {
        public int DamageCodeId { get; set; }

        public string DamageCodeName { get; set; }
    }
}
