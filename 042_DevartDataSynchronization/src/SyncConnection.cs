/*
 * Wraps an ADO.NET connection for a synchronization provider. It names, checks, creates and drops
 * the sync metadata objects: scope, schema, config, parameter and template tables, plus
 * procedures, triggers, sequences and functions. It also reads and writes their rows and builds
 * tracking-table SQL from column descriptions taken from DbConnection.GetSchema. Object names come
 * from fixed name templates joined with a schema, a prefix and the Quote text, and DDL comes from
 * embedded .tmpl resources filled from a TableTemplateParameters object. Every statement that
 * changes the database passes through ExecuteCommand, which runs it or, while recording, appends
 * it to Script; existence checks and reads always query the live database. A nesting counter kept
 * by BeginConnection and EndConnection holds the connection open across the per-call open and
 * close pairs inside it.
 */
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Globalization;
using System.Reflection;
using Microsoft.Synchronization.Data;
using System.Data;
using System;
using Devart.Data.Synchronization.Base;
using System.IO;
using Devart.Data.Synchronization.Extensions;

namespace Devart.Data.Synchronization
{
    /// <summary>
    /// One instance holds mutable state: the connection nesting counter, the recording flag, the
    /// script buffer and a scratch StringBuilder. Concurrent calls on the same instance would share
    /// all of it.
    /// </summary>
    internal class SyncConnection
    {
        public SyncConnection(DbConnection dbConnection)
        {
            this.DbConnection = dbConnection;
        }

        /// <summary>
        /// Base value is false. Virtual, so a derived connection can report a different quoting
        /// rule for table names.
        /// </summary>
        public virtual bool QuoteTable
        {
            get { return false; }
        }

        public DbConnection DbConnection { get; set; }
        public virtual string DefaultSchema { get; set; }
        public string DefaultObjectPrefix { get; set; }
        /// <summary>
        /// Wraps every identifier built by GetObjectName, GetQuotedTableName and the FROM clauses
        /// of the tracking-table statements. With this base value a scope info table name reads
        /// 'ds_scopeinfo'.
        /// </summary>
        public virtual string Quote { get { return "'"; } }

        /// <summary>
        /// Starts at 0 and is copied into each command run by ExecuteCommand. In ADO.NET a value of
        /// 0 means no limit.
        /// </summary>
        private int commandTimeout;

        public int CommandTimeout
        {
            get
            {
                return this.commandTimeout;
            }

            set
            {
                // Validation runs before the assignment, so a rejected negative value leaves the
                // previous timeout in place.
                ValidateCommandTimeout(value);
                this.commandTimeout = value;
            }
        }

        public virtual string DisplayDatabaseName
        {
            get
            {
                return this.DbConnection.Database;
            }
        }

        /// <summary>
        /// Scratch builder shared by the list and condition helpers. Each helper clears it first
        /// and returns its ToString, so one helper's result must be taken before the next helper is
        /// called. A conversion delegate that itself used sb would corrupt the list being built.
        /// </summary>
        StringBuilder sb = new StringBuilder(300);
        /// <summary>
        /// Collects recorded statements between BeginScriptRecording and EndScriptRecording. It is
        /// cleared only when a new recording starts, so Script still returns the last recording
        /// after it ends.
        /// </summary>
        StringBuilder scriptBuilder = new StringBuilder(1000);
        /// <summary>
        /// Appended after every recorded statement, so a recording of "DROP TABLE x" then "DROP
        /// TABLE y" reads "DROP TABLE x;\n\nDROP TABLE y;\n\n".
        /// </summary>
        public string ScriptSeperator { get { return ";\n\n"; } }
        public string Script { get { return this.scriptBuilder.ToString(); } }

        public virtual DbParameter CreateParameter()
        {
            return null;
        }

        /// <summary>
        /// Creates the command on the wrapped connection but does not open it. Parameters come only
        /// from the DeriveParameters hook, which adds none in this base class.
        /// </summary>
        public IDbCommand CreateDbCommandForStroredProcedure(string name)
        {
            DbCommand command = DbConnection.CreateCommand();
            command.CommandText = name;
            command.CommandType = CommandType.StoredProcedure;
            DeriveParameters(command);
            return command;
        }

        #region Public API
        /// <summary>
        /// Prefix and template are joined unformatted, so a table-level template keeps its
        /// placeholder. For example, prefix "ds_" with TrackingTable gives "ds_{0}_tracking".
        /// </summary>
        public virtual string GetNameTemplateWithPrefix(SyncObjectType syncObjectType)
        {
            return String.Format("{0}{1}", this.DefaultObjectPrefix, GetNameTemplate(syncObjectType));
        }
        /// <summary>
        /// Store-wide objects have fixed names, while per-table objects carry a {0} placeholder for
        /// the base table name. Any value not listed here throws ArgumentException, and so do the
        /// name helpers that call this.
        /// </summary>
        public virtual string GetNameTemplate(SyncObjectType syncObjectType)
        {
            switch (syncObjectType)
            {
                case SyncObjectType.ScopeInfoTable: return "scopeinfo";
                case SyncObjectType.SchemaInfoTable: return "schemainfo";
                case SyncObjectType.ScopeConfigTable: return "scopeconfig";
                case SyncObjectType.ScopeTemplatesTable: return "scope_templates";
                case SyncObjectType.ScopeParametersTable: return "scope_parameters";
                case SyncObjectType.GetNewTimestampProcedure: return "get_newtimestamp";
                case SyncObjectType.UpdateScopeInfoProcedure: return "update_scopeinfo";
                case SyncObjectType.TrackingTable: return "{0}_tracking";
                case SyncObjectType.InsertTrigger: return "{0}_on_insert";
                case SyncObjectType.UpdateTrigger: return "{0}_on_update";
                case SyncObjectType.DeleteTrigger: return "{0}_on_delete";

                case SyncObjectType.ApplyInsertProcedure: return "{0}_insert";
                case SyncObjectType.ApplyUpdateProcedure: return "{0}_update";
                case SyncObjectType.ApplyDeleteProcedure: return "{0}_delete";
                case SyncObjectType.InsertMetadataProcedure: return "{0}_insertmetadata";
                case SyncObjectType.UpdateMetadataProcedure: return "{0}_updatemetadata";
                case SyncObjectType.DeleteMetadataProcedure: return "{0}_deletemetadata";
                case SyncObjectType.SelectChangesProcedure: return "{0}_selectchanges";
                case SyncObjectType.SelectRowProcedure: return "{0}_selectrow";

                case SyncObjectType.TimestampSequence: return "seq_timestamp";
                case SyncObjectType.SequencesTable: return "sequences";

                case SyncObjectType.GetNewTimestampFunction: return "get_newtimestampfunc";

                default: throw new ArgumentException();
            }
        }


        /// <summary>
        /// Formats nothing into the template, so it fits the store-wide types whose templates have
        /// no placeholder. Example: schema "dbo", prefix "ds_", type ScopeInfoTable and the base
        /// Quote give 'dbo'.'ds_scopeinfo'.
        /// </summary>
        public virtual string GetFullName(SyncObjectType syncObjectType)
        {
            return this.GetObjectName(this.DefaultSchema, this.DefaultObjectPrefix, this.GetNameTemplate(syncObjectType));
        }

        /// <summary>
        /// Fills the template's placeholder with tableName before quoting. TrackingTable with table
        /// "orders", no schema and prefix "ds_" gives 'ds_orders_tracking'. For a fixed template
        /// String.Format ignores the extra argument.
        /// </summary>
        public virtual string GetObjectName(SyncObjectType syncObjectType, string tableName, string objectSchema, string objectPrefix)
        {
            return this.GetObjectName(objectSchema, objectPrefix, String.Format(this.GetNameTemplate(syncObjectType), tableName));
        }

        /// <summary>
        /// With a null or empty schema only prefix and base name are quoted as one identifier:
        /// 'ds_orders_tracking'. Otherwise the schema is quoted separately and joined with a dot:
        /// 'dbo'.'ds_orders_tracking'.
        /// </summary>
        public virtual string GetObjectName(string objectSchema, string objectPrefix, string objectBaseName)
        {
            return String.IsNullOrEmpty(objectSchema) ? String.Format("{2}{0}{1}{2}", objectPrefix, objectBaseName, this.Quote) :
                String.Format("{3}{0}{3}.{3}{1}{2}{3}", objectSchema, objectPrefix, objectBaseName, this.Quote);
        }

