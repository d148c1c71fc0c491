/*
 * Backs a settings page for three global keyboard shortcuts, each made of Alt, Ctrl and Shift
 * flags plus a key stored as the integer value of a WPF Key. Initialize sets the title, loads the
 * stored settings and then builds five commands whose can-execute checks all return true.
 * GetSettings reads the stored values into twelve editable properties and also builds three
 * display texts with GetShortcutText, plus watermarks in parentheses. The change commands put the
 * page into a key-capture state for one shortcut, RemoveAll clears all three in memory, Reset
 * reloads the stored values, and SaveSettings writes the twelve properties back under the same
 * setting names GetSettings reads.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
	public sealed class NFSettingsGlobalShortcutsViewModel : NFViewModel, INFSettingsGlobalShortcutsViewModel, INFSettingsGroupViewModel
	{
		#region Methods

		// Public Methods

		public string GetShortcutText(bool Alt, bool Control, bool Shift, string Key)
		{
			// Modifiers always appear in the fixed order ALT, CTRL, SHIFT; for example Control and
			// Shift with key "F5" give "CTRL + SHIFT + F5", and no modifiers give just the key
			// name.
			string AltPrex = "";
			string ControlPrex = "";
			string ShiftPrex = "";
			if (Alt) AltPrex = "ALT + ";
			if (Control) ControlPrex = "CTRL + ";
			if (Shift) ShiftPrex = "SHIFT + ";
			return AltPrex + ControlPrex + ShiftPrex + Key;
		}

		public override void GetSettings()
		{
			// Each stored key is an int cast to the WPF Key enum, so the default 0 shows as
			// "None", and an int with no named enum member would show as its number.
			this.ShortcutAttachmentBox = this.GetShortcutText(SystemService.GetBoolSetting("KeyboardAttachmentBoxAlt", false), SystemService.GetBoolSetting("KeyboardAttachmentBoxControl", false), SystemService.GetBoolSetting("KeyboardAttachmentBoxShift", false), ((Key)SystemService.GetIntSetting("KeyboardAttachmentBoxKey", 0)).ToString());
			this.ShortcutToList = this.GetShortcutText(SystemService.GetBoolSetting("KeyboardToListAlt", false), SystemService.GetBoolSetting("KeyboardToListControl", false), SystemService.GetBoolSetting("KeyboardToListShift", false), ((Key)SystemService.GetIntSetting("KeyboardToListKey", 0)).ToString());
			this.ShortcutToStructure = this.GetShortcutText(SystemService.GetBoolSetting("KeyboardToStructureAlt", false), SystemService.GetBoolSetting("KeyboardToStructureControl", false), SystemService.GetBoolSetting("KeyboardToStructureShift", false), ((Key)SystemService.GetIntSetting("KeyboardToStructureKey", 0)).ToString());
			// Watermarks wrap the text just built in parentheses, for example "(CTRL + F5)".
			this.WatermarkAttachmentBox = "(" + this.ShortcutAttachmentBox + ")";
			this.WatermarkToList = "(" + this.ShortcutToList + ")";
			this.WatermarkToStructure = "(" + this.ShortcutToStructure + ")";
			// The same settings are read a second time into the editable properties, which
			// SaveSettings writes back; the display texts above are not derived from these
			// properties.
			this.AttachmentBoxControlKey = SystemService.GetBoolSetting("KeyboardAttachmentBoxControl", false);
			this.AttachmentBoxShiftKey = SystemService.GetBoolSetting("KeyboardAttachmentBoxShift", false);
			this.AttachmentBoxAltKey = SystemService.GetBoolSetting("KeyboardAttachmentBoxAlt", false);
			this.AttachmentBoxKey = SystemService.GetIntSetting("KeyboardAttachmentBoxKey", 0);
			this.ToListControlKey = SystemService.GetBoolSetting("KeyboardToListControl", false);
			this.ToListShiftKey = SystemService.GetBoolSetting("KeyboardToListShift", false);
			this.ToListAltKey = SystemService.GetBoolSetting("KeyboardToListAlt", false);
			this.ToListKey = SystemService.GetIntSetting("KeyboardToListKey", 0);
			this.ToStructureControlKey = SystemService.GetBoolSetting("KeyboardToStructureControl", false);
			this.ToStructureShiftKey = SystemService.GetBoolSetting("KeyboardToStructureShift", false);
			this.ToStructureAltKey = SystemService.GetBoolSetting("KeyboardToStructureAlt", false);
			this.ToStructureKey = SystemService.GetIntSetting("KeyboardToStructureKey", 0); ;
		}
		public void GotFocus()
		{
		}

		public void Initialize()
		{
			// Title comes from the localized resource returned by ToString.
			this.Title = this.ToString();
			this.WatermarkAttachmentBox = "";
			this.WatermarkToList = "";
			this.WatermarkToStructure = "";
			// The watermarks cleared above are overwritten here with the loaded shortcut texts.
			this.GetSettings();
			this.ChangeAttachmentBoxCommand = new DelegateCommand(this.OnChangeAttachmentBox, this.CanChangeAttachmentBox);
			this.ChangeToListCommand = new DelegateCommand(this.OnChangeToList, this.CanChangeToList);
			this.ChangeToStructureCommand = new DelegateCommand(this.OnChangeToStructure, this.CanChangeToStructure);
			this.RemoveAllCommand = new DelegateCommand(this.OnRemoveAll, this.CanRemoveAll);
			this.ResetCommand = new DelegateCommand(this.OnReset, this.CanReset);
		}

		/// <summary>
		/// Writes all twelve values to the settings file, each as it is saved, so the shortcuts
		/// survive a restart.
		/// </summary>
		public override void SaveSettings()
		{
			// The setting names match those in GetSettings, so saving and then resetting shows the
			// same values again.
			SystemService.SaveSetting("KeyboardAttachmentBoxControl", this.AttachmentBoxControlKey);
			SystemService.SaveSetting("KeyboardAttachmentBoxShift", this.AttachmentBoxShiftKey);
			SystemService.SaveSetting("KeyboardAttachmentBoxAlt", this.AttachmentBoxAltKey);
			SystemService.SaveSetting("KeyboardAttachmentBoxKey", this.AttachmentBoxKey);
			SystemService.SaveSetting("KeyboardToListControl", this.ToListControlKey);
			SystemService.SaveSetting("KeyboardToListShift", this.ToListShiftKey);
			SystemService.SaveSetting("KeyboardToListAlt", this.ToListAltKey);
			SystemService.SaveSetting("KeyboardToListKey", this.ToListKey);
			SystemService.SaveSetting("KeyboardToStructureControl", this.ToStructureControlKey);
			SystemService.SaveSetting("KeyboardToStructureShift", this.ToStructureShiftKey);
			SystemService.SaveSetting("KeyboardToStructureAlt", this.ToStructureAltKey);
			SystemService.SaveSetting("KeyboardToStructureKey", this.ToStructureKey);
		}

		public override string ToString()
		{
			// Returns the localized page title resource; Initialize copies it into Title.
			return Strings.NFSettingsGlobalShortcutsViewModel_Title_Globale_Tastenkürzel;
		}

		/// <summary>
		/// Left empty; the can-execute checks all return true, so the command states never need
		/// refreshing.
		/// </summary>
		public override void UpdateCommandStates()
		{
		}

		// Private Methods

		private bool CanChangeAttachmentBox()
		{
			// Each of these checks returns true, so all five commands stay enabled.
			return true;
		}

		private bool CanChangeToList()
		{
			return true;
		}

		private bool CanChangeToStructure()
		{
			return true;
		}

		private bool CanRemoveAll()
		{
			return true;
		}

		private bool CanReset()
		{
			return true;
		}

		/// <summary>
		/// The page waits for a key: the view assigns the next key press, with its modifiers, to the shortcut
		/// chosen here, shows it and ends the wait.
		/// </summary>
		private void OnChangeAttachmentBox()
		{
			// The chained assignment sets both flags to true, and the other two targets are
			// cleared so that only one shortcut awaits a key at a time.
			this.PressKeyMode = this.PressKeyForAttachmentBox = true;
			this.PressKeyForToList = this.PressKeyForToStructure = false;
			// Only the display text changes here; the flag and key properties for this shortcut
			// are left as they were.
			this.ShortcutAttachmentBox = Strings.NFSettingsGlobalShortcutsViewModel_OnChangeAttachmentBox_Bitte_jetzt_Tastenkürzel_eingeben___;
		}

		private void OnChangeToList()
		{
			this.PressKeyMode = this.PressKeyForToList = true;
			this.PressKeyForAttachmentBox = this.PressKeyForToStructure = false;
			// All three change handlers show the same prompt resource, the one named after the
			// attachment-box handler.
			this.ShortcutToList = Strings.NFSettingsGlobalShortcutsViewModel_OnChangeAttachmentBox_Bitte_jetzt_Tastenkürzel_eingeben___;
		}

		private void OnChangeToStructure()
		{
			this.PressKeyMode = this.PressKeyForToStructure = true;
			this.PressKeyForAttachmentBox = this.PressKeyForToList = false;
			this.ShortcutToStructure = Strings.NFSettingsGlobalShortcutsViewModel_OnChangeAttachmentBox_Bitte_jetzt_Tastenkürzel_eingeben___;
		}

		/// <summary>
		/// No shortcut is left: no modifiers, key 0 (None), stored so on OK.
		/// </summary>
		private void OnRemoveAll()
		{
			// Only memory is cleared; nothing is stored until SaveSettings runs, and Reset can
			// still bring back the stored shortcuts.
			this.PressKeyMode = false;
			this.AttachmentBoxControlKey = this.AttachmentBoxShiftKey = this.AttachmentBoxAltKey = false;
			this.ToListControlKey = this.ToListShiftKey = this.ToListAltKey = false;
			this.ToStructureControlKey = this.ToStructureShiftKey = this.ToStructureAltKey = false;
			this.AttachmentBoxKey = this.ToListKey = this.ToStructureKey = 0;
			// Key.None.ToString() is "None", so all three texts become "None", while the
			// watermarks keep their earlier values.
			this.ShortcutAttachmentBox = this.ShortcutToList = this.ShortcutToStructure = this.GetShortcutText(false, false, false, Key.None.ToString());
		}

		/// <summary>
		/// Back to the stored shortcuts.
		/// </summary>
		private void OnReset()
		{
			// PressKeyMode is cleared, but the PressKeyFor flags keep whichever target was last
			// chosen.
			this.PressKeyMode = false;
			// Reloading replaces any unsaved edits in the twelve properties and rebuilds the texts
			// and watermarks from the stored settings.
			this.GetSettings();
		}

		protected override void Dispose(bool disposing)
		{
			// Any exception from base disposal is written to the trace log at Error level and is
			// not rethrown.
			try
			{
				if (disposing == true)
				{
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				NFLogHelper.WriteTraceSource(System.Diagnostics.TraceEventType.Error, ex.ToString());
			}
		}

		// Properties

		public INFSettingsGlobalShortcutsView View { get; set; }

		public string Title { get; set; }

		/// <summary>
		/// PressKeyMode and the three PressKeyFor flags are plain properties that raise no change
		/// notification.
		/// </summary>
		public bool PressKeyMode { get; set; }

		public bool PressKeyForAttachmentBox { get; set; }

		public bool PressKeyForToList { get; set; }

		public bool PressKeyForToStructure { get; set; }

		// The page shows the shortcuts' texts, which change while it is open.
		private string _ShortcutAttachmentBox, _ShortcutToList, _ShortcutToStructure;

		/// <summary>
		/// The three shortcut texts raise PropertyChanged on every set, so prompts, cleared texts
		/// and reloaded texts reach a bound view at once.
		/// </summary>
		public string ShortcutAttachmentBox { get { return _ShortcutAttachmentBox; } set { _ShortcutAttachmentBox = value; RaisePropertyChanged(() => ShortcutAttachmentBox); } }

		public string ShortcutToList { get { return _ShortcutToList; } set { _ShortcutToList = value; RaisePropertyChanged(() => ShortcutToList); } }

		public string ShortcutToStructure { get { return _ShortcutToStructure; } set { _ShortcutToStructure = value; RaisePropertyChanged(() => ShortcutToStructure); } }

		/// <summary>
		/// Set by GetSettings to the loaded text in parentheses; the change, remove and reset
		/// handlers do not set it directly.
		/// </summary>
		public string WatermarkAttachmentBox { get; set; }

		public string WatermarkToList { get; set; }

		public string WatermarkToStructure { get; set; }

		public ICommand ChangeAttachmentBoxCommand { get; private set; }

		public ICommand ChangeToListCommand { get; private set; }

		public ICommand ChangeToStructureCommand { get; private set; }

		public bool AttachmentBoxControlKey { get; set; }

		public bool AttachmentBoxShiftKey { get; set; }

		public bool AttachmentBoxAltKey { get; set; }

		/// <summary>
		/// Holds the int value of a WPF Key; 0 is Key.None.
		/// </summary>
		public int AttachmentBoxKey { get; set; }

		public bool ToListControlKey{ get; set; }

		public bool ToListShiftKey { get; set; }

		public bool ToListAltKey { get; set; }

		public int ToListKey { get; set; }

		public bool ToStructureControlKey { get; set; }

		public bool ToStructureShiftKey { get; set; }

		public bool ToStructureAltKey { get; set; }

		public int ToStructureKey { get; set; }

		public ICommand RemoveAllCommand { get; private set; }

		public ICommand ResetCommand { get; private set; }

		#endregion Methods 
	}
}
