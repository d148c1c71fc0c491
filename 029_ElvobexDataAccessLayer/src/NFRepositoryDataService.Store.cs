/*
 * Keeps a repository's tables in a MySQL or SQLite database through plain ADO.NET commands. Every
 * statement goes through CreateCommand, which binds positional @p0, @p1 … parameters. Execute or
 * the Query pair then runs it on a connection from OpenConnection, and the caller disposes that
 * connection. Domain objects are saved by Write, which picks INSERT, UPDATE or DELETE from the
 * object's state, and SaveInTransaction wraps a whole save and resets states only after commit.
 * ReadProjectTables and WriteProjectTables move one project's rows as column-name dictionaries in
 * projectTables order, while the Read helpers turn raw column values back into objects.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Devart.Data.MySql;
using Elvobex.Common;
using ZetaLongPaths;

namespace Elvobex.DataAccessLayer
{
    // The repository's tables over plain ADO.NET through the Devart providers (one schema for MySQL
    // and SQLite), since no schema ships for NFDbContext7; the table names are those NFDbContext7 maps.
    public partial class NFRepositoryDataService
    {
        /// <summary>
        /// Id columns are CHAR(36) holding the text form of a Guid, which is why CreateCommand
        /// binds every Guid as a string and Id() parses one back; booleans live in INT columns as 0
        /// or 1. IF NOT EXISTS lets every statement run again over an existing database without
        /// error.
        /// </summary>
        private static readonly string[] schema =
        {
            "CREATE TABLE IF NOT EXISTS NFProject (Id CHAR(36) NOT NULL PRIMARY KEY, Title VARCHAR(400), Remarks TEXT, SortIndex INT, Category VARCHAR(200), LogicalType INT, FilesInFilesystem INT, FileWorkspacePath TEXT, TagDefinitionsSource TEXT, OutOfBandMode INT, ExternalId1 TEXT, ReferencedOn DATETIME, OutOfBandModeControl INT, " + stamps + ")",
            "CREATE TABLE IF NOT EXISTS NFStructureNode (Id CHAR(36) NOT NULL PRIMARY KEY, ProjectId CHAR(36) NOT NULL, ParentId CHAR(36), Title VARCHAR(400), Remarks TEXT, SortIndex INT, LogicalType INT, Category VARCHAR(200), LinkedToId CHAR(36), SyncGroup CHAR(36), Hyperlink TEXT, ReferencedOn DATETIME, ExternalId1 TEXT, " + stamps + ")",
            "CREATE TABLE IF NOT EXISTS NFDocument (Id CHAR(36) NOT NULL PRIMARY KEY, ProjectId CHAR(36), Title VARCHAR(400), Remarks TEXT)",
            "CREATE TABLE IF NOT EXISTS NFFile (Id CHAR(36) NOT NULL PRIMARY KEY, DocumentId CHAR(36), Name VARCHAR(400), Extension VARCHAR(40), Size BIGINT, Hash VARCHAR(100), MimeType VARCHAR(100), SourceType VARCHAR(40), PageCount INT, FilenameSource TEXT, FileLastWriteOn DATETIME, ReferencedOn DATETIME)",
            "CREATE TABLE IF NOT EXISTS NFFileContent (Id CHAR(36) NOT NULL PRIMARY KEY, Content LONGBLOB)",
            "CREATE TABLE IF NOT EXISTS NFFulltextIndexInfo (Id CHAR(36) NOT NULL PRIMARY KEY, ProjectId CHAR(36), FulltextIndexIdFirst INT, FulltextIndexIdLast INT)",
            "CREATE TABLE IF NOT EXISTS NFRelationColumn (Id CHAR(36) NOT NULL PRIMARY KEY, ProjectId CHAR(36) NOT NULL, StructureNodeId CHAR(36), Title VARCHAR(400), Remarks TEXT, SortIndex INT, RelationColumnType INT, Category VARCHAR(400), IsVisible INT)",
            "CREATE TABLE IF NOT EXISTS NFListItem (Id CHAR(36) NOT NULL PRIMARY KEY, ProjectId CHAR(36) NOT NULL, RelationColumnId CHAR(36), ListItemParentId CHAR(36), Title VARCHAR(400), Remarks TEXT, SortIndex INT, Category VARCHAR(400), LogicalType INT, LinkedToId CHAR(36), Hyperlink TEXT, SyncGroup CHAR(36), RelationRowIndex INT, ReferencedOn DATETIME, ExternalId1 TEXT, "
                + "TagValue1 TEXT, TagValue2 TEXT, TagValue3 TEXT, TagValue4 TEXT, TagValue5 TEXT, TagValue6 TEXT, TagValueSortIndex1 INT, TagValueSortIndex2 INT, TagValueSortIndex3 INT, TagValueSortIndex4 INT, TagValueSortIndex5 INT, TagValueSortIndex6 INT, " + stamps + ")",
            "CREATE TABLE IF NOT EXISTS NFAnnotation (Id CHAR(36) NOT NULL PRIMARY KEY, " + links + "Name VARCHAR(400), Category VARCHAR(100), ContentText LONGTEXT, ContentBlob LONGBLOB, ContentTextMimeFormat VARCHAR(100), ContentBlobMimeFormat VARCHAR(100), SourceMimeFormat VARCHAR(100), ReadOnly INT, NeedsFulltextIndexUpdate INT, LogicalType INT, UpdatedOn DATETIME, Culture VARCHAR(40))",
            "CREATE TABLE IF NOT EXISTS NFAttachment (Id CHAR(36) NOT NULL PRIMARY KEY, MyProjectId CHAR(36), DocumentId CHAR(36), StructureNodeId CHAR(36), ListItemId CHAR(36), AttachmentType INT, Uri TEXT, TargetType INT, TargetValue1 TEXT, TargetValue2 TEXT, Page INT, Sheet INT, RangeStart VARCHAR(100), RangeEnd VARCHAR(100), ShowUriDisplayValue INT, UriDisplayValue TEXT, FileSourceImageSmall LONGBLOB, FileSourceImageLarge LONGBLOB, Category VARCHAR(100))",
            "CREATE TABLE IF NOT EXISTS NFTag (Id CHAR(36) NOT NULL PRIMARY KEY, " + links + "Name VARCHAR(400), Category VARCHAR(100), Context VARCHAR(400), ContextValue TEXT, Type VARCHAR(100), ValueString TEXT, ValueGuid CHAR(36), ValueLong BIGINT, ValueDouble DOUBLE, ValueBool INT, ValueDateTime DATETIME, ValueBlob LONGBLOB, SortIndex INT)"
        };

        /// <summary>
        /// Who created and last changed a project, structure node or list item, when and on which machine (006's properties).
        /// </summary>
        private const string stamps = "CreatedOn DATETIME, CreatedBy VARCHAR(400), CreatedAt VARCHAR(400), UpdatedOn DATETIME, UpdatedBy VARCHAR(400), UpdatedAt VARCHAR(400)";

        /// <summary>
        /// The same six names in the order of stamps, used in INSERT and UPDATE lists; ReadStamps
        /// reads them back from six consecutive positions in this order.
        /// </summary>
        private const string stampColumns = "CreatedOn,CreatedBy,CreatedAt,UpdatedOn,UpdatedBy,UpdatedAt";

        /// <summary>
        /// A project's own columns, as the new-project dialog sets them (its type, category, file store and tag definitions).
        /// </summary>
        private const string projectColumns = "Title,Remarks,SortIndex,Category,LogicalType,FilesInFilesystem,FileWorkspacePath,TagDefinitionsSource,OutOfBandMode,ExternalId1,ReferencedOn,OutOfBandModeControl," + stampColumns;

        /// <summary>
        /// Values follow projectColumns one for one, since Write pairs the nth name with the nth
        /// value. The three booleans go in as 1 or 0 to fit their INT columns, and the Id is left
        /// out because Write adds it itself.
        /// </summary>
        private static object[] ProjectValues(NFProject project)
        {
            return new object[] { project.Title, project.Remarks, project.SortIndex, project.Category, project.LogicalType, project.FilesInFilesystem ? 1 : 0, project.FileWorkspacePath, project.TagDefinitionsSource, project.OutOfBandMode ? 1 : 0,
                project.ExternalId1, project.ReferencedOn, project.OutOfBandModeControl ? 1 : 0, project.CreatedOn, project.CreatedBy, project.CreatedAt, project.UpdatedOn, project.UpdatedBy, project.UpdatedAt };
        }

        /// <summary>
        /// Id is left out because Write prepends it; ReadDocument selects Id followed by these
        /// names, so each file row starts with the Id.
        /// </summary>
        private const string fileColumns = "DocumentId,Name,Extension,Size,Hash,MimeType,SourceType,PageCount,FilenameSource,FileLastWriteOn,ReferencedOn";

        /// <summary>
        /// The document Id is passed apart from the file so the caller decides which document owns
        /// it; it sits first, matching DocumentId, the first of fileColumns.
        /// </summary>
        private static object[] FileValues(NFFile file, Guid? documentGuid)
        {
            return new object[] { documentGuid, file.Name, file.Extension, file.Size, file.Hash, file.MimeType, file.SourceType, file.PageCount, file.FilenameSource, file.FileLastWriteOn, file.ReferencedOn };
        }

        /// <summary>
        /// The rows of one project in each table, in the order they can be written back: the
        /// project archive that the export and import hand on to.
        /// </summary>
        private static readonly string[,] projectTables =
        {
            { "NFProject", "Id=@p0" },
            { "NFStructureNode", "ProjectId=@p0" },
            { "NFDocument", "ProjectId=@p0" },
            { "NFFile", "DocumentId IN (SELECT Id FROM NFDocument WHERE ProjectId=@p0)" },
            { "NFFileContent", "Id IN (SELECT f.Id FROM NFFile f JOIN NFDocument d ON f.DocumentId=d.Id WHERE d.ProjectId=@p0)" },
            { "NFFulltextIndexInfo", "ProjectId=@p0" },
            { "NFRelationColumn", "ProjectId=@p0" },
            { "NFListItem", "ProjectId=@p0" },
            { "NFAnnotation", "MyProjectId=@p0" },
            { "NFAttachment", "MyProjectId=@p0" },
            { "NFTag", "MyProjectId=@p0" }
        };

        /// <summary>
        /// The caller owns the open connection and must dispose it; every operation here opens its
        /// own and closes it in a using block.
        /// </summary>
        private DbConnection OpenConnection()
        {
            DbConnection connection = connectionFactory.CreateConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Returns the affected row count, which DeleteFileContent turns into its found-or-not
        /// answer.
        /// </summary>
        private static int Execute(DbConnection connection, DbTransaction transaction, string sql, params object[] values)
        {
            using (DbCommand command = CreateCommand(connection, transaction, sql, values))
                return command.ExecuteNonQuery();
        }

        /// <summary>
        /// The caller disposes the returned command; Execute and QueryInTransaction do so with
        /// using.
        /// </summary>
        private static DbCommand CreateCommand(DbConnection connection, DbTransaction transaction, string sql, object[] values)
        {
            // Parameters are named @p0, @p1 … by their position in values, so the SQL text must
            // use exactly those marks in that order.
            DbCommand command = connection.CreateCommand();
            // Attaching the transaction makes the command run inside the caller's transaction;
            // null runs it outside any.
            command.Transaction = transaction;
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                // A Guid, including a non-null Guid? which boxes to Guid, is bound as its text to
                // match the CHAR(36) Id columns; null is bound as DBNull.Value, the ADO.NET form
                // of SQL NULL.
                parameter.Value = values[i] is Guid ? values[i].ToString() : (values[i] ?? DBNull.Value);
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private static List<object[]> Query(DbConnection connection, string sql, params object[] values)
        {
            return QueryInTransaction(connection, null, sql, values);
        }

        /// <summary>
        /// Reads every row into memory and closes the reader before returning, so the same
        /// connection is free for the next command, even while the caller walks the result. Values
        /// keep their provider types, with DBNull.Value for SQL NULL, which Text, Id and Date
        /// expect.
        /// </summary>
        private static List<object[]> QueryInTransaction(DbConnection connection, DbTransaction transaction, string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (DbCommand command = CreateCommand(connection, transaction, sql, values))
            using (DbDataReader reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            return rows;
        }

        internal Dictionary<string, List<Dictionary<string, object>>> ReadProjectTables(Guid projectGuid)
        {
            var tables = new Dictionary<string, List<Dictionary<string, object>>>();
            using (DbConnection connection = OpenConnection())
                for (int t = 0; t < projectTables.GetLength(0); t++)
                    using (DbCommand command = CreateCommand(connection, null, "SELECT * FROM " + projectTables[t, 0] + " WHERE " + projectTables[t, 1], new object[] { projectGuid }))
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        var rows = tables[projectTables[t, 0]] = new List<Dictionary<string, object>>();
                        while (reader.Read())
                        {
                            var row = new Dictionary<string, object>();
                            for (int i = 0; i < reader.FieldCount; i++)
                                row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            rows.Add(row);
                        }
                    }
            return tables;
        }

        /// <summary>
        /// Writes a project's rows in one transaction: a row whose key is taken fails them all.
        /// </summary>
        internal void WriteProjectTables(IDictionary<string, List<Dictionary<string, object>>> tables)
        {
            using (DbConnection connection = OpenConnection())
            using (DbTransaction transaction = connection.BeginTransaction())
            {
                // Tables are written in projectTables order, and the set written comes from that
                // array, not from the dictionary: a key that isn't one of these table names is
                // ignored, and a missing one is skipped.
                for (int t = 0; t < projectTables.GetLength(0); t++)
                {
                    List<Dictionary<string, object>> rows;
                    if (!tables.TryGetValue(projectTables[t, 0], out rows))
                        continue;
                    foreach (Dictionary<string, object> row in rows)
                    {
                        var names = new List<string>(row.Keys);
                        var marks = new List<string>();
                        for (int i = 0; i < names.Count; i++)
                        {
                            // Column names come from the incoming dictionary and go into the SQL
                            // text, so only a letter followed by letters and digits passes. For
                            // example "Title" passes while "Sort_Index" or "1Title" throws, and
                            // the throw leaves the transaction uncommitted.
                            if (!Regex.IsMatch(names[i], "^[A-Za-z][A-Za-z0-9]*$"))
                                throw new NFException("Invalid column name: " + names[i]);
                            marks.Add("@p" + i);
                        }
                        // Values are taken in the order of row.Values, which for an unchanged
                        // Dictionary matches row.Keys, so the nth name meets @pn.
                        Execute(connection, transaction, "INSERT INTO " + projectTables[t, 0] + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", marks) + ")", new List<object>(row.Values).ToArray());
                    }
                }
                // Reached only when every insert succeeded; an exception skips it, and disposing
                // the uncommitted transaction leaves nothing written.
                transaction.Commit();
            }
        }

        internal void WriteFileContent(Guid fileGuid, byte[] content)
        {
            using (DbConnection connection = OpenConnection())
            using (DbTransaction transaction = connection.BeginTransaction())
            {
                // Delete then insert in one transaction replaces any earlier content, so the call
                // works whether or not a row exists and uses the same SQL on both databases; the
                // row Id is the file's Id.
                Execute(connection, transaction, "DELETE FROM NFFileContent WHERE Id=@p0", fileGuid);
                Execute(connection, transaction, "INSERT INTO NFFileContent (Id, Content) VALUES (@p0, @p1)", fileGuid, content);
                transaction.Commit();
            }
        }

        internal byte[] ReadFileContent(Guid fileGuid)
        {
            using (DbConnection connection = OpenConnection())
            {
                var rows = Query(connection, "SELECT Content FROM NFFileContent WHERE Id=@p0", fileGuid);
                // Returns null both when no row exists and when Content is NULL; otherwise the
                // provider's value is cast to byte[].
                return rows.Count == 0 || rows[0][0] == DBNull.Value ? null : (byte[])rows[0][0];
            }
        }

        internal bool DeleteFileContent(Guid fileGuid)
        {
            using (DbConnection connection = OpenConnection())
                return Execute(connection, null, "DELETE FROM NFFileContent WHERE Id=@p0", fileGuid) > 0;
        }

        internal int MaxFulltextDocId()
        {
            using (DbConnection connection = OpenConnection())
            {
                // MAX over no rows still yields one row holding NULL, so [0][0] exists and an
                // empty table gives 0. Convert.ToInt32 accepts whatever integer type the provider
                // returns, e.g. a long 42 becomes 42.
                object max = Query(connection, "SELECT MAX(FulltextIndexIdLast) FROM NFFulltextIndexInfo")[0][0];
                return max == DBNull.Value ? 0 : Convert.ToInt32(max);
            }
        }

        /// <summary>
        /// Expects the columns in table order: Id, ProjectId, FulltextIndexIdFirst,
        /// FulltextIndexIdLast. A NULL ProjectId becomes Guid.Empty, and State is set after the
        /// values so the object ends Unchanged, as freshly loaded.
        /// </summary>
        private static NFFulltextIndexInfo ReadFulltextIndexInfo(object[] row)
        {
            NFFulltextIndexInfo info = NFFulltextIndexInfo.GetInstance(new NFDomainObject { Id = Id(row[0]).Value, MyProjectId = Id(row[1]) ?? Guid.Empty });
            info.FulltextIndexIdFirst = Convert.ToInt32(row[2]);
            info.FulltextIndexIdLast = Convert.ToInt32(row[3]);
            info.State = NFEntityState.Unchanged;
            return info;
        }

        private static string Text(object value) { return value == DBNull.Value ? null : Convert.ToString(value); }

        /// <summary>
        /// Unlike Text and Date, this also maps a plain null to null; any other value must be Guid
        /// text, as CHAR(36) holds, or the Guid constructor throws.
        /// </summary>
        private static Guid? Id(object value) { return value == DBNull.Value || value == null ? (Guid?)null : new Guid(Convert.ToString(value)); }

        /// <summary>
        /// InvariantCulture makes a DATETIME that arrives as text parse the same way whatever the
        /// machine's culture.
        /// </summary>
        private static DateTime? Date(object value) { return value == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(value, CultureInfo.InvariantCulture); }

        /// <summary>
        /// first is the position of CreatedOn in row, and the six stamp values must follow it in
        /// stampColumns order; e.g. first = 13 reads positions 13 to 18.
        /// </summary>
        private static void ReadStamps(NFDomainObject domainObject, object[] row, int first)
        {
            domainObject.CreatedOn = Date(row[first]);
            domainObject.CreatedBy = Text(row[first + 1]);
            domainObject.CreatedAt = Text(row[first + 2]);
            domainObject.UpdatedOn = Date(row[first + 3]);
            domainObject.UpdatedBy = Text(row[first + 4]);
            domainObject.UpdatedAt = Text(row[first + 5]);
        }

        /// <summary>
        /// Creates the MySQL database named in the connection string when it is missing; the name can
        /// be no parameter, so only letters, digits and underscores pass.
        /// </summary>
        private void CreateMySqlDatabase()
        {
            // The name is read before Database is removed; without it the connection reaches the
            // server alone, since the database may not exist yet.
            var builder = new MySqlConnectionStringBuilder(ConnectionString);
            string database = builder.Database;
            // A null name counts as empty and fails, because the pattern needs at least one
            // character.
            if (!Regex.IsMatch(database ?? "", "^[A-Za-z0-9_]+$"))
                throw new NFException("Invalid database name: " + database);
            builder.Remove("Database");
            using (DbConnection server = new MySqlConnectionFactory(null, null, builder.ConnectionString).CreateConnection(null))
            {
                server.Open();
                // The name goes into the text inside backticks, and IF NOT EXISTS makes a repeated
                // call harmless.
                Execute(server, null, "CREATE DATABASE IF NOT EXISTS `" + database + "`");
            }
        }

        /// <summary>
        /// Removes the repository's database: the MySQL database or the SQLite file.
        /// </summary>
        internal void DropDatabase()
        {
            // SQLite keeps the whole repository in one file, so removing it means deleting the
            // file named by the Data Source key, which a generic builder can read.
            if (repository.SqLite)
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
                ZlpIOHelper.DeleteFile(Convert.ToString(builder["Data Source"]));
                return;
            }
            // On MySQL the connection opened here is to the very database being dropped.
            string database = new MySqlConnectionStringBuilder(ConnectionString).Database;
            using (DbConnection connection = OpenConnection())
                Execute(connection, null, "DROP DATABASE `" + database + "`");
        }

        /// <summary>
        /// Writes one object by its state: Added inserts, Modified updates, Deleted removes; an object that the
        /// store doesn't hold yet is inserted whatever its state (an import hands on its tree and documents Unchanged).
        /// </summary>
        private static void Write(DbConnection connection, DbTransaction transaction, NFDomainObject domainObject, string table, string columns, params object[] values)
        {
            // values must line up with columns one for one and exclude the Id, which is added
            // here.
            string[] names = columns.Split(',');
            // && binds tighter than ||, so Added always inserts, and any other state except
            // Deleted inserts when no row with this Id exists. The existence check runs inside the
            // same transaction, so rows inserted earlier in this save count. A Deleted object
            // falls through to the DELETE, which removes nothing when the row is absent; Unchanged
            // with a row does nothing.
            if (domainObject.State == NFEntityState.Added || domainObject.State != NFEntityState.Deleted && QueryInTransaction(connection, transaction, "SELECT Id FROM " + table + " WHERE Id=@p0", domainObject.Id).Count == 0)
            {
                // Insert marks put the Id at @p0 and the nth column at @p(n+1); e.g. columns "A,B"
                // give VALUES (@p0,@p1,@p2) with the Id first.
                var marks = new List<string> { "@p0" };
                for (int i = 0; i < names.Length; i++) marks.Add("@p" + (i + 1));
                var all = new List<object> { domainObject.Id };
                all.AddRange(values);
                Execute(connection, transaction, "INSERT INTO " + table + " (Id," + columns + ") VALUES (" + string.Join(",", marks) + ")", all.ToArray());
            }
            else if (domainObject.State == NFEntityState.Modified)
            {
                var sets = new List<string>();
                // Update marks give the nth column @pn and put the Id last; e.g. "A,B" gives SET
                // A=@p0,B=@p1 WHERE Id=@p2.
                for (int i = 0; i < names.Length; i++) sets.Add(names[i] + "=@p" + i);
                var all = new List<object>(values) { domainObject.Id };
                Execute(connection, transaction, "UPDATE " + table + " SET " + string.Join(",", sets) + " WHERE Id=@p" + names.Length, all.ToArray());
            }
            else if (domainObject.State == NFEntityState.Deleted)
                Execute(connection, transaction, "DELETE FROM " + table + " WHERE Id=@p0", domainObject.Id);
        }

        /// <summary>
        /// Writes the node, then its annotations, tags and attachments, then with deep its relation
        /// columns and children, each child taking this node's Id as parent. Every written node
        /// goes into saved so SaveInTransaction can reset its state once the transaction commits.
        /// </summary>
        private static void WriteStructureNode(DbConnection connection, DbTransaction transaction, NFStructureNode node, Guid projectGuid, Guid? parentGuid, bool deep, List<NFDomainObject> saved)
        {
            // LinkedToId and SyncGroup are stored only when the node is a link or a sync-group
            // member, else NULL, so a value the object holds otherwise isn't written.
            Write(connection, transaction, node, "NFStructureNode", "ProjectId,ParentId,Title,Remarks,SortIndex,LogicalType,Category,LinkedToId,SyncGroup,Hyperlink,ReferencedOn,ExternalId1," + stampColumns, projectGuid, parentGuid, node.Title, node.Remarks, node.SortIndex,
                node.LogicalType, node.Category, node.IsLink ? (object)node.LinkedToId : null, node.IsSyncGroupMember ? (object)node.SyncGroup : null, node.Hyperlink, node.ReferencedOn, node.ExternalId1,
                node.CreatedOn, node.CreatedBy, node.CreatedAt, node.UpdatedOn, node.UpdatedBy, node.UpdatedAt);
            saved.Add(node);
            WriteDetails(connection, transaction, node.Annotations, node.Tags, node.Attachments, saved);
            if (deep && node.RelationColumns != null)
                foreach (NFRelationColumn column in node.RelationColumns)
                    WriteRelationColumn(connection, transaction, column, node.Id, true, saved);
            if (deep && node.Children != null)
                foreach (NFStructureNode child in node.Children)
                    WriteStructureNode(connection, transaction, child, projectGuid, node.Id, true, saved);
        }

        /// <summary>
        /// Runs one save in a transaction; a failing object lands in LastFailedUpdateDomainObjects.
        /// </summary>
        private NFSaveResult SaveInTransaction(NFDomainObject domainObject, Action<DbConnection, DbTransaction, List<NFDomainObject>> write)
        {
            var saved = new List<NFDomainObject>();
            using (DbConnection connection = OpenConnection())
            using (DbTransaction transaction = connection.BeginTransaction())
            {
                try
                {
                    // write gets the open connection, the transaction and saved, and must add
                    // every object it writes to saved.
                    write(connection, transaction, saved);
                    transaction.Commit();
                }
                catch (DbException)
                {
                    // Only DbException is caught; any other exception leaves the method, and
                    // disposing the uncommitted transaction undoes the work.
                    transaction.Rollback();
                    // The object passed in is recorded as failed, not whichever object's statement
                    // threw.
                    lastFailedUpdateDomainObjects = new List<NFDomainObject> { domainObject };
                    return NFSaveResult.OtherException;
                }
            }
            // States change only after commit, so a failed save leaves every object as it was and
            // can be retried; Unchanged objects are left alone.
            foreach (NFDomainObject domainObjectSaved in saved)
                if (domainObjectSaved.State == NFEntityState.Deleted || domainObjectSaved.State == NFEntityState.Added || domainObjectSaved.State == NFEntityState.Modified)
                    domainObjectSaved.State = NFEntityState.Unchanged;
            return NFSaveResult.Ok;
        }

        /// <summary>
        /// Sets the fields every NFNode shares and returns the same object, so a reader can build
        /// and fill it in one expression.
        /// </summary>
        private static T Loaded<T>(T domainObject, Guid id, string title, string remarks) where T : NFNode
        {
            domainObject.Id = id;
            domainObject.Title = title;
            domainObject.Remarks = remarks;
            return domainObject;
        }

        /// <summary>
        /// row holds Id, ProjectId, Title, Remarks in NFDocument's column order, and a NULL
        /// ProjectId becomes Guid.Empty. Each file takes the document's project and is marked
        /// Unchanged after AddFile, with the document marked last, so the loaded document reads as
        /// unmodified.
        /// </summary>
        private NFDocument ReadDocument(DbConnection connection, object[] row)
        {
            NFDocument document = Loaded(new NFDocument(), Id(row[0]).Value, Text(row[2]), Text(row[3]));
            document.MyProjectId = Id(row[1]) ?? Guid.Empty;
            // Query has read every file row before the loop starts, so the connection is free for
            // any command ReadFile or AddFile needs.
            foreach (object[] file in Query(connection, "SELECT Id," + fileColumns + " FROM NFFile WHERE DocumentId=@p0", document.Id))
            {
                NFFile nfFile = ReadFile(file);
                nfFile.MyProjectId = document.MyProjectId;
                document.AddFile(nfFile);
                nfFile.State = NFEntityState.Unchanged;
            }
            document.State = NFEntityState.Unchanged;
            return document;
        }
    }
}