        /// <summary>
        /// Splits on every dot and keeps only the first two parts, so "a.b.c" gives schema "a" and
        /// object "b". A name with no dot leaves schema null. Quote characters around the parts are
        /// not removed. A null name throws on Split.
        /// </summary>
        public virtual void ParseObjectName(string name, out string schema, out string objectName)
        {
            schema = null;
            objectName = null;
            string[] items = name.Split('.');
            if (items.Length > 1)
            {
                schema = items[0];
                objectName = items[1];
            }
            else
            {
                objectName = name;
            }
        }

        /// <summary>
        /// Maps the sync object type to its database object kind through SyncObjectTypeUtils.
        /// Trigger and InternalTrigger both use TriggerExists, and any other kind throws
        /// NotSupportedException.
        /// </summary>
        public bool ObjectExists(SyncObjectType syncObjectType, string name)
        {
            DatabaseObjectType databaseObjectType = SyncObjectTypeUtils.GetSyncObjectDatabaseType(syncObjectType);
            switch (databaseObjectType)
            {
                case DatabaseObjectType.Table: return this.TableExists(name);
                case DatabaseObjectType.Trigger:
                case DatabaseObjectType.InternalTrigger:
                    return this.TriggerExists(name);
                case DatabaseObjectType.Procedure: return this.ProcedureExists(name);
                case DatabaseObjectType.Sequence: return this.SequenceExists(name);
                case DatabaseObjectType.Function: return this.FunctionExists(name);
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Guid.ToByteArray stores the first three fields little-endian, and BitConverter.ToString
        /// yields uppercase hex pairs joined by dashes, which are removed. So
        /// 00000001-0000-0000-0000-000000000000 becomes 0x01 followed by thirty zeros: 32 hex
        /// digits in all.
        /// </summary>
        public virtual string EscapeGuid(Guid guid)
        {
            return String.Format("0x{0}", BitConverter.ToString(guid.ToByteArray()).Replace("-", ""));
        }

        /// <summary>
        /// Doubles every single quote and wraps the result, so O'Brien becomes 'O''Brien'.
        /// String.Format renders a null argument as empty text, so null becomes '' and not SQL
        /// NULL.
        /// </summary>
        public string EscapeString(string value)
        {
            return String.Format("'{0}'", value == null ? value : value.Replace("'", "''"));
        }
        #endregion

        /// <summary>
        /// Schema version 2.1 with empty extended info. CreateObject writes it into a new schema
        /// info table, and VerifyRuntimeAndSchemaVersionsMatch requires the database to report it.
        /// </summary>
        static DbSyncSchemaInfo currentVersion = new DbSyncSchemaInfo(2, 1, string.Empty);

        internal DbSyncSchemaInfo VerifyRuntimeAndSchemaVersionsMatch(bool throwWhenNotProvisioned)
        {
            // Recording is switched off around the schema read and restored only when the method
            // returns normally. Both exception paths leave it off.
            var isScriptGeneration = this.IsScriptRecording;
            this.IsScriptRecording = false;

            var syncSchemaInfo = this.GetSyncSchemaInfo();
            if (throwWhenNotProvisioned && (!syncSchemaInfo.IsProvisioned))
            {
                SyncTracer.Error("The current operation could not be completed because the database is not provisioned for sync or you not have permissions to the sync configuration tables.");
                throw new DbNotProvisionedException("The current operation could not be completed because the database is not provisioned for sync or you not have permissions to the sync configuration tables.");
            }
            else if (syncSchemaInfo != SyncConnection.currentVersion)
            {
                // Reached when the database is provisioned but reports another version, such as
                // 2.0 from the scope-info-only layout that GetSyncSchemaInfo recognises.
                string str = string.Format("The Sync Framework runtime version ({0}) does not match the provisioned schema version ({1})", SyncConnection.currentVersion, syncSchemaInfo);
                SyncTracer.Error(str);
                throw new DbVersionException(str);
            }

            this.IsScriptRecording = isScriptGeneration;
            return syncSchemaInfo;
        }

        /// <summary>
        /// Goes through ExecuteCommand, so while recording the UPDATE only lands in Script. A
        /// status of 'P' marks a config as still provisioning, which is the value
        /// AddScopeConfigEntry inserts and IsScopeProvisioning counts.
        /// </summary>
        internal void UpdateScopeStatus(Guid configId, char status)
        {
            SyncTracer.Info("Updating Scope Config Status of Scope '{0}' to '{1}'", configId, status);
            ExecuteCommand(String.Format("UPDATE {0} SET scope_status = '{1}' WHERE config_id = {2}", this.GetFullName(SyncObjectType.ScopeConfigTable), status, this.EscapeGuid(configId)));
        }

        #region Private API
        /// <summary>
        /// Yields one of four results. With neither schema info nor scope info table, it returns
        /// the current version flagged not provisioned. With only a scope info table that has
        /// scope_name, it returns version 2.0. With only a scope info table that lacks it, it
        /// throws DbProvisioningException. Otherwise it returns the first row of the schema info
        /// table.
        /// </summary>
        internal DbSyncSchemaInfo GetSyncSchemaInfo()
        {
            // Raises the nesting counter so that the TableExists and GetSchema calls below, each
            // of which opens and closes, keep one open connection until the finally block ends it.
            this.BeginConnection();
            try
            {
                if (!this.TableExists(this.GetFullName(SyncObjectType.SchemaInfoTable)))
                {
                    if (!this.TableExists(this.GetFullName(SyncObjectType.ScopeInfoTable)))
                    {
                        var syncSchemaInfo = currentVersion;
                        syncSchemaInfo.IsProvisioned = false;
                        return syncSchemaInfo;
                    }
                    else
                    {
                        // Column names are lowered before comparison, so SCOPE_NAME or Scope_Name
                        // also mark the older layout.
                        if (GetTableColumns(GetFullName(SyncObjectType.ScopeInfoTable)).FirstOrDefault(col => col.UnquotedName.ToLower() == "scope_name") == null)
                        {
                            SyncTracer.Error("The expected Schema Info Table could not be found in the database.");
                            throw new DbProvisioningException("The expected Schema Info Table could not be found in the database.");
                        }
                        else
                        {
                            return new DbSyncSchemaInfo(2, 0, "");
                        }
                    }
                }

                using (DbCommand selectVersion = DbConnection.CreateCommand())
                {
                    selectVersion.CommandText = "SELECT schema_major_version, schema_minor_version, schema_extended_info FROM " + this.GetFullName(SyncObjectType.SchemaInfoTable);
                    SyncTracer.Verbose("Reading Schema Version Info");

                    using (IDataReader reader = selectVersion.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Convert.ToInt32 accepts whatever numeric or string type the provider
                            // returns for the version columns. Only the first row is read.
                            return new DbSyncSchemaInfo(Convert.ToInt32(reader["schema_major_version"]), Convert.ToInt32(reader["schema_minor_version"]), reader["schema_extended_info"].ToString());
                        }

                        // An existing but empty schema info table counts as a version error, not
                        // as an unprovisioned database.
                        throw new DbVersionException("The schema info could not be retrieved from the schema info table.");
                    }
                }
            }
            finally
            {
                EndConnection();
            }
        }

        /// <summary>
        /// Checks only the named scope, through the scope-specific count query.
        /// </summary>
        internal void ThrowExceptionIfProvisioning(string scopeName)
        {
            if (IsScopeProvisioning(scopeName, true))
            {
                throw new DbProvisioningException(String.Format("The runtime encountered an error when attempting to provision scope '{0}'.  This error can be thrown if another scope is also being provisioned at the same time or someone is attempting to synchronize a scope that is currently being provisioned.", scopeName));
            }
        }

        /// <summary>
        /// Name of the column in the primary key schema rows that holds a key column's name, read
        /// by GetPrimaryKeys. Virtual, so a derived connection can name another column.
        /// </summary>
        protected virtual string KeyColumnName
        {
            get
            {
                return "Name";
            }
        }

        /// <summary>
        /// Returns false without querying when the database is unprovisioned or reports version
        /// 2.0. The connection is ended once on every normal path: in the finally block on the
        /// query path, and after the if block otherwise.
        /// </summary>
        private bool IsScopeProvisioning(string scopeName, bool checkForAScope)
        {
            this.BeginConnection();
            var schemaVersion = this.GetSyncSchemaInfo();
            if (schemaVersion.IsProvisioned && !schemaVersion.Equals(new DbSyncSchemaInfo(2, 0, "")))
            {
                try
                {
                    // When checking a scope, a missing scope config table means nothing can be
                    // provisioning. The return still passes through the finally block, which ends
                    // the connection.
                    if (checkForAScope && !this.TableExists(this.GetFullName(SyncObjectType.ScopeConfigTable)))
                    {
                        return false;
                    }

                    using (IDbCommand command = DbConnection.CreateCommand())
                    {
                        command.CommandText = checkForAScope ? this.GetIsProvisioningCommandText(scopeName) : this.GetIsProvisioningCommandText();
                        // Any count above zero means at least one config row still has status 'P'.
                        return (Convert.ToInt32(command.ExecuteScalar()) > 0);
                    }
                }
                finally
                {
                    this.EndConnection();
                }
            }
            this.EndConnection();
            return false;
        }

        private string GetIsProvisioningCommandText()
        {
            return String.Format("IF SELECT COUNT(*) FROM {0} WHERE scope_status = 'P' ", this.GetFullName(SyncObjectType.ScopeConfigTable));
        }

        /// <summary>
        /// Counts the config rows, still being provisioned (status 'P'), of the scope with the given
        /// name; any non-zero count makes ThrowExceptionIfProvisioning throw.
        /// </summary>
        private string GetIsProvisioningCommandText(string scopeName)
        {
            return String.Format("SELECT COUNT(*) FROM {0} sc JOIN {1} si ON sc.config_id = si.scope_config_id WHERE si.scope_name = {2} AND sc.scope_status = 'P'", this.GetFullName(SyncObjectType.ScopeConfigTable), this.GetFullName(SyncObjectType.ScopeInfoTable), this.EscapeString(scopeName));
        }
        #endregion

        /// <summary>
        /// Depth of outstanding BeginConnection calls. CloseConnection closes only while it is
        /// zero.
        /// </summary>
        int connectionCounter;
        /// <summary>
        /// When true, ExecuteCommand appends statements to the script instead of running them. It
        /// is set by BeginScriptRecording and EndScriptRecording and suspended inside
        /// VerifyRuntimeAndSchemaVersionsMatch.
        /// </summary>
        bool IsScriptRecording;

        /// <summary>
        /// Opens only if the connection is closed, then counts the nesting. Each call must be
        /// matched by one EndConnection. For example, Begin, Begin, End leaves the connection open,
        /// and the second End closes it.
        /// </summary>
        public void BeginConnection()
        {
            this.OpenConnection();
            this.connectionCounter++;
        }

        /// <summary>
        /// Closes the connection only when the count drops back to zero, which means the outermost
        /// EndConnection.
        /// </summary>
        public void EndConnection()
        {
            this.connectionCounter--;
            if (this.connectionCounter == 0)
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Leaves any state other than Closed untouched, so an already-open connection is reused
        /// rather than reopened.
        /// </summary>
        private void OpenConnection()
        {
            if (DbConnection.State == ConnectionState.Closed)
            {
                DbConnection.Open();
            }
        }

        /// <summary>
        /// Does nothing while a BeginConnection block is active, which lets the many Open/Close
        /// pairs in this class run inside one outer connection without closing it.
        /// </summary>
        private void CloseConnection()
        {
            if (this.connectionCounter == 0)
            {
                DbConnection.Close();
            }
        }

        /// <summary>
        /// Runs one non-query statement or, while recording, only appends it followed by
        /// ScriptSeperator. In recording mode the connection is not touched at all.
        /// </summary>
        public void ExecuteCommand(string commandText)
        {
            if (this.IsScriptRecording)
            {
                this.scriptBuilder.Append(commandText);
                this.scriptBuilder.Append(this.ScriptSeperator);
            }
            else
            {
                OpenConnection();
                try
                {
                    DbCommand command = DbConnection.CreateCommand();
                    // The configured timeout applies only here; the schema and reader queries in
                    // this class keep the provider's default.
                    command.CommandTimeout = this.CommandTimeout;
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Clearing here means each recording starts with an empty Script.
        /// </summary>
        public void BeginScriptRecording()
        {
            this.IsScriptRecording = true;
            this.scriptBuilder.Clear();
        }

        /// <summary>
        /// Leaves the recorded text in place so Script can still be read after recording stops.
        /// </summary>
        public void EndScriptRecording()
        {
            this.IsScriptRecording = false;
        }

        /// <summary>
        /// Reads the tracking table's live columns and drops the thirteen fixed metadata columns,
        /// compared case-insensitively. What remains is the primary key and filter columns the
        /// tracking table carries. For a tracking table with id, region and the metadata set, the
        /// result is id and region.
        /// </summary>
        public IEnumerable<DbSyncColumnDescription> GetTrackingTableColumns(string trackingTableName)
        {
            List<DbSyncColumnDescription> filterColumns = new List<DbSyncColumnDescription>();
            List<string> defaultColumns = new List<string>{
                    "create_scope_local_id",
                    "last_change_datetime",
                    "local_create_peer_key",
                    "local_create_peer_timestamp",
                    "local_update_peer_key",
                    "local_update_peer_timestamp",
                    "restore_timestamp",
                    "scope_create_peer_key",
                    "scope_create_peer_timestamp",
                    "scope_update_peer_key",
                    "scope_update_peer_timestamp",
                    "sync_row_is_tombstone",
                    "update_scope_local_id"
                }; 

            var trackingTableColumns = GetTableColumns(trackingTableName);
            foreach (var column in trackingTableColumns)
            {
                if (!defaultColumns.Contains(column.UnquotedName, StringComparer.InvariantCultureIgnoreCase))
                {
                    filterColumns.Add(column);
                }
            }

            return filterColumns;
        }

        /// <summary>
        /// Primary key names are fetched first, then every schema row becomes a column description
        /// in the provider's row order. A column counts as primary key when its name matches under
        /// StringComparator, which is case-sensitive in the base class.
        /// </summary>
        public List<DbSyncColumnDescription> GetTableColumns(string name)
        {
            List<DbSyncColumnDescription> result = new List<DbSyncColumnDescription>();
            var pks = GetPrimaryKeys(name);
            DataTable schemaTable = GetSchemaColumns(name);
            foreach (DataRow columnDesc in schemaTable.Rows)
            {
                DbSyncColumnDescription column = new DbSyncColumnDescription();
                FillColumn(column, columnDesc, name);
                column.IsPrimaryKey = pks.Contains(column.UnquotedName, StringComparator());
                result.Add(column);
            }
            return result;
        }
        /// <summary>
        /// Retrieves columns from specified schema.
        /// </summary>
        /// <param name="name">The name table.</param>
        protected virtual DataTable GetSchemaColumns(string name)
        {
            OpenConnection();
            try
            {
                return DbConnection.GetSchema("Columns", GetTableColumnsConstraints(name));
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Retrieves primary keys from specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        protected virtual List<string> GetPrimaryKeys(string tableName)
        {
            BeginConnection();
            try
            {
                var result = new List<string>();

                // The base GetPrimaryKeysConstraints returns an empty array, which applies no
                // restriction. The collection is therefore not narrowed to tableName unless a
                // derived connection overrides it.
                DataTable schemaTable = DbConnection.GetSchema(GetPrimaryKeyCollectionName(), GetPrimaryKeysConstraints(tableName));
                foreach (DataRow pk in schemaTable.Rows)
                {
                    // KeyColumnName picks which schema column holds the key column's name.
                    result.Add(pk[KeyColumnName].ToString());
                }
                return result;
            }
            finally
            {
                this.EndConnection();
            }
        }

        /// <summary>
        /// Fills column properties.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="columnDesc">The column desc.</param>
        protected virtual void FillColumn(DbSyncColumnDescription column, DataRow columnDesc, string tableName)
        {
            column.UnquotedName = GetColumnName(columnDesc);
            string type;
            int length, precision, scale;
            bool nullable;
            GetDataType(columnDesc, out type, out length, out precision, out scale, out nullable);
            column.Type = type;
            // Size is kept as text, so a column with no character length gets "0".
            column.Size = length.ToString();
            column.Precision = precision;
            column.Scale = scale;
            column.IsNullable = nullable;
        }

        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        /// <param name="columnDesc">The column desc.</param>
        protected virtual string GetColumnName(DataRow columnDesc)
        {
            return (string)columnDesc["Name"];
        }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        /// <param name="columnDesc">The column desc.</param>
        /// <param name="type">The type.</param>
        /// <param name="length">The length.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="scale">The scale.</param>
        /// <param name="nullable">if set to <c>true</c> [nullable].</param>
        protected virtual void GetDataType(DataRow columnDesc, out string type, out int length, out int precision,
                                           out int scale, out bool nullable)
        {
            type = (string)columnDesc["TypeName"];
            // DBNull lengths, precisions and scales become 0. The direct int casts require the
            // provider to supply Int32 values; a boxed long or short would throw
            // InvalidCastException.
            length = (columnDesc.IsNull("CharacterMaximumLength") ? 0 : (int)columnDesc["CharacterMaximumLength"]);
            precision = (columnDesc.IsNull("NumericPrecision") ? 0 : (int)columnDesc["NumericPrecision"]);
            scale = (columnDesc.IsNull("NumericScale") ? 0 : (int)columnDesc["NumericScale"]);
            nullable = (bool)columnDesc["nullable"];
        }

        /// <summary>
        /// Determines whether [is table exists] [the specified name].
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if [is table exists] [the specified name]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool TableExists(string name)
        {
            OpenConnection();
            try
            {
                // Restrictions come from GetObjectConstraints as [schema, name]. A null schema
                // restriction leaves the schema unfiltered, so an unqualified name matches in any
                // schema. Any returned row means the object exists.
                var table = DbConnection.GetSchema("Tables", GetTableConstraints(name));
                return table.Rows.Count > 0;
            }
            finally
            {
                CloseConnection();
            }
        }

        public virtual bool TriggerExists(string name)
        {
            OpenConnection();
            try
            {
                var table = DbConnection.GetSchema("Triggers", GetTriggerContstraints(name));
                return table.Rows.Count > 0;
            }
            finally
            {
                CloseConnection();
            }
        }

        public virtual bool ProcedureExists(string name)
        {
            OpenConnection();
            try
            {
                var tables = DbConnection.GetSchema(GetProceduresSchemaCollectionName(), GetProcedureConstraints(name));
                return tables.Rows.Count > 0;
            }
            finally
            {
                CloseConnection();
            }
        }

        public virtual bool FunctionExists(string name)
        {
            OpenConnection();
            try
            {
                var tables = DbConnection.GetSchema(GetFunctionCollectionName(), GetFunctionConstraints(name));
                return tables.Rows.Count > 0;
            }
            finally
            {
                CloseConnection();
            }
        }

        public virtual bool SequenceExists(string name)
        {
            // Uses the counted Begin/End pair where the other existence checks use the plain
            // open/close pair. Either way, an outer BeginConnection keeps the connection open
            // afterwards.
            this.BeginConnection();
            try
            {
                var sequences = DbConnection.GetSchema(GetSequenceSchemaCollectionName(), GetSequenceConstraints(name));
                return sequences.Rows.Count > 0;
            }
            finally
            {
                this.EndConnection();
            }
        }


        #region Connstraints
        protected virtual string[] GetTableConstraints(string name)
        {
            return GetObjectConstraints(name);
        }

        protected virtual string[] GetFunctionConstraints(string name)
        {
            return GetObjectConstraints(name);
        }

        protected virtual string[] GetTableColumnsConstraints(string name)
        {
            return GetObjectConstraints(name);
        }

        protected virtual string[] GetTriggerContstraints(string name)
        {
            return GetObjectConstraints(name);
        }

        protected virtual string GetProceduresSchemaCollectionName()
        {
            return "Procedures";
        }

        protected virtual string[] GetProcedureConstraints(string name)
        {
            return GetObjectConstraints(name);
        }

        protected virtual string[] GetSequenceConstraints(string name)
        {
            return GetObjectConstraints(name);
        }

        /// <summary>
        /// An empty restriction array filters nothing. Overrides supply restrictions for their
        /// schema collection.
        /// </summary>
        protected virtual string[] GetPrimaryKeysConstraints(string tableName)
        {
            return new string[] { };
        }

        /// <summary>
        /// Shared default for the table, column, trigger, procedure, function and sequence
        /// restrictions. For "dbo.orders" it yields ["dbo", "orders"]; for "orders" it yields
        /// [null, "orders"].
        /// </summary>
        protected virtual string[] GetObjectConstraints(string name)
        {
            string schema, objectName;
            this.ParseObjectName(name, out schema, out objectName);
            return new string[] { schema, objectName };
        }

        protected virtual string GetSequenceSchemaCollectionName()
        {
            return "Sequences";
        }

        protected virtual string GetPrimaryKeyCollectionName()
        {
            return "PrimaryKeys";
        }

        protected virtual string GetFunctionCollectionName()
        {
            return "functions";
        }
        #endregion

        public virtual bool ScopeExists(string name)
        {
            OpenConnection();
            try
            {
                DbCommand selectCommand = DbConnection.CreateCommand();
                // The scope name is inlined as an escaped literal rather than bound as a
                // parameter.
                selectCommand.CommandText = String.Format("select count(*) from {0} where scope_name = {1}", this.GetFullName(SyncObjectType.ScopeInfoTable), this.EscapeString(name));
                try
                {
                    return Convert.ToInt64(selectCommand.ExecuteScalar()) > 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        public virtual bool TemplateExists(string name)
        {
            OpenConnection();
            try
            {
                DbCommand selectCommand = DbConnection.CreateCommand();
                // Same pattern as ScopeExists, but against the templates table: any query failure
                // returns false.
                selectCommand.CommandText = String.Format("select count(*) from {0} where template_name = {1}", this.GetFullName(SyncObjectType.ScopeTemplatesTable), this.EscapeString(name));
                try
                {
                    return Convert.ToInt64(selectCommand.ExecuteScalar()) > 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns the names of every scope whose scope_config_id is configId, in whatever order
        /// the database returns them. With none, it returns an empty list.
        /// </summary>
        public virtual List<string> ReadTemplateScopes(Guid configId)
        {
            var scopeNames = new List<string>();
            OpenConnection();
            try
            {
                DbCommand command = DbConnection.CreateCommand();
                command.CommandText = this.GenerateSelectTemplateScopes(configId);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        scopeNames.Add(reader.GetString(0));
                    }

                    reader.Close();
                }

                return scopeNames;
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Expects exactly one matching scope and throws when no row exists. The LEFT JOIN makes
        /// stored parameter values optional; when present, each value overwrites the configured
        /// filter parameter with the same name, in the adapter configuration of the same table.
        /// </summary>
        public virtual SyncProviderScopeConfiguration ReadScopeConfiguraton(string name)
        {
            OpenConnection();
            try
            {
                using (DbCommand command = DbConnection.CreateCommand())
                {
                    // Column order in the result is config_id, config_data, parameter_data. Only
                    // the first row is read, so with several parameter rows for the scope only the
                    // first applies.
                    command.CommandText = String.Format("SELECT sc.config_id, sc.config_data, sp.parameter_data FROM {0} sc JOIN {1} si ON si.scope_config_id = sc.config_id LEFT OUTER JOIN {2} sp ON sp.sync_scope_name = si.scope_name WHERE si.scope_name = {3}", this.GetFullName(SyncObjectType.ScopeConfigTable), this.GetFullName(SyncObjectType.ScopeInfoTable), this.GetFullName(SyncObjectType.ScopeParametersTable), this.EscapeString(name));
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            throw new Exception();
                        }

                        // Configuration and parameter data are serialized text, as stored by
                        // AddScopeConfigEntry and AddScopeParametersEntry, and are turned back
                        // into objects through SyncUtils.
                        var configuration = SyncUtils.DeserializeObject<SyncProviderScopeConfiguration>(reader.GetString(1));
                        if (!reader.IsDBNull(2))
                        {
                            var scopeParameters = SyncUtils.DeserializeObject<SyncProviderScopeParameters>(reader.GetString(2));
                            foreach (var adapterParameters in scopeParameters.AdapterParameters)
                            {
                                var adapterConfiguration = configuration.AdapterConfigurations.Where(a => a.TableName == adapterParameters.TableName).FirstOrDefault();
                                foreach (var scopeParameter in adapterParameters.FilterParameters)
                                {
                                    var configParameter = adapterConfiguration.FilterParameters.Where(p => p.ParameterName == scopeParameter.ParameterName).FirstOrDefault();
                                    configParameter.Value = scopeParameter.Value;
                                }
                            }
                        }
                        // The id from the config table is set after deserialization, so it
                        // replaces any id inside the stored configuration text.
                        configuration.ConfigurationId = reader.GetGuid(0);
                        return configuration;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Joins templates to configs by template_config_id. Unlike ReadScopeConfiguraton, the data
        /// is in column 0 and the id in column 1, and no stored parameter values are applied. A
        /// missing template throws a plain Exception.
        /// </summary>
        public virtual SyncProviderScopeConfiguration ReadScopeConfigurationForTemplate(string name)
        {
            OpenConnection();
            try
            {
                using (DbCommand command = DbConnection.CreateCommand())
                {
                    command.CommandText = String.Format("SELECT sc.config_data, sc.config_id FROM {0} sc JOIN {1} st ON st.template_config_id = sc.config_id WHERE st.template_name = {2}", this.GetFullName(SyncObjectType.ScopeConfigTable), this.GetFullName(SyncObjectType.ScopeTemplatesTable), this.EscapeString(name));
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            throw new Exception();
                        }

                        var configuration = SyncUtils.DeserializeObject<SyncProviderScopeConfiguration>(reader.GetString(0));
                        configuration.ConfigurationId = reader.GetGuid(1);
                        return configuration;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Reads every config row, including those still marked 'P'. Each configuration gets the
        /// row's config_id, and an empty table yields an empty list.
        /// </summary>
        public virtual List<SyncProviderScopeConfiguration> ReadAllConfigurations()
        {
            var result = new List<SyncProviderScopeConfiguration>();
            OpenConnection();
            try
            {
                using (DbCommand command = DbConnection.CreateCommand())
                {
                    command.CommandText = String.Format("SELECT sc.config_data, sc.config_id FROM {0} sc", this.GetFullName(SyncObjectType.ScopeConfigTable));
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var configuration = SyncUtils.DeserializeObject<SyncProviderScopeConfiguration>(reader.GetString(0));
                            configuration.ConfigurationId = reader.GetGuid(1);
                            result.Add(configuration);
                        }

                        reader.Close();
                        return result;
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        #region Create / Drop
        /// <summary>
        /// Uses the store-wide name from GetFullName and a parameter object with no properties, so
        /// it suits the fixed-name store objects.
        /// </summary>
        public void CreateObject(SyncObjectType objectType)
        {
            this.CreateObject(objectType, this.GetFullName(objectType), new object());
        }

        /// <summary>
        /// Skips the object if it already exists. The existence check queries the live database
        /// even while recording, so a recorded script contains only objects missing at recording
        /// time.
        /// </summary>
        public virtual void CreateObject(SyncObjectType objectType, string objectName, object parameters)
        {
            if (this.ObjectExists(objectType, objectName))
            {
                return;
            }

            this.ExecuteCommand(this.GenerateTemplate(objectType, objectName, parameters));

            // A new schema info table gets one row holding currentVersion, written as quoted
            // literals ('2', '1', ''). That row is what GetSyncSchemaInfo reads back.
            if (objectType == SyncObjectType.SchemaInfoTable)
            {
                this.ExecuteCommand(String.Format("INSERT INTO {0} (schema_major_version, schema_minor_version, schema_extended_info ) VALUES ('{1}','{2}','{3}')",
                    objectName, SyncConnection.currentVersion.MajorVersion, SyncConnection.currentVersion.MinorVersion, SyncConnection.currentVersion.ExtendedInfo));
            }
        }

        /// <summary>
        /// Looks the object up by its store-wide name and drops it only if it exists. Table and
        /// TrackingTable are matched but not dropped, and types not listed, such as triggers, are
        /// left in place.
        /// </summary>
        public virtual void DropObject(SyncObjectType objectType)
        {
            if (this.ObjectExists(objectType, this.GetFullName(objectType)))
            {
                switch (objectType)
                {
                    case SyncObjectType.Table:
                    case SyncObjectType.TrackingTable:
                        break;

                    case SyncObjectType.SchemaInfoTable:
                    case SyncObjectType.ScopeInfoTable:
                    case SyncObjectType.ScopeConfigTable:
                    case SyncObjectType.ScopeParametersTable:
                    case SyncObjectType.ScopeTemplatesTable:
                    case SyncObjectType.SequencesTable:
                        this.DropTable(this.GetFullName(objectType));
                        break;

                    case SyncObjectType.GetNewTimestampProcedure:
                    case SyncObjectType.UpdateScopeInfoProcedure:
                        this.DropProcedure(this.GetFullName(objectType));
                        break;

                    case SyncObjectType.TimestampSequence:
                        this.DropSequence(this.GetFullName(objectType));
                        break;
                    case SyncObjectType.GetNewTimestampFunction:
                        this.DropFunction(this.GetFullName(objectType));
                        break;
                }
            }
        }

        /// <summary>
        /// Drops a table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        public virtual void DropTable(string tableName)
        {
            ExecuteCommand(String.Format("DROP TABLE {0}", tableName));
        }

        public virtual void DropTrigger(string tableName, string triggerName)
        {
            ExecuteCommand(String.Format("DROP TRIGGER {0}", triggerName));
        }

        public virtual void DropProcedure(string procedureName)
        {
            ExecuteCommand(String.Format("DROP PROCEDURE {0}", procedureName));
        }

        /// <summary>
        /// In this base class a function is dropped with the same DROP PROCEDURE statement as a
        /// procedure.
        /// </summary>
        public virtual void DropFunction(string functionName)
        {
            this.DropProcedure(functionName);
        }

        public virtual void DropSequence(string sequenceName)
        {
            ExecuteCommand(String.Format("DROP SEQUENCE {0}", sequenceName));
        }

        /// <summary>
        /// Each object is created only if missing, so calling this again finishes a partly created
        /// store without errors.
        /// </summary>
        public virtual void CreateStoreObjects()
        {
            this.CreateObject(SyncObjectType.ScopeInfoTable);
            this.CreateObject(SyncObjectType.SchemaInfoTable);
            this.CreateObject(SyncObjectType.ScopeConfigTable);
            this.CreateObject(SyncObjectType.ScopeParametersTable);
            this.CreateObject(SyncObjectType.ScopeTemplatesTable);
            this.CreateObject(SyncObjectType.UpdateScopeInfoProcedure);
            this.CreateObject(SyncObjectType.GetNewTimestampProcedure);
        }

        /// <summary>
        /// Drops the same seven objects CreateStoreObjects creates, each only if it currently
        /// exists.
        /// </summary>
        public virtual void DropStoreObjects()
        {
            this.DropObject(SyncObjectType.ScopeInfoTable);
            this.DropObject(SyncObjectType.SchemaInfoTable);
            this.DropObject(SyncObjectType.ScopeConfigTable);
            this.DropObject(SyncObjectType.ScopeParametersTable);
            this.DropObject(SyncObjectType.ScopeTemplatesTable);
            this.DropObject(SyncObjectType.UpdateScopeInfoProcedure);
            this.DropObject(SyncObjectType.GetNewTimestampProcedure);
        }
        #endregion

        #region System table manipulations
        /// <summary>
        /// Format slot 4 is the table name and slot 5 is the scope_timestamp value. That value is
        /// the SQL text from LocalCreatePeerTimestamp, inserted as is rather than escaped.
        /// </summary>
        public virtual void AddScopeEntry(Guid scopeId, string scopeName, Guid configId, string userComment)
        {
            ExecuteCommand(String.Format("INSERT INTO {4} (scope_id, scope_name, scope_config_id, scope_user_comment, scope_timestamp) VALUES({0}, {1}, {2}, {3}, {5})",
                EscapeGuid(scopeId), EscapeString(scopeName), EscapeGuid(configId), EscapeString(userComment), this.GetFullName(SyncObjectType.ScopeInfoTable), this.LocalCreatePeerTimestamp));
        }

        public void AddScopeConfigEntry(Guid configId, string data)
        {
            // New configs start in status 'P'. IsScopeProvisioning reports them as provisioning
            // until UpdateScopeStatus changes the status.
            ExecuteCommand(String.Format("INSERT INTO {2} (config_id, config_data, scope_status) VALUES({0}, {1}, 'P')",
                EscapeGuid(configId), EscapeString(data), GetFullName(SyncObjectType.ScopeConfigTable)));
        }

        /// <summary>
        /// Parameter data is stored per scope name. ReadScopeConfiguraton picks it up through its
        /// LEFT JOIN and copies the values onto matching filter parameters.
        /// </summary>
        public void AddScopeParametersEntry(string scopeName, string data)
        {
            ExecuteCommand(String.Format("INSERT INTO {2} (sync_scope_name, parameter_data) VALUES({0}, {1})",
                EscapeString(scopeName), EscapeString(data), GetFullName(SyncObjectType.ScopeParametersTable)));
        }

        /// <summary>
        /// The stored config id links the template to its config row;
        /// ReadScopeConfigurationForTemplate joins on it.
        /// </summary>
        public void AddScopeTemplateEntry(string templateName, Guid configId, string userComment)
        {
            ExecuteCommand(String.Format("INSERT INTO {3} (template_name, template_config_id, template_description) VALUES({0}, {1}, {2})",
                EscapeString(templateName), EscapeGuid(configId), EscapeString(userComment), GetFullName(SyncObjectType.ScopeTemplatesTable)));
        }

        public void DeleteScopeParametersEntry(string scopeName)
        {
            ExecuteCommand(String.Format("DELETE FROM {1} WHERE sync_scope_name={0}", EscapeString(scopeName), GetFullName(SyncObjectType.ScopeParametersTable)));
        }

        public void DeleteScopeEntry(string scopeName)
        {
            ExecuteCommand(String.Format("DELETE FROM {1} WHERE scope_name={0}", EscapeString(scopeName), GetFullName(SyncObjectType.ScopeInfoTable)));
        }

        public void DeleteScopeConfigEntry(Guid configId)
        {
            ExecuteCommand(String.Format("DELETE FROM {1} WHERE config_id={0}", EscapeGuid(configId), GetFullName(SyncObjectType.ScopeConfigTable)));
        }

        public void DeleteScopeTemplateEntry(string templateName)
        {
            ExecuteCommand(String.Format("DELETE FROM {1} WHERE template_name={0}", EscapeString(templateName), GetFullName(SyncObjectType.ScopeTemplatesTable)));
        }
        #endregion

        /// <summary>
        /// Builds one ALTER TABLE with a clause per column, using headerLength to put commas only
        /// between clauses. Columns a INT and b TEXT give "ALTER TABLE t  ADD COLUMN a INT, ADD
        /// COLUMN b TEXT". Uses the shared sb, so no other helper may run while it builds.
        /// </summary>
        public virtual void AddNewFilterColumn(string trackingTable, IEnumerable<Microsoft.Synchronization.Data.DbSyncColumnDescription> newFilterColumns)
        {
            sb.Clear();
            sb.Append(String.Format("ALTER TABLE {0} ", trackingTable));
            int headerLength = sb.Length;
            foreach (var column in newFilterColumns)
            {
                if (sb.Length > headerLength) sb.Append(",");
                sb.Append(String.Format(" ADD COLUMN {0}", GetColumnDefinition(column)));
            }


            ExecuteCommand(sb.ToString());
        }

        /// <summary>
        /// Inserts a tracking row for every base-table row that has none, found by a LEFT JOIN on
        /// the primary key with an IS NULL test. For PK id and filter region, the columns are "id,
        /// region, create_scope_local_id, …" and the values are "m.id, m.region, null, 0, TS, NULL,
        /// 0, NULL, 0, TS", where TS is LocalCreatePeerTimestamp.
        /// </summary>
        public virtual void PopulateTrackingTable(string tableName, string trackingTableName, IEnumerable<DbSyncColumnDescription> primaryKey, IEnumerable<DbSyncColumnDescription> filterColumns)
        {
            //aliases for each table
            //key columns
            System.Text.StringBuilder qualifiedPKColumnsInSelect = new System.Text.StringBuilder();
            System.Text.StringBuilder pkColumnsInSelect = new System.Text.StringBuilder();
            System.Text.StringBuilder pkJoins = new System.Text.StringBuilder();
            System.Text.StringBuilder pkNullClause = new System.Text.StringBuilder();
            bool first = true;
            foreach (var column in primaryKey)
            {
                if (!first)
                {
                    qualifiedPKColumnsInSelect.Append(", ");
                    pkColumnsInSelect.Append(", ");
                    pkJoins.Append(" AND ");
                    pkNullClause.Append(" AND ");
                }
                qualifiedPKColumnsInSelect.Append(GetColumnName(column));
                pkColumnsInSelect.Append(String.Format("m.{0}", GetColumnName(column)));
                pkNullClause.Append(String.Format("t.{0} IS NULL", GetColumnName(column)));

                //join tracking table on its pk
                pkJoins.Append(String.Format("m.{0} = t.{0}", GetColumnName(column)));
                first = false;
            }

            /* setup join and the filter columns if there are any*/
            foreach (var column in filterColumns)
            {
                // Filter columns that are also key columns are already listed. The comparer
                // detects them so no column appears twice.
                if (!primaryKey.Contains(column, new TrakingTableColumnComparer()))
                {
                    // The first flag carries over from the key loop, so when a key column exists
                    // the first filter column gets a leading comma.
                    if (!first)
                    {
                        qualifiedPKColumnsInSelect.Append(", ");
                        pkColumnsInSelect.Append(", ");
                    }
                    qualifiedPKColumnsInSelect.Append(String.Format("{0}", GetColumnName(column)));
                    pkColumnsInSelect.Append(String.Format("m.{0}", GetColumnName(column)));
                    first = false;
                }
            }

            //content
            qualifiedPKColumnsInSelect.Append(", create_scope_local_id, local_create_peer_key, local_create_peer_timestamp, update_scope_local_id, local_update_peer_key, restore_timestamp, sync_row_is_tombstone, local_update_peer_timestamp");
            // Eight values for the eight metadata columns named above, in the same order: both
            // peer keys and the tombstone flag are 0, both peer timestamps are TS, and the scope
            // ids and restore timestamp are null.
            pkColumnsInSelect.Append(", null, 0, " + LocalCreatePeerTimestamp + ", NULL, 0, NULL, 0, " + LocalCreatePeerTimestamp);
            this.ExecuteCommand(String.Format(
"INSERT INTO {0} ({2})\r\nSELECT {3}\r\nFROM {6}{1}{6} m\r\nLEFT OUTER JOIN {0} t ON {4}\r\nWHERE {5}",
    trackingTableName,
    tableName,
    qualifiedPKColumnsInSelect,
    pkColumnsInSelect,
    pkJoins,
    pkNullClause,
    Quote
    ));
        }

        /// <summary>
        /// SQL expression text spliced into inserts for peer timestamps. It is empty in this base
        /// class and virtual so a derived connection can supply one.
        /// </summary>
        protected virtual string LocalCreatePeerTimestamp { get { return ""; } }

        /// <summary>
        /// Returns, and does not run, an UPDATE that copies new filter column values from the base
        /// table into existing tracking rows. For PK id and filter region it gives "UPDATE tt t SET
        /// region = m.region FROM 'orders' m WHERE m.id = t.id".
        /// </summary>
        public virtual string PopulateTrackingTableNewFilterColumns(string tableName, string trackingTableName, IEnumerable<DbSyncColumnDescription> primaryKey, IEnumerable<DbSyncColumnDescription> filterColumns)
        {
            //aliases for each table
            //key columns
            System.Text.StringBuilder filterColumnsInSelect = new System.Text.StringBuilder();
            System.Text.StringBuilder pkJoins = new System.Text.StringBuilder();

            bool first = true;
            foreach (var column in primaryKey)
            {
                if (!first)
                {
                    pkJoins.Append(" AND ");
                }

                //join tracking table on its pk
                pkJoins.Append(String.Format("m.{0} = t.{0}", GetColumnName(column)));
                first = false;
            }
            // join and the filter columns if there are any
            first = true;
            foreach (var column in filterColumns)
            {
                if (!primaryKey.Contains(column, new TrakingTableColumnComparer()))
                {
                    if (!first)
                    {
                        filterColumnsInSelect.Append(", ");
                    }

                    filterColumnsInSelect.Append(String.Format("{0} = m.{0}", GetColumnName(column)));
                    first = false;
                }
            }
            //content
            return String.Format(
        "UPDATE {0} t\r\nSET {2} \r\nFROM {4}{1}{4} m\r\nWHERE {3}"
    , trackingTableName
    , tableName
    , filterColumnsInSelect
    , pkJoins
    , Quote
    );
        }

        #region Generate SQL

        public string GenerateSelectTemplateScopes(Guid configId)
        {
            // Used by ReadTemplateScopes. The config id is inlined through EscapeGuid's hex form.
            return String.Format("SELECT scope_name FROM {1} WHERE scope_config_id = {0}", this.EscapeGuid(configId), this.GetFullName(SyncObjectType.ScopeInfoTable));
        }

        public string GenerateUpdateScopeStatus(Guid configId, char status)
        {
            return "UPDATE ";
        }

        public string GenerateSelectScopeConfiguration(string scopeName)
        {
            return "";
        }

        /// <summary>
        /// The enum member's name is the template's resource name, so SyncObjectType.ScopeInfoTable
        /// loads "Templates.ScopeInfoTable.tmpl".
        /// </summary>
        protected string GenerateTemplate(SyncObjectType objectType, string objectName, object parameters)
        {
            return GenerateTemplate(Enum.GetName(typeof(SyncObjectType), objectType), objectName, parameters);
        }
        
        /// <summary>
        /// Fills the Name placeholder with the object name first, then injects the parameters
        /// object through the Inject extension.
        /// </summary>
        protected virtual string GenerateTemplate(string tempalteName, string objectName, object parameters)
        {
            return GetTemplate(tempalteName)
                .InjectSingleValue("Name", objectName)
                .Inject(parameters);
        }

        protected string GetTemplate(string templateName)
        {
            // GetType() gives the runtime type, so a derived connection in another assembly loads
            // templates embedded in its own assembly. The path is "<assembly
            // name>.Templates.<template>.tmpl".
            var assembly = GetType().Assembly;
            string resourcePath = String.Format("{0}.Templates.{1}.tmpl", assembly.GetName().Name, templateName);
            using (Stream templateStream = assembly.GetManifestResourceStream(resourcePath))
            {
                // GetManifestResourceStream returns null for an unknown resource, and the
                // StreamReader constructor then throws. The catch turns that into an exception
                // naming the path that was tried.
                try
                {
                    using (StreamReader reader = new StreamReader(templateStream))
                    {
                        return reader.ReadToEnd();
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Error retrieving from Resources. Tried '" + resourcePath + "'\r\n" + e.ToString());
                }
            }
        }

        /// <summary>
        /// Builds every text fragment the table templates need from the column list. Tables are
        /// aliased m and tracking tables t, and key columns are those flagged IsPrimaryKey. Each
        /// helper call returns a finished string before the next runs, because they share sb.
        /// GetTrackingTableColumns is read twice here, from the live tracking table, so filter
        /// columns already present there are included.
        /// </summary>
        public virtual TableTemplateParameters CreateTableTemplateParameters(string tableName, string trackingTableName, IEnumerable<DbSyncColumnDescription> columns, IEnumerable<DbSyncColumnDescription> filterColumns, IEnumerable<DbParameter> filterParameters, string filterClause)
        {
            string alias = "m";
            string trackingTableAlias = "t";

            // Deferred query, re-evaluated each time it is enumerated below, so it always reflects
            // the IsPrimaryKey flags of columns.
            var pkColumns = columns.Where(c => c.IsPrimaryKey);

            //create info
            TableTemplateParameters result = new TableTemplateParameters();

            result.SequenceTimestamp = this.GetFullName(SyncObjectType.TimestampSequence);
            result.SequencesTableName = this.GetFullName(SyncObjectType.SequencesTable);

            result.GetNewTimestamp = String.Format("{0}()", this.GetFullName(SyncObjectType.GetNewTimestampFunction));
            result.ScopeInfoTable = this.GetFullName(SyncObjectType.ScopeInfoTable);
            result.Table = this.GetQuotedTableName(tableName);
            result.TrackingTable = trackingTableName;
            result.TableAlias = alias;
            result.TrackingTableAlias = trackingTableAlias;
            result.ColumnsDefinition = this.ConvertColumnsList(columns, GetColumnDefinition, ",\n  ");
            result.PrimaryKeyColumnsDefinition = this.ConvertColumnsList(pkColumns, GetColumnDefinition, ",\n  ");

            //create filter columns based on parameters
            var filterMetadataColumns = filterColumns.Except(pkColumns, new TrakingTableColumnComparer());
            result.FilterColumnsDefinition = this.AddComma(this.ConvertColumnsList(filterMetadataColumns, GetFilterColumnDefinition, ",\n  "));

            result.PrimaryKeyColumns = this.ConvertColumnsList(pkColumns, GetColumnName, ",\n  ");
            result.PrimaryKeyParametersDefinition = this.ConvertColumnsList(pkColumns, GetParameterDefinitionFromColumn, ",\n  ");
            result.ParametersDefinition = this.ConvertColumnsList(columns, GetParameterDefinitionFromColumn, ",\n  ");

            // A non-empty list gets a leading separator so it can follow the key parameter list
            // directly, for example ",\n  @region String".
            result.FilterParametersDefinition = filterParameters.Count() == 0 ? String.Empty : String.Format(",\n  {0}", GetFilterParametersDefinition(filterParameters, ",\n  "));

            result.TableNonPkColumnsList = this.GetColumnsList(alias, columns.Where(c => !c.IsPrimaryKey), ",\n    ");
            result.TrackingTablePkColumnsList = this.GetColumnsList(trackingTableAlias, pkColumns, ",\n    ");
            result.TableInsertColumns = this.ConvertColumnsList(columns, GetColumnName, ", ");
            result.TableInsertParameters = this.ConvertColumnsList(columns, GetParameterNameFromColumn, ", ");
            result.InsertPrimaryKeyColumns = this.ConvertColumnsList(pkColumns, GetColumnName, ",\n      ");
            result.InsertPrimaryKeyParameters = this.ConvertColumnsList(pkColumns, GetParameterNameFromColumn, ",\n      ");
            result.TableUpdateColumns = this.GetColumnEqualParametersList(alias, columns.Except(pkColumns), ", ");
            result.TablePrimaryKeyColumnsList = this.GetColumnsList(alias, pkColumns, ",\n    ");
            result.TablePrimaryKeyCondition = this.GetColumnEqualParametersList(alias, pkColumns, " AND ");
            result.TrackingTablePrimaryKeyCondition = this.GetColumnEqualParametersList(trackingTableAlias, pkColumns, " AND ");
            result.TrackingTablePrimaryKeyConditionWithoutAlias = this.GetColumnEqualParametersList("", pkColumns, " AND ");
            result.JoinCondition = this.GetJoinCoindition(alias, result.TrackingTableAlias, pkColumns);
            result.FilterCondition = this.GetFilterCondition(filterClause, filterColumns, trackingTableAlias);
            // With key columns id and tenant this gives "id = new.id AND tenant = new.tenant"; the
            // delete condition below uses old. the same way.
            result.TriggerInsertCheckCondition = this.ConvertColumnsList(pkColumns, (column) => string.Format("{0} = new.{0}", this.GetColumnName(column)), " AND ");

            // Key, filter and existing tracking columns are merged into one list; the comparer
            // passed to the second Union drops duplicates against the tracking table's columns.
            var tableAndTrackingColumns = pkColumns.Union(filterColumns).Union(this.GetTrackingTableColumns(trackingTableName), new TrakingTableColumnComparer());
            var filterOnlyColumns = filterColumns.Union(this.GetTrackingTableColumns(trackingTableName), new TrakingTableColumnComparer());

            result.TriggerInsertColumnsList = this.ConvertColumnsList(tableAndTrackingColumns, this.GetColumnName, ",\n          ");
            result.TriggerInsertValuesList = this.ConvertColumnsList(tableAndTrackingColumns, (column) => string.Format("new.{0}", this.GetColumnName(column)), ",\n          ");
            // An empty merge yields no text; otherwise the text starts with ", " so it can extend
            // an existing SET list.
            result.TriggerFilterUpdateColumns = filterOnlyColumns.Count() == 0 ? string.Empty : String.Format(", {0}", this.ConvertColumnsList(filterOnlyColumns, (column) => string.Format("{0} = new.{0}", this.GetColumnName(column)), ",  "));
            result.TriggerUpdateDeleteCondition = this.ConvertColumnsList(pkColumns, (column) => string.Format("{0} = old.{0}", this.GetColumnName(column)), " AND ");

            return result;
        }

        /// <summary>
        /// With clause "m.region = 'EU'", alias t and filter column region, it returns "\n  AND
        /// ((m.region = 'EU') OR (t.sync_row_is_tombstone = 1 AND (t.update_scope_local_id =
        /// update_scope_local_id OR t.update_scope_local_id is NULL) AND t.region IS NULL))". An
        /// empty clause returns "".
        /// </summary>
        protected string GetFilterCondition(string filterClause, IEnumerable<DbSyncColumnDescription> filterColumns, string trackingTableAlias)
        {
            sb.Clear();
            if (!String.IsNullOrEmpty(filterClause))
            {
                sb.Append(String.Format("\n  AND (({0}) OR ({1}.sync_row_is_tombstone = 1 AND ({1}.update_scope_local_id = update_scope_local_id OR {1}.update_scope_local_id is NULL)", filterClause, trackingTableAlias));

                foreach (var column in filterColumns)
                {
                    sb.Append(" AND ").Append(trackingTableAlias).Append(".").Append(GetColumnName(column)).Append(" IS NULL");
                }

                sb.Append("))");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Same shape as the overload above, but parameter placeholders in the clause are replaced
        /// by escaped literal values first, and filter columns are given as plain names.
        /// </summary>
        protected string GetFilterCondition(string filterClause, IEnumerable<string> filterColumns, IEnumerable<SyncProviderFilterParameter> parameters, string trackingTableAlias)
        {
            sb.Clear();
            if (!String.IsNullOrEmpty(filterClause))
            {

                foreach (var param in parameters)
                {
                    // Plain text substitution: with @r = "EU", "region = @r" becomes "region =
                    // 'EU'". Every occurrence of the name is replaced.
                    filterClause = filterClause.Replace(param.ParameterName, this.EscapeString(param.Value.ToString()));
                }

                sb.Append(String.Format("\n  AND (({0}) OR ({1}.sync_row_is_tombstone = 1 AND ({1}.update_scope_local_id = update_scope_local_id OR {1}.update_scope_local_id is NULL)", filterClause, trackingTableAlias));

                foreach (var column in filterColumns)
                {
                    sb.Append(" AND ").Append(trackingTableAlias).Append(".").Append(column).Append(" IS NULL");
                }

                sb.Append("))");
            }

            return sb.ToString();
        }

        /// <summary>
        /// With aliases m and t and keys id and tenant, it gives "m.id = t.id AND m.tenant =
        /// t.tenant". No keys give an empty string.
        /// </summary>
        protected string GetJoinCoindition(string tableAlias, string trackingTableAlias, IEnumerable<DbSyncColumnDescription> pkColumns)
        {
            sb.Clear();
            foreach (var column in pkColumns)
            {
                if (sb.Length > 0) sb.Append(" AND ");
                sb.Append(String.Format("{0}.{2} = {1}.{2}", tableAlias, trackingTableAlias, GetColumnName(column)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins converted columns with separator between items only. Because it tests sb.Length,
        /// an empty first item suppresses the separator before the next one. convertFunc must not
        /// use sb itself.
        /// </summary>
        protected string ConvertColumnsList(IEnumerable<DbSyncColumnDescription> columns, Func<DbSyncColumnDescription, string> convertFunc, string separator)
        {
            sb.Clear();
            foreach (DbSyncColumnDescription column in columns)
            {
                if (sb.Length > 0) { sb.Append(separator); }
                sb.Append(convertFunc(column));
            }

            return sb.ToString();
        }

        protected string GetColumnEqualParametersList(string alias, IEnumerable<DbSyncColumnDescription> columns, string separator)
        {
            // With alias m, column id gives "m.id = p_id"; with an empty alias, "id = p_id".
            return this.ConvertColumnsList(columns, delegate(DbSyncColumnDescription column)
            {
                return string.IsNullOrEmpty(alias) ? string.Format("{0} = {1}", this.GetColumnName(column), this.GetParameterNameFromColumn(column))
                    : string.Format("{0}.{1} = {2}", alias, this.GetColumnName(column), this.GetParameterNameFromColumn(column));
            }, separator);
        }

        /// <summary>
        /// "a INT" becomes "a INT,". Null or empty text is returned unchanged, so an absent section
        /// adds no stray comma.
        /// </summary>
        protected string AddComma(string source)
        {
            if (!String.IsNullOrEmpty(source))
            {
                return String.Format("{0},", source);
            }

            return source;
        }

        protected string GetColumnsList(string prefix, IEnumerable<DbSyncColumnDescription> columns, string separator)
        {
            return this.ConvertColumnsList(columns, delegate(DbSyncColumnDescription column)
            {
                return !String.IsNullOrEmpty(prefix) ? String.Format("{0}.{1}", prefix, this.GetColumnName(column)) : this.GetColumnName(column);
            }, separator);
        }

        protected virtual string GetColumnDefinition(DbSyncColumnDescription column)
        {
            // Base output is the name and the raw type, such as "region varchar". Length,
            // precision and nullability are not emitted unless GetColumnTypeDefinition is
            // overridden.
            return String.Format("{0} {1}", this.GetColumnName(column), this.GetColumnTypeDefinition(column));
        }

        protected virtual string GetFilterColumnDefinition(DbSyncColumnDescription column)
        {
            // Sets the flag on the caller's column object itself, so later users of the same
            // description also see it as nullable.
            column.IsNullable = true;
            return this.GetColumnDefinition(column);
        }

        protected virtual string GetColumnTypeDefinition(string type, string precision, string scale, string length, bool nullable, string defaultValue)
        {
            return "";
        }


        protected virtual string GetColumnName(DbSyncColumnDescription column)
        {
            return column.UnquotedName;
        }

        protected virtual string GetColumnTypeDefinition(DbSyncColumnDescription column)
        {
            return column.Type;
        }

        protected virtual string GetColumnTypeParameterDefinition(DbSyncColumnDescription column)
        {
            return column.Type;
        }

        protected virtual string GetParameterNameFromColumn(DbSyncColumnDescription column)
        {
            // Lowercases the name, so OrderId becomes p_orderid. Two columns differing only by
            // case map to the same parameter name.
            return string.Format("p_{0}", column.UnquotedName.ToLower());
        }

        protected virtual string GetParameterDefinitionFromColumn(DbSyncColumnDescription column)
        {
            // The type is uppercased, so column OrderId of type int gives "p_orderid INT".
            return String.Format("{0} {1}", this.GetParameterNameFromColumn(column), this.GetColumnTypeParameterDefinition(column).ToUpperInvariant());
        }

        protected virtual string GetFilterParameterDefinition(DbParameter filterParameter)
        {
            // Uses the DbType enum name as the type, so a string parameter @region gives "@region
            // String".
            return String.Format("{0} {1}", filterParameter.ParameterName, filterParameter.DbType.ToString());
        }

        protected string GetFilterParametersDefinition(IEnumerable<DbParameter> filterParameters, string seperator)
        {
            sb.Clear();
            foreach (var param in filterParameters)
            {
                if (sb.Length > 0) sb.Append(seperator);
                sb.Append(this.GetFilterParameterDefinition(param));
            }

            return sb.ToString();
        }

        #endregion
        public virtual IEqualityComparer<string> StringComparator()
        {
            // ignoreCase is false, so matching is ordinal-culture but case-sensitive: "Id" and
            // "ID" differ. GetTableColumns uses it to match primary key names.
            return StringComparer.Create(CultureInfo.InvariantCulture, false);
        }

        /// <summary>
        /// No-op in this base class; CreateDbCommandForStroredProcedure relies on overrides to fill
        /// procedure parameters.
        /// </summary>
        protected virtual void DeriveParameters(IDbCommand command)
        {
        }

        /// <summary>
        /// Logs the value before checking it. Zero is accepted and only negative values are
        /// rejected.
        /// </summary>
        private static void ValidateCommandTimeout(int commandTimeout)
        {
            SyncTracer.Verbose("CommandTimeout set to: {0}", commandTimeout);
            if (commandTimeout < 0)
            {
                throw new DbProvisioningException(string.Format("Invalid CommandTimeout value {0}; the value must be >=0", commandTimeout));
            }
        }

        public string RemoveBrackets(string input)
        {
            // Trims brackets only at the ends, so "[dbo]" gives "dbo", but "[a].[b]" gives
            // "a].[b".
            return input.Trim(new char[] { '[', ']' });
        }

        public virtual string GetQuotedTableName(string tableName)
        {
            // Wraps the whole name in Quote, dots included, so "dbo.orders" becomes 'dbo.orders'
            // and not two quoted parts.
            return string.Format("{0}{1}{0}", this.Quote, tableName);
        }
    }
}
