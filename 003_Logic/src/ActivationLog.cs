/*
 * Holds one activation record as a data contract: a product id, activation type, activation date
 * and version as strings, and a user name. Each value sits in a private field exposed through a
 * [DataMember] property so DataContractSerializer can read and write it.
 */
using System;
using System.Runtime.Serialization;

namespace DalreNia.ProductCenter
{
    /// <summary>
    /// The contract Name and Namespace set the XML element name and namespace the serializer uses;
    /// changing them stops records matching the same contract elsewhere.
    /// </summary>
    [DataContract(Name = "ActivationLog", Namespace = "http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    internal class ActivationLog
    {
        private Guid prodcutId;

        [DataMember]
        public Guid ProdcutId
        {
            get { return prodcutId; }
            set { prodcutId = value; }
        }

        private ActivationType activationType;

        [DataMember]
        public ActivationType ActivationType
        {
            get { return activationType; }
            set { activationType = value; }
        }

        /// <summary>
        /// Kept as a string, so no date format is checked here.
        /// </summary>
        private string activeDate;

        [DataMember]
        public string ActiveDate
        {
            get { return activeDate; }
            set { activeDate = value; }
        }

        private string version;

        [DataMember]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        private string username;

        [DataMember]
        public string Username
        {
            get { return username; }
            set { username = value; }
        }
    }
}
