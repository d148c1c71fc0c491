/*
 * Hosts the same text editor user control in a separate ribbon window, exported through MEF as the
 * shared INFTextEditorWindow and wired to the view model as the pane is. Visibility is kept in the
 * view model's IsVisible: Show and Hide flip it and show or collapse the window. Closing is
 * cancelled, so the window object lives on. Bounds persist through NFPersistWindowState under the
 * NFTextEditorWindow keys. They are restored and fitted on Loaded, restored again on Show, and
 * saved on Hide and on Closing. Other methods mostly forward to the user control.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
  
    [Export(typeof(INFTextEditorWindow))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFTextEditorWindow : RadRibbonWindow, INFTextEditorWindow
    {
        #region Fields

        /// <summary>
        /// Uses the name "NFTextEditorWindow", which matches the NFTextEditorWindowTop, Left,
        /// Height, Width and StateString settings.
        /// </summary>
        private readonly NFPersistWindowState _WindowState;
        private bool _TextChanged;

        #endregion Fields

        #region Constructors and Destructor

        /// <summary>
        /// Runs once, before the first window is created, so the theme flag applies to every
        /// instance of this window.
        /// </summary>
        static NFTextEditorWindow()
        {
            IsWindowsThemeEnabled = true;
        }

        public NFTextEditorWindow()
        {
            InitializeComponent();
            // Created after InitializeComponent; it reads no settings until Loaded calls
            // LoadFitMove.
            _WindowState = new NFPersistWindowState(this, "NFTextEditorWindow");
        }

        #endregion Constructors and Destructor

        #region Properties

        [Import]
        public INFTextEditorViewModel ViewModel
        {
            get => (INFTextEditorViewModel) TextEditorViewUserControl.DataContext;
            set
            {
                // Unlike the pane, the window's own DataContext is set as well, so bindings in the
                // window's ribbon resolve against the view model too.
                DataContext = value;

                TextEditorViewUserControl.DataContext = value;
                TextEditorViewUserControl.ParentView = this;
                value.View = this;
                value.InfrastructureClientService.TextEditorView = this;
            }
        }

        #endregion Properties

        #region Events and Methods

        /// <summary>
        /// The view model must already be imported, since its IsVisible decides whether the window
        /// starts collapsed. Event subscription and the bounds restore happen here, not in the
        /// constructor.
        /// </summary>
        private void RadRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Visibility = ViewModel.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            ViewModel.SubscribeToEvents();
            _WindowState.LoadFitMove();
        }

        /// <summary>
        /// Bounds are saved before the close is cancelled. While a shutdown is running, ViewVisible
        /// is left alone, but the close is still cancelled here.
        /// </summary>
        private void RadRibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _WindowState.Save();
            e.Cancel = true;
            if (!ViewModel.InfrastructureClientService.ShutDownRunning) ViewModel.ViewVisible = false;
        }


        public bool TextChanged
        {
            get => _TextChanged;
            set
            {
                _TextChanged = value;
                TextEditorViewUserControl.SetDirtyFlag(_TextChanged);
            }
        }

        /// <summary>
        /// Restores saved bounds with Load only; the screen fitting done on Loaded is not repeated.
        /// </summary>
        public void Show()
        {
            ViewModel.IsVisible = true;
            Visibility = System.Windows.Visibility.Visible;
            _WindowState.Load();
        }

        /// <summary>
        /// Bounds are saved while the window is still visible, before it is collapsed; the view
        /// model's settings are saved last.
        /// </summary>
        public void Hide()
        {
            _WindowState.Save();
            ViewModel.IsVisible = false;
            Visibility = System.Windows.Visibility.Collapsed;
            ViewModel.SaveSettings();
        }

        /// <summary>
        /// Answers from the view model flag, not from the window's Visibility.
        /// </summary>
        public bool Hidden()
        {
            return !ViewModel.IsVisible;
        }

        public void ShutDown()
        {
            TextEditorViewUserControl.ShutDown();
        }

        /// <summary>
        /// Does nothing while the view model reports the window hidden.
        /// </summary>
        public void Refresh()
        {
            if (ViewModel.IsVisible)
            {
                TextEditorViewUserControl.TxTextControl.InvalidateVisual();
                TextEditorViewUserControl.TxTextControl.Refresh();
                TextEditorViewUserControl.Refresh();
            }
        }

        public string GetString(string ResourceKey)
        {
            return FindResource(ResourceKey).ToString();
        }

        /// <summary>
        /// Always true, because the editor here is a free-standing window and never docked.
        /// </summary>
        public bool IsFloatingPane => true;

        public void ClearTextEditor(bool WithGui = true)
        {
            TextEditorViewUserControl.ClearTextEditor(WithGui);
        }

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
        /// Publishes the link exactly as the pane does, so subscribers cannot tell which host sent
        /// it.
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

        public void InsertText(string Text, string MimeType, int Position = -1)
        {
            TextEditorViewUserControl.InsertText(Text, MimeType, Position);
        }

        public void InsertHyperlink(string Text, string Hyperlink)
        {
            TextEditorViewUserControl.InsertHyperlink(Text, Hyperlink);
        }

        public int GetInputPosition()
        {
            return TextEditorViewUserControl.GetInputPosition();
        }

        public void SetInputPosition(int Position)
        {
            TextEditorViewUserControl.SetInputPosition(Position);
        }

        public Tuple<double, double> GetScrollPosition()
        {
            return TextEditorViewUserControl.GetScrollPosition();
        }

        public void SetScrollPosition(Tuple<double, double> Value)
        {
            TextEditorViewUserControl.SetScrollPosition(Value);
        }

        #endregion Events and Methods
    }
}
