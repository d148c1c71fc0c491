/*
 * Holds the settings for generating a dummy project: depth and count limits, sync group sizes,
 * probabilities for annotations, attachments and sync copies, and name lists for tables. It has no
 * logic beyond creating the four name lists, so callers must check ranges themselves.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public class DummyProjectParametersDto
    {
        /// <summary>
        /// Creating the four lists here lets code call Add at once. DataContractSerializer does not
        /// run constructors when it deserializes, so a list missing from the payload arrives as
        /// null.
        /// </summary>
        public DummyProjectParametersDto()
        {
            TableNames = new List<string>();
            TableColumnNames = new List<string>();
            TableColumnCategories = new List<string>();
            TableRowNames = new List<string>();
        }

        [DataMember]
        public bool RandomGuids { get; set; }

        /// <summary>
        /// The int limits default to 0 and nothing here rejects negative values.
        /// </summary>
        [DataMember]
        public int MaxDepth { get; set; }

        [DataMember]
        public bool RandomCount { get; set; }

        [DataMember]
        public int MaxStructureNodeCountPerLevel { get; set; }

        [DataMember]
        public int MaxListItemCount { get; set; }

        [DataMember]
        public int MaxListItemCountPerTableCell { get; set; }

        [DataMember]
        public int SyncGroupCount { get; set; }

        [DataMember]
        public int MaxSyncGroupMemberCount { get; set; }

        /// <summary>
        /// The three probabilities are plain doubles with no check that they lie between 0 and 1.
        /// </summary>
        [DataMember]
        public double ProbabilityOfAnnotation { get; set; }

        [DataMember]
        public double ProbabilityOfAttachment { get; set; }

        [DataMember]
        public double ProbabilityOfSyncCopy { get; set; }

        [DataMember]
        public string RtfAnnotationTextFilename { get; set; }

        [DataMember]
        public string RtfAnnotationContent { get; set; }

        [DataMember]
        public string AttachmentsPath { get; set; }

        [DataMember]
        public IList<string> TableNames { get; set; }

        [DataMember]
        public IList<string> TableColumnNames { get; set; }

        [DataMember]
        public IList<string> TableColumnCategories { get; set; }

        [DataMember]
        public IList<string> TableRowNames { get; set; }
    }
}
