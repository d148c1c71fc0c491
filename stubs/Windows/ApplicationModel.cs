// Stand-in for Windows.ApplicationModel and its AppService namespace: only what the Edge desktop bridge calls.
// The UWP app that would open the app service is played over this process's standard streams: each line of standard
// input is one request (a ValueSet with the line under the key "message"), each response is written to standard
// output as one JSON line, and the end of the input closes the service.
namespace Windows.ApplicationModel
{
    using System.Diagnostics;

    public sealed class Package
    {
        public static Package Current { get; } = new Package();

        public PackageId Id { get; } = new PackageId();
    }

    public sealed class PackageId
    {
        public string FamilyName => Process.GetCurrentProcess().ProcessName;
    }
}

namespace Windows.ApplicationModel.AppService
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web.Script.Serialization;
    using Windows.Foundation;
    using Windows.Foundation.Collections;

    public enum AppServiceConnectionStatus
    {
        Success = 0,
        AppNotInstalled = 1,
        AppUnavailable = 2,
        AppServiceUnavailable = 3,
        Unknown = 4,
    }

    public enum AppServiceResponseStatus
    {
        Success = 0,
        Failure = 1,
    }

    public enum AppServiceClosedStatus
    {
        Completed = 0,
    }

    public sealed class AppServiceClosedEventArgs
    {
        public AppServiceClosedStatus Status => AppServiceClosedStatus.Completed;
    }

    public sealed class AppServiceRequest
    {
        internal AppServiceRequest(ValueSet message)
        {
            Message = message;
        }

        public ValueSet Message { get; }

        public IAsyncOperation<AppServiceResponseStatus> SendResponseAsync(ValueSet message)
        {
            lock (Console.Out)
            {
                Console.Out.WriteLine(new JavaScriptSerializer().Serialize(message));
                Console.Out.Flush();
            }

            return new AsyncOperation<AppServiceResponseStatus>(Task.FromResult(AppServiceResponseStatus.Success));
        }
    }

    public sealed class AppServiceRequestReceivedEventArgs
    {
        internal AppServiceRequestReceivedEventArgs(AppServiceRequest request)
        {
            Request = request;
        }

        public AppServiceRequest Request { get; }
    }

    public sealed class AppServiceConnection
    {
        public string AppServiceName { get; set; }

        public string PackageFamilyName { get; set; }

        public event TypedEventHandler<AppServiceConnection, AppServiceRequestReceivedEventArgs> RequestReceived;

        public event TypedEventHandler<AppServiceConnection, AppServiceClosedEventArgs> ServiceClosed;

        public IAsyncOperation<AppServiceConnectionStatus> OpenAsync()
        {
            new Thread(ReadRequests) { IsBackground = true }.Start();
            return new AsyncOperation<AppServiceConnectionStatus>(Task.FromResult(AppServiceConnectionStatus.Success));
        }

        private void ReadRequests()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                var request = new AppServiceRequest(new ValueSet { ["message"] = line });
                RequestReceived?.Invoke(this, new AppServiceRequestReceivedEventArgs(request));
            }

            ServiceClosed?.Invoke(this, new AppServiceClosedEventArgs());
        }
    }
}
