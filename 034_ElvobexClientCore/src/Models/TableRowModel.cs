/*
 * Models one row of a table sheet: the row points to its parent sheet through TableSheet and
 * TableSheetId, and it owns annotations, custom entities and tags, along with attachments,
 * authorizations and external references. CreateInstance builds a new row, initializes it, and
 * then sets the project id and the row type. The three Add methods attach a child by setting the
 * child's back reference and id, rebuilding the child's path list, and appending it. Cloning,
 * re-identifying, initializing and refreshing all walk the owned child collections, so that ids,
 * back references, project ids and path lists stay consistent with the row. Path lists are built
 * by recursing upward through GetParent, and each row then appends a "TR" entry with its own id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;
// ReSharper disable StringLiteralTypo

namespace Elvobex.Client.Core.Models
{
   /// <summary>
   /// Entspricht einer Tabellenzeile
   /// </summary>
   [DataContract(IsReference = true)]
   public class TableRowModel : NodeModel, IEquatable<TableRowModel>
   {
      #region Private Felder
      /// <summary>
      /// Dispose sets this flag before it calls the base disposal.
      /// </summary>
      private bool _Disposed;

      /// <summary>
      /// New rows start as Standard until CreateInstance or a caller assigns another type.
      /// </summary>
      private TableRowType _TableRowType = TableRowType.Standard;
      #endregion


      #region Konstruktoren
      /// <summary>
      /// Konstruktor
      /// </summary>
      public TableRowModel()
      {
         EntityType = EntityType.TableRow;
      }

      #endregion Konstruktoren
      #region Properties
      /// <summary>
      /// Typ der Zeile
      /// </summary>
      /// <remarks>
      /// Typ muss vor TableColumns gesetzt werden
      /// </remarks>
      [DataMember]
      public TableRowType TableRowType
      {
         get => _TableRowType;
         set
         {
            // Assigning the current value returns early, so no before-change or after-change
            // notification is raised.
            if (value == _TableRowType) return;
            // The before-change notification fires while the old value is still stored, and the
            // after-change notification fires once the new value is in place.
            NotifyBeforePropertyChanged("TableRowType");
            _TableRowType = value;
            NotifyPropertyChanged("TableRowType");
         }
      }

      [DataMember]
      public virtual TableSheetModel TableSheet { get; set; }

      [DataMember]
      public Guid? TableSheetId { get; set; }

      #endregion Properties
      #region Methoden

      /// <summary>
      /// Category is always "TableRow_Standard", whatever type is passed in.
      /// </summary>
      public static TableRowModel CreateInstance(Guid projectId, TableRowType type)
      {
         var newInstance = new TableRowModel { Category = "TableRow_Standard" };
         newInstance.Initialize();
         // The reference time is stamped with local time, not UTC.
         newInstance.Temporal.ReferencedOn = DateTime.Now;

         // ACHTUNG: MyProjectId und TableRowType müssen vor TableColumns fertig sein!
         newInstance.MyProjectId = projectId;
         newInstance.TableRowType = type;

         return newInstance;
      }

      /// <summary>
      /// A duplicate is ignored and the current count is returned unchanged. For example, with 2
      /// annotations, adding a new one returns 3, and adding one already present returns 2 and
      /// leaves it untouched. The back reference is set before RefreshPathLists, so the child's
      /// path is built through this row.
      /// </summary>
      public override int AddAnnotation(AnnotationModel annotation)
      {
         if (Annotations.Contains(annotation)) return Annotations.Count;
         annotation.TableRow = this;
         annotation.TableRowId = Id;
         annotation.RefreshPathLists();
         Annotations.Add(annotation);
         return Annotations.Count;
      }

      /// <summary>
      /// Same pattern as AddAnnotation: a duplicate returns the unchanged count, otherwise the
      /// child is linked, its paths refreshed, and it is appended.
      /// </summary>
      public override int AddCustomEntity(CustomEntityModel customEntity)
      {
         if (CustomEntities.Contains(customEntity)) return CustomEntities.Count;
         customEntity.TableRow = this;
         customEntity.TableRowId = Id;
         customEntity.RefreshPathLists();
         CustomEntities.Add(customEntity);
         return CustomEntities.Count;
      }

      /// <summary>
      /// Same pattern as AddAnnotation, applied to tags.
      /// </summary>
      public override int AddTag(TagModel tag)
      {
         if (Tags.Contains(tag)) return Tags.Count;
         tag.TableRow = this;
         tag.TableRowId = Id;
         tag.RefreshPathLists();
         Tags.Add(tag);
         return Tags.Count;
      }

      public void CopyFrom(TableRowModel tableColumn)
      {
         // A null source is ignored; otherwise all copying is left to the base class.
         if (tableColumn == null) return;
         base.CopyFrom(tableColumn);
      }

      public override NodeModel CreateClone(bool deepClone = false, bool withDependencies = true, bool initialize = true,
         bool newIds = true, bool setParentNull = true, bool checkStateofDependencies = false)
      {
         // The deep path relies on the DeepClone extension and then only re-initializes, copies
         // Category and detaches the parent; the collection handling below applies only to the
         // shallow path.
         if (deepClone)
         {
            var deepCloned = this.DeepClone();
            if (initialize) deepCloned.Initialize(newIds);
            deepCloned.Category = Category;
            if (setParentNull) // ACHTUNG: default ist true, derzeit immer true benötigt!!!
            {
               deepCloned.TableSheet = null;
               deepCloned.TableSheetId = null;
            }
            return deepCloned;
         }

         // MemberwiseClone copies field values, so until the collections below are replaced the
         // clone would share every collection with the original.
         var clone = MemberwiseClone() as TableRowModel;

         if (setParentNull)
         {
            clone.TableSheet = null;
            clone.TableSheetId = null;
         }

         // Only the collection is new; the attachment objects themselves stay shared with the
         // original, whereas authorizations and external references are cloned one by one.
         clone.Attachments = new ObservableCollection<AttachmentModel>(Attachments);
         clone.Authorizations = new ObservableCollection<AuthorizationModel>();
         foreach (var authorizationModel in Authorizations)
         {
            clone.Authorizations.Add(authorizationModel.CreateClone());
         }
         clone.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
         foreach (var externalReferenceModel in ExternalReferences)
         {
            clone.ExternalReferences.Add(externalReferenceModel.CreateClone());
         }

         clone.Annotations = new ObservableCollection<AnnotationModel>();
         // When withDependencies is false, the clone keeps empty annotation, custom-entity and tag
         // collections.
         if (withDependencies)
            foreach (var annotation in Annotations)
               if (!checkStateofDependencies || annotation.State != EntityState.Unchanged)
                  clone.Annotations.Add(annotation.CreateClone(false, true, true, true));

         clone.CustomEntities = new ObservableCollection<CustomEntityModel>();
         if (withDependencies)
            foreach (var customEntity in CustomEntities)
               if (!checkStateofDependencies || customEntity.State != EntityState.Unchanged)
                  clone.CustomEntities.Add(customEntity.CreateClone(false, true, true, true));

         clone.Tags = new ObservableCollection<TagModel>();
         if (withDependencies)
            foreach (var tag in Tags)
               if (!checkStateofDependencies || tag.State != EntityState.Unchanged)
                  clone.Tags.Add(tag.CreateClone(false, true, true, true));

         clone.Category = Category;
         clone.IsVisible = IsVisible;
         // Initialize runs after the collections are rebuilt, so its loops point the cloned
         // children's TableRow and TableRowId at the clone.
         if (initialize) clone.Initialize(newIds);

         return clone;
      }

      public override void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap)
      {
         // The old id is captured first so the map can link it to the id that CreateNewId
         // produces.
         var oldGuid = Id;
         CreateNewId();
         MyProjectId = projectGuid;
         // Dictionary.Add throws if the old id is already present in the map.
         oldNewGuidMap.Add(oldGuid, Id);

         // Each child gets new ids first and then takes the row's new id, and its path list is
         // rebuilt afterward. ToList iterates over a snapshot of the collection.
         foreach (var annotation in Annotations.ToList())
         {
            annotation.CreateNewIds(projectGuid, oldNewGuidMap);
            annotation.TableRowId = Id;
            annotation.CreatePathList();
         }

         foreach (var customEntity in CustomEntities.ToList())
         {
            customEntity.CreateNewIds(projectGuid, oldNewGuidMap);
            customEntity.TableRowId = Id;
            customEntity.CreatePathList();
         }

         foreach (var tag in Tags.ToList())
         {
            tag.CreateNewIds(projectGuid, oldNewGuidMap);
            tag.TableRowId = Id;
            tag.CreatePathList();
         }
      }

      public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
      {
         // Lokale Methode, die überladen wird für spezielle Typen der PathAsList
         // dokumentiert für Debug und Suche:
         if (pathList == null)
         {
            // A read-only list is replaced rather than cleared, because clearing it would throw.
            if (PathAsList.IsReadOnly)
               PathAsList = new List<Tuple<string, Guid>>();
            else
               PathAsList.Clear();
            // In this branch the row's own list holds only its ancestors' entries; the "TR" entry
            // is appended only when a descendant passes its list in.
            GetParent()?.CreatePathList(PathAsList); // Parent-PathListe
            return;
         }

         // Path ist übergeben, dann entsprechenden Eintrag hinzufügen
         GetParent()?.CreatePathList(pathList); // Parent-PathListe
         // The parent's entries come first, so the result reads from the sheet downward, ending
         // with ("TR", Id).
         pathList.Add(new Tuple<string, Guid>("TR", Id));
      }

      public bool Equals(TableRowModel other)
      {
         if (other == null) return false;
         // Two rows are equal when their Id values match, regardless of any other field.
         return Id == other.Id;
      }

      public override bool FindDomainObject(Guid objectGuid, EntityType entityType, out DomainObjectModel foundObject)
      {
         // The row adds no search of its own; the result is exactly the base class's result.
         if (base.FindDomainObject(objectGuid, entityType, out foundObject)) return true;
         return false;
      }

      public override DomainObjectModel GetParent()
      {
         // After a clone with setParentNull this returns null, so path lists stop at the row.
         return TableSheet;
      }

      public override void Initialize(bool newId = true)
      {
         // The base runs first so that Id is final before the children copy it into TableRowId.
         base.Initialize(newId);

         // Kinder initialisieren und IDs anpassen
         foreach (var domainObject in Annotations)
         {
            domainObject.Initialize(newId);
            domainObject.TableRowId = Id;
            domainObject.TableRow = this;
         }

         foreach (var domainObject in CustomEntities)
         {
            domainObject.Initialize(newId);
            domainObject.TableRowId = Id;
            domainObject.TableRow = this;
         }

         foreach (var domainObject in Tags)
         {
            domainObject.Initialize(newId);
            domainObject.TableRowId = Id;
            domainObject.TableRow = this;
         }
      }

      /// <summary>
      /// Nachbearbeiten Objekt aus DAL
      /// </summary>
      public override void RefreshParentReferences(DomainObjectModel parentModel = null)
      {
         // Only annotations, custom entities and tags get back references here; attachments are
         // not touched.
         foreach (var domainObject in Annotations)
         {
            domainObject.TableRow = this;
            domainObject.TableRowId = Id;
         }
         foreach (var domainObject in CustomEntities)
         {
            domainObject.TableRow = this;
            domainObject.TableRowId = Id;
         }
         foreach (var domainObject in Tags)
         {
            domainObject.TableRow = this;
            domainObject.TableRowId = Id;
         }

         // A null parentModel leaves the current sheet link in place.
         if (parentModel != null)
         {
            // The cast throws InvalidCastException if the parent is not a TableSheetModel.
            TableSheet = (TableSheetModel)parentModel;
            TableSheetId = parentModel.Id;
         }
      }

      /// <summary>
      /// Typ von EntityType abhängig (einzelnes Modell)
      /// </summary>
      public override void RefreshPathLists()
      {
         // The row's own list is rebuilt first, then each child's list; every loop iterates over a
         // ToList snapshot.
         CreatePathList();

         // Nachfolger-Elemente Pfadlisten neu erstellen:
         foreach (var domainObject in Annotations.ToList())
            domainObject.RefreshPathLists();
         foreach (var domainObject in Attachments.ToList())
            domainObject.RefreshPathLists();
         foreach (var domainObject in CustomEntities.ToList())
            domainObject.RefreshPathLists();
         foreach (var domainObject in Tags.ToList())
            domainObject.RefreshPathLists();
      }

      /// <summary>
      /// Unlike Initialize, this also covers attachments, but it does not cascade past these direct
      /// children.
      /// </summary>
      public override void SetMyProjectId(Guid projectGuid)
      {
         MyProjectId = projectGuid;
         // Nachfolger-Elemente MyProjectId setzen:
         foreach (var domainObject in Annotations.ToList())
            domainObject.MyProjectId = projectGuid;
         foreach (var domainObject in Attachments.ToList())
            domainObject.MyProjectId = projectGuid;
         foreach (var domainObject in CustomEntities.ToList())
            domainObject.MyProjectId = projectGuid;
         foreach (var domainObject in Tags.ToList())
            domainObject.MyProjectId = projectGuid;
      }

      /// <summary>
      /// The method is intentionally empty, so the map is ignored for rows.
      /// </summary>
      public override void UpdateLinkIds(Dictionary<Guid, Guid> oldNewGuidMap)
      {
         // Tabellenzeilen können keine Links haben
      }

      /// <summary>
      /// IDisposable
      /// </summary>
      /// <param name="disposing">disposing</param>
      protected override void Dispose(bool disposing)
      {
         // The flag is set before the base class disposes.
         _Disposed = true;
         // Basisklasse aufrufen
         base.Dispose(disposing);
      }

      #endregion Methoden
   }
}
