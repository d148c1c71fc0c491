using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// Interface, das vom NFAttachmentView realisiert werden muss.
    /// </summary>
    public interface INFAttachmentView
    {
        /// <summary>
        /// Set when the rich text has been edited, so unsaved changes can be detected before
        /// closing.
        /// </summary>
        bool TextChanged { set; get; }

        string GetString(string ResourceKey);

        void Close();

        /// <summary>
        /// What the dialog's attach came to.
        /// </summary>
        NFSaveResult Result { get; set; }

        #region [ ---------- Strukturelemente ---------- ]
        /// <summary>
        /// Löst ein Update auf allen AnlagenReferenzen aus.
        /// </summary>
        void RefreshCheckedNodesList();

        void AddToCheckedNodesList(NFStructureNode ForStructureNode);

        void ClearCheckedNodesList();
        #endregion

        #region [ ---------- Textelement ---------- ]
        void ClearTextEditor();

        /// <summary>
        /// The culture string governs spell checking and hyphenation of the loaded RTF text.
        /// </summary>
        void LoadStringInTextEditor(string RtfText, string Culture);

        /// <summary>
        /// Returns the editor content as RTF, the same format LoadStringInTextEditor accepts.
        /// </summary>
        string GetRtfContentFromTextEditor();

        /// <summary>
        /// Read-only blocks editing without clearing the loaded text.
        /// </summary>
        void SetTextEditorReadOnly(bool ReadOnly);

        void SetEnableSpellChecking(bool Enable);

        void SetEnableHyphenation(bool Enable);

        void RefreshAnnotationText();

        void ClearSelectionsInTextEditor();
        #endregion
    }
}
