/*
 * Abstract base for operation requests. Both constructors put the current process's name into
 * ProcessId and set WithProgress to true. They differ only in whether JobId is newly generated or
 * supplied by the caller.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public abstract class OperationRequestDto
    {
        /// <summary>
        /// DataContractSerializer skips constructors when it deserializes, so these defaults apply
        /// only to instances created in code. A received request keeps the values that were
        /// serialized.
        /// </summary>
        public OperationRequestDto()
        {
            ProcessId = Process.GetCurrentProcess().ProcessName;
            JobId = Guid.NewGuid();
            WithProgress = true;
        }

        /// <summary>
        /// Takes JobId from the caller instead of generating one; Guid.Empty is accepted unchanged.
        /// </summary>
        public OperationRequestDto(Guid jobId)
        {
            ProcessId = Process.GetCurrentProcess().ProcessName;
            JobId = jobId;
            WithProgress = true;
        }

        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public Guid JobId { get; set; }

        [DataMember]
        public bool SuppressMsgDialogs { get; set; }

        [DataMember]
        public bool SuppressYnDialogs { get; set; }

        [DataMember]
        public bool Internal { get; set; }

        [DataMember]
        public bool WithProgress { get; set; }

        [DataMember]
        public bool WithGui { get; set; }

        [DataMember]
        public bool Silent { get; set; }
    }
}
