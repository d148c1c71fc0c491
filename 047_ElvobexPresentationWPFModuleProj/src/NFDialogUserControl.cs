/*
 * A user control that stores a dialog's position, size and window state in application settings.
 * Each key is the name prefix followed by Left, Top, Width, Height or State. MyLeft and MyTop
 * center the dialog over the main window whenever the infrastructure service reports any nonzero
 * main-window bound; otherwise they use the saved values. Both results are clamped to the virtual
 * screen using the capped MyWidth and MyHeight. The setters only change the in-memory settings,
 * and Save writes them to disk.
 */
using System.Windows;
using System.Windows.Controls;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Projects
{
	public class NFDialogUserControl : UserControl, INFDialogUserControl
	{
		#region Variables
		INFInfrastructureClientService _InfrastructureClientService;

		/// <summary>
		/// This is the prefix for every settings key, and only the named constructor sets it. Each
		/// prefix used needs matching settings entries, because the getters unbox them straight to
		/// double or WindowState.
		/// </summary>
		readonly string _Name = "";
		#endregion

		#region Constructor
		public NFDialogUserControl()
		{
			// The service is resolved through the global ServiceLocator. MyLeft and MyTop check it
			// for null before using it, so a missing registration falls back to the saved values.
			_InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
		}

		public NFDialogUserControl(string Name)
		{
			_Name = Name;
			_InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();

		}
		#endregion Constructor

		#region IDialogView Members
		/// <summary>
		/// Settings.Default.Save writes the whole settings object, including values changed by the
		/// setters below. It is skipped while the stored state is Minimized, so changes made since
		/// the last save stay in memory only.
		/// </summary>
		public void Save()
		{
			if (MyState != WindowState.Minimized)
			{
				Properties.Settings.Default.Save();
			}
		}

		public double MyLeft
		{
			get
			{
				if (_InfrastructureClientService != null)
				{
					// If any of the four main-window bounds is nonzero, the main window is treated
					// as known. Only when all four are zero does the getter fall through to the
					// saved Left.
					if (_InfrastructureClientService.MainWindowLeft != 0 || _InfrastructureClientService.MainWindowTop != 0 || _InfrastructureClientService.MainWindowWidth != 0 || _InfrastructureClientService.MainWindowHeight != 0)
					{
						// The dialog is centered horizontally over the main window. For example,
						// main left 100, width 800 and dialog width 400 give 100 + 400 - 200 =
						// 300.
						double Left = _InfrastructureClientService.MainWindowLeft + _InfrastructureClientService.MainWindowWidth / 2 - MyWidth / 2;

						if (Left < SystemParameters.VirtualScreenLeft)
						{
							return SystemParameters.VirtualScreenLeft;
						}
						else if (Left + MyWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
						{
							return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth;
						}

						return Left;
					}
				}

				// This is the fallback when there is no service or no main-window bounds. The
				// saved Left gets the same left and right clamping as the centered value.
				if ((double)Properties.Settings.Default[_Name + "Left"] < SystemParameters.VirtualScreenLeft)
				{
					return SystemParameters.VirtualScreenLeft;
				}
				else if ((double)Properties.Settings.Default[_Name + "Left"] + MyWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
				{
					return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth;
				}

				return (double)Properties.Settings.Default[_Name + "Left"];
			}
			set
			{
				Properties.Settings.Default[_Name + "Left"] = value;
			}
		}

		public double MyTop
		{
			get
			{
				if (_InfrastructureClientService != null)
				{
					if (_InfrastructureClientService.MainWindowLeft != 0 || _InfrastructureClientService.MainWindowTop != 0 || _InfrastructureClientService.MainWindowWidth != 0 || _InfrastructureClientService.MainWindowHeight != 0)
					{
						// The vertical centering mirrors MyLeft. For example, main top 50, height
						// 600 and dialog height 300 give 50 + 300 - 150 = 200, which is then
						// clamped to the virtual screen's top and bottom.
						double Top = _InfrastructureClientService.MainWindowTop + _InfrastructureClientService.MainWindowHeight / 2 - MyHeight / 2;

						if (Top < SystemParameters.VirtualScreenTop)
						{
							return SystemParameters.VirtualScreenTop;
						}
						else if (Top + MyHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
						{
							return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight;
						}

						return Top;
					}
				}

				if ((double)Properties.Settings.Default[_Name + "Top"] < SystemParameters.VirtualScreenTop)
				{
					return SystemParameters.VirtualScreenTop;
				}
				else if ((double)Properties.Settings.Default[_Name + "Top"] + MyHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
				{
					return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight;
				}

				return (double)Properties.Settings.Default[_Name + "Top"];
			}
			set
			{
				Properties.Settings.Default[_Name + "Top"] = value;
			}
		}

		public double MyWidth
		{
			get
			{
				// A saved width larger than the virtual screen is capped here. MyLeft's clamping
				// uses this capped value, so the dialog can still fit on screen.
				if ((double)Properties.Settings.Default[_Name + "Width"] > SystemParameters.VirtualScreenWidth)
				{
					return SystemParameters.VirtualScreenWidth;
				}

				return (double)Properties.Settings.Default[_Name + "Width"];
			}
			set
			{
				Properties.Settings.Default[_Name + "Width"] = value;
			}
		}

		public double MyHeight
		{
			get
			{
				// The height is capped the same way, and MyTop uses the result.
				if ((double)Properties.Settings.Default[_Name + "Height"] > SystemParameters.VirtualScreenHeight)
				{
					return SystemParameters.VirtualScreenHeight;
				}

				return (double)Properties.Settings.Default[_Name + "Height"];
			}
			set
			{
				Properties.Settings.Default[_Name + "Height"] = value;
			}
		}

		public WindowState MyState
		{
			get
			{
				// The state is stored as a boxed WindowState, and Save reads it to decide whether
				// to persist.
				return (WindowState)Properties.Settings.Default[_Name + "State"];
			}
			set
			{
				Properties.Settings.Default[_Name + "State"] = value;
			}
		}
		#endregion
	}
}
