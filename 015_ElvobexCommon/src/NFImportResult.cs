using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Elvobex.Common {
    /// <summary>Represents the result of an import operation. It is returned from the import operation methods within the service and known to the RosettaSystem-Administration application and the Rosetta-Server (at least at the first time).</summary>
    [DataContract, Serializable]
    public class NFImportResult {
        /// <summary>Initializes a new import-result.</summary>
        public NFImportResult() {
            // The import definition and the new objects stay null until the import produces them.
            ImportDefinition = null;

            ResultCode = NFImportResultCode.UnknownType;

            ErrorMessage = "";

            ErrorCode = 0;

            SourceUri = "";

            // Undefined type together with Guid.Empty marks that no root object has been
            // identified yet.
            ImportRootType = NFDomainObjectType.Unknown;

            ImportRootGuid = Guid.Empty;

            // Stays null unless the import collects row versions; callers must check for null
            // before using the bag.
            ConcurrencyItemBag = null;

            // At most one of NewProject and NewStructureNode is expected to be filled, matching
            // ImportRootType.
            NewProject = null;

            NewStructureNode = null;
        }

        /// <summary>Gets or sets the import-definition.</summary>
        [DataMember]
        public NFImportDefinition ImportDefinition {
            get;
            set;
        }

        /// <summary>Gets or sets the result-code of the operation.</summary>
        [DataMember]
        public NFImportResultCode ResultCode {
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

        /// <summary>Gets or sets the URI of the source repository, where the objects were imported from.</summary>
        [DataMember]
        public string SourceUri {
            get;
            set;
        }

        /// <summary>Gets or sets the object type of the root imported object.</summary>
        [DataMember]
        public NFDomainObjectType ImportRootType {
            get;
            set;
        }

        /// <summary>Gets or sets the repository-GUID of the root import object.</summary>
        [DataMember]
        public Guid ImportRootGuid {
            get;
            set;
        }

        /// <summary>Gets or sets the concurrency-item-bag to manage the row versions of imported and existing objects.</summary>
        [DataMember]
        public NFConcurrencyItemBag ConcurrencyItemBag {
            // Holds the row versions of imported and existing objects so a later save can detect
            // concurrent edits.
            get;
            set;
        }

        /// <summary>Gets or sets the newly created project, if root object is a project.</summary>
        [DataMember]
        public NFProject NewProject {
            get;
            set;
        }

        /// <summary>Gets or sets the newly created structure-node, if root object is a structure-node.</summary>
        [DataMember]
        public NFStructureNode NewStructureNode {
            get;
            set;
        }
    }
}
