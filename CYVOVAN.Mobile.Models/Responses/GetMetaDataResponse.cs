using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models.Responses
{
    public class GetMetaDataResponse
    {
        /// <summary>
        /// the set of meta data values
        /// </summary>
        public List<MetaData> MetaDatas { get; set; }

    }
}
