/*
 * Declares operations on files given by path: counting pages, extracting and inserting page
 * ranges, inserting a bitmap page, creating a blank document, and handling annotations and XFDF
 * files against a repository keyed by GUIDs. Most methods return a bool. Initialize and
 * CreateNewBlankPdfDocument return nothing, and GetPageCount returns an int.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	public interface INFViewerController
	{
		void Initialize();
		bool CreateXfdf(string Filename);
		int GetPageCount(string Filename);
		bool SaveAndRemoveExistingAnnotations(string EngineNamePostfix, Guid RepositoryGuid, NFDocument Document, string Filename);
		bool AddSheetNumbersAsAnnotations(NFFile File, int FirstSheet = 1);
		bool LoadAnnotationsAsXfdfFile(string EngineNamePostfix, Guid RepositoryGuid, Guid DocumentGuid, bool DeleteAnnotations, string XfdfFilename = "");
		bool SaveAnnotations(string XfdfFilename, string EngineNamePostfix, Guid RepositoryGuid, Guid DocumentGuid, bool DeleteXfdfFile = true);
		bool AddSourceAnnotations(string Filename, Dictionary<int, Tuple<string, string, int>> OriginFilenamePageMap);
		bool AddOriginPaginationAnnotations(string Filename, Dictionary<int, IList<XElement>> PaginationAnnotationMap);
		void CreateNewBlankPdfDocument(string Filename);
		bool ExtractPdfDocumentPages(string SourceFilename, string TargetFilename, string Range);
		/// <summary>
		/// Range is a plain string, so its accepted format is set by the implementation. When
		/// omitted, InsertBefore defaults to -1 and BlankDocument to false.
		/// </summary>
		bool InsertPdfDocumentPages(string FromFilename, string IntoFilename, string Range, int InsertBefore = -1, bool BlankDocument = false);
		bool InsertPdfBitmapPage(string FromFilename, string IntoFilename, int InsertBefore = -1, bool AutoLandscape = false, bool BlankDocument = false);
	}
}
