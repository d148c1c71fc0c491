/*
 * Provisions the database objects one table needs for synchronization: the base table, a tracking
 * table, insert, update and delete triggers and the change procedures, each governed by its own
 * DbSyncCreationOption. Options are set first; Apply then runs Provision inside a ReadCommitted
 * transaction, while Script runs the same Provision with the connection recording statements and
 * returns that text. Provision builds a SyncProviderAdapterConfiguration of object names through
 * GetAdapterConfig, then creates objects in a fixed order: table, tracking table, triggers,
 * procedures. Settings live either in this instance or on the SyncConnection, and guarded setters
 * refuse changes once FromTemplate is true.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using Microsoft.Synchronization.Data;
using System.Collections.Generic;
using Devart.Data.Synchronization.Extensions;

namespace Devart.Data.Synchronization
{
	public abstract class SyncTableProvisioning
	{
		/// <summary>
		/// Rejects null arguments and descriptions lacking names, columns or primary keys. All
		/// creation options start as CreateOrUseExisting; procedures for an additional scope are
		/// then set back to Skip, so they are made only when asked for.
		/// </summary>
		internal SyncTableProvisioning(SyncConnection connection, DbSyncTableDescription tableDescription)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			if (tableDescription == null)
				throw new ArgumentNullException("tableDescription");
			CheckTableDescription(tableDescription);

			syncConnection = connection;
			table = tableDescription;
			filterParameters = new SyncSqlParameterCollection();
			SetAllCreationOptions(DbSyncCreationOption.CreateOrUseExisting);
			CreateProceduresForAdditionalScope = DbSyncCreationOption.Skip;
			filterColumns = new Collection<DbSyncColumnDescription>();
		}

		public string GlobalName { get { return table.GlobalName; } }

		public virtual string LocalName
		{
			// Strips the connection's bracket quoting from the description's local name; it is
			// used in trace messages and as the table name passed to DropTrigger.
			get { return syncConnection.RemoveBrackets(table.LocalName); }
		}

		/// <summary>
		/// Stored on the connection rather than on this instance, so the value is read from there
		/// whenever GetAdapterConfig builds names.
		/// </summary>
		public string ObjectPrefix
		{
			get { return syncConnection.DefaultObjectPrefix; }
			set
			{
				EnsureTemplateIsUnchanged("ObjectPrefix");
				syncConnection.DefaultObjectPrefix = value;
			}
		}

		/// <summary>
		/// Like ObjectPrefix, kept on the connection; GetAdapterConfig passes it when naming the
		/// tracking table and procedures, but passes null when naming triggers.
		/// </summary>
		public string ObjectSchema
		{
			get { return syncConnection.DefaultSchema; }
			set
			{
				EnsureTemplateIsUnchanged("ObjectSchema");
				syncConnection.DefaultSchema = value;
			}
		}

		/// <summary>
		/// Provision throws ArgumentException if this is non-empty while FilterColumns is empty, so
		/// every column it uses must be added through AddFilterColumn.
		/// </summary>
		public string FilterClause
		{
			get { return filterClause; }
			set
			{
				EnsureTemplateIsUnchanged("FilterClause");
				filterClause = value;
			}
		}

		public DbSyncCreationOption CreateTable
		{
			get { return createTable; }
			set
			{
				EnsureTemplateIsUnchanged("CreateTable");
				createTable = value;
			}
		}

		public DbSyncCreationOption CreateTrackingTable
		{
			get { return createTrackingTable; }
			set
			{
				EnsureTemplateIsUnchanged("CreateTrackingTable");
				createTrackingTable = value;
			}
		}

		public DbSyncCreationOption CreateProcedures
		{
			get { return createProcedures; }
			set
			{
				EnsureTemplateIsUnchanged("CreateProcedures");
				createProcedures = value;
			}
		}

		public DbSyncCreationOption CreateProceduresForAdditionalScope
		{
			get { return createProceduresForAdditionalScope; }
			set
			{
				EnsureTemplateIsUnchanged("CreateProceduresForAdditionalScope");
				createProceduresForAdditionalScope = value;
			}
		}

		public DbSyncCreationOption CreateTriggers
		{
			get { return createTriggers; }
			set
			{
				EnsureTemplateIsUnchanged("CreateTriggers");
				createTriggers = value;
			}
		}

		/// <summary>
		/// AddFilterColumn checks each name against the table's columns before adding; items added
		/// straight to this collection skip that check and the template guard.
		/// </summary>
		public Collection<DbSyncColumnDescription> FilterColumns { get { return filterColumns; } }

		public SyncSqlParameterCollection FilterParameters { get { return filterParameters; } }

		/// <summary>
		/// Takes effect only when Provision has just created the tracking table: Create and
		/// CreateOrUseExisting both mean populate from the base table, and any other value leaves
		/// it empty.
		/// </summary>
		public DbSyncCreationOption PopulateTrackingTable
		{
			get { return populateTrackingTable; }
			set
			{
				EnsureTemplateIsUnchanged("PopulateTrackingTable");
				populateTrackingTable = value;
			}
		}

		public string UnquotedGlobalName { get { return table.UnquotedGlobalName; } }

		public string UnquotedLocalName { get { return table.UnquotedLocalName; } }

		/// <summary>
		/// Any exception rolls the transaction back and is rethrown; the connection is ended
		/// whether provisioning succeeds or fails.
		/// </summary>
		public void Apply()
		{
			syncConnection.BeginConnection();

			// We always want to use a transaction so do so at the highest level so that all
			// table provisioning occurs under a single transaction for this scope.
			DbTransaction transaction = syncConnection.DbConnection.BeginTransaction(IsolationLevel.ReadCommitted);
			try
			{
				this.Apply(transaction);
				transaction.Commit();
			}
			catch
			{
				transaction.Rollback();
				throw;
			}
			finally
			{
				syncConnection.EndConnection();
			}
		}

		/// <summary>
		/// Runs the same steps as Apply, but with the connection recording statements; recording is
		/// ended even when Provision throws.
		/// </summary>
		public string Script()
		{
			syncConnection.BeginScriptRecording();
			try
			{
				this.Provision();
				return syncConnection.Script;
			}
			finally
			{
				syncConnection.EndScriptRecording();
			}
		}

		/// <summary>
		/// Compares name with each column's UnquotedName using the connection's comparer and adds
		/// the first match. Repeats are not checked, so adding the same name twice stores it twice.
		/// Errors are traced and rethrown.
		/// </summary>
		public void AddFilterColumn(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentException("name");

			try
			{
				EnsureTemplateIsUnchanged("FilterColumn");

				var comparer = syncConnection.StringComparator();
				DbSyncColumnDescription column = table.Columns.FirstOrDefault(f => comparer.Equals(f.UnquotedName, name));
				if (column == null)
				{
					throw new DbProvisioningException(string.Format(
							"Cannot add filter column '{0}' because the table '{1}' does not contain a column that has that name. Ensure that you specify the correct values for DbSyncTableDescription.Columns and SqlSyncTableProvisioning.FilterColumns.", name, table.LocalName));
				}

				filterColumns.Add(column);
			}
			catch (Exception ex)
			{
				SyncTracer.Error("Caught exception: {0}", ex);
				throw;
			}
		}

		/// <summary>
		/// Not guarded by the template check; a non-empty value replaces the default name in
		/// GetAdapterConfig.
		/// </summary>
		public string SelectChangesProcName
		{
			get { return selectChangesProcName; }
			set { selectChangesProcName = value; }
		}

		public override string ToString()
		{
			return table.ToString();
		}

		/// <summary>
		/// While true, every guarded setter and AddFilterColumn throw DbProvisioningException.
		/// </summary>
		internal bool FromTemplate
		{
			get { return fromTemplate; }
			set { fromTemplate = value; }
		}

		/// <summary>
		/// Names the tracking table and procedures from the unquoted local table name plus
		/// ObjectSchema and ObjectPrefix; triggers get a null schema.
		/// </summary>
		internal SyncProviderAdapterConfiguration GetAdapterConfig()
		{
			Func<SyncObjectType, string> getObjectName = (SyncObjectType syncObjectType) =>
			                                             syncConnection.GetObjectName(syncObjectType, table.UnquotedLocalName, ObjectSchema, ObjectPrefix);

			SyncProviderAdapterConfiguration adapterConfiguration = new SyncProviderAdapterConfiguration();
			adapterConfiguration.TableName = table.UnquotedLocalName;
			adapterConfiguration.GlobalTableName = table.UnquotedGlobalName;
			adapterConfiguration.TrackingTableName = getObjectName(SyncObjectType.TrackingTable);

			foreach (DbSyncColumnDescription column in table.Columns)
				adapterConfiguration.Columns.Add(column);

			foreach (DbParameter parameter in FilterParameters)
				adapterConfiguration.FilterParameters.Add(new SyncProviderFilterParameter(parameter));

			adapterConfiguration.InsertTriggerName = syncConnection.GetObjectName(SyncObjectType.InsertTrigger, table.UnquotedLocalName, null, ObjectPrefix);
			adapterConfiguration.UpdateTriggerName = syncConnection.GetObjectName(SyncObjectType.UpdateTrigger, table.UnquotedLocalName, null, ObjectPrefix);
			adapterConfiguration.DeleteTriggerName = syncConnection.GetObjectName(SyncObjectType.DeleteTrigger, table.UnquotedLocalName, null, ObjectPrefix);

			adapterConfiguration.SelectChangesProcName = getObjectName(SyncObjectType.SelectChangesProcedure);

			// An explicit or earlier generated name wins. Otherwise, with the additional-scope
			// option at Create, NeedCreateObject always returns true, so a unique name is
			// generated and cached in the field; later calls reuse it rather than generating a new
			// one.
			if (!string.IsNullOrEmpty(selectChangesProcName))
				adapterConfiguration.SelectChangesProcName = selectChangesProcName;
			else if (createProceduresForAdditionalScope == DbSyncCreationOption.Create &&
					 NeedCreateObject(adapterConfiguration.SelectChangesProcName, DatabaseObjectType.Procedure, createProceduresForAdditionalScope))
			{
				selectChangesProcName = GenerateSqlectChangesProcName(getObjectName);
				adapterConfiguration.SelectChangesProcName = selectChangesProcName;
			}

			adapterConfiguration.SelectRowProcName = getObjectName(SyncObjectType.SelectRowProcedure);
			adapterConfiguration.InsertProcName = getObjectName(SyncObjectType.ApplyInsertProcedure);
			adapterConfiguration.UpdateProcName = getObjectName(SyncObjectType.ApplyUpdateProcedure);
			adapterConfiguration.DeleteProcName = getObjectName(SyncObjectType.ApplyDeleteProcedure);
			adapterConfiguration.InsertMetadataProcName = getObjectName(SyncObjectType.InsertMetadataProcedure);
			adapterConfiguration.UpdateMetadataProcName = getObjectName(SyncObjectType.UpdateMetadataProcedure);
			adapterConfiguration.DeleteMetadataProcName = getObjectName(SyncObjectType.DeleteMetadataProcedure);
			adapterConfiguration.FilterClause = FilterClause;

			// Filter columns are recorded by unquoted name only.
			foreach (DbSyncColumnDescription column in FilterColumns)
				adapterConfiguration.FilterColumns.Add(column.UnquotedName);

			return adapterConfiguration;
		}

		/// <summary>
		/// Existence is queried only under CreateOrUseExisting or when recreate is set. Create
		/// always creates and drops first when recreate is set; CreateOrUseExisting creates when
		/// the object is missing or recreate is set and drops when recreate is set. Any other
		/// option neither drops nor creates and falls through to the skipping trace.
		/// </summary>
		internal void CreateSyncObjects(SyncObjectType[] syncObjects, DbSyncCreationOption creationOpetion, bool recreate,
			SyncProviderAdapterConfiguration adapterConfiguration, TableTemplateParameters parameters)
		{
			foreach (var syncObject in syncObjects)
			{
				string objectName = adapterConfiguration.GetNameForObjectType(syncObject);
				string objectTypeName = Enum.GetName(typeof (SyncObjectType), syncObject);

				bool dropObject = false;
				bool createObject = false;
				bool objectExists = false;

				if (creationOpetion == DbSyncCreationOption.CreateOrUseExisting || recreate)
				{
					objectExists = syncConnection.ObjectExists(syncObject, objectName);
				}

				switch (creationOpetion)
				{
				case DbSyncCreationOption.Create:
					createObject = true;					
					dropObject = recreate;
					break;
				case DbSyncCreationOption.CreateOrUseExisting:
					createObject = !objectExists || recreate;
					dropObject = recreate;
					break;
				}

				if (dropObject)
				{
					string mainObjectName = string.Empty;
					string mainObject = LocalName;

					if (SyncObjectTypeUtils.GetSyncObjectDatabaseType(syncObject) == DatabaseObjectType.Trigger)
						mainObjectName = adapterConfiguration.GetNameForObjectType(SyncObjectType.Table);

					syncConnection.DropTrigger(mainObject, objectName);
				}

				if (createObject)
				{
					SyncTracer.Info("Creating {1} '{0}' as it does not exist", objectName, objectTypeName);
					syncConnection.CreateObject(syncObject, objectName, parameters);
				}
				else
					SyncTracer.Info("Skipping creation of {1} '{0}' since it already exists", objectName, objectTypeName);
			}
		}

		/// <summary>
		/// Picks the existence check for Table, Trigger or Procedure; any other type throws.
		/// Returns true for Create, true for CreateOrUseExisting only when the object is missing,
		/// and false for any other option such as Skip; the choice is traced either way.
		/// </summary>
		internal bool NeedCreateObject(string name, DatabaseObjectType objectType, DbSyncCreationOption creationOpetion)
		{
			string objectTypeName = Enum.GetName(typeof (DatabaseObjectType), objectType);
			Func<string, bool> objectExists;

			switch (objectType)
			{
			case DatabaseObjectType.Table:
				objectExists = syncConnection.TableExists;
				break;
			case DatabaseObjectType.Trigger:
				objectExists = syncConnection.TriggerExists;
				break;
			case DatabaseObjectType.Procedure:
				objectExists = syncConnection.ProcedureExists;
				break;
			default:
				throw new Exception("");
			}

			bool createObject = false;

			switch (creationOpetion)
			{
			case DbSyncCreationOption.Create:
				createObject = true;
				break;
			case DbSyncCreationOption.CreateOrUseExisting:
				createObject = !objectExists(name);
				break;
			}

			if (createObject)
				SyncTracer.Info("Creating {1} '{0}' as it does not exist", name, objectTypeName);
			else
				SyncTracer.Info("Skipping creation of {1} '{0}' since it already exists", name, objectTypeName);
			return createObject;
		}

		/// <summary>
		/// Replaces the default name's last character with an underscore, the GUID text with
		/// hyphens turned into underscores, and the connection's Quote, so each call yields a
		/// distinct name. An empty default name makes Substring throw ArgumentOutOfRangeException.
		/// </summary>
		internal virtual string GenerateSqlectChangesProcName(Func<SyncObjectType, string> getObjectName)
		{
			string name = getObjectName(SyncObjectType.SelectChangesProcedure);
			return name.Substring(0, name.Length - 1) + "_" + Guid.NewGuid().ToString().Replace('-', '_') + syncConnection.Quote;
		}

		protected internal void Provision()
		{
			syncConnection.BeginConnection();
			try
			{
				SyncTracer.Info("----- Scripting Provisioning of Table '{0}' -----", LocalName);
				syncConnection.VerifyRuntimeAndSchemaVersionsMatch(false);
				// The check comes before any CreateObject call, so this configuration error stops
				// provisioning before objects are made.
				if (!string.IsNullOrEmpty(FilterClause) && FilterColumns.Count == 0)
				{
					throw new ArgumentException(
						string.Format(
						"Setting FilterClause requires that the columns being filtered on are added to the SqlSyncTableProvisioning object using the AddFilterColumn function.  Table '{0}' was found to have a FilterClause but no FilterColumns.  Please ensure that all the columns specified in the FilterClause were added.",
						table.LocalName));
				}
				SyncProviderAdapterConfiguration adapterConfiguration = GetAdapterConfig();

				TableTemplateParameters parameters = syncConnection.CreateTableTemplateParameters(
																		adapterConfiguration.TableName,
																		adapterConfiguration.TrackingTableName,
																		table.Columns,
																		filterColumns,
																		filterParameters,
																		filterClause);

				// Becomes true when an existing tracking table had to gain filter columns; it is
				// passed as recreate so the triggers are dropped and created again.
				bool addFilterColumns = false;

				SyncTracer.Info("Create Table Option: {0}", createTable);

				if (NeedCreateObject(adapterConfiguration.TableName, DatabaseObjectType.Table, createTable))
					syncConnection.CreateObject(SyncObjectType.Table, adapterConfiguration.TableName, parameters);

				//
				// Create side table
				// 

				SyncTracer.Info("Create Tracking Table Option: {0}", createTrackingTable);

				// Population only follows a freshly created tracking table; an existing one is not
				// refilled here.
				if (NeedCreateObject(adapterConfiguration.TrackingTableName, DatabaseObjectType.Table, createTrackingTable))
				{
					syncConnection.CreateObject(SyncObjectType.TrackingTable, adapterConfiguration.TrackingTableName, parameters);

					//
					// Populate side table
					//
					if (populateTrackingTable == DbSyncCreationOption.Create || populateTrackingTable == DbSyncCreationOption.CreateOrUseExisting)
					{
						SyncTracer.Info("Populating from base table");
						syncConnection.PopulateTrackingTable(
												adapterConfiguration.TableName,
												adapterConfiguration.TrackingTableName,
												table.PkColumns,
												filterColumns);

						SyncTracer.Info("Done Populating from base table");
					}
				}
				else
				{
					// For an existing tracking table, filter columns missing from it (compared by
					// unquoted name with the connection's comparer) are added and filled from the
					// base table. For example, tracking columns {Id, Region} and FilterColumns
					// {Region, Country} give newFilterColumns {Country}.
					if (FilterColumns.Count > 0)
					{
						List<string> trackignTableColumns = syncConnection.GetTrackingTableColumns(adapterConfiguration.TrackingTableName).Select(c => c.UnquotedName).ToList();
						List<DbSyncColumnDescription> newFilterColumns = FilterColumns.Where(c => !trackignTableColumns.Contains(c.UnquotedName, syncConnection.StringComparator())).ToList();

						if (newFilterColumns.Count() > 0)
						{
							SyncTracer.Info("Filter columns '{0}' needs to be added to triggers and side table", string.Join(", ", newFilterColumns.ConvertAll(c => c.UnquotedName).ToArray()));
							syncConnection.AddNewFilterColumn(adapterConfiguration.TrackingTableName, newFilterColumns);
							syncConnection.ExecuteCommand(syncConnection.PopulateTrackingTableNewFilterColumns
								(adapterConfiguration.TableName, adapterConfiguration.TrackingTableName, table.PkColumns, filterColumns));
							addFilterColumns = true;
						}
					}
				}

				#region Create side table triggers
				SyncTracer.Info("Create Trigger Option: {0}", createTriggers);
				CreateSyncObjects(SyncObjectTypeGroups.TableTriggers, CreateTriggers, addFilterColumns, adapterConfiguration, parameters);
				#endregion

				#region Create side table procs
				SyncTracer.Info("Create Procedures Option: {0}", createProcedures);
				SyncTracer.Info("Create Additional Procedures Option: {0}", createProceduresForAdditionalScope);
				// Procedures are passed recreate as false, so under CreateOrUseExisting any that
				// already exist are kept unchanged.
				CreateSyncObjects(SyncObjectTypeGroups.TableProcedures, CreateProcedures, false, adapterConfiguration, parameters);
				#endregion
				
				SyncTracer.Info("--- END Provisioning Table '{0}' ---", LocalName);
			}
			catch (Exception ex)
			{
				SyncTracer.Error("Caught exception: {0}", ex);
				throw;
			}
			finally
			{
				syncConnection.EndConnection();
			}
		}

		/// <summary>
		/// Checks only that a transaction was supplied, then runs Provision.
		/// </summary>
		protected void Apply(DbTransaction transaction)
		{
			if (transaction == null)
				throw new ArgumentNullException("transaction");

			Provision();
		}

		private void EnsureTemplateIsUnchanged(string itemName)
		{
			if (FromTemplate)
				throw new DbProvisioningException(String.Format(
						"Cannot alter {0} when a scope is being created from a template", itemName));
		}

		private void SetAllCreationOptions(DbSyncCreationOption option)
		{
			createTable = option;
			populateTrackingTable = option;
			createProcedures = option;
			createProceduresForAdditionalScope = option;
			createTriggers = option;
			createTrackingTable = option;
		}

		/// <summary>
		/// Each missing part, a local name, a global name, any column or any primary key column,
		/// raises DbProvisioningException.
		/// </summary>
		private void CheckTableDescription(DbSyncTableDescription tableDescription)
		{
			if (string.IsNullOrEmpty(tableDescription.LocalName))
			{
				throw new DbProvisioningException(
					"Cannot use a DbSyncTableDescription with an empty local table name for scope provisioning.");
			}
			if (string.IsNullOrEmpty(tableDescription.GlobalName))
			{
				throw new DbProvisioningException(
					"Cannot use a DbSyncTableDescription with an empty local table name for scope provisioning.");
			}
			if (tableDescription.Columns.Count == 0)
			{
				throw new DbProvisioningException(
					"Cannot use a DbSyncTableDescription with an empty column list for table provisioning.");
			}
			if (tableDescription.PkColumns.Count() == 0)
			{
				throw new DbProvisioningException(
					string.Format("Cannot use a DbSyncTableDescription with no primary key columns defined for synchronization provisioning. Ensure that you have specified primary key columns for table '{0}'",tableDescription.LocalName));
			}
		}

		private DbSyncCreationOption createTable;
		private DbSyncCreationOption createTrackingTable;
		private Boolean fromTemplate;
		private DbSyncCreationOption populateTrackingTable;
		private DbSyncCreationOption createProcedures;
		private DbSyncCreationOption createProceduresForAdditionalScope;
		private DbSyncCreationOption createTriggers;

		private SyncSqlParameterCollection filterParameters;
		private Collection<DbSyncColumnDescription> filterColumns;
		private string filterClause;

		/// <summary>
		/// Internal field through which every database call, existence check and name lookup goes,
		/// together with the prefix and schema defaults.
		/// </summary>
		internal SyncConnection syncConnection;

		DbSyncTableDescription table;
		/// <summary>
		/// Empty until set through SelectChangesProcName or generated by GetAdapterConfig.
		/// </summary>
		string selectChangesProcName;
	}
}
