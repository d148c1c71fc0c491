using System;
using System.Collections.Generic;
using System.Data.Common;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    // The members over any kind of domain object (NFRepositoryDataService.cs): each kind's table of the
    // plain schema, a whole project written anew, and own copies of documents that another project holds.
    public partial class NFRepositoryDataService
    {
        private static string DomainObjectTable(NFDomainObjectType domainObjectType)
        {
            switch (domainObjectType)
            {
                case NFDomainObjectType.Project: return "NFProject";
                case NFDomainObjectType.StructureNode: return "NFStructureNode";
                case NFDomainObjectType.RelationColumn: return "NFRelationColumn";
                case NFDomainObjectType.ListItem: return "NFListItem";
                case NFDomainObjectType.Annotation: return "NFAnnotation";
                case NFDomainObjectType.Document: return "NFDocument";
                case NFDomainObjectType.File: return "NFFile";
                case NFDomainObjectType.Attachment: return "NFAttachment";
                case NFDomainObjectType.Tag: return "NFTag";
                default: return null;
            }
        }

        /// <summary>
        /// Removes a project's rows with its nodes' annotations, tags and attachments; its documents stay.
        /// True when the project's own row was there.
        /// </summary>
        private static bool RemoveProjectRows(DbConnection connection, DbTransaction transaction, Guid projectGuid)
        {
            const string nodes = "StructureNodeId IN (SELECT Id FROM NFStructureNode WHERE ProjectId=@p0) OR ListItemId IN (SELECT Id FROM NFListItem WHERE ProjectId=@p0)";
            foreach (string table in new[] { "NFAnnotation", "NFTag" })
                Execute(connection, transaction, "DELETE FROM " + table + " WHERE ProjectId=@p0 OR RelationColumnId IN (SELECT Id FROM NFRelationColumn WHERE ProjectId=@p0) OR " + nodes, projectGuid);
            Execute(connection, transaction, "DELETE FROM NFAttachment WHERE " + nodes, projectGuid);
            foreach (string table in new[] { "NFListItem", "NFRelationColumn", "NFStructureNode" })
                Execute(connection, transaction, "DELETE FROM " + table + " WHERE ProjectId=@p0", projectGuid);
            return Execute(connection, transaction, "DELETE FROM NFProject WHERE Id=@p0", projectGuid) > 0;
        }

        /// <summary>
        /// Stores a copy of a document of the source repository in the given project, with new ids for
        /// it and its files and the files' contents; null when it can't be saved.
        /// </summary>
        private NFDocument CopyDocument(NFDocument document, Guid projectGuid, INFRepositoryDataService sourceRepositoryDataService)
        {
            NFDocument copy = (NFDocument)document.CreateClone(false, false);
            copy.MyProjectId = projectGuid;
            var contents = new List<byte[]>();
            foreach (NFFile file in document.Files)
            {
                copy.AddFile((NFFile)file.CreateClone(false, false));
                var source = sourceRepositoryDataService as NFRepositoryDataService;
                contents.Add(source == null ? null : source.ReadFileContent(file.Id));
            }
            var bag = new NFConcurrencyItemBag();
            if (SaveDocument(copy, ref bag, false) != NFSaveResult.Ok)
                return null;
            for (int i = 0; i < contents.Count; i++)
                if (contents[i] != null)
                    WriteFileContent(copy.Files[i].Id, contents[i]);
            return copy;
        }
    }
}
