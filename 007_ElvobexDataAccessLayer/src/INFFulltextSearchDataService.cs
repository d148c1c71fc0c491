/*
 * Declares a fulltext index service for repositories. It covers index metadata, full builds and
 * updates by project, node or annotation, word listing, search, a running check and cancellation.
 * Most calls take the NFRepository as an argument rather than holding it. Results come back as an
 * NFFulltextIndexResult, either as the return value or as an out parameter.
 */
using Elvobex.Common;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace Elvobex.DataAccessLayer
{
    #region Fulltextindex

    public interface INFFulltextSearchDataService : INFDataService
    {
        void Dispose();
        bool UpdateIsRunning();
        /// <summary>
        /// All eight metadata values are ref parameters, so the caller must assign each one before
        /// the call; the bool return is separate from them.
        /// </summary>
        bool GetIndexMetaData(NFRepository Repository, ref Int64 DocCount, ref Int64 ObsoleteDocCount, ref Int64 Fragmentation, ref UInt64 Size, ref Int64 PercentFull, ref DateTime CreatedDate, ref DateTime CompressedDate, ref DateTime UpdatedDate);
        NFFulltextIndexResult CreateUpdateIndex(NFRepository Repository, bool TitlesAndFiles, bool Annotations, bool Update = false, bool CacheText = false);
        NFFulltextIndexResult UpdateIndexForProject(NFRepository Repository, Guid ProjectGuid, bool UpdateInDatabase = true, bool CacheText = false);
        NFFulltextIndexResult UpdateIndexForNodes(NFRepository Repository, IList<NFNode> NodeList, bool UpdateInDatabase = true, bool CacheText = false);
        NFFulltextIndexResult UpdateIndexForAnnotations(NFRepository Repository, IList<NFAnnotation> AnnotationList, bool UpdateInDatabase = true, bool CacheText = false);
        /// <summary>
        /// Returns void, so no NFFulltextIndexResult reaches the caller, unlike
        /// UpdateIndexForNodes; the same holds for the annotations variant below.
        /// </summary>
        void UpdateIndexForNodesBackground(NFRepository Repository, IList<NFNode> NodeList, bool UpdateInDatabase = true, bool CacheText = false);
        void UpdateIndexForAnnotationsBackground(NFRepository Repository, IList<NFAnnotation> AnnotationList, bool UpdateInDatabase = true, bool CacheText = false);
        IList<NFFulltextIndexWordItem> ListWords(NFRepository Repository, out NFFulltextIndexResult Result, string Word, int Range = 10);
        IList<NFFulltextIndexWordItem> ListMatchingWords(NFRepository Repository, out NFFulltextIndexResult Result, string Word, int Limit, NFFulltextSearchFlags SearchFlags, int Fuzzines = 0);
        /// <summary>
        /// The hits are the return value and the status goes to Result. By default it searches file
        /// contents with fuzziness 1, MaxDocsToRetrieve 0, and previews with context size 15.
        /// </summary>
        IList<NFFulltextSearchResultItem> GetSearchResults(NFRepository Repository, Guid ProjectGuid, out NFFulltextIndexResult Result, string Request, string BooleanConditions, string FileConditions, IEnumerable<int> FilterDocIds, NFFulltextSearchFlags SearchFlags, bool SearchInFileContents = true, int Fuzziness = 1, int MaxDocsToRetrieve = 0, bool GetPreview = true, int PreviewContextSize = 15);
        void CancelOperation();
    }
    #endregion
}
