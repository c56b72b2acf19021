/*
 * MetaDataType names setting kinds; MetaData pairs such a type id with its string value.
 */
namespace CYVOVAN.Mobile.Models
{
    public enum MetaDataType
    {
        ALT_SERVICE_URL = 1,
    }

    public class MetaData
    {
        public int MetaDataTypeId { get; set; }

        public string MetaDataValue { get; set; }
    }
}
