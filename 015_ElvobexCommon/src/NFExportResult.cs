using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Elvobex.Common {
    /// <summary>Represents the result of an export operation. It is returned from the export operation methods within the service and known to the RosettaSystem-Administration application and the Rosetta-Server (at least at the first time).</summary>
    [DataContract, Serializable]
    public class NFExportResult {
        /// <summary>Initializes a new export-result.</summary>
        public NFExportResult() {
            // Every reference and string member starts from a known value, so callers can read the
            // result before the operation fills it in.
            ExportDefinition = null;

            ResultCode = NFExportResultCode.UnknownType;

            // Message and URI fields start as empty strings rather than null, so they can be
            // concatenated or compared without a null check.
            ErrorMessage = "";

            // Zero is the error code while no error has been recorded.
            ErrorCode = 0;

            TargetUri = "";

            TextPayload = "";
        }

        /// <summary>Gets or sets the export-definition.</summary>
        [DataMember]
        public NFExportDefinition ExportDefinition {
            get;
            set;
        }

        /// <summary>Gets or sets the result-code of the operation.</summary>
        [DataMember]
        public NFExportResultCode ResultCode {
            get;
            set;
        }

        /// <summary>Gets or sets the error-message of the operation.</summary>
        [DataMember]
        public string ErrorMessage {
            get;
            set;
        }

        /// <summary>Gets or sets the error-code of the operation.</summary>
        [DataMember]
        public int ErrorCode {
            get;
            set;
        }

        /// <summary>Gets or sets the URI of the target repository, where the objects was exported.</summary>
        [DataMember]
        public string TargetUri {
            get;
            set;
        }

        /// <summary>Gets or sets the repository-GUID of the root object of the export.</summary>
        [DataMember]
        public Guid ImportRootGuid {
            // Not set in the constructor, so it stays Guid.Empty until the export assigns a root.
            get;
            set;
        }

        /// <summary>Gets or sets the text-payload of the operation. So user can enter a text, for example the "licenc-info".</summary>
        [DataMember]
        public string TextPayload {
            // Carries free text such as licence information alongside the result; empty when none
            // was given.
            get;
            set;
        }
    }
}
