namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    /// <summary>
    /// Represents the parameters required to generate EDPTSCRTY table data file
    /// </summary>
    public class EdptscrtyRepeatersTableFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Reference Encryption Mode
        /// </summary>
        private int encryptionMode;

        /// <summary>
        /// Reference to Security Configuration Group ID
        /// </summary>
        private int securityConfigurationGroupID;

        /// <summary>
        /// Property for Encryption Mode
        /// </summary>
        public int EncryptionMode
        {
            get { return this.encryptionMode; }
            set { this.encryptionMode = value; }
        }

        /// <summary>
        /// Property Security Configuration Group ID
        /// </summary>
        public int SecurityConfigurationGroupID
        {
            get { return this.securityConfigurationGroupID; }
            set { this.securityConfigurationGroupID = value; }
        }

    }
}
