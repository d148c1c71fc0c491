/*
 * Carries the settings for one progress-reporting run. The client, job, user and host ids are
 * fixed at construction, while a set of progress numbers is left for callers to read and update.
 * Nothing here computes or checks these values, so any relation between them is up to the code
 * that uses this object.
 */
namespace MELTETIX.Common.Dto
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class ProgressConfigurationDto
    {
        /// <summary>
        /// ProgressStep, ProgressValue, LastProgressValue and ProgressSliceValue are not set here
        /// and start at 0.
        /// </summary>
        public ProgressConfigurationDto(Guid clientId, Guid jobId, string userId, string hostId, Double startProgressValue,
            Double endProgressValue)
        {
            this.ClientId = clientId;
            this.JobId = jobId;
            this.UserId = userId;
            this.HostId = hostId;

            this.StartProgressValue = startProgressValue;
            this.EndProgressValue = endProgressValue;
        }

        [DataMember]
        public Guid ClientId { get; private set; }

        [DataMember]
        public Guid JobId { get; private set; }

        [DataMember]
        public string UserId { get; private set; }

        [DataMember]
        public string HostId { get; private set; }

        [DataMember]
        public double ProgressStep { get; set; }

        [DataMember]
        public double ProgressValue { get; set; }

        [DataMember]
        public double StartProgressValue { get; set; }

        [DataMember]
        public double EndProgressValue { get; set; }

        [DataMember]
        public double LastProgressValue { get; set; }

        [DataMember]
        public double ProgressSliceValue { get; set; }
    }
}
