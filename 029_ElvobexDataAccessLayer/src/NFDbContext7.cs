/*
 * Entity Framework 6 context that exposes one set per NF entity type and maps each type to a table
 * of the same name, with inherited properties stored in that type's own table. The constructor
 * resolves the Enterprise Library exception, logging and tracing services, switches off database
 * initialization and hooks the object context's SavingChanges event. Before each save that handler
 * stamps UpdatedOn on every added or modified NFDomainObject, so any value a caller put there is
 * overwritten.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Elvobex.Common;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Messaging;
using Devart.Data.SQLite;

namespace Elvobex.DataAccessLayer
{
    public class NFDbContext7 : DbContext
    {
        /// <summary>
        /// Setup runs in one try block, so a step that throws skips the steps after it; the context
        /// is still constructed with whatever was set up.
        /// </summary>
        public NFDbContext7()
        {
            try
            {
                // ExceptionManager is resolved first so the catch block can use it if resolving
                // the logging or tracing service fails.
                ExceptionManager = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>();
                LogWriter = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<LogWriter>();
                TraceManager = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<TraceManager>();

                // A null initializer means EF neither creates nor checks the schema, so the
                // database must already match the model. The setting is static per context type,
                // so repeating it for each instance has the same effect.
                Database.SetInitializer<NFDbContext7>(null);

                ((IObjectContextAdapter)this).ObjectContext.SavingChanges += ObjectContext_SavingChanges;

                //First trace call costs about 1 second at startup (loading .Net Performance Counters). 
                //We do this at first now in constructor.
                using (TraceManager.StartTrace("Tracestart"))
                {
                }

            }
            catch (Exception exception)
            {
                // The null-conditional call covers the case where resolving ExceptionManager
                // itself threw. The returned rethrow flag and the replacement exception are both
                // discarded, so no exception leaves the constructor.
                ExceptionManager?.HandleException(exception, "ExceptionShieldingNFEngine", out _);
            }
        }

        /// <summary>
        /// Get-only and assigned only in the constructor; it stays null if resolving it threw.
        /// </summary>
        public ExceptionManager ExceptionManager { get; }

        public LogWriter LogWriter { get; }

        public TraceManager TraceManager { get; }

        /// <summary>
        /// Each set has a matching mapping block in OnModelCreating; a new entity type needs both.
        /// </summary>
        public DbSet<NFDomainObject> DomainObjects { get; set; }

        public DbSet<NFNode> Nodes { get; set; }

        public DbSet<NFAttachment> Attachments { get; set; }

        public DbSet<NFDocument> Documents { get; set; }

        public DbSet<NFFile> Files { get; set; }

        public DbSet<NFProject> Projects { get; set; }

        public DbSet<NFStructureNode> StructureNodes { get; set; }

        public DbSet<NFListItem> ListItems { get; set; }

        public DbSet<NFRelationColumn> RelationColumns { get; set; }

        public DbSet<NFAuthorizationContext> AuthorizationContexts { get; set; }

        public DbSet<NFAnnotation> Annotations { get; set; }

        public DbSet<NFTag> Tags { get; set; }

        public DbSet<NFRecord> Records { get; set; }

        public DbSet<NFFulltextIndexInfo> FulltextIndexInfos { get; set; }

        public DbSet<NFEngine> Engines { get; set; }

        public DbSet<NFRepository> Repositories { get; set; }

        /// <summary>
        /// EF builds the model once per context type and caches it, so these mappings are not rerun
        /// for each instance. MapInheritedProperties with ToTable gives each type its own table
        /// holding all of its columns, inherited ones included, rather than splitting them across a
        /// base table.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<NFDomainObject>().Map
                            (m =>
                                {
                                    m.MapInheritedProperties();
                                    m.ToTable("NFDomainObject");
                                }
                            );

            modelBuilder.Entity<NFNode>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFNode");
                            }
                            );

            modelBuilder.Entity<NFAnnotation>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFAnnotation");
                            }
                            );

            modelBuilder.Entity<NFAttachment>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFAttachment");
                            }
                            );

            modelBuilder.Entity<NFAuthorizationContext>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFAuthorizationContext");
                            }
                            );

            modelBuilder.Entity<NFDocument>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFDocument");
                            }
                            );

            modelBuilder.Entity<NFFile>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFFile");
                            }
                            );

            modelBuilder.Entity<NFProject>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFProject");
                            }
                            );

            modelBuilder.Entity<NFStructureNode>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFStructureNode");
                            }
                            );

            modelBuilder.Entity<NFListItem>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFListItem");
                            }
                            );

            modelBuilder.Entity<NFRelationColumn>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFRelationColumn");
                            }
                            );

            modelBuilder.Entity<NFTag>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFTag");
                            }
                            );

            modelBuilder.Entity<NFRecord>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFRecord");
                            }
                            );

            modelBuilder.Entity<NFEngine>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFEngine");
                            }
                            );

            modelBuilder.Entity<NFRepository>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFRepository");
                            }
                            );

            modelBuilder.Entity<NFFulltextIndexInfo>().Map
                            (m =>
                            {
                                m.MapInheritedProperties();
                                m.ToTable("NFFulltextIndexInfo");
                            }
                            );
        }

        /// <summary>
        /// Returns the same fixed text for every instance, whatever its state or connection.
        /// </summary>
        public override string ToString()
        {
            return "NFDbContext";
        }

        /// <summary>
        /// Raised by ObjectContext just before changes are written, so the timestamps set here are
        /// saved in the same call.
        /// </summary>
        private void ObjectContext_SavingChanges(object sender, EventArgs e)
        {
            // Anything other than an ObjectContext sender is ignored rather than causing an
            // exception.
            var context = sender as ObjectContext;
            if (context == null)
                return;

            // The flags are combined, so entries in either state are returned; deleted and
            // unchanged entities are left untouched.
            var stateEntries = context.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified);
            // Relationship entries carry no entity, hence the null check; the type test keeps
            // NFDomainObject and its subclasses. ToList takes a snapshot before the entities are
            // changed in the loop.
            var changedDomainObjects = stateEntries.Where(entry => entry.Entity != null && entry.Entity is NFDomainObject)
                                                   .Select(entry => (entry.Entity as NFDomainObject)).ToList();

            // Read once so all rows in one save share a timestamp; it is local time, not UTC. For
            // example, saving two added objects and one deleted object gives the two added objects
            // this same value and leaves the deleted one alone.
            var now = DateTime.Now;
            foreach (var changedDomainObject in changedDomainObjects)
            {
                changedDomainObject.UpdatedOn = now;
            }
        }
    }
}
