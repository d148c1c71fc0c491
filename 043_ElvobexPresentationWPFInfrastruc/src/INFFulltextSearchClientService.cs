/*
 * Declares full-text index operations per engine postfix and repository: checking whether an
 * update runs, reading index statistics, building or updating the index for a whole repository,
 * one project, or lists of nodes, files or annotations, and listing words or searching.
 * Index-changing calls return an NFFulltextIndexResult directly, while the word-listing and search
 * calls return lists and hand that result back through an out parameter.
 */
using Elvobex.Common;
using System.Collections.Generic;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFFulltextSearchClientService
    {
        bool UpdateIsRunning(string EnginePostfix);

        /// <summary>
        /// Every statistic comes back through a ref parameter, so callers must pass initialised
        /// variables and read them after the call; the bool return carries the outcome.
        /// </summary>
        bool GetIndexMetaData(string EnginePostfix, NFRepository Repository, ref long DocCount,
            ref long ObsoleteDocCount, ref long Fragmentation, ref ulong Size, ref long PercentFull,
            ref System.DateTime CreatedDate, ref System.DateTime CompressedDate, ref System.DateTime UpdatedDate);


        NFFulltextIndexResult CreateUpdateIndex(string EnginePostfix, NFRepository Repository,
            bool TitlesAndFiles, bool Annotations, bool Update = false, bool CacheText = false);

        /// <summary>
        /// UpdateInDatabase defaults to true and CacheText to false here and in each of the four
        /// list-based update methods below.
        /// </summary>
        NFFulltextIndexResult UpdateIndexForProject(string EnginePostfix, NFRepository Repository, System.Guid ProjectGuid, bool UpdateInDatabase = true, bool CacheText = false);

        NFFulltextIndexResult UpdateIndexForStructureNodes(string EnginePostfix, NFRepository Repository,
            IList<NFStructureNode> NodeList, bool UpdateInDatabase = true, bool BackgroundOperation = false, bool CacheText = false);

        NFFulltextIndexResult UpdateIndexForListItems(string EnginePostfix, NFRepository Repository,
            IList<NFListItem> NodeList, bool UpdateInDatabase = true, bool BackgroundOperation = false, bool CacheText = false);

        NFFulltextIndexResult UpdateIndexForFiles(string EnginePostfix, NFRepository Repository,
            IList<NFFile> NodeList, bool UpdateInDatabase = true, bool BackgroundOperation = false, bool CacheText = false);

        NFFulltextIndexResult UpdateIndexForAnnotations(string EnginePostfix, NFRepository Repository,
            IList<NFAnnotation> AnnotationList, bool UpdateInDatabase = true, bool BackgroundOperation = false, bool CacheText = false);

        IList<NFFulltextIndexWordItem> ListWords(string EnginePostfix, NFRepository Repository,
            out NFFulltextIndexResult Result, string Word, int Range = 10);

        IList<NFFulltextIndexWordItem> ListMatchingWords(string EnginePostfix, NFRepository Repository,
            out NFFulltextIndexResult Result, string Word, int Limit, NFFulltextSearchFlags SearchFlags,
            int Fuzzines = 0);

        /// <summary>
        /// Result is an out parameter, so the implementation must assign it on every normal return;
        /// Fuzziness defaults to 1 here, while ListMatchingWords defaults its Fuzzines to 0.
        /// </summary>
        IList<NFFulltextSearchResultItem> GetSearchResults(string EnginePostfix, NFRepository Repository, System.Guid ProjectGuid,
            out NFFulltextIndexResult Result,
            string Request, string BooleanConditions, string FileConditions, List<int> FilterDocIds, NFFulltextSearchFlags SearchFlags, 
            bool SearchInFileContents = true, int Fuzziness = 1, int MaxDocsToRetrieve = 0, bool GetPreview = true,
            int PreviewContextSize = 15);
    }
}
