/*
 * A modal WPF dialog view that lists the structure nodes checked in its view model's project
 * structure by title and holds a plain-text note box that the view model fills and reads as RTF.
 * MEF creates a fresh instance per request and injects the view model, which gets this control as
 * its view and becomes the DataContext. On Loaded the control clears the override cursor,
 * initializes the view model and rebuilds the list; on Unloaded it calls Save. TextChanged marks
 * edits in the note box made since the last load or clear.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// The attachment dialog that the attachment controller navigates to in the modal region by the name
    /// "NFAttachmentDialogViewUserControl": the nodes checked in the structure, the title, reference date, relation
    /// column and note, bound to its view model. The note is plain text.
    /// </summary>
    [Export("NFAttachmentDialogViewUserControl")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NFAttachmentDialogViewUserControl : NFDialogUserControl, INFConcreteDialogUserControl, INFAttachmentView
    {
        public NFAttachmentDialogViewUserControl() : base("NFAttachmentDialogViewUserControl")
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this private property after construction; the setter links the view model back
        /// to this view before it becomes the DataContext, and the getter yields null until then or
        /// while the DataContext holds another type.
        /// </summary>
        [Import]
        private NFAttachmentDialogViewModel ViewModel
        {
            get { return DataContext as NFAttachmentDialogViewModel; }
            set
            {
                value.View = this;
                DataContext = value;
            }
        }

        public Window ParentWindow { get; set; }

        public string Title { get { return ViewModel.Title; } }

        public string HelpContext { get { return ""; } }

        /// <summary>
        /// Set by every change of the note box and reset by ClearTextEditor and
        /// LoadStringInTextEditor, so it is true only for changes made after the last load or
        /// clear.
        /// </summary>
        public bool TextChanged { get; set; }

        public NFSaveResult Result { get; set; }

        /// <summary>
        /// The wait cursor that the publishers of the dialog's event set ends once the dialog is there.
        /// </summary>
        private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = null;
            // Initialize runs before the list is rebuilt, so the list shows the checked nodes as
            // the initialized view model holds them.
            ViewModel.Initialize();
            RefreshCheckedNodesList();
        }

        private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Save is called on every unload, including after Cancel has closed the hosting
            // window.
            Save();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the hosting window and does nothing else here.
            Close();
        }

        private void AnnotationBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged = true;
        }

        public string GetString(string ResourceKey)
        {
            // Returns null, not an exception, when the key is missing or the resource is not a
            // string.
            return TryFindResource(ResourceKey) as string;
        }

        public void Close()
        {
            // Does nothing when no window was assigned.
            if (ParentWindow != null)
                ParentWindow.Close();
        }

        /// <summary>
        /// Rebuilds the list from scratch: only checked nodes whose underlying node is an
        /// NFStructureNode are listed, by title; other node kinds are skipped, and a missing
        /// structure view model leaves the list empty before the placeholder step.
        /// </summary>
        public void RefreshCheckedNodesList()
        {
            ClearCheckedNodesList();
            if (ViewModel.ProjectStructureViewModel != null)
            {
                foreach (NFTreeNodeViewModel Node in ViewModel.ProjectStructureViewModel.CheckedNodes)
                {
                    if (Node.GetNode() is NFStructureNode)
                        AddToCheckedNodesList((NFStructureNode)Node.GetNode());
                }
            }
            // An empty result gets a single placeholder string, so the list always holds at least
            // one item, and that item is not a node title.
            if (CheckedNodesList.Items.Count == 0)
                CheckedNodesList.Items.Add(Strings.NFAttachmentDialogViewUserControl_RefreshCheckedNodesList__Leer_);
        }

        public void AddToCheckedNodesList(NFStructureNode ForStructureNode)
        {
            CheckedNodesList.Items.Add(ForStructureNode.Title);
        }

        public void ClearCheckedNodesList()
        {
            CheckedNodesList.Items.Clear();
        }

        public void ClearTextEditor()
        {
            AnnotationBox.Clear();
            // Clear raises TextChanged, which sets the flag; resetting it afterwards keeps a
            // cleared box counted as unedited.
            TextChanged = false;
        }

        /// <summary>
        /// The RTF text is shown as its plain text.
        /// </summary>
        public void LoadStringInTextEditor(string RtfText, string Culture)
        {
            // The box language also governs spell checking; a null or empty culture falls back to
            // de-DE.
            AnnotationBox.Language = XmlLanguage.GetLanguage(string.IsNullOrEmpty(Culture) ? "de-DE" : Culture);
            FlowDocument Document = new FlowDocument();
            TextRange Range = new TextRange(Document.ContentStart, Document.ContentEnd);
            // The RTF is loaded into a throwaway FlowDocument only to extract its plain text; null
            // RTF is treated as an empty string.
            using (MemoryStream Stream = new MemoryStream(Encoding.UTF8.GetBytes(RtfText ?? "")))
            {
                Range.Load(Stream, DataFormats.Rtf);
            }
            // Only Range.Text reaches the box, so all formatting of the stored note is dropped.
            AnnotationBox.Text = Range.Text;
            // Assigning Text above raised TextChanged and set the flag; the reset keeps a load
            // from counting as an edit.
            TextChanged = false;
        }

        public string GetRtfContentFromTextEditor()
        {
            // The whole text goes into one run of one paragraph, so the RTF written back carries
            // no formatting beyond the defaults.
            FlowDocument Document = new FlowDocument(new Paragraph(new Run(AnnotationBox.Text)));
            using (MemoryStream Stream = new MemoryStream())
            {
                new TextRange(Document.ContentStart, Document.ContentEnd).Save(Stream, DataFormats.Rtf);
                // The saved RTF bytes are decoded as UTF-8 to return them as a string.
                return Encoding.UTF8.GetString(Stream.ToArray());
            }
        }

        public void SetTextEditorReadOnly(bool ReadOnly)
        {
            AnnotationBox.IsReadOnly = ReadOnly;
        }

        public void SetEnableSpellChecking(bool Enable)
        {
            // Spell checking uses the Language set by LoadStringInTextEditor.
            AnnotationBox.SpellCheck.IsEnabled = Enable;
        }

        /// <summary>
        /// A plain text box does not hyphenate: nothing to switch.
        /// </summary>
        public void SetEnableHyphenation(bool Enable)
        {
        }

        public void RefreshAnnotationText()
        {
            // Pushes the bound source value into the box again; when Text has no binding, the
            // null-conditional skips the call.
            AnnotationBox.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
        }

        public void ClearSelectionsInTextEditor()
        {
            // Collapses any selection to an empty one at the start of the text.
            AnnotationBox.Select(0, 0);
        }
    }
}
