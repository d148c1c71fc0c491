/*
 * Defines the view and view-model contracts for a rich-text editor. The view model holds the view,
 * a rich-text manager, a command manager, an infrastructure client service and a Prism
 * IEventAggregator, while the view holds a ViewModel reference back, so the two refer to each
 * other. Several view methods take a WithGui flag that defaults to true. LoadStringInTextEditor
 * and CreateUpdateNotes report changes through a ref ContentModified flag.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.Prism.Events;

using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFTextEditorView
    {
        #region Ansicht

        // Referenz auf Viewmodel, falls vom TXTextControl was zurückgegeben werden muss
        INFTextEditorViewModel ViewModel { get; set; }

        // Aktueller Text im TxtEditor hat sich verändert
        bool TextChanged { get; set; }

        string GetString(string ResourceKey);

        bool IsFloatingPane { get; }

        void ClearTextEditor(bool WithGui = true);

        /// <summary>
        /// Returns a bool and also sets ContentModified by ref. The culture string is passed
        /// together with the RTF text.
        /// </summary>
        bool LoadStringInTextEditor(string RtfText, string Culture, ref bool ContentModified, bool WithGui = true);

        string GetRtfContentFromTextEditor(bool WithGui = true);

        /// <summary>
        /// ForceUpdate has no default. ContentModified is passed by ref, as in
        /// LoadStringInTextEditor.
        /// </summary>
        void CreateUpdateNotes(bool ForceUpdate, ref bool ContentModified, bool WithGui = true);

        void SetTextEditorReadOnly(bool ReadOnly);

        void SetEnableSpellChecking(bool Enable);

        void SetEnableHyphenation(bool Enable);

        void RefreshAnnotationText();

        void ClearSelectionsInTextEditor();

        void FindAndSelectWordInTextEditor(string Word);

        void FindAndSelectNoteInTextEditor(Guid NoteGuid);

        void ExecuteElvobexHyperlink(string Hyperlink);

        void SetZoomFactor(int ZoomFactor);
      
        void SetDocumentMode(bool DocumentMode);

        /// <summary>
        /// Position defaults to -1 when omitted, and MimeType names the format of Text.
        /// </summary>
        void InsertText(string Text, string MimeType, int Position = -1);

        void InsertHyperlink(string Text, string Hyperlink);

        int GetInputPosition();

        void SetInputPosition(int Position);

        /// <summary>
        /// The scroll position is a pair of doubles. The view model's ScrollPositions dictionary
        /// stores such pairs keyed by Guid.
        /// </summary>
        Tuple<double, double> GetScrollPosition();

        void SetScrollPosition(Tuple<double, double> Value);

        void Refresh();

        void Show();

        void Hide();

        bool Hidden();
        #endregion

        void ShutDown();
    }

    public interface INFTextEditorViewModel
    {
        #region Eigenschaften

        INFRichTextManager RichTextManager { get; set; }

        // Commandmanager für die Commands
        INFCommandManager CommandManager { get; set; }

        INFInfrastructureClientService InfrastructureClientService { get; set; }

        // EventAggregator instance for publishing Prism events
        IEventAggregator EventAggregator { get; set; }

        // Reference to the view of this view model
        INFTextEditorView View { get; set; }

        NFAnnotation Annotation { get; set; }

        // Note: text change events are relatively expensive in TXTextControl ...
        bool ContentChangeEvents { get; set; }

        bool ContentEdited { get; set; }

        bool IsVisible { get; set; }

        bool ViewVisible { get; set; }

        /// <summary>
        /// Each entry holds the same pair of doubles that GetScrollPosition and SetScrollPosition
        /// exchange with the view.
        /// </summary>
        Dictionary<Guid, Tuple<double, double>> ScrollPositions { get; set; }

        bool RibbonKeyTipsEnabled { get; set; }
        #endregion

        #region Methoden

        // Activates/Initializes this view model after it is created.
        void Initialize();

        void ShutDown();

        /// <summary>
        /// Counterpart of the view's own RefreshAnnotationText member.
        /// </summary>
        void RefreshAnnotationText();

        void PrepareCloseView();

        void CreateMsWordNotes(string Filename);

        void SaveAnnotation();

        /// <summary>
        /// Paired with UnsubscribeFromEvents, with the event source coming through the
        /// EventAggregator property.
        /// </summary>
        void SubscribeToEvents();

        void UnsubscribeFromEvents();

        void GetSettings();

        void SaveSettings();

        #endregion
    }
}
