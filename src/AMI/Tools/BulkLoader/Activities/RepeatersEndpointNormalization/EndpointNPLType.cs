using System;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    /// <summary>
    /// Provides the NPL Type of endpoints.
    /// </summary>
    public enum EndpointNPLType
    {
        /// <summary>
        /// SPU NPL. Ex : 
        /// EP_ID      EP_STATUS     NPL_TYPE
        /// 2309630    AVAIL         SBS
        /// </summary>
        SBS = 1,

        /// <summary>
        /// M2M NPL. Ex : 
        /// EP_ID      EP_STATUS     NPL_TYPE
        /// 2569188    SHIPPED       M2M
        /// </summary>
        M2M = 2,

    }
}
