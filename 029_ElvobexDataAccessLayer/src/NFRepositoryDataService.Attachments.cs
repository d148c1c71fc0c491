/*
 * Maps annotations, attachments and tags between their entity objects and the rows of
 * NFAnnotation, NFAttachment and NFTag, reads file rows, and removes documents together with
 * everything stored under them. Each kind has one column-list constant shared by its writer and
 * its reader: the writer hands the shared Write helper its values in exactly that order, and the
 * reader selects Id plus the same list, so row index k+1 holds the k-th listed column. Readers
 * build each entity from its row and mark it Unchanged. Queries take a WHERE fragment whose @p0,
 * @p1 and further placeholders take the passed values in order.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    // Annotations, attachments and tags of the plain schema (see NFRepositoryDataService.Store.cs): one
    // row an object, its parent links as the entities hold them, MyProjectId for the owning project.
    public partial class NFRepositoryDataService
    {
        /// <summary>
        /// Column definitions for the owning project and the six possible parent links; CHAR(36)
        /// fits a Guid in its hyphenated text form, and the trailing comma and space let more
        /// definitions follow.
        /// </summary>
        private const string links = "MyProjectId CHAR(36), ProjectId CHAR(36), StructureNodeId CHAR(36), RelationColumnId CHAR(36), ListItemId CHAR(36), DocumentId CHAR(36), FileId CHAR(36), ";

        /// <summary>
        /// The parent a row of NFAnnotation or NFTag hangs on, whatever kind of node it is.
        /// </summary>
        private const string anyParent = "(ProjectId=@p0 OR StructureNodeId=@p0 OR RelationColumnId=@p0 OR ListItemId=@p0 OR DocumentId=@p0 OR FileId=@p0)";

        /// <summary>
        /// The order here must match the argument order in WriteAnnotation and the r[1]..r[19]
        /// indices in QueryAnnotations, so a new column means changing all three together.
        /// </summary>
        private const string annotationColumns = "MyProjectId,ProjectId,StructureNodeId,RelationColumnId,ListItemId,DocumentId,FileId,Name,Category,ContentText,ContentBlob,ContentTextMimeFormat,ContentBlobMimeFormat,SourceMimeFormat,ReadOnly,NeedsFulltextIndexUpdate,LogicalType,UpdatedOn,Culture";

        /// <summary>
        /// Order shared with WriteAttachment and the r[1]..r[18] indices in QueryAttachments.
        /// </summary>
        private const string attachmentColumns = "MyProjectId,DocumentId,StructureNodeId,ListItemId,AttachmentType,Uri,TargetType,TargetValue1,TargetValue2,Page,Sheet,RangeStart,RangeEnd,ShowUriDisplayValue,UriDisplayValue,FileSourceImageSmall,FileSourceImageLarge,Category";

        /// <summary>
        /// Order shared with WriteTag and the r[1]..r[20] indices in QueryTags.
        /// </summary>
        private const string tagColumns = "MyProjectId,ProjectId,StructureNodeId,RelationColumnId,ListItemId,DocumentId,FileId,Name,Category,Context,ContextValue,Type,ValueString,ValueGuid,ValueLong,ValueDouble,ValueBool,ValueDateTime,ValueBlob,SortIndex";

        /// <summary>
        /// Values go one for one with annotationColumns; the booleans go out as 1 or 0, which
        /// QueryAnnotations turns back with Convert.ToBoolean.
        /// </summary>
        private static void WriteAnnotation(DbConnection connection, DbTransaction transaction, NFAnnotation a)
        {
            Write(connection, transaction, a, "NFAnnotation", annotationColumns, a.MyProjectId, a.ProjectId, a.StructureNodeId, a.RelationColumnId, a.ListItemId, a.DocumentId, a.FileId,
                a.Name, a.Category, a.ContentText, a.ContentBlob, a.ContentTextMimeFormat, a.ContentBlobMimeFormat, a.SourceMimeFormat, a.ReadOnly ? 1 : 0, a.NeedsFulltextIndexUpdate ? 1 : 0, a.LogicalType, a.UpdatedOn, a.Culture);
        }

        /// <summary>
        /// The fragment follows WHERE directly, so it may also carry ORDER BY, LIMIT and OFFSET, as
        /// QueryAnnotationPage appends.
        /// </summary>
        private static List<NFAnnotation> QueryAnnotations(DbConnection connection, string where, params object[] values)
        {
            var annotations = new List<NFAnnotation>();
            foreach (object[] r in Query(connection, "SELECT Id," + annotationColumns + " FROM NFAnnotation WHERE " + where, values))
            {
                // The row Id is taken with .Value, MyProjectId turns NULL into Guid.Empty, and the
                // six parent links stay null where the row has none.
                var a = new NFAnnotation { Id = Id(r[0]).Value, MyProjectId = Id(r[1]) ?? Guid.Empty, ProjectId = Id(r[2]), StructureNodeId = Id(r[3]), RelationColumnId = Id(r[4]), ListItemId = Id(r[5]), DocumentId = Id(r[6]), FileId = Id(r[7]) };
                a.Name = Text(r[8]);
                a.Category = Text(r[9]);
                a.ContentText = Text(r[10]);
                // The as cast yields null for DBNull, so an annotation without blob content reads
                // back with a null ContentBlob.
                a.ContentBlob = r[11] as byte[];
                a.ContentTextMimeFormat = Text(r[12]);
                a.ContentBlobMimeFormat = Text(r[13]);
                a.SourceMimeFormat = Text(r[14]);
                // ReadOnly, NeedsFulltextIndexUpdate and LogicalType must be non-null in the
                // store: Convert.ToBoolean and Convert.ToInt32 throw on DBNull.
                a.ReadOnly = Convert.ToBoolean(r[15]);
                a.NeedsFulltextIndexUpdate = Convert.ToBoolean(r[16]);
                a.LogicalType = Convert.ToInt32(r[17]);
                a.UpdatedOn = Date(r[18]);
                a.Culture = Text(r[19]);
                a.State = NFEntityState.Unchanged;
                annotations.Add(a);
            }
            return annotations;
        }

        /// <summary>
        /// Annotations in pages of PageSize (PageNumber counts from 0); a PageSize of 0 reads all.
        /// </summary>
        private IEnumerable<NFAnnotation> QueryAnnotationPage(Guid? projectGuid, bool filterByNeedsFulltextIndexUpdate, int pageNumber, int pageSize)
        {
            // A null projectGuid makes "@p0 IS NULL" true, so the project test drops out and
            // annotations of every project are read.
            string where = "(@p0 IS NULL OR MyProjectId=@p0)";
            if (filterByNeedsFulltextIndexUpdate)
                where += " AND NeedsFulltextIndexUpdate=1";
            // QueryAnnotations fills a list before the connection is disposed. Example: pageNumber
            // 2 and pageSize 50 give LIMIT 50 OFFSET 100, rows 101 to 150 in Id order; ordering by
            // Id keeps pages from overlapping between calls.
            using (DbConnection connection = OpenConnection())
                return pageSize > 0
                    ? QueryAnnotations(connection, where + " ORDER BY Id LIMIT @p1 OFFSET @p2", projectGuid, pageSize, pageNumber * pageSize)
                    : QueryAnnotations(connection, where, projectGuid);
        }

        private static void WriteAttachment(DbConnection connection, DbTransaction transaction, NFAttachment a)
        {
            // A Guid.Empty DocumentId is stored as NULL, and QueryAttachments turns NULL back into
            // Guid.Empty, so an attachment without a document keeps that value through a save and
            // a read.
            Write(connection, transaction, a, "NFAttachment", attachmentColumns, a.MyProjectId, a.DocumentId == Guid.Empty ? null : (object)a.DocumentId, a.StructureNodeId, a.ListItemId,
                a.AttachmentType, a.Uri, a.TargetType, a.TargetValue1, a.TargetValue2, a.Page, a.Sheet, a.RangeStart, a.RangeEnd, a.ShowUriDisplayValue ? 1 : 0, a.UriDisplayValue,
                a.FileSourceImageSmall, a.FileSourceImageLarge, a.Category);
        }

        /// <summary>
        /// Runs a save of attachments; one whose document is not in the repository answers ParentMissing.
        /// </summary>
        private NFSaveResult SaveAttachmentList(IEnumerable<NFAttachment> attachments)
        {
            // The parent check runs on its own connection before any write: deleted attachments
            // and those without a document are skipped, and the first whose DocumentId has no
            // NFDocument row stops the save before anything is written.
            using (DbConnection connection = OpenConnection())
                foreach (NFAttachment attachment in attachments)
                    if (attachment.State != NFEntityState.Deleted && attachment.DocumentId != Guid.Empty
                        && Query(connection, "SELECT Id FROM NFDocument WHERE Id=@p0", attachment.DocumentId).Count == 0)
                    {
                        // The failing attachment is kept for the caller to inspect after
                        // ParentMissing.
                        lastFailedUpdateDomainObjects = new List<NFDomainObject> { attachment };
                        return NFSaveResult.ParentMissing;
                    }
            // The sequence is enumerated a second time here; the first attachment, or null for an
            // empty sequence, goes to SaveInTransaction together with a callback that writes every
            // attachment and collects it in saved.
            return SaveInTransaction(attachments.FirstOrDefault(), (connection, transaction, saved) =>
            {
                foreach (NFAttachment attachment in attachments)
                {
                    WriteAttachment(connection, transaction, attachment);
                    saved.Add(attachment);
                }
            });
        }

        private List<NFAttachment> QueryAttachments(DbConnection connection, string where, params object[] values)
        {
            var attachments = new List<NFAttachment>();
            // Each matching row costs one further query for its document.
            foreach (object[] r in Query(connection, "SELECT Id," + attachmentColumns + " FROM NFAttachment WHERE " + where, values))
            {
                var a = new NFAttachment { Id = Id(r[0]).Value, MyProjectId = Id(r[1]) ?? Guid.Empty, DocumentId = Id(r[2]) ?? Guid.Empty, StructureNodeId = Id(r[3]), ListItemId = Id(r[4]) };
                a.AttachmentType = Convert.ToInt32(r[5]);
                a.Uri = Text(r[6]);
                a.TargetType = Convert.ToInt32(r[7]);
                a.TargetValue1 = Text(r[8]);
                a.TargetValue2 = Text(r[9]);
                a.Page = Convert.ToInt32(r[10]);
                a.Sheet = Convert.ToInt32(r[11]);
                a.RangeStart = Text(r[12]);
                a.RangeEnd = Text(r[13]);
                a.ShowUriDisplayValue = Convert.ToBoolean(r[14]);
                a.UriDisplayValue = Text(r[15]);
                a.FileSourceImageSmall = r[16] as byte[];
                a.FileSourceImageLarge = r[17] as byte[];
                a.Category = Text(r[18]);
                // The document is looked up by DocumentId and set only when found, so an
                // attachment whose document is gone keeps whatever Document the new object had.
                var document = Query(connection, "SELECT Id, ProjectId, Title, Remarks FROM NFDocument WHERE Id=@p0", a.DocumentId);
                if (document.Count > 0)
                    a.Document = ReadDocument(connection, document[0]);
                a.State = NFEntityState.Unchanged;
                attachments.Add(a);
            }
            return attachments;
        }

        /// <summary>
        /// Opens its own connection; the inner overload returns a filled list, so nothing is read
        /// after the connection is disposed.
        /// </summary>
        private IEnumerable<NFAttachment> QueryAttachments(string where, params object[] values)
        {
            using (DbConnection connection = OpenConnection())
                return QueryAttachments(connection, where, values);
        }

        private static void WriteTag(DbConnection connection, DbTransaction transaction, NFTag t)
        {
            // ValueBool is written as 1 or 0; QueryTags turns it back with Convert.ToBoolean.
            Write(connection, transaction, t, "NFTag", tagColumns, t.MyProjectId, t.ProjectId, t.StructureNodeId, t.RelationColumnId, t.ListItemId, t.DocumentId, t.FileId,
                t.Name, t.Category, t.Context, t.ContextValue, t.Type, t.ValueString, t.ValueGuid, t.ValueLong, t.ValueDouble, t.ValueBool ? 1 : 0, t.ValueDateTime, t.ValueBlob, t.SortIndex);
        }

        private static List<NFTag> QueryTags(DbConnection connection, string where, params object[] values)
        {
            var tags = new List<NFTag>();
            foreach (object[] r in Query(connection, "SELECT Id," + tagColumns + " FROM NFTag WHERE " + where, values))
            {
                var t = new NFTag { Id = Id(r[0]).Value, MyProjectId = Id(r[1]) ?? Guid.Empty, ProjectId = Id(r[2]), StructureNodeId = Id(r[3]), RelationColumnId = Id(r[4]), ListItemId = Id(r[5]), DocumentId = Id(r[6]), FileId = Id(r[7]) };
                t.Name = Text(r[8]);
                t.Category = Text(r[9]);
                t.Context = Text(r[10]);
                t.ContextValue = Text(r[11]);
                t.Type = Text(r[12]);
                t.ValueString = Text(r[13]);
                // The typed value columns tolerate NULL: ValueGuid reads as Guid.Empty, ValueLong,
                // ValueDouble and SortIndex as 0, and ValueDateTime as null; ValueBool has no such
                // guard.
                t.ValueGuid = Id(r[14]) ?? Guid.Empty;
                t.ValueLong = r[15] == DBNull.Value ? 0 : Convert.ToInt64(r[15]);
                t.ValueDouble = r[16] == DBNull.Value ? 0 : Convert.ToDouble(r[16]);
                t.ValueBool = Convert.ToBoolean(r[17]);
                // A date stored as text is parsed with the invariant culture, so the result does
                // not depend on the machine's regional settings.
                t.ValueDateTime = r[18] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r[18], CultureInfo.InvariantCulture);
                t.ValueBlob = r[19] as byte[];
                t.SortIndex = r[20] == DBNull.Value ? 0 : Convert.ToInt32(r[20]);
                t.State = NFEntityState.Unchanged;
                tags.Add(t);
            }
            return tags;
        }

        /// <summary>
        /// Hangs a node's annotations and tags on it, as the With... flags ask.
        /// </summary>
        private static void LoadAnnotationsAndTags(DbConnection connection, NFNode node, bool withAnnotations, bool withTags)
        {
            // The node's state is saved and restored, so whatever AddAnnotation and AddTag do to
            // it, the node ends in the state it began with. anyParent matches node.Id in any of
            // the six link columns, so this works for every kind of node.
            NFEntityState state = node.State;
            if (withAnnotations)
                foreach (NFAnnotation annotation in QueryAnnotations(connection, anyParent, node.Id))
                {
                    node.AddAnnotation(annotation);
                    annotation.State = NFEntityState.Unchanged;
                }
            if (withTags)
                foreach (NFTag tag in QueryTags(connection, anyParent, node.Id))
                {
                    node.AddTag(tag);
                    tag.State = NFEntityState.Unchanged;
                }
            node.State = state;
        }

        /// <summary>
        /// Removes documents with their files, file contents, attachments, annotations and tags.
        /// </summary>
        private static int RemoveDocuments(DbConnection connection, DbTransaction transaction, string where, object key)
        {
            // The subqueries are built as text so the one key fills @p0 in every statement. Rows
            // that hang on files and documents go first and NFDocument last, because deleting
            // NFFile or NFDocument earlier would empty the subqueries that find those dependent
            // rows. The result is what Execute answers for the final document delete.
            string documents = "SELECT Id FROM NFDocument WHERE " + where;
            string files = "SELECT Id FROM NFFile WHERE DocumentId IN (" + documents + ")";
            // NFFileContent rows share their Id with the file they belong to.
            Execute(connection, transaction, "DELETE FROM NFFileContent WHERE Id IN (" + files + ")", key);
            foreach (string table in new[] { "NFAnnotation", "NFTag" })
                Execute(connection, transaction, "DELETE FROM " + table + " WHERE DocumentId IN (" + documents + ") OR FileId IN (" + files + ")", key);
            Execute(connection, transaction, "DELETE FROM NFAttachment WHERE DocumentId IN (" + documents + ")", key);
            Execute(connection, transaction, "DELETE FROM NFFile WHERE DocumentId IN (" + documents + ")", key);
            return Execute(connection, transaction, "DELETE FROM NFDocument WHERE " + where, key);
        }

        private static NFFile ReadFile(object[] row)
        {
            // Expected column order: Id, DocumentId, Name, Extension, Size, Hash, MimeType,
            // SourceType, PageCount, FilenameSource, FileLastWriteOn, ReferencedOn; Size and
            // PageCount must be non-null.
            NFFile file = new NFFile { Id = Id(row[0]).Value, DocumentId = Id(row[1]), Name = Text(row[2]), Extension = Text(row[3]), Size = Convert.ToInt64(row[4]), Hash = Text(row[5]), MimeType = Text(row[6]), SourceType = Text(row[7]) };
            file.PageCount = Convert.ToInt32(row[8]);
            file.FilenameSource = Text(row[9]);
            file.FileLastWriteOn = Date(row[10]);
            file.ReferencedOn = Date(row[11]);
            file.State = NFEntityState.Unchanged;
            return file;
        }

        private const string byFilename = "LOWER(Name)=LOWER(@p0) AND LOWER(Extension)=LOWER(@p1)";
    }
}
