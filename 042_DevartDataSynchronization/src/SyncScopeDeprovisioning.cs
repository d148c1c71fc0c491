using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Microsoft.Synchronization.Data;

using Devart.Data.Synchronization.Extensions;

namespace Devart.Data.Synchronization
{
	/// <summary>
	/// Common base for SyncScopeDeprovisioning classes.
	/// </summary>
	public abstract class SyncScopeDeprovisioning
	{
		#region Fields
		internal SyncConnection syncConnection;
		protected List<SyncProviderScopeConfiguration> allConfigurationsCache;
		#endregion

		#region Constructors
		/// <summary>
		/// This constructor is used only for XML serialization and deserialization.
		/// It should not be used in any other scenario.
		/// </summary>
		protected SyncScopeDeprovisioning()
		{
		}

		/// <summary>
		/// Creates an instance of the SyncScopeDeprovisioning object, which is used for deprovisioning this
		/// provider on the database specified by connection.
		/// </summary>
		/// <param name="connection">A connection to the database that should be deprovisioned.</param>
		public SyncScopeDeprovisioning(DbConnection connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}
			this.syncConnection = CreateSyncConnection(connection);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The number of seconds to wait before timing out when executing SQL statements against the
		/// database for deprovisioning.
		/// </summary>
		public int CommandTimeout
		{
			get
			{
				return syncConnection.CommandTimeout;
			}
			set
			{
				syncConnection.CommandTimeout = value;
			}
		}

		/// <summary>
		/// Specifies the prefix of used objects created by the provisioning
		/// that is used by the deprovisioning process.
		/// </summary>
		public string ObjectPrefix
		{
			get
			{
				return syncConnection.DefaultObjectPrefix;
			}
			set
			{
				syncConnection.DefaultObjectPrefix = value;
			}
		}

