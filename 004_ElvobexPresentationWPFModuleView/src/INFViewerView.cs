/*
 * Declares the contract for an interactive viewer that shows PDFs, bitmaps, video and audio, all
 * opened from an NFExtendedAttachmentInfo. It also defines two marker interfaces, one for the
 * window form and one for the pane form, which add no members. Code typed against either of them
 * gets exactly this member set, so the two are told apart only by their type.
 */
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    public interface INFViewerView
    {
        bool IsFloatingPane { get; }

        /// <summary>
        /// Unlike every other member, HasFocus and Opening can be set by callers as well as read.
        /// </summary>
        bool HasFocus { get; set; }

        bool Opening { get; set; }

        string GetString(string ResourceKey);

        #region Initialization functions, (re)displaying functions

        void Initialize();

        void Refresh();

        void Show();

        void Hide();

        bool Hidden();

        void MakeTopMost();

        /// <summary>
        /// With no arguments, this runs with CloseAll true, Enabled false and KeepPdfViewerVisible
        /// false.
        /// </summary>
        void Clear(bool CloseAll = true, bool Enabled = false, bool KeepPdfViewerVisible = false);

        void ResetGui();

        void ShutDown();

        #endregion Initialization functions, (re)displaying functions

        #region PDF related functions

        void OpenPdfFile(NFExtendedAttachmentInfo AttachmentInfo);

        void SaveActivePdfFile();

        void SavePdfFileAs(string NewFilename);

        void SavePdfAnnotations();

        void FillAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo);

        bool CreateHightlightMarking(int ColorR, int ColorG, int ColorB);

        void ExecutePdfXChangeCommand(string Command);

        int GetCurrentPdfPage();

        void CloseAllDocuments();

        void CloseActiveDocument(bool UseGui = true);

        /// <summary>
        /// This overload picks the document by an int id, and the next one picks it by filename;
        /// both default UseGui to true.
        /// </summary>
        void CloseDocument(int DocumentId, bool UseGui = true);

        void CloseDocument(string Filename, bool UseGui = true);

        void TogglePdfMenuBar();

        void TogglePdfToolBars();

        void ToggleDocumentTabs();


        #endregion PDF related functions

        #region BITMAP and video functions

        void ShowBitmapFile(NFExtendedAttachmentInfo AttachmentInfo);

        #endregion BITMAP and video functions

        /// <summary>
        /// The media calls sit outside the regions but take the same attachment info as OpenPdfFile
        /// and ShowBitmapFile.
        /// </summary>
        void PlayVideo(NFExtendedAttachmentInfo AttachmentInfo);

        void PlayAudio(NFExtendedAttachmentInfo AttachmentInfo);

        double GetLengthSeconds();

        double GetCurrentPlayerPositionSeconds();
    }

    /// <summary>
    /// The viewer as an independent window.
    /// </summary>
    public interface INFViewerWindow : INFViewerView
    {
    }

    /// <summary>
    /// The viewer as a docked pane.
    /// </summary>
    public interface INFViewerPane : INFViewerView
    {
    }
}
