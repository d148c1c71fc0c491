using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Elvobex.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Xunit;

namespace Elvobex.Tests.Common
{
    public class CommonInfrastructureTests
    {
        // The engine sets the category "Trace" for its -trace switch and "NoTrace" otherwise; the
        // services and views ask TraceMode before writing their extra trace output.
        [Theory]
        [InlineData("Trace", true)]
        [InlineData("NoTrace", false)]
        [InlineData("", false)]
        public void TraceModeIsOnOnlyForTheTraceCategory(string category, bool expected)
        {
            var service = new NFCommonInfrastructureService { TraceCategory = category };
            Assert.Equal(expected, service.TraceMode);
        }

        // The engine and the manager compose the service through MEF: every importer must get the one
        // instance, or a trace category set by the engine server is not seen by the services.
        [Fact]
        public void MefHandsEveryImporterTheSameInfrastructureService()
        {
            using (var container = new CompositionContainer(new TypeCatalog(typeof(NFCommonInfrastructureService))))
            {
                var first = container.GetExportedValue<INFCommonInfrastructureService>();
                first.TraceCategory = NFLoggingCategory.Trace;
                var second = container.GetExportedValue<INFCommonInfrastructureService>();
                Assert.Same(first, second);
                Assert.True(second.TraceMode);
            }
        }

        // Every engine service hands its exception to the policy named by NFExceptionHandlingPolicy
        // and rethrows the original when the policy returns no replacement: the policy must exist,
        // log the exception and ask for the rethrow.
        [Fact]
        public void EnginePolicyLogsTheExceptionAndAsksForTheOriginalToBeRethrown()
        {
            var manager = EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>();
            var marker = "shielded " + Guid.NewGuid();

            Exception target;
            bool rethrow = manager.HandleException(new InvalidOperationException(marker), NFExceptionHandlingPolicy.ShieldingEngine, out target);

            Assert.True(rethrow);
            Assert.Null(target);
            Assert.Contains(marker, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "trace.log")));
            Assert.Throws<ExceptionHandlingException>(() => manager.HandleException(new Exception(), "NoSuchPolicy", out target));
        }

        // An NFException that crosses an AppDomain or remoting boundary is serialized and must come back as itself.
        [Fact]
        public void NFExceptionKeepsItsMessageWhenSerialized()
        {
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, new NFException("-1"));
                stream.Position = 0;
                Assert.Equal("-1", Assert.IsType<NFException>(formatter.Deserialize(stream)).Message);
            }
        }
    }
}