		/// <summary>
		/// Specifies the scheme of used objects created by the provisioning.
		/// </summary>
		public string ObjectSchema
		{
			get
			{
				return syncConnection.DefaultSchema;
			}
			set
			{
				syncConnection.DefaultSchema = value;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Deprovisioning scope is removing:
		/// - scope data from scope_info (and scope_info_dev)
		/// - scope parameters from scope_parameters (used for templates)
		/// - scope config from scope_config (and scope_config_dev)
		/// - scope tracking table
		/// - stored procedures for scope
		/// - triggers for scope
		/// </summary>
		public void DeprovisionScope(string scopeName)
		{
			syncConnection.BeginConnection();
			DbTransaction transaction = null;
			// The cache must be filled before DeprovisionConfiguration runs, because
			// GetUniqueScopeObjects reads it to spare objects that other scopes still use.
			BuildConfigurationsCache();
			try
			{
				// The check sits inside try so that finally still clears the cache and ends the
				// connection opened above.
				if (string.IsNullOrEmpty(scopeName))
				{
					throw new ArgumentException("scopeName");
				}

				syncConnection.VerifyRuntimeAndSchemaVersionsMatch(true);

				SyncTracer.Info("----- Deprovisioning Scope '{0}' on Database '{1}' -----", scopeName, syncConnection.DisplayDatabaseName);

				SyncProviderScopeConfiguration conf = syncConnection.ReadScopeConfiguraton(scopeName);
				// The configuration is read before the transaction starts; only the removal steps
				// run inside it and roll back together on failure.
				transaction = syncConnection.DbConnection.BeginTransaction(IsolationLevel.ReadCommitted);
				// A template scope owns no tracking objects, so only its parameter entry is
				// removed. Its shared configuration stays for the template.
				if (!conf.IsTemplate)
				{
					DeprovisionConfiguration(conf);
					syncConnection.DeleteScopeConfigEntry(conf.ConfigurationId);
				}
				else
				{
					syncConnection.DeleteScopeParametersEntry(scopeName);
				}
				syncConnection.DeleteScopeEntry(scopeName);

				if (transaction != null)
				{
					transaction.Commit();
				}
				SyncTracer.Info("--- END Deprovisioning Scope '{0}' on Database '{1}' ---", scopeName, syncConnection.DisplayDatabaseName);
			}
			catch (Exception ex)
			{
				if (transaction != null)
				{
					transaction.Rollback();
				}
				SyncTracer.Error("Caught exception: {0}", ex);
				throw;
			}
			finally
			{
				CleanConfigurationsCache();
				syncConnection.EndConnection();
			}
		}

		/// <summary>
		/// Deprovisioning database is removing:
		/// - sync store objects
		/// For each scope:
		/// - tracking tables
		/// - triggers
		/// - stored procedures
		/// (template does not have tracking tables so this changes are skipped)
		/// </summary>
		public void DeprovisionStore()
		{
			syncConnection.BeginConnection();
			DbTransaction transaction = null;
			BuildConfigurationsCache();
			try
			{
				SyncTracer.Info("----- Deprovisioning sync objects on Database '{0}' -----", syncConnection.DisplayDatabaseName);

				syncConnection.VerifyRuntimeAndSchemaVersionsMatch(true);
				transaction = syncConnection.DbConnection.BeginTransaction(IsolationLevel.ReadCommitted);
				// Null means every configuration is removed, and after that the store objects
				// themselves are dropped.
				DeprovisionConfiguration(null);
				syncConnection.DropStoreObjects();

				if (transaction != null)
				{
					transaction.Commit();
				}
				SyncTracer.Info("--- END Deprovisioning sync objects on Database '{0}' ---", syncConnection.DisplayDatabaseName);
			}
			catch (Exception ex)
			{
				if (transaction != null)
				{
					transaction.Rollback();
				}
				SyncTracer.Error("Caught exception: {0}", ex);
				throw;
			}
			finally
			{
				CleanConfigurationsCache();
				syncConnection.EndConnection();
			}
		}

		/// <summary>
		/// Deprovisioning is removing:
		/// - template info from scope_templates(and scope_templates_dev)
		/// - scope config from scope_config (and scope_config_dev)
		/// All scopes created from templates are automatically deprovisioned:
		/// - scope parameters from scope_parameters (used for templates)
		/// - scope data from scope_info (and scope_info_dev)
		/// </summary>
		public void DeprovisionTemplate(string templateName)
		{
			// Unlike DeprovisionScope, the name is checked before the connection is opened, so an
			// empty name opens nothing.
			if (string.IsNullOrEmpty(templateName))
			{
				throw new ArgumentException("templateName");
			}
			syncConnection.BeginConnection();
			BuildConfigurationsCache();
			DbTransaction transaction = null;
			try
			{
				SyncTracer.Info("----- Deprovisioning Template '{0}' on Database '{1}' -----", templateName, syncConnection.DisplayDatabaseName);

				syncConnection.VerifyRuntimeAndSchemaVersionsMatch(true);
				SyncProviderScopeConfiguration conf = syncConnection.ReadScopeConfigurationForTemplate(templateName);
				List<string> scopes = syncConnection.ReadTemplateScopes(conf.ConfigurationId);
				transaction = syncConnection.DbConnection.BeginTransaction(IsolationLevel.ReadCommitted);
				// Scopes built from the template are removed before the template's configuration
				// and entry, so no scope is left pointing at a removed configuration.
				foreach (string s in scopes)
				{
					SyncTracer.Info("Removing scope '{0}' based on template '{1}'", s, templateName);
					syncConnection.DeleteScopeParametersEntry(s);
					syncConnection.DeleteScopeEntry(s);
				}
				DeprovisionConfiguration(conf);
				syncConnection.DeleteScopeConfigEntry(conf.ConfigurationId);
				syncConnection.DeleteScopeTemplateEntry(templateName);

				if (transaction != null)
				{
					transaction.Commit();
				}
				SyncTracer.Info("--- END Deprovisioning Template '{0}' on Database '{1}' ---", templateName, syncConnection.DisplayDatabaseName);
			}
			catch (Exception ex)
			{
				if (transaction != null)
				{
					transaction.Rollback();
				}
				SyncTracer.Error("Caught exception: {0}", ex);
				throw;
			}
			finally
			{
				CleanConfigurationsCache();
				syncConnection.EndConnection();
			}
		}

		#region ScriptResults
		/// <summary>
		/// Analog DeprovisionStore but script only
		/// </summary>
		public string ScriptDeprovisionStore()
		{
			// Recording wraps the normal deprovisioning call; the text is read before
			// EndScriptRecording runs in finally, even when the call throws.
			syncConnection.BeginScriptRecording();
			try
			{
				DeprovisionStore();
				return syncConnection.Script;
			}
			finally
			{
				syncConnection.EndScriptRecording();
			}
		}

		/// <summary>
		/// Analog DeprovisionTemplate but script only
		/// </summary>
		public string ScriptDeprovisionTemplate(string templateName)
		{
			syncConnection.BeginScriptRecording();
			try
			{
				DeprovisionTemplate(templateName);
				return syncConnection.Script;
			}
			finally
			{
				syncConnection.EndScriptRecording();
			}
		}

		/// <summary>
		/// Analog DeprovisionScope but script only
		/// </summary>
		public string ScriptDeprovisionScope(string scopeName)
		{
			syncConnection.BeginScriptRecording();
			try
			{
				DeprovisionScope(scopeName);
				return syncConnection.Script;
			}
			finally
			{
				syncConnection.EndScriptRecording();
			}
		}
		#endregion
		#endregion

		#region Internal methods
		/// <summary>
		/// Virtual so that derived providers can supply their own SyncConnection.
		/// </summary>
		internal virtual SyncConnection CreateSyncConnection(DbConnection connection)
		{
			return new SyncConnection(connection);
		}

		/// <summary>
		/// Drop order is procedures, functions, triggers, then tracking tables, so the tables go
		/// last after the objects that use them. Passing null drops the objects of every
		/// configuration in the cache.
		/// </summary>
		protected virtual void DeprovisionConfiguration(SyncProviderScopeConfiguration configuration)
		{
			List<string> procedures = GetUniqueScopeObjects(configuration, GetAdapterProcedures);
			foreach (string procedure in procedures)
			{
				syncConnection.DropProcedure(procedure);
			}

			List<string> functions = GetUniqueScopeObjects(configuration, GetAdapterFunctions);
			foreach (string function in functions)
			{
				syncConnection.DropFunction(function);
			}

			DropTriggers(configuration);

			List<string> trackingTables = GetUniqueScopeObjects(configuration, GetAdapterTrakingTables);
			foreach (string trackingTable in trackingTables)
			{
				syncConnection.DropTable(trackingTable);
			}
		}

		protected virtual void DropTriggers(SyncProviderScopeConfiguration configuration)
		{
			List<string> triggers = GetUniqueScopeObjects(configuration, GetAdapterTriggers);
			foreach (string trigger in triggers)
			{
				// No table name is passed; only the trigger name identifies the trigger.
				syncConnection.DropTrigger(null, trigger);
			}
		}

		internal virtual List<string> GetDistinctStoreObjects(SyncProviderScopeConfiguration exceptConfiguration, Extensions.Func<SyncProviderAdapterConfiguration, string[]> getAdapterObjects)
		{
			List<string> storeObjects = new List<string>();
			foreach (SyncProviderScopeConfiguration configuration in GetAllConfigurationWithExcept(exceptConfiguration))
			{
				foreach (SyncProviderAdapterConfiguration adapterConfiguration in configuration.AdapterConfigurations)
				{
					foreach (string storeObject in getAdapterObjects(adapterConfiguration))
					{
						// Names are compared with the connection's comparator, so two spellings
						// that it treats as equal count as one object.
						if (!storeObjects.Contains(storeObject, syncConnection.StringComparator()))
						{
							storeObjects.Add(storeObject);
						}
					}
				}
			}
			return storeObjects;
		}
		
		internal virtual List<string> GetUniqueScopeObjects(SyncProviderScopeConfiguration scopeConfiguration, Extensions.Func<SyncProviderAdapterConfiguration, string[]> getAdapterObjects)
		{
			List<string> distinctStoreObjects = GetDistinctStoreObjects(scopeConfiguration, getAdapterObjects);
			// Objects still referenced by any other configuration are subtracted, so shared
			// procedures, triggers or tables survive. With only one configuration in the store, or
			// no configuration given (whole store), every distinct object is dropped.
			if (allConfigurationsCache.Count() == 1 || scopeConfiguration == null)
			{
				return distinctStoreObjects;
			}
			List<string> scopeObjects = scopeConfiguration.AdapterConfigurations.SelectMany<SyncProviderAdapterConfiguration, string>(delegate(SyncProviderAdapterConfiguration conf)
			{
				return getAdapterObjects(conf);
			}).ToList<string>();
			// Except also removes duplicates, so each remaining object is dropped once even if
			// several adapters of this scope name it.
			return scopeObjects.Except<string>(distinctStoreObjects, syncConnection.StringComparator()).ToList<string>();
		}

		protected List<SyncProviderScopeConfiguration> GetAllConfigurationWithExcept(SyncProviderScopeConfiguration exceptConfiguration)
		{
			// A null configuration or a single-configuration store means nothing is excluded, so
			// the whole cache is returned as is.
			if (exceptConfiguration != null && allConfigurationsCache.Count() > 1)
			{
				return allConfigurationsCache.Where<SyncProviderScopeConfiguration>(delegate(SyncProviderScopeConfiguration conf)
				{
					return conf.ConfigurationId != exceptConfiguration.ConfigurationId;
				}).ToList<SyncProviderScopeConfiguration>();
			}
			return allConfigurationsCache;
		}

		protected virtual string[] GetAdapterProcedures(SyncProviderAdapterConfiguration adapterConfiguration)
		{
			return new string[]
			{
				adapterConfiguration.SelectChangesProcName,
				adapterConfiguration.SelectRowProcName,
				adapterConfiguration.InsertProcName,
				adapterConfiguration.UpdateProcName,
				adapterConfiguration.DeleteProcName,
				adapterConfiguration.InsertMetadataProcName,
				adapterConfiguration.UpdateMetadataProcName,
				adapterConfiguration.DeleteMetadataProcName
			};
		}

		/// <summary>
		/// No functions by default; subclasses for databases that use them can override this.
		/// </summary>
		protected virtual string[] GetAdapterFunctions(SyncProviderAdapterConfiguration adapterConfiguration)
		{
			return new string[0];
		}

		protected virtual string[] GetAdapterTrakingTables(SyncProviderAdapterConfiguration adapterConfiguration)
		{
			return new string[]
			{
				adapterConfiguration.TrackingTableName,
			};
		}

		protected virtual string[] GetAdapterTriggers(SyncProviderAdapterConfiguration adapterConfiguration)
		{
			return new string[]
			{
				adapterConfiguration.InsertTriggerName,
				adapterConfiguration.UpdateTriggerName,
				adapterConfiguration.DeleteTriggerName
			};
		}

		private void BuildConfigurationsCache()
		{
			allConfigurationsCache = syncConnection.ReadAllConfigurations();
		}

		private void CleanConfigurationsCache()
		{
			allConfigurationsCache = null;
		}
		#endregion
	}
}
