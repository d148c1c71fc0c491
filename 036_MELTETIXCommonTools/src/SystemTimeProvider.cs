using System;
using MELTETIX.Common.Tools.Interfaces;

namespace MELTETIX.Common.Tools
{
    /// <summary>
    /// Class <c>SystemTimeProvider</c> uses System.DateTime.Now for current DateTime
    /// </summary>
    public class SystemTimeProvider : ITimeProvider
    {
        /// <summary>
        /// Bewlow returns System.DateTime.Now.
        /// </summary>
        public DateTime Now => DateTime.Now;


        /// <summary>
        /// Carries the local UTC offset, unlike Now, which drops the offset.
        /// </summary>
        public DateTimeOffset NowOffset => DateTimeOffset.Now;
    }
}
