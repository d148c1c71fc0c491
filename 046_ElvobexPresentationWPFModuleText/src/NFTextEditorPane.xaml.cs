/*
 * Hosts the text editor user control in a docking RadPane, exported through MEF as one shared
 * INFTextEditorPane. Setting the imported view model wires both directions. The user control gets
 * it as data context and this pane as its parent, and the view model and its infrastructure client
 * service get this pane as their view. Nearly every public method forwards straight to the user
 * control. The pane itself adds hiding through IsHidden, the dirty flag and hyperlink publishing
 * through the event aggregator.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows.Controls;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    [Export(typeof(INFTextEditorPane))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFTextEditorPane : RadPane, INFTextEditorPane
    {
        #region Fields

        private bool _TextChanged;
        #endregion fields

        #region Constructors and Destructor

        /// <summary>
        /// MEF calls this constructor and fills imports afterwards. InitializeComponent must
        /// therefore create TextEditorViewUserControl before the ViewModel setter runs, because the
        /// setter uses that control.
        /// </summary>
        [ImportingConstructor]
        public NFTextEditorPane(CompositionContainer container)
        {
            InitializeComponent();
        }

        #endregion Constructors and Destructor

        #region Properties

        [Import]
        public INFTextEditorViewModel ViewModel
        {
            // Reads the view model back from the user control's DataContext, so it returns null
            // until the import has been set.
            get => (INFTextEditorViewModel)TextEditorViewUserControl.DataContext;
            // The setter dereferences value, so assigning null throws; the pane is also registered
            // as the service's TextEditorView, replacing any earlier view.
            set
            {
                TextEditorViewUserControl.DataContext = value;
                TextEditorViewUserControl.ParentView = this;
                value.View = this;
                value.InfrastructureClientService.TextEditorView = this;
            }
        }


        #endregion Properties
        /// <summary>
        /// Keeps a local copy and pushes it to the user control's dirty flag on every set, even
        /// when the value is unchanged.
        /// </summary>
        public bool TextChanged
        {
            get => _TextChanged;
            set
            {
                _TextChanged = value;
                TextEditorViewUserControl.SetDirtyFlag(_TextChanged);
            }
        }

        #region Publics

        public void Show()
        {
            IsHidden = false;
        }

        /// <summary>
        /// Also clears the service's current annotation; Show does not restore it.
        /// </summary>
        public void Hide()
        {
            IsHidden = true;
            ViewModel.InfrastructureClientService.CurrentAnnotation = null;
        }

        /// <summary>
        /// Uses the pane's own IsHidden, whereas the window variant answers from the view model's
        /// IsVisible.
        /// </summary>
        public bool Hidden()
        {
            return IsHidden;
        }

        public void ShutDown()
        {
            TextEditorViewUserControl.ShutDown();
        }
        /// <summary>
        /// Repaints the TX Text Control and then the user control. Unlike the window variant, it
        /// runs even while the pane is hidden.
        /// </summary>
        public void Refresh()
        {
            TextEditorViewUserControl.TxTextControl.InvalidateVisual();
            TextEditorViewUserControl.TxTextControl.Refresh();
            TextEditorViewUserControl.Refresh();
        }

        /// <summary>
        /// FindResource throws when the key is not found, so callers must pass a key that resolves
        /// from this pane.
        /// </summary>
        public string GetString(string ResourceKey)
        {
            return FindResource(ResourceKey).ToString();
        }
        /// <summary>
        /// Reports RadPane's docking state, so the answer changes when the user undocks or docks
        /// the pane.
        /// </summary>
        public bool IsFloatingPane => IsFloating;


        public void ClearTextEditor(bool WithGui = true)
        {
            TextEditorViewUserControl.ClearTextEditor(WithGui);
        }

        /// <summary>
        /// ContentModified passes by reference, so the user control can report back whether loading
        /// changed the content.
        /// </summary>
        public bool LoadStringInTextEditor(string Text, string Culture, ref bool ContentModified, bool WithGui = true)
        {
            return TextEditorViewUserControl.LoadStringInTextEditor(Text, Culture, ref ContentModified, WithGui);
        }

        public string GetRtfContentFromTextEditor(bool WithGui = true)
        {
            return TextEditorViewUserControl.GetRtfContentFromTextEditor(WithGui);
        }

        public void CreateUpdateNotes(bool ForceUpdate, ref bool ContentModified, bool WithGui = true)
        {
            TextEditorViewUserControl.CreateUpdateNotes(ForceUpdate, ref ContentModified, WithGui);
        }
        public void SetTextEditorReadOnly(bool ReadOnly)
        {
            TextEditorViewUserControl.SetTextEditorReadOnly(ReadOnly);
        }

        public void SetEnableSpellChecking(bool Enable)
        {
            TextEditorViewUserControl.SetEnableSpellChecking(Enable);
        }

        public void SetEnableHyphenation(bool Enable)
        {
            TextEditorViewUserControl.SetEnableHyphenation(Enable);
        }

        public void ClearSelectionsInTextEditor()
        {
            TextEditorViewUserControl.ClearSelectionsInTextEditor();
        }

        public void FindAndSelectWordInTextEditor(string Word)
        {
            TextEditorViewUserControl.FindAndSelectWordInTextEditor(Word);
        }
        public void FindAndSelectNoteInTextEditor(Guid NoteGuid)
        {
            TextEditorViewUserControl.FindAndSelectNoteInTextEditor(NoteGuid);
        }

        /// <summary>
        /// The link is published on the event aggregator rather than handled here; any subscriber
        /// to NFExecuteHyperlinkEvent acts on it.
        /// </summary>
        public void ExecuteElvobexHyperlink(string Hyperlink)
        {
            ViewModel.EventAggregator.GetEvent<NFExecuteHyperlinkEvent>().Publish(Hyperlink);
        }

        public void SetZoomFactor(int ZoomFactor)
        {
            TextEditorViewUserControl.SetZoomFactor(ZoomFactor);
        }
        public void RefreshAnnotationText()
        {
            TextEditorViewUserControl.RefreshAnnotationText();
        }

        public void SetDocumentMode(bool DocumentMode)
        {
            TextEditorViewUserControl.SetDocumentMode(DocumentMode);
        }

        public void InsertHyperlink(string Text, string Hyperlink)
        {
            TextEditorViewUserControl.InsertHyperlink(Text,Hyperlink);
        }

        /// <summary>
        /// Position defaults to -1 and is passed on unchanged; the user control decides where that
        /// places the text.
        /// </summary>
        public void InsertText(string Text, string MimeType, int Position = -1)
        {
            TextEditorViewUserControl.InsertText(Text, MimeType, Position);
        }

        public int GetInputPosition()
        {
            return TextEditorViewUserControl.GetInputPosition();
        }

        public void SetInputPosition(int Position)
        {
            TextEditorViewUserControl.SetInputPosition(Position);
        }

       
        /// <summary>
        /// Returns the same pair of doubles that SetScrollPosition accepts, so a caller can save
        /// and later restore the view.
        /// </summary>
        public Tuple<double, double> GetScrollPosition()
        {
            return TextEditorViewUserControl.GetScrollPosition();
        }

        public void SetScrollPosition(Tuple<double, double> Value)
        {
            TextEditorViewUserControl.SetScrollPosition(Value);
        }

        #endregion Publics
    }
}
