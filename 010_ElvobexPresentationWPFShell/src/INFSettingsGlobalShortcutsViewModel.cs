/*
 * Global-shortcuts settings view model covering three targets: attachment box, to-list and
 * to-structure. Each target has an int key code, Control, Shift and Alt flags, a shortcut string,
 * a watermark string and a press-key flag. PressKeyMode is one flag shared by all three targets.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsGlobalShortcutsViewModel : INFSettingsGroupViewModel
    {

        INFSettingsGlobalShortcutsView View { get; set; }

        bool PressKeyMode { get; set; }

        bool PressKeyForAttachmentBox { get; set; }

        bool PressKeyForToList { get; set; }

        bool PressKeyForToStructure { get; set; }


        string ShortcutAttachmentBox { get; set; }

        string ShortcutToList { get; set; }

        string ShortcutToStructure { get; set; }

        string WatermarkAttachmentBox { get; set; }

        string WatermarkToList { get; set; }

        string WatermarkToStructure { get; set; }

        bool AttachmentBoxControlKey { get; set; }

        bool AttachmentBoxShiftKey { get; set; }

        bool AttachmentBoxAltKey { get; set; }

        int AttachmentBoxKey { get; set; }

        bool ToListControlKey { get; set; }

        bool ToListShiftKey { get; set; }

        bool ToListAltKey { get; set; }

        int ToListKey { get; set; }

        bool ToStructureControlKey { get; set; }

        bool ToStructureShiftKey { get; set; }

        bool ToStructureAltKey { get; set; }

        int ToStructureKey { get; set; }

        /// <summary>
        /// Takes its modifiers in the order Alt, Control, Shift, unlike the Control, Shift, Alt
        /// order of the properties, and takes the key as a string.
        /// </summary>
        string GetShortcutText(bool Alt, bool Control, bool Shift, string Key);
    }
}
