using System;
using System.Threading.Tasks;

namespace MELTETIX.Common.Tools
{
    /// <summary>
    /// Test-only helper. It has an empty body, so a Task-returning call made inside an NSubstitute
    /// assertion can be written as a plain statement without awaiting it.
    /// </summary>
    public static class NSubstituteHelper
    {
        /// <summary>
        /// Since caller is running directly on main thread
        /// It would be difficult for consuming functions to await successfully
        /// 
        /// This is an extension with no functionality, it allows the async task invoked
        /// to be handled in the correct sequence of calls.  Currently used for moq pattern.
        /// Not for other use.
        /// </summary>
        /// <param name="task"></param>Task awaited
        public static void IgnoreAwaitForNSubstituteAssertion(this Task task)
        {
            // https://github.com/nsubstitute/NSubstitute/issues/232
        }
    }
}
