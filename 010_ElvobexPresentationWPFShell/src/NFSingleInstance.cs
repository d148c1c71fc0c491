using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel;
using System.Windows.Threading;

namespace Elvobex.Presentation.WPF.Shell
{
	/// <summary>
	/// Keeps one running copy of the program per AppGuid; a later launch hands its arguments to the
	/// running copy.
	/// </summary>
	internal class NFSingleInstance : IDisposable
	{
		/// <summary>
		/// Signature of the handler that receives arguments passed on by another launch of the same
		/// program.
		/// </summary>
		public delegate void ArgsHandler(Guid AppGuid, string[] Args);

		private readonly Guid _AppGuid;

		private readonly object _AssemblyName;

		private readonly object _Mutex;

		private object _Application;

		private bool _Owned;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArgsHandler _ArgsRecieved;

		/// <summary>
		/// Raised when another launch passes its command-line arguments to this copy.
		/// </summary>
		public event ArgsHandler ArgsRecieved
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NFSingleInstance(Guid AppGuid)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		}

		/// <summary>
		/// CreateApplication is a factory, so an application object is only built when one is
		/// needed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Run(Func<NFApplication> CreateApplication, string[] Args)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StartService()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BringToFront(Guid AppGuid)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessArgs(Guid AppGuid, string[] Args)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SendCommandLineArgs(string[] Args)
		{
		}

		/// <summary>
		/// One shared Bridge, created in the static constructor, relays BringToFront and
		/// ProcessArgs calls as events.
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
					return null;
				}
			}

			public event Action<Guid> BringToFront
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				add
				{
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				remove
				{
				}
			}

			public event Action<Guid, string[]> ProcessArgs
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				add
				{
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				remove
				{
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void OnBringToFront(Guid AppGuid)
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void OnProcessArgs(Guid AppGuid, string[] Args)
			{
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
		/// Derives from MarshalByRefObject so callers in other application domains or processes
		/// reach this object by reference rather than a copy.
		/// </summary>
		private class RemotableObject : MarshalByRefObject
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void BringToFront(Guid AppGuid)
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void ProcessArguments(Guid AppGuid, string[] Args)
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public RemotableObject()
			{
			}
		}
	}
}
