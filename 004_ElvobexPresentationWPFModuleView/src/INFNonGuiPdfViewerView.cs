/*
 * Declares the contract for a viewer that works on PDF files by path and exposes no settable
 * state, only a read-only floating-pane flag and resource-string lookup. Alongside the show and
 * hide calls, it covers building, counting, annotating, extracting and inserting pages. Call order
 * and failure behaviour are left to the implementing class.
 */
using Elvobex.Common;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    public interface INFNonGuiPdfViewerView
    {
        bool IsFloatingPane { get; }

        string GetString(string ResourceKey);

        #region Initialization functions, (re)displaying functions

        void Initialize();

        void Refresh();

        void Show();

        void Hide();

        bool Hidden();

        #endregion Initialization functions, (re)displaying functions

        #region PDF related functions

        void ExecutePdfXChangeCommand(string Command);

        bool CreateXfdf(string Filename);

        int GetPageCount(string Filename);

        /// <summary>
        /// When FirstSheet is omitted, callers pass 1.
        /// </summary>
        bool AddSheetNumbersAsAnnotations(NFFile File, int FirstSheet = 1);

        bool SaveAndRemoveExistingAnnotations(string EngineNamePostfix, Guid RepositoryGuid, NFDocument Document, string Filename);

        bool AddSourceAnnotations(string Filename, Dictionary<int, Tuple<string, string, int>> OriginFilenamePageMap);

        bool AddOriginPaginationAnnotations(string Filename, Dictionary<int, IList<XElement>> PaginationAnnotationMap);

        void CreateNewBlankDocument(string Filename);

        bool ExtractDocumentPages(string SourceFilename, string TargetFilename, string Range);

        /// <summary>
        /// When omitted, InsertBefore is -1 and EmptyDocument is false; the meaning of -1 is set by
        /// the implementation, not by this contract.
        /// </summary>
        bool InsertDocumentPages(string FromFilename, string IntoFilename, string Range, int InsertBefore = -1, bool EmptyDocument = false);

        bool InsertPdfBitmapPage(string FromFilename, string IntoFilename, int InsertBefore = -1, bool AutoLandscape = false, bool BlankDocument = false);

        #endregion PDF related functions
    }
}
