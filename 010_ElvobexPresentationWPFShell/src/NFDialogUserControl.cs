/*
 * A WPF UserControl that satisfies INFDialogUserControl with fixed, inert placement members. The
 * four geometry properties always read 0, MyState always reads WindowState.Normal, and every
 * setter discards its value. Neither constructor nor Save changes any state.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Shell
{
	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	public class NFDialogUserControl : UserControl, INFDialogUserControl
	{
		private readonly string _Name;

		private INFInfrastructureClientService _InfrastructureClientService;

		/// <summary>
		/// MyLeft, MyTop, MyWidth and MyHeight share this shape: a write is dropped, so a later
		/// read still returns 0.
		/// </summary>
		public double MyLeft
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public double MyTop
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public double MyWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public double MyHeight
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		/// <summary>
		/// default(WindowState) is Normal, the enum's zero value.
		/// </summary>
		public WindowState MyState
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(WindowState);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NFDialogUserControl()
		{
		}

		/// <summary>
		/// The Name argument is not stored, so this builds the same control as the parameterless
		/// constructor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NFDialogUserControl(string Name)
		{
		}

		/// <summary>
		/// Returns at once with no effect.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Save()
		{
		}
	}
}
