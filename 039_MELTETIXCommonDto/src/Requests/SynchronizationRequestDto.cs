/*
 * Synchronization request between two repositories, given either as RepositoryDto objects or as
 * filenames, and narrowed by project DTOs and structure node Guids. The empty constructor still
 * runs the OperationRequestDto defaults, so each instance gets a new JobId.
 */
using System;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public class SynchronizationRequestDto : OperationRequestDto
    {
        public SynchronizationRequestDto()
        {
        }

        [DataMember]
        public RepositoryDto SourceRepository { get; set; }

        [DataMember]
        public RepositoryDto TargetRepository { get; set; }

        [DataMember]
        public string SourceSingleProjectRepositoryFilename { get; set; }

        [DataMember]
        public string TargetSingleProjectRepositoryFilename { get; set; }

        [DataMember]
        public ProjectDto SourceProject { get; set; }

        [DataMember]
        public ProjectDto TargetProject { get; set; }

        [DataMember]
        public Guid SourceStructureNodeId { get; set; }

        [DataMember]
        public Guid TargetStructureNodeId { get; set; }

        [DataMember]
        public bool BiDirectional { get; set; }

        /// <summary>
        /// SourceWins and TargetWins are independent flags. Nothing here prevents both from being
        /// true or both false.
        /// </summary>
        [DataMember]
        public bool SourceWins { get; set; }

        [DataMember]
        public bool TargetWins { get; set; }

        [DataMember]
        public bool WaitForDenormalizationsInSource { get; set; }

        [DataMember]
        public bool WaitForDenormalizationsInTarget { get; set; }
    }
}
