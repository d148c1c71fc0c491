using System.Windows.Controls;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsGlobalShortcutsViewUserControl : UserControl, INFSettingsGlobalShortcutsView
    {
        public NFSettingsGlobalShortcutsViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsGlobalShortcutsViewModel ViewModel
        {
            get { return DataContext as INFSettingsGlobalShortcutsViewModel; }
        }

        public void Refresh()
        {
        }

        /// <summary>
        /// While the page waits for a key (its view model's PressKeyMode), the next key with the modifiers held
        /// becomes the shortcut chosen (PressKeyFor...); a modifier alone is waited past.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var Model = ViewModel;
            if (Model == null || !Model.PressKeyMode)
                return;
            Key Pressed = e.Key == Key.System ? e.SystemKey : e.Key;
            if (Pressed == Key.LeftCtrl || Pressed == Key.RightCtrl || Pressed == Key.LeftShift || Pressed == Key.RightShift || Pressed == Key.LeftAlt || Pressed == Key.RightAlt)
                return;
            bool Alt = (Keyboard.Modifiers & ModifierKeys.Alt) != 0;
            bool Control = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            bool Shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            string Text = Model.GetShortcutText(Alt, Control, Shift, Pressed.ToString());
            if (Model.PressKeyForAttachmentBox)
            {
                Model.AttachmentBoxAltKey = Alt; Model.AttachmentBoxControlKey = Control; Model.AttachmentBoxShiftKey = Shift;
                Model.AttachmentBoxKey = (int)Pressed;
                Model.ShortcutAttachmentBox = Text;
            }
            else if (Model.PressKeyForToList)
            {
                Model.ToListAltKey = Alt; Model.ToListControlKey = Control; Model.ToListShiftKey = Shift;
                Model.ToListKey = (int)Pressed;
                Model.ShortcutToList = Text;
            }
            else if (Model.PressKeyForToStructure)
            {
                Model.ToStructureAltKey = Alt; Model.ToStructureControlKey = Control; Model.ToStructureShiftKey = Shift;
                Model.ToStructureKey = (int)Pressed;
                Model.ShortcutToStructure = Text;
            }
            Model.PressKeyMode = Model.PressKeyForAttachmentBox = Model.PressKeyForToList = Model.PressKeyForToStructure = false;
            e.Handled = true;
        }

        // The shell window registers the stored shortcuts with the system at the start (a change applies from the
        // next start); this page switches none of its own.
        public void ActivateGlobalShortcuts()
        {
        }

        public void DeactivateGlobalShortcuts()
        {
        }
    }
}
