/*
 * Builds and queries a repository's full-text index with the dtSearch engine. Every index run goes
 * through Index: a delegate picks the domain objects from a freshly opened repository store, each
 * gets a numeric doc id, reused from its stored index info or assigned past the current maximum,
 * plus header fields and a body of words, and an IndexJob pulls them through NFNodeDataSource. The
 * infos are saved only after the job succeeds. Searches and word lists run dtSearch jobs on the
 * same folder and map the results into the application's result types, and the single shared
 * instance tracks the running job so it can be reported and cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using dtSearch.Engine;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// The full-text index of a repository over dtSearch, in the folder CompleteFulltextIndexPath
    /// names. Each indexed node is one index document named by the node's id; its index document
    /// id is kept in the repository's NFFulltextIndexInfo rows, which GetDocIdsForProject reads.
    /// </summary>
    [Export(typeof(INFFulltextSearchDataService))]
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NFDtSearchFulltextSearchDataService : INFFulltextSearchDataService, IDisposable
    {
        /// <summary>
        /// The index job now executing, or null; Index sets it around Execute, and UpdateIsRunning
        /// and CancelOperation read it, possibly from other threads.
        /// </summary>
        private IndexJob runningJob;

        /// <summary>
        /// The nodes to index, handed to the index job one at a time.
        /// </summary>
        private class NFNodeDataSource : DataSource
        {
            private readonly IList<Tuple<Dictionary<string, string>, string>> documents;
            private int index;

            public NFNodeDataSource(IList<Tuple<Dictionary<string, string>, string>> Documents) { documents = Documents; }

            /// <summary>
            /// Lets the engine start over from the first document.
            /// </summary>
            public override bool Rewind() { index = 0; return true; }

            public override bool GetNextDoc()
            {
                // Returning false tells the engine no documents are left.
                if (index >= documents.Count)
                    return false;
                // Each field becomes a header field of the index document; the search reads DocId,
                // ProjectId, Url, *Title, *Parent and type back from them.
                foreach (var field in documents[index].Item1)
                    Stream.SetDocumentHeaderVar(field.Key, field.Value);
                Stream.SetDocumentHeaderDate(DateTime.Now);
                // The position advances only after the body is written, so each call emits exactly
                // one document.
                Stream.WriteBytes(documents[index++].Item2);
                return true;
            }
        }

        public void Dispose()
        {
        }

        public bool UpdateIsRunning()
        {
            return runningJob != null;
        }

        public bool GetIndexMetaData(NFRepository Repository, ref Int64 DocCount, ref Int64 ObsoleteDocCount, ref Int64 Fragmentation, ref UInt64 Size, ref Int64 PercentFull, ref DateTime CreatedDate, ref DateTime CompressedDate, ref DateTime UpdatedDate)
        {
            // Without the folder the method returns false and leaves every ref argument as passed
            // in.
            var folder = new DirectoryInfo(Repository.CompleteFulltextIndexPath);
            if (!folder.Exists)
                return false;
            // Only DocCount, Size, CreatedDate and UpdatedDate are set, the other ref arguments
            // keep their values; DocCount is the total line count of the folder's files and Size
            // their total length in bytes.
            DocCount = 0;
            Size = 0;
            foreach (FileInfo file in folder.GetFiles())
            {
                DocCount += File.ReadAllLines(file.FullName).Length;
                Size += (UInt64)file.Length;
            }
            CreatedDate = folder.CreationTime;
            UpdatedDate = folder.LastWriteTime;
            return true;
        }

        public NFFulltextIndexResult CreateUpdateIndex(NFRepository Repository, bool TitlesAndFiles, bool Annotations, bool Update = false, bool CacheText = false)
        {
            // A full run creates a new index unless Update is set, always records doc ids, and
            // keeps only the kinds of object that TitlesAndFiles and Annotations select.
            return Index(Repository, store => store.GetProjects().SelectMany(project => ProjectNodes(store, project.Id, TitlesAndFiles, Annotations)).ToList(), !Update, true);
        }

        public NFFulltextIndexResult UpdateIndexForProject(NFRepository Repository, Guid ProjectGuid, bool UpdateInDatabase = true, bool CacheText = false)
        {
            // Adds to the existing index and tags the result with the project.
            NFFulltextIndexResult result = Index(Repository, store => ProjectNodes(store, ProjectGuid), false, UpdateInDatabase);
            result.ProjectGuid = ProjectGuid;
            return result;
        }

        public NFFulltextIndexResult UpdateIndexForNodes(NFRepository Repository, IList<NFNode> NodeList, bool UpdateInDatabase = true, bool CacheText = false)
        {
            // The given nodes are indexed as passed, without reloading them from the store.
            return Index(Repository, store => NodeList.Cast<NFDomainObject>().ToList(), false, UpdateInDatabase);
        }

        public NFFulltextIndexResult UpdateIndexForAnnotations(NFRepository Repository, IList<NFAnnotation> AnnotationList, bool UpdateInDatabase = true, bool CacheText = false)
        {
            return Index(Repository, store => AnnotationList.Cast<NFDomainObject>().ToList(), false, UpdateInDatabase);
        }

        public void UpdateIndexForNodesBackground(NFRepository Repository, IList<NFNode> NodeList, bool UpdateInDatabase = true, bool CacheText = false)
        {
            // Fire and forget: the result is discarded, so failures caught by Index show nowhere.
            Task.Run(() => UpdateIndexForNodes(Repository, NodeList, UpdateInDatabase, CacheText));
        }

        public void UpdateIndexForAnnotationsBackground(NFRepository Repository, IList<NFAnnotation> AnnotationList, bool UpdateInDatabase = true, bool CacheText = false)
        {
            Task.Run(() => UpdateIndexForAnnotations(Repository, AnnotationList, UpdateInDatabase, CacheText));
        }

        public IList<NFFulltextIndexWordItem> ListWords(NFRepository Repository, out NFFulltextIndexResult Result, string Word, int Range = 10)
        {
            // Lists every word of the index, with no filter and no limit, to pick a window from
            // it.
            List<NFFulltextIndexWordItem> words = List(Repository, out Result, "", 0);
            // The window centres on the first listed word that sorts ordinally at or after the
            // lowercased request; when none does, it centres just past the end.
            int at = words.FindIndex(w => string.CompareOrdinal(w.Word, (Word ?? "").ToLowerInvariant()) >= 0);
            if (at < 0)
                at = words.Count;
            // With 100 words, Range 10 and a match at 50, first is 40 and the count min(100, 61) -
            // 40 = 21, words 40 to 60; with no match (at = 100) first is 90 and the count 10, the
            // last ten words; an empty list yields an empty range.
            int first = Math.Max(0, at - Range);
            return words.GetRange(first, Math.Min(words.Count, at + Range + 1) - first);
        }

        public IList<NFFulltextIndexWordItem> ListMatchingWords(NFRepository Repository, out NFFulltextIndexResult Result, string Word, int Limit, NFFulltextSearchFlags SearchFlags, int Fuzzines = 0)
        {
            return List(Repository, out Result, Word, Limit);
        }

        /// <summary>
        /// Finds the index documents that hold the request's words; FilterDocIds, when it names any, keeps
        /// only those documents, else a ProjectGuid keeps the project's.
        /// </summary>
        public IList<NFFulltextSearchResultItem> GetSearchResults(NFRepository Repository, Guid ProjectGuid, out NFFulltextIndexResult Result, string Request, string BooleanConditions, string FileConditions, IEnumerable<int> FilterDocIds, NFFulltextSearchFlags SearchFlags, bool SearchInFileContents = true, int Fuzziness = 1, int MaxDocsToRetrieve = 0, bool GetPreview = true, int PreviewContextSize = 15)
        {
            // A missing index folder yields an empty list and a NotFound result.
            Result = NewResult(Repository);
            Result.ProjectGuid = ProjectGuid;
            var items = new List<NFFulltextSearchResultItem>();
            if (!Found(Repository, Result))
                return items;
            var job = new SearchJob { Request = Request };
            job.IndexesToSearch.Add(Repository.CompleteFulltextIndexPath);
            job.Execute();
            // A null or empty FilterDocIds means no doc-id filter; ids are compared as text with
            // the DocId field.
            var docIds = FilterDocIds == null || !FilterDocIds.Any() ? null : new HashSet<string>(FilterDocIds.Select(id => id.ToString()));
            // GetNthDoc returns false past the last hit, which ends the loop.
            for (int i = 0; job.Results.GetNthDoc(i); i++)
            {
                // ProjectId is compared with the Guid's default text form, the form Index writes;
                // an empty ProjectGuid with no doc-id filter keeps every hit.
                if (docIds != null ? !docIds.Contains(job.Results.DocField("DocId")) : ProjectGuid != Guid.Empty && job.Results.DocField("ProjectId") != ProjectGuid.ToString())
                    continue;
                // Zero means no limit; the check follows filtering, so at most that many matching
                // items are returned.
                if (MaxDocsToRetrieve > 0 && items.Count == MaxDocsToRetrieve)
                    break;
                // Score and hit counts are fixed values rather than engine figures; UserFields
                // holds only those of type, parenttype and parentguid that the document carries.
                items.Add(new NFFulltextSearchResultItem
                {
                    Filename = "elvobex://" + Repository.EnginePostfix + ":" + job.Results.DocField("Url"), Title = job.Results.DocField("*Title"), Parent = job.Results.DocField("*Parent"), DocDate = job.Results.DocDate,
                    DocId = int.Parse(job.Results.DocField("DocId")), ScorePercent = 100, HitCount = 1, HitsByWord = new string[0], HitDetails = new string[0], HitHighlightingXml = "",
                    UserFields = new[] { "type", "parenttype", "parentguid" }.Where(n => job.Results.DocField(n) != null).ToDictionary(n => n, n => job.Results.DocField(n))
                });
            }
            return items;
        }

        public void CancelOperation()
        {
            // Copied to a local because Index can clear the field between the check and the call.
            IndexJob job = runningJob;
            if (job != null)
                job.Cancel();
        }

        private static NFFulltextIndexResult NewResult(NFRepository Repository)
        {
            return new NFFulltextIndexResult { RepositoryGuid = Repository.Id, EnginePostfix = Repository.EnginePostfix };
        }

        private static bool Found(NFRepository Repository, NFFulltextIndexResult Result)
        {
            if (Directory.Exists(Repository.CompleteFulltextIndexPath))
                return true;
            Result.ResultCode = NFFulltextIndexResultCode.NotFound;
            Result.ErrorMessage = "Full-text index not found: " + Repository.CompleteFulltextIndexPath;
            return false;
        }

        private static List<NFFulltextIndexWordItem> List(NFRepository Repository, out NFFulltextIndexResult Result, string Word, int Limit)
        {
            Result = NewResult(Repository);
            if (!Found(Repository, Result))
                return new List<NFFulltextIndexWordItem>();
            // Each listed word becomes an item with its document count.
            var job = new ListIndexJob { IndexPath = Repository.CompleteFulltextIndexPath, ListIndexFilter = Word, MaxWordsToRetrieve = Limit };
            job.Execute();
            return job.Words.Select(w => new NFFulltextIndexWordItem { Word = w.Key, DocCount = w.Value }).ToList();
        }

        /// <summary>
        /// A project's objects to index: with titles and files its structure nodes, list items and documents, with
        /// annotations its annotations.
        /// </summary>
        private static IEnumerable<NFDomainObject> ProjectNodes(NFRepositoryDataService store, Guid projectGuid, bool titlesAndFiles = true, bool annotations = true)
        {
            var nodes = new List<NFDomainObject>();
            NFProject project = store.GetProject(projectGuid, Recursive: true);
            if (project == null)
                throw new NFException("Project not found: " + projectGuid);
            // Structure nodes are walked depth-first from the roots with an explicit stack, so
            // every descendant is collected at any depth, though not in display order.
            var pending = new Stack<NFStructureNode>(project.RootNodes);
            while (pending.Count > 0)
            {
                NFStructureNode node = pending.Pop();
                nodes.Add(node);
                foreach (NFStructureNode child in node.Children)
                    pending.Push(child);
            }
            nodes.AddRange(store.QueryListItems(projectGuid, null, projectGuid, NFDomainObjectType.Project, ReduceSyncGroups: false));
            nodes.AddRange(store.GetDocumentsForProject(projectGuid));
            nodes.AddRange(store.GetAllAnnotationsForProject(projectGuid));
            // Filtering happens after loading: annotations are kept when annotations is set, every
            // other object when titlesAndFiles is.
            return nodes.Where(n => n is NFAnnotation ? annotations : titlesAndFiles);
        }

        /// <summary>
        /// What a result's file name names after its engine, as the Manager's search reads it: the project, the kind
        /// (nfnode, nfannotation, or nffile for a document, whose main file stands with no project) and the object.
        /// </summary>
        private static string Url(NFDomainObject domainObject)
        {
            var document = domainObject as NFDocument;
            // The main file is the first one whose extension, without a leading dot, is not
            // exactly "xfdf"; a document without one falls back to the node form below.
            NFFile file = document == null ? null : document.Files.FirstOrDefault(f => f.Extension.TrimStart('.') != "xfdf");
            if (file != null)
                return Guid.Empty + "/nffile/" + file.Id + "|" + file.Name;
            // Annotations give "<project id>/nfannotation/<id>", every other object "<project
            // id>/nfnode/<id>".
            return domainObject.MyProjectId + (domainObject is NFAnnotation ? "/nfannotation/" : "/nfnode/") + domainObject.Id;
        }

        /// <summary>
        /// The words of a node: title and remarks, a document's file names and the text of its
        /// stored files, an annotation's text.
        /// </summary>
        private static string Words(NFRepositoryDataService store, NFDomainObject domainObject)
        {
            var text = new StringBuilder();
            var node = domainObject as NFNode;
            // A node contributes title and remarks, an annotation its name and text, one line
            // each.
            if (node != null)
                text.AppendLine(node.Title).AppendLine(node.Remarks);
            var annotation = domainObject as NFAnnotation;
            if (annotation != null)
                text.AppendLine(annotation.Name).AppendLine(annotation.ContentText);
            var document = domainObject as NFDocument;
            if (document != null)
                foreach (NFFile file in document.Files)
                {
                    // Name and extension are joined with a dot as stored.
                    text.AppendLine(file.Name + "." + file.Extension);
                    byte[] content = store.ReadFileContent(file.Id);
                    if (content != null)
                        text.AppendLine(Encoding.UTF8.GetString(content));
                }
            return text.ToString();
        }

        private NFFulltextIndexResult Index(NFRepository Repository, Func<NFRepositoryDataService, IEnumerable<NFDomainObject>> Nodes, bool Create, bool UpdateInDatabase)
        {
            NFFulltextIndexResult result = NewResult(Repository);
            try
            {
                // A fresh store per run, opened on the repository being indexed.
                var store = new NFRepositoryDataService();
                store.Initialize(Repository, false);
                List<NFDomainObject> nodes = Nodes(store).ToList();
                // Nodes that already have stored infos keep their doc ids, so re-indexing a node
                // reuses its id.
                var known = store.GetFulltextIndexInfos(nodes.Select(n => n.Id).ToList()).ToDictionary(i => i.Id);
                // New nodes get ids past the current maximum: with a maximum of 41 and two new
                // nodes they get 42 and 43, each as both first and last id.
                int lastDocId = store.MaxFulltextDocId();
                var documents = new List<Tuple<Dictionary<string, string>, string>>();
                var infos = new List<NFFulltextIndexInfo>();
                foreach (NFDomainObject node in nodes)
                {
                    NFFulltextIndexInfo info;
                    if (!known.TryGetValue(node.Id, out info))
                    {
                        info = NFFulltextIndexInfo.GetInstance(node);
                        info.FulltextIndexIdFirst = info.FulltextIndexIdLast = ++lastDocId;
                    }
                    infos.Add(info);
                    // Header fields for the search: ProjectId and DocId for filtering, *Title,
                    // *Parent, Url and type for the result item.
                    var fields = new Dictionary<string, string>
                    {
                        { "*Name", node.Id.ToString() },
                        { "*Title", node is NFNode ? ((NFNode)node).Title : ((NFAnnotation)node).Name },
                        { "*Parent", node.MyProjectId.ToString() },
                        { "ProjectId", node.MyProjectId.ToString() },
                        { "DocId", info.FulltextIndexIdFirst.ToString() },
                        { "Url", Url(node) },
                        { "type", node.DomainObjectType.ToString() }
                    };
                    var annotation = node as NFAnnotation;
                    if (annotation != null)
                    {
                        // An annotation's parent is its list item when it has one, else its
                        // structure node; with neither, parentguid is the empty Guid.
                        fields["parenttype"] = ((int)(annotation.ListItemId.HasValue ? NFDomainObjectType.ListItem : NFDomainObjectType.StructureNode)).ToString();
                        fields["parentguid"] = (annotation.ListItemId ?? annotation.StructureNodeId ?? Guid.Empty).ToString();
                    }
                    documents.Add(Tuple.Create(fields, Words(store, node)));
                }
                // ActionCreate starts a new index, ActionAdd adds the data source's documents to
                // it.
                var job = new IndexJob { IndexPath = Repository.CompleteFulltextIndexPath, ActionCreate = Create, ActionAdd = true, DataSourceToIndex = new NFNodeDataSource(documents) };
                // Published so UpdateIsRunning and CancelOperation see the job; the finally clears
                // it even when Execute throws.
                runningJob = job;
                try
                {
                    // A false result, from a cancel or an engine failure, ends the run as Aborted
                    // and leaves the stored infos unchanged.
                    if (!job.Execute())
                    {
                        result.ResultCode = NFFulltextIndexResultCode.Aborted;
                        return result;
                    }
                }
                finally
                {
                    runningJob = null;
                }
                // Infos, including newly assigned doc ids, are saved only after a successful job
                // and only when UpdateInDatabase is set.
                if (UpdateInDatabase)
                    store.SaveFulltextIndexInfos(infos);
            }
            catch (Exception exception)
            {
                // Any exception ends as OtherException with its message instead of being thrown.
                result.ResultCode = NFFulltextIndexResultCode.OtherException;
                result.ErrorMessage = exception.Message;
            }
            return result;
        }
    }
}
