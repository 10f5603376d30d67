/*
 * Extends the shared formatter parameters with the values EndpointsRepeatersTableDataFormatter
 * writes into, or derives for, each Endpoints row: the group, model, hardware and type IDs, the IP
 * address, the collector ID range and the NPL type.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    public class EndpointsActivityRepeatersTableFormatterParameters : TableFormatterParameters
    {
        public int ConfigurationGroupID 
        { 
            get; 
            set; 
        }
        
        public int EndpointModelID 
        { 
            get; 
            set; 
        }
        
        public int HWModelID 
        { 
            get; 
            set; 
        }
        
        public string IPAddress 
        { 
            get; 
            set; 
        }
        
        /// <summary>
        /// Inclusive range, with MaximumCollectorID at least MinimumCollectorID; the formatter
        /// rotates rows through it.
        /// </summary>
        public int MinimumCollectorID 
        { 
            get; 
            set; 
        }
        public int MaximumCollectorID 
        { 
            get; 
            set; 
        }

        public int EndpointTypeID 
        { 
            get; 
            set; 
        }

        public EndpointNPLType EndpointNPLType 
        { 
            get; 
            set; 
        }
    }
}
