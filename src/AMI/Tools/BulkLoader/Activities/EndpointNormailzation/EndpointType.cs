using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using System;
using System.ComponentModel;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    /// <summary>
    /// Provides the status of the load control switch.
    /// </summary>
    public enum LoadControlSwitchStatus
    {
        /// <summary>
        /// Switch closed.
        /// </summary>
        [Description("Closed")]
        Closed = 0,
        /// <summary>
        /// Switch opened.
        /// </summary>
        [Description("Opened")]
        Opened = 1,
        /// <summary>
        /// No switch present.
        /// </summary>
        [Description("NoSwitch")]
        NoSwitch = 255

    }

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
