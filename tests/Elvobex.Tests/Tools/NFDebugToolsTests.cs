/*
 * Checks how many levels of an exception's InnerException chain NFDebugTools.GetExceptionMessage
 * prints: only the outer one by default, a positive count for that many levels, and -1 for all of
 * them. The shared Chain is four levels deep, so each limit has a level just past it.
 */
namespace Elvobex.Tests.Tools
{
    using System;
    using Elvobex.Tools;
    using Xunit;

    /// <summary>The exception report that error messages and log files show.</summary>
    public class NFDebugToolsTests
    {
        private static readonly Exception Chain = new Exception("outer", new Exception("inner one", new Exception("inner two", new Exception("inner three"))));

        [Fact]
        public void LevelsCountTheOuterExceptionAsTheFirst()
        {
            string defaultReport = NFDebugTools.GetExceptionMessage(Chain);
            // Levels: 3 prints the outer exception and two inner ones, headed as levels 1 and 2,
            // so "inner three" falls outside.
            string threeLevels = NFDebugTools.GetExceptionMessage(Chain, Levels: 3);

            Assert.Contains("outer", defaultReport);
            Assert.DoesNotContain("inner one", defaultReport);
            Assert.Contains("*** INNER EXCEPTION LEVEL: 2 ***", threeLevels);
            Assert.Contains("inner two", threeLevels);
            Assert.DoesNotContain("inner three", threeLevels);
        }

        [Fact]
        public void MinusOnePrintsTheWholeChain()
        {
            string report = NFDebugTools.GetExceptionMessage(Chain, Levels: -1);

            Assert.Contains("*** INNER EXCEPTION LEVEL: 3 ***", report);
            Assert.Contains("inner three", report);
        }
    }
}
