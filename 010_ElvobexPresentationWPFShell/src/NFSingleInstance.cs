/*
 * Keeps one running copy per application GUID. The first launch owns a named mutex, opens a .NET
 * Remoting IPC server and runs the WPF application. A later launch instead connects to that
 * server, asks the running copy to activate its main window, hands over its arguments and returns.
 * Remoting creates RemotableObject itself, so it reaches this instance through the static Bridge
 * singleton, whose events StartService subscribes to.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows;
using System.ServiceModel;
using System.Windows.Threading;

namespace Elvobex.Presentation.WPF.Shell
{
	internal class NFSingleInstance : IDisposable
	{
		public delegate void ArgsHandler(Guid AppGuid, string[] Args);

		private readonly Guid _AppGuid;

		private readonly string _AssemblyName;

		private readonly Mutex _Mutex;

		private NFApplication _Application;

		/// <summary>
		/// Set by the Mutex constructor: true only for the launch that created the named mutex.
		/// </summary>
		private bool _Owned;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArgsHandler _ArgsRecieved;

		public event ArgsHandler ArgsRecieved
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				_ArgsRecieved += value;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				_ArgsRecieved -= value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NFSingleInstance(Guid AppGuid)
		{
			_AppGuid = AppGuid;
			// Format "N" gives 32 hex digits without hyphens; the same string names the mutex and
			// the IPC port, so separate launches find each other.
			_AssemblyName = AppGuid.ToString("N");
			// The first launch that creates the named mutex owns it and runs the program.
			_Mutex = new Mutex(true, _AssemblyName, out _Owned);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// ReleaseMutex must run on the thread that acquired ownership; clearing the flag first
			// makes a second Dispose skip the release.
			if (_Owned)
			{
				_Owned = false;
				_Mutex.ReleaseMutex();
			}
			_Mutex.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Run(Func<NFApplication> CreateApplication, string[] Args)
		{
			if (!_Owned)
			{
				// Another copy runs: hand it the arguments and end this launch.
				SendCommandLineArgs(Args);
				return;
			}
			// The server starts before the application so launches arriving during startup are
			// accepted; Run then blocks until the application exits.
			StartService();
			_Application = CreateApplication();
			_Application.InitializeComponent();
			_Application.Run();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StartService()
		{
			// The channel's port name is the GUID string, which SendCommandLineArgs uses in its
			// URL.
			ChannelServices.RegisterChannel(new IpcServerChannel(_AssemblyName), false);
			// Singleton mode makes one RemotableObject serve every incoming call at the URI
			// "RemotableObject".
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemotableObject), "RemotableObject", WellKnownObjectMode.Singleton);
			Bridge.Instance.BringToFront += BringToFront;
			Bridge.Instance.ProcessArgs += ProcessArgs;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BringToFront(Guid AppGuid)
		{
			// Requests for another GUID, or arriving before the application exists, are ignored.
			if (AppGuid != _AppGuid || _Application == null)
				return;
			// Remoting calls arrive on a non-UI thread, so window work is posted to the
			// application's Dispatcher.
			_Application.Dispatcher.BeginInvoke(new Action(() =>
			{
				var window = _Application.MainWindow;
				if (window == null)
					return;
				if (window.WindowState == WindowState.Minimized)
					window.WindowState = WindowState.Normal;
				window.Activate();
			}));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessArgs(Guid AppGuid, string[] Args)
		{
			// Copying the delegate keeps an unsubscribe on another thread from nulling it between
			// the check and the call.
			var handler = _ArgsRecieved;
			if (AppGuid != _AppGuid || handler == null)
				return;
			// Once the application exists, handlers run on its UI thread; before that they run on
			// the remoting thread.
			if (_Application != null)
				_Application.Dispatcher.BeginInvoke(handler, AppGuid, Args);
			else
				handler(AppGuid, Args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SendCommandLineArgs(string[] Args)
		{
			var remote = (RemotableObject)Activator.GetObject(typeof(RemotableObject), "ipc://" + _AssemblyName + "/RemotableObject");
			remote.BringToFront(_AppGuid);
			remote.ProcessArguments(_AppGuid, Args);
		}

		/// <summary>
		/// Process-wide relay: the static constructor creates the single instance, which Instance
		/// casts back from object.
		/// </summary>
		private class Bridge
		{
			private static readonly object _Instance;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Action<Guid> _BringToFront;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Action<Guid, string[]> _ProcessArgs;

			public static Bridge Instance
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return (Bridge)_Instance;
				}
			}

			public event Action<Guid> BringToFront
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				add
				{
					_BringToFront += value;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				remove
				{
					_BringToFront -= value;
				}
			}

			public event Action<Guid, string[]> ProcessArgs
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				add
				{
					_ProcessArgs += value;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				remove
				{
					_ProcessArgs -= value;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void OnBringToFront(Guid AppGuid)
			{
				_BringToFront?.Invoke(AppGuid);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void OnProcessArgs(Guid AppGuid, string[] Args)
			{
				_ProcessArgs?.Invoke(AppGuid, Args);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Bridge()
			{
			}

			static Bridge()
			{
				_Instance = new Bridge();
			}
		}

		/// <summary>
		/// Lives in the owning process and has no reference to NFSingleInstance, so each call is
		/// forwarded to Bridge.
		/// </summary>
		private class RemotableObject : MarshalByRefObject
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void BringToFront(Guid AppGuid)
			{
				Bridge.Instance.OnBringToFront(AppGuid);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void ProcessArguments(Guid AppGuid, string[] Args)
			{
				Bridge.Instance.OnProcessArgs(AppGuid, Args);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public RemotableObject()
			{
			}
		}
	}
}
