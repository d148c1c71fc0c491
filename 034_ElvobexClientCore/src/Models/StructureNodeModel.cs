using Elvobex.Core;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Elvobex.Client.Core.Models
{
	[DataContract(IsReference = true)]
	public class StructureNodeModel : NodeModel, IEquatable<StructureNodeModel>
	{
		#region Fields (1) 

		private int _ChildrenCount;
		private int _DefaultViewType;
		private bool _Disposed;
		private int _ListItemsCount;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="StructureNodeModel"/> class.
		/// </summary>
		public StructureNodeModel()
		{
			EntityType = EntityType.StructureNode;
			Children = new ObservableCollection<StructureNodeModel>();
			ListItems = new ObservableCollection<ListItemModel>();
			TableSheets = new ObservableCollection<TableSheetModel>();
		}

		#endregion Constructors 

		#region Properties (10) 

		/// <summary>
		/// Member children.
		/// </summary>
		[DataMember]
		public ObservableCollection<StructureNodeModel> Children { get; set; }

		/// <summary>
		/// Anzahl der Member.
		/// </summary>
		[DataMember]
		public int ChildrenCount
		{
			get { return _ChildrenCount; }
			set
			{
				if (value != _ChildrenCount)
				{
					_ChildrenCount = value;
					NotifyPropertyChanged("ChildrenCount");
				}
			}
		}

		/// <summary>
		/// Die Standard-Ansichtsart.
		/// </summary>
		[DataMember]
		public int DefaultViewType
		{
			get { return _DefaultViewType; }
			set
			{
				if (value != _DefaultViewType)
				{
					NotifyBeforePropertyChanged("DefaultViewType");

					_DefaultViewType = value;

					NotifyPropertyChanged("DefaultViewType");
				}
			}
		}

		/// <summary>
		/// Liste mit zugeordneten ListItems.
		/// </summary>
		[DataMember]
		public ObservableCollection<ListItemModel> ListItems { get; set; }

		/// <summary>
		/// Anzahl der Listenelemente.
		/// </summary>
		[DataMember]
		public int ListItemsCount
		{
			get { return _ListItemsCount; }
			set
			{
				if (value != _ListItemsCount)
				{
					_ListItemsCount = value;
					NotifyPropertyChanged("ListItemsCount");
				}
			}
		}

		/// <summary>
		/// Die Projektreferenz.
		/// </summary>
		[DataMember]
		public virtual ProjectModel Project { get; set; }

		/// <summary>
		/// Id des übergeordneten Projektes.
		/// </summary>
		[DataMember]
		public Guid? ProjectId { get; set; }

		/// <summary>
		/// Die übergeordnete StructureNode-Referenz.
		/// </summary>
		[DataMember]
		public virtual StructureNodeModel StructureNodeParent { get; set; }

		/// <summary>
		/// Id des übergeordneten StructureNode-Objekts.
		/// </summary>
		[DataMember]
		public Guid? StructureNodeParentId { get; set; }

		/// <summary>
		/// Die zugeordneten Tabellenblattdefinitionen.
		/// </summary>
		[DataMember]
		public ObservableCollection<TableSheetModel> TableSheets { get; set; }

		#endregion Properties 

		#region Methods (41) 

		// Public Methods (26) 

		/// <summary>
		/// Überprüft, ob eine Struktur-Node vom übergebenen Knotentypen aus in der hier angegebenen Projektart und Lizenz seinem angegebenen Vorgängerknoten zugeordnet werden darf.
		/// </summary>
		/// <param name="projectType">>Typ des übergeordneten Projektes.</param>
		/// <param name="childStructureNodeType">Typ des zu untersuchenden, untergeordneten Structure-Nodes.</param>
		/// <param name="license">Lizenz des derzeitigen Benutzers.</param>
		/// <returns>True, wenn zulässig, sonst false.</returns>
		public static bool CanBeChildOfProject(ProjectType projectType, StructureNodeType childStructureNodeType, int license)
		{
			if (_ValidProjectChildrenTypes.ContainsKey(projectType))
			{
				if (_ValidProjectChildrenTypes[projectType] != null)
				{
					if (_ValidProjectChildrenTypes[projectType].ContainsKey(childStructureNodeType))
					{
						// Speziell für Materialien kann die Lizenz schon vor dem zuweisen überprüft
						// werden. Die anderen Module müssen am Ende der Anwendungslogik verifiziert
						// werden.
						if (_ValidProjectChildrenTypes[projectType][childStructureNodeType] == null)
						{
							return true;
						}

						// Each listed licence is tested as a bit flag against the caller's licence
						// mask, so one matching bit is enough. For example, a mask holding both
						// the Smart and Professional bits passes an entry that lists only
						// Professional.
						return _ValidProjectChildrenTypes[projectType][childStructureNodeType].Any(singleLicense => (license & (int)singleLicense) != 0);
					}
				}

				// The project type is known, but its table is null or does not list this child
				// type, so the pairing is refused.
				return false;
			}

			// Das Projekt kann auch das Root-Item sein. Die anderen Objekte sind nicht überprüft.
			return false;
		}

		/// <summary>
		/// Überprüft, ob eine Struktur-Node vom übergebenen Knotentypen aus in der hier angegebenen Projektart und Lizenz seinem angegebenen Vorgängerknoten zugeordnet werden darf.
		/// </summary>
		/// <param name="parentStructureNodeType">Knotentyp des übergeordneten StructureNodes.</param>
		/// <param name="childStructureNodeType">Typ des zu untersuchenden, untergeordneten Structure-Nodes.</param>
		/// <param name="license">Lizenz des derzeitigen Benutzers.</param>
		/// <returns>True, wenn zulässig, sonst false.</returns>
		public static bool CanBeChildOfStructureNode(StructureNodeType parentStructureNodeType, StructureNodeType childStructureNodeType, int license)
		{
			if (_ValidStructureNodeChildrenTypes.ContainsKey(parentStructureNodeType))
			{
				if (_ValidStructureNodeChildrenTypes[parentStructureNodeType] != null)
				{
					if (_ValidStructureNodeChildrenTypes[parentStructureNodeType].ContainsKey(childStructureNodeType))
					{
						// Speziell für Materialien kann die Lizenz schon vor dem Zuweisen überprüft
						// werden. Die anderen Module müssen am Ende der Anwendungslogik verifiziert
						// werden.
						if (_ValidStructureNodeChildrenTypes[parentStructureNodeType][childStructureNodeType] == null)
						{
							return true;
						}

						// Same bit-flag rule as for projects: at least one listed licence bit must
						// also be set in the caller's mask.
						return _ValidStructureNodeChildrenTypes[parentStructureNodeType][childStructureNodeType].Any(singleLicense => (license & (int)singleLicense) != 0);
					}
				}

				// A parent type mapped to null, such as Catalog_HeaderFooter, Catalog_Value or
				// Catalog_Section, is a leaf, so no child type is allowed under it.
				return false;
			}

			// Das StructureNode kann nicht untergeordnet sein. Das kommt bei Wurzelobjekten vor.
			return false;
		}

		/// <summary>
		/// Erstellt eine Instanz von StructureNodeModel mit den vom System erwarteten Eigenschaften.
		/// </summary>
		/// <param name="projectId">Die zu verwendende Projekt-Id.</param>
		/// <param name="autoDateTime">Falls AutoDateTime <c>true</c> ist, wird das Veröffentlichungsdatum (ReferencedOn) auf das Datum und die Zeit des Aufrufs dieser Methode gesetzt.</param>
		/// <returns>Die erzeugte Instanz.</returns>
		public static StructureNodeModel CreateInstance(Guid projectId, bool autoDateTime = true)
		{
			StructureNodeModel structureNodeModel = new StructureNodeModel
			{
				Category = "StructureNode_Standard"
			};
			structureNodeModel.Initialize();

			if (autoDateTime)
			{
				structureNodeModel.Temporal.ReferencedOn = DateTime.Now;
			}

			structureNodeModel.MyProjectId = projectId;

			return structureNodeModel;
		}

		/// <summary>
		/// Fügt die angegebene Anmerkung hinzu, sofern sie noch nicht zugeordnet ist.
		/// </summary>
		/// <param name="annotation">Anmerkung.</param>
		public override int AddAnnotation(AnnotationModel annotation)
		{
			// Falls die Step nicht im Ziel vorhanden ist, wird es hinzugefügt.
			if (!Annotations.Contains(annotation))
			{
				annotation.StructureNode = this;
				annotation.StructureNodeId = Id;

				annotation.RefreshPathLists();

				Annotations.Add(annotation);
			}

			return Annotations.Count;
		}

		/// <summary>
		/// Fügt das angegebene Attachment hinzu, sofern es noch nicht zugeordnet ist.
		/// </summary>
		/// <param name="attachment">Attachment.</param>
		public override int AddAttachment(AttachmentModel attachment)
		{
			// Falls die Step nicht im Ziel vorhanden ist, wird es hinzugefügt.
			if (!Attachments.Contains(attachment))
			{
				attachment.StructureNode = this;
				attachment.StructureNodeId = Id;

				attachment.RefreshPathLists();

				Attachments.Add(attachment);
			}

			return Attachments.Count;
		}

		/// <summary>
		/// Fügt das angegebene Children hinzu, sofern es noch nicht zugeordnet ist.
		/// Wird index mit einem Wert ungleich -1 angegeben, wird der Knoten an der angegebenen Stelle hinzugefügt.
		/// </summary>
		/// <param name="node">Node.</param>
		/// <returns>Sortierindex des StructureNode in den Kindern.</returns>
		public int AddChild(StructureNodeModel node, int index = -1)
		{
			// Falls die Step nicht im Ziel vorhanden ist, wird es hinzugefügt.
			if (!Children.Contains(node))
			{
				// An index outside 0..Count-1, including the default -1, falls through to
				// appending at the end.
				if (index >= 0 && index < Children.Count)
				{
					// Update sort index of the new StructureNodeModel, if currently not -1.
					// A sort index of -1 is ignored throughout the whole model
					if (node.SortIndex != index + 1)
					{
						node.SortIndex = index + 1;
						node.Modified();
					}

					Children.Insert(index, node);

					// Every sibling after the inserted one moves down one slot. Siblings with a
					// negative SortIndex are left alone, so they keep being ignored by sort-index
					// handling.
					for (int indexNodes = index + 1; indexNodes < Children.Count; indexNodes++)
					{
						if (Children[indexNodes].SortIndex >= 0)
						{
							Children[indexNodes].SortIndex++;
							Children[indexNodes].Modified();
						}
					}
				}
				else
				{
					// Update sort index of the new StructureNodeModel, if currently not -1
					if (node.SortIndex != Children.Count + 1)
					{
						node.SortIndex = Children.Count + 1;
						node.Modified();
					}

					Children.Add(node);
				}
			}

			// The parent links are set even when the node was already a child. This keeps a
			// repeated AddChild from leaving stale parent data, and clearing Project makes
			// GetParent resolve to this node instead of a project.
			node.Project = null;
			node.ProjectId = null;
			node.StructureNodeParent = this;
			node.StructureNodeParentId = Id;

			// The path is rebuilt after the parent is set, because CreatePathList walks GetParent
			// and would otherwise record the old ancestry.
			node.RefreshPathLists();

			// Anzahl der Knoten aktualisieren
			ChildrenCount = Children.Count;

			// Despite the summary, the return value is the number of children after the add, not
			// the node's position.
			return Children.Count;
		}

		/// <summary>
		/// Fügt die angegebene Custom Entity hinzu, sofern es noch nicht zugeordnet ist.
		/// </summary>
		/// <param name="customEntity">Custom Entity.</param>
		public override int AddCustomEntity(CustomEntityModel customEntity)
		{
			// Falls die Step nicht im Ziel vorhanden ist, wird es hinzugefügt.
			if (!CustomEntities.Contains(customEntity))
			{
				customEntity.StructureNode = this;
				customEntity.StructureNodeId = Id;

				customEntity.RefreshPathLists();

				CustomEntities.Add(customEntity);
			}

			return CustomEntities.Count;
		}

		/// <summary>
		/// Fügt das angegebene ListItem hinzu, sofern es noch nicht zugeordnet ist.
		/// </summary>
		/// <param name="item">ListItemModel.</param>
		/// <param name="index">An der entsprechenden Stelle einfügen, falls nicht -1.</param>
		/// <param name="updateSortIndex">Falls true, wird der interne Sortierindex des hinzugefügten ListItems verändert.</param>
		/// <returns>Anzahl ListItems nach dem Hinzufügen des neuen.</returns>
		public int AddListItem(ListItemModel item, int index = -1, bool updateSortIndex = true)
		{
			// Falls die Step nicht im Ziel vorhanden ist, wird es hinzugefügt.
			if (!ListItems.Contains(item))
			{
				// With updateSortIndex false, the item's position follows its SortIndex instead of
				// the given list index.
				if (updateSortIndex)
				{
					if (index >= 0 && index < ListItems.Count)
					{
						// Update sort index of the new StructureNodeModel, if currently not -1.
						// A sort index of -1 is ignored throughout the whole model
						if (item.SortIndex != index + 1)
						{
							item.SortIndex = index + 1;
							item.Modified();
						}

						ListItems.Insert(index, item);

						for (int indexNodes = index + 1; indexNodes < ListItems.Count; indexNodes++)
						{
							if (ListItems[indexNodes].SortIndex >= 0)
							{
								ListItems[indexNodes].SortIndex++;
								ListItems[indexNodes].Modified();
							}
						}
					}
					else
					{
						// Update sort index of the new StructureNodeModel, if currently not -1
						if (item.SortIndex != ListItems.Count + 1)
						{
							item.SortIndex = ListItems.Count + 1;
							item.Modified();
						}

						ListItems.Add(item);
					}
				}
				else
				{
					// Here a given index only sets the SortIndex (index + 1); with the default -1
					// the item keeps its SortIndex. Other items' sort indices are never shifted and
					// Modified() is not called.
					if (index >= 0)
					{
						item.SortIndex = index + 1;
					}

					int insertIndex = ListItems.Count;

					// Finde den Index in der ListItems liste, wo der Index größer als im
					// einzufügenden Item ist, um diesen dann hinter dem anderen einzufügen.
					for (int i = 0; i < ListItems.Count; i++)
					{
						if (ListItems[i].SortIndex > item.SortIndex)
						{
							insertIndex = i;
							break;
						}
					}

					ListItems.Insert(insertIndex, item);
				}

				// Anzahl der Dokumente aktualisieren
				ListItemsCount = ListItems.Count;
			}

			// A list item belongs either to a parent list item or to a structure node, so the list
			// item parent is cleared before this node is attached.
			item.ListItemParent = null;
			item.ListItemParentId = null;
			item.StructureNode = this;
			item.StructureNodeId = Id;

			item.RefreshPathLists();

			return ListItems.Count;
		}

		/// <summary>
		/// Fügt die angegebene Table-Sheet Objekt hinzu, sofern es noch nicht zugeordnet ist.
		/// </summary>
		/// <param name="sheet">Tabellenblattdefinition.</param>
		/// <param name="index">Optionaler Sortierindex, an welche Position das Sheet eingereiht werden soll.</param>
		/// <returns>Anzahl Sheets.</returns>
		public int AddTableSheet(TableSheetModel sheet, int index = -1)
		{
			// Falls die Step nicht im Ziel vorhanden ist, wird es hinzugefügt.
			if (!TableSheets.Contains(sheet))
			{
				// This follows the same one-based insert-and-shift rules as AddChild. Unlike
				// AddChild and AddListItem, there is no separate count property to update.
				if (index >= 0 && index < TableSheets.Count)
				{
					// Update sort index of the new StructureNodeModel, if currently not -1.
					// A sort index of -1 is ignored throughout the whole model
					if (sheet.SortIndex != index + 1)
					{
						sheet.SortIndex = index + 1;
						sheet.Modified();
					}

					TableSheets.Insert(index, sheet);

					for (int indexNodes = index + 1; indexNodes < TableSheets.Count; indexNodes++)
					{
						if (TableSheets[indexNodes].SortIndex >= 0)
						{
							TableSheets[indexNodes].SortIndex++;
							TableSheets[indexNodes].Modified();
						}
					}
				}
				else
				{
					// Update sort index of the new StructureNodeModel, if currently not -1
					if (sheet.SortIndex != TableSheets.Count + 1)
					{
						sheet.SortIndex = TableSheets.Count + 1;
						sheet.Modified();
					}

					TableSheets.Add(sheet);
				}
			}

			sheet.StructureNode = this;
			sheet.StructureNodeId = Id;

			sheet.RefreshPathLists();

			return TableSheets.Count;
		}

		/// <summary>
		/// Fügt das angegebene Attachment hinzu, sofern es noch nicht zugeordnet ist.
		/// </summary>
		/// <param name="tag">Attachment.</param>
		public override int AddTag(TagModel tag)
		{
			// Falls die Step nicht im Ziel vorhanden ist, wird es hinzugefügt.
			if (!Tags.Contains(tag))
			{
				tag.StructureNode = this;
				tag.StructureNodeId = Id;

				tag.RefreshPathLists();

				Tags.Add(tag);
			}

			return Tags.Count;
		}

		/// <summary>
		/// Überprüft, ob eine Struktur-Node mit der angegebenen Projektart und Lizenz seinem angegebenen Vorgängerknoten zugeordnet werden darf.
		/// </summary>
		/// <param name="parentProject">Unter, diesen Node-Knoten zuzuordnender Project-Knotentyp.</param>
		/// <param name="license">Lizenz des derzeitigen Benutzers.</param>
		/// <returns>True, wenn zulässig, sonst false.</returns>
		public bool CanBeChildOfProject(ProjectModel parentProject, int license)
		{
			return CanBeChildOfProject(
				(ProjectType)parentProject.LogicalType,
				(StructureNodeType)LogicalType,
				license);
		}

		/// <summary>
		/// Überprüft, ob eine Struktur-Node mit der angegebenen Projektart und Lizenz seinem angegebenen Vorgängerknoten zugeordnet werden darf.
		/// </summary>
		/// <param name="parentStructureNode">Unter, diesen StructureNode zuzuordnender StructureNodeType.</param>
		/// <param name="license">Lizenz des derzeitigen Benutzers.</param>
		/// <returns>True, wenn zulässig, sonst false.</returns>
		public bool CanBeChildOfStructureNode(StructureNodeModel parentStructureNode, int license)
		{
			if (parentStructureNode == null)
			{
				return false;
			}

			return CanBeChildOfStructureNode(
				(StructureNodeType)parentStructureNode.LogicalType,
				(StructureNodeType)LogicalType,
				license);
		}

		/// <summary>
		/// Konvertiert das StructureNode in ein ListItem.
		/// </summary>
		/// <param name="deep">Falls zutreffend und das StructureNode Descendants hat, werden diese ebenfalls in ListItems konvertiert. </param>
		public ListItemModel ConvertToListItem(bool deep = true)
		{
			ListItemModel listItem = ListItemModel.CreateInstance(MyProjectId);

			listItem.CopyFrom(this);
			// The copied SyncGroup is cleared so the new list item does not join the source node's
			// sync group.
			listItem.SyncGroup = Guid.Empty;

			// These are values that are typically default values that are not overwritten
			// by the copy operation. For example, NFFileReference in StructureNodeModel has
			// a Category "NFFileReference" which is the standard, but in ListItemModel the
			// category would be "ListItem" and "ListItem_NFFileReference" respectively in
			// case of the extended type.
			if (!Category.StartsWith("$FILE:") && !Category.StartsWith("ElvobexHyperlink"))
			{
				if (Category.StartsWith("StructureNode", StringComparison.OrdinalIgnoreCase) || Category.StartsWith("_StructureNode", StringComparison.OrdinalIgnoreCase) || Category.StartsWith("ListItem", StringComparison.OrdinalIgnoreCase) || Category.StartsWith("_ListItem", StringComparison.OrdinalIgnoreCase))
				{
					listItem.Category = "ListItem_Standard";
				}

				// The _SyncCopy suffix is re-added, because the reset above would otherwise drop
				// it; a category that matched neither prefix still has it and keeps it once.
				if (Category.EndsWith("_SyncCopy") && !listItem.Category.EndsWith("_SyncCopy"))
				{
					listItem.Category += "_SyncCopy";
				}
			}

			if (deep)
			{
				// Child structure nodes become list item children recursively. This always
				// converts deeply, whatever value deep has at the top.
				foreach (StructureNodeModel structureNode in Children)
				{
					listItem.AddChild(structureNode.ConvertToListItem());
				}
			}

			// The existing list items are cloned, not moved, so the source node keeps them.
			foreach (ListItemModel li in ListItems)
			{
				listItem.AddChild(li.CreateClone(true, true, true, true, true, false) as ListItemModel);
			}

			// The dependent objects are cloned so the new list item and this node do not share
			// instances, which keep back-references to a single owner.
			foreach (AnnotationModel annotation in Annotations)
			{
				listItem.AddAnnotation(annotation.CreateClone());
			}

			foreach (AttachmentModel attachment in Attachments)
			{
				listItem.AddAttachment(attachment.CreateClone());
			}

			foreach (CustomEntityModel customEntity in CustomEntities)
			{
				listItem.AddCustomEntity(customEntity.CreateClone());
			}

			foreach (AuthorizationModel authorization in Authorizations)
			{
				listItem.AddAuthorization(authorization.CreateClone());
			}

			foreach (ExternalReferenceModel externalReferenceModel in ExternalReferences)
			{
				listItem.AddExternalReference(externalReferenceModel.CreateClone());
			}

			foreach (TagModel tag in Tags)
			{
				listItem.AddTag(tag.CreateClone());
			}

			return listItem;
		}

		/// <summary>
		/// Kopiert alle StructureNode-Eigenschaften von structureNode in diese neue Instanz.
		/// </summary>
		/// <param name="structureNode">Quelle.</param>
		public void CopyFrom(StructureNodeModel structureNode)
		{
			if (structureNode == null)
			{
				return;
			}

			// Basisklasse
			base.CopyFrom(structureNode);

			DefaultViewType = structureNode.DefaultViewType;

			// Kopiere die Annotations (die Referenzen der Anmerkungen werden dabei nicht kopiert, das
			// muss noch manuell vorgenommen werden)
			for (int i = 0; i < structureNode.Annotations.Count; i++)
			{
				if (Annotations.Count > i)
				{
					Annotations[i] = structureNode.Annotations[i];
				}
			}

			// Kopiere die Attachments (die Referenzen der Attachments werden dabei nicht kopiert, das
			// muss noch manuell vorgenommen werden)
			for (int i = 0; i < structureNode.Attachments.Count; i++)
			{
				if (Attachments.Count > i)
				{
					Attachments[i] = structureNode.Attachments[i];
				}
			}

			// Kopiere die Custom Entities (die Referenzen der Anmerkungen werden dabei nicht kopiert, das
			// muss noch manuell vorgenommen werden)
			for (int i = 0; i < structureNode.CustomEntities.Count; i++)
			{
				if (CustomEntities.Count > i)
				{
					CustomEntities[i] = structureNode.CustomEntities[i];
				}
			}

			// Kopiere die Tags (die Referenzen der Anmerkungen werden dabei nicht kopiert, das
			// muss noch manuell vorgenommen werden)
			while (structureNode.Tags.Count > Tags.Count)
			{
				AddTag(TagModel.CreateInstance(MyProjectId));
			}

			for (int i = 0; i < structureNode.Tags.Count; i++)
			{
				if (Tags.Count > i)
				{
					// This assigns the source tag object itself, so both nodes share it, and the
					// tag's back-reference is not redirected to this node.
					Tags[i] = structureNode.Tags[i];
				}
			}
		}

		/// <summary>
		/// Kopiert alle StructureNode-Eigenschaften von listItem in diese neue Instanz.
		/// </summary>
		/// <param name="listItem">Quelle.</param>
		public void CopyFrom(ListItemModel listItem)
		{
			if (listItem == null)
			{
				return;
			}

			// Basisklasse
			base.CopyFrom(listItem);

			// Kopiere die Annotations (die Referenzen der Anmerkungen werden dabei nicht kopiert, das
			// muss noch manuell vorgenommen werden)
			for (int i = 0; i < listItem.Annotations.Count; i++)
			{
				if (Annotations.Count > i)
				{
					Annotations[i] = listItem.Annotations[i];
				}
			}

			// Kopiere die Attachments (die Referenzen der Attachments werden dabei nicht kopiert, das
			// muss noch manuell vorgenommen werden)
			for (int i = 0; i < listItem.Attachments.Count; i++)
			{
				if (Attachments.Count > i)
				{
					Attachments[i] = listItem.Attachments[i];
				}
			}

			// Kopiere die Custom Entities (die Referenzen der Anmerkungen werden dabei nicht kopiert, das
			// muss noch manuell vorgenommen werden)
			for (int i = 0; i < listItem.CustomEntities.Count; i++)
			{
				if (CustomEntities.Count > i)
				{
					CustomEntities[i] = listItem.CustomEntities[i];
				}
			}

			// Kopiere die Tags (die Referenzen der Anmerkungen werden dabei nicht kopiert, das
			// muss noch manuell vorgenommen werden)
			while (listItem.Tags.Count > Tags.Count)
			{
				AddTag(TagModel.CreateInstance(MyProjectId));
			}

			for (int i = 0; i < listItem.Tags.Count; i++)
			{
				if (Tags.Count > i)
				{
					Tags[i] = listItem.Tags[i];
				}
			}
		}

		/// <summary>
		/// Erzeugt einen neuen StructureNodeModel-Ausschnitt als Kopie von diesem StructureNodeModel.
		/// </summary>
		/// <param name="deepClone">Falls <c>true</c>, wird tiefgehend geklont (Anwendungen sowie Verweise werden geclont).</param>
		/// <param name="withDependencies">Falls es sich um einen tiefgehenden Clone handelt, werden - falls <c>true</c> - auch die Dependencies (z.B. Attachments, Annotations, Tags) nicht geklont.</param>
		/// <param name="initialize">Falls <c>true</c>, wird das Model im Anschluss an die Objekterzeugung und ggf. dem tiefgehenden Klonen initialisiert.</param>
		/// <param name="newIds">Gibt an, ob neue Guids vergeben werden sollen.</param>
		/// <param name="setParentNull">Falls <c>true</c> und ein tiefer Clone vorliegt, werden die Parent-Referenzen auf <c>null</c> gesetzt.</param>
		/// <param name="checkStateofDependencies">Falls <c>true</c> und ein neuer Ausschnitt angelegt wird, werden Abhängigkeiten - falls sie den Status Deleted aufweisen - nicht in den Ausschnitt übernommen.</param>
		/// <returns>Instanz des Ausschnitts.</returns>
		public override NodeModel CreateClone(
			bool deepClone = false,
			bool withDependencies = true,
			bool initialize = true,
			bool newIds = true,
			bool setParentNull = true,
			bool checkStateofDependencies = false)
		{
			StructureNodeModel sn;
			if (deepClone)
			{
				// A deep clone returns here directly, so the per-collection filtering by
				// withDependencies and checkStateofDependencies below only applies to the shallow
				// path.
				sn = this.DeepClone();
				if (initialize)
				{
					sn.Initialize(newIds);
				}

				if (setParentNull)
				{
					sn.Project = null;
					sn.ProjectId = null;
					sn.StructureNodeParent = null;
					sn.StructureNodeParentId = null;
				}

				return sn;
			}

			// MemberwiseClone shares every collection reference with the original, so each
			// collection used by the clone is replaced with a new instance before anything is
			// added.
			sn = MemberwiseClone() as StructureNodeModel;

			// Der Ausschnitt enthält keine Listenelemente, Dokumente und Hierarchie, daher
			// müssen diese auch nicht kopiert werden.
			if (setParentNull)
			{
				sn.Project = null;
				sn.ProjectId = null;
				sn.StructureNodeParent = null;
				sn.StructureNodeParentId = null;
			}
			// The shallow clone starts without children or list items. Table sheets may be
			// re-added below.
			sn.Children = new ObservableCollection<StructureNodeModel>();
			sn.ListItems = new ObservableCollection<ListItemModel>();
			sn.TableSheets = new ObservableCollection<TableSheetModel>();

			// Kopiere die Authorisierung
			sn.Authorizations = new ObservableCollection<AuthorizationModel>();
			foreach (AuthorizationModel authorization in Authorizations)
			{
				sn.Authorizations.Add(authorization.CreateClone());
			}

			// Kopiere die External References 
			sn.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
			foreach (ExternalReferenceModel externalReferenceModel in ExternalReferences)
			{
				sn.ExternalReferences.Add(externalReferenceModel.CreateClone());
			}

			// Die Dependencies werden nur übertragen, wenn es sich nicht um einen Ausschnitt bzw.
			// einer der keine Dependencies zulässt handelt.
			if (withDependencies)
			{
				foreach (TableSheetModel sheet in TableSheets)
				{
					// With checkStateofDependencies set, only dependencies whose state is not
					// Deleted are carried over.
					if (!checkStateofDependencies || sheet.State != EntityState.Deleted)
					{
						// Table sheets are always cloned deeply, even on the shallow path.
						sn.TableSheets.Add(sheet.CreateClone(true, withDependencies, initialize, newIds, setParentNull, false) as TableSheetModel);
					}
				}
			}

			// Kopiere die Annotations
			sn.Annotations = new ObservableCollection<AnnotationModel>();
			if (withDependencies)
			{
				foreach (AnnotationModel annotation in Annotations)
				{
					if (!checkStateofDependencies || annotation.State != EntityState.Deleted)
					{
						sn.Annotations.Add(annotation.CreateClone(deepClone, initialize, newIds, setParentNull));
					}
				}
			}

			// Kopiere die Custom Entities
			sn.CustomEntities = new ObservableCollection<CustomEntityModel>();
			if (withDependencies)
			{
				foreach (CustomEntityModel ce in CustomEntities)
				{
					if (!checkStateofDependencies || ce.State != EntityState.Deleted)
					{
						sn.CustomEntities.Add(ce.CreateClone(deepClone, initialize, newIds, setParentNull));
					}
				}
			}

			// Kopiere die Attachments
			sn.Attachments = new ObservableCollection<AttachmentModel>();
			if (withDependencies)
			{
				foreach (AttachmentModel attachment in Attachments)
				{
					if (!checkStateofDependencies || attachment.State != EntityState.Deleted)
					{
						sn.Attachments.Add(attachment.CreateClone(deepClone, initialize, newIds, setParentNull));
					}
				}
			}

			// Kopiere die Tags
			sn.Tags = new ObservableCollection<TagModel>();
			if (withDependencies)
			{
				foreach (TagModel tag in Tags)
				{
					if (!checkStateofDependencies || tag.State != EntityState.Deleted)
					{
						sn.Tags.Add(tag.CreateClone(deepClone, initialize, newIds, setParentNull));
					}
				}
			}

			sn.Category = this.Category;
			sn.IsVisible = this.IsVisible;

			// Initialize runs last, so the cloned dependencies already sit in the collections and
			// receive new ids and back-references together with the node.
			if (initialize)
			{
				sn.Initialize(newIds);
			}

			return sn;
		}

		/// <summary>
		/// Setzt die GUIDs aller zugeordneten Objekte auf neue GUIDs.
		/// </summary>
		/// <param name="projectGuid">GUID des Projektes.</param>
		/// <param name="oldNewGuidMap">Map der alten und neuen GUIDs.</param>
		public override void CreateNewIds(
			Guid projectGuid,
			Dictionary<Guid, Guid> oldNewGuidMap)
		{
			Guid oldId = Id;

			// Erstellt eine neue GUID und ordnet die Projektkennung zu.
			CreateNewId();
			MyProjectId = projectGuid;
			// The old→new id map is filled before recursing, for use later by UpdateLinkIds.
			// Dictionary.Add throws if the same old id is seen twice in one run.
			oldNewGuidMap.Add(oldId, Id);

			// Each collection is iterated over a snapshot array, so the calls below can change the
			// live collection without breaking the loop.
			StructureNodeModel[] childStructureNodes = Children.ToList().ToArray();
			foreach (StructureNodeModel childStructureNode in childStructureNodes)
			{
				childStructureNode.CreateNewIds(projectGuid, oldNewGuidMap);
				// The child gets its own new id first, then its link to this node's new id. The
				// path list is rebuilt only after both ids are final.
				childStructureNode.StructureNodeParentId = Id;
				childStructureNode.CreatePathList();
			}

			// X Dokumente
			// Eigene Schleife notwendig, da z.B. ein Listenelement eine Änderung an der Dokument-Collection vornehmen
			// kann.
			TableSheetModel[] sheets = TableSheets.ToList().ToArray();
			foreach (TableSheetModel sheet in sheets)
			{
				sheet.CreateNewIds(projectGuid, oldNewGuidMap);
				sheet.StructureNodeId = Id;
				sheet.CreatePathList();
			}

			AnnotationModel[] annotations = Annotations.ToList().ToArray();
			foreach (AnnotationModel annotation in annotations)
			{
				annotation.CreateNewIds(projectGuid, oldNewGuidMap);
				annotation.StructureNodeId = Id;
				annotation.CreatePathList();
			}

			AttachmentModel[] attachments = Attachments.ToList().ToArray();
			foreach (AttachmentModel attachment in attachments)
			{
				attachment.CreateNewIds(projectGuid, oldNewGuidMap);
				attachment.StructureNodeId = Id;
				attachment.CreatePathList();
			}

			CustomEntityModel[] customEntities = CustomEntities.ToList().ToArray();
			foreach (CustomEntityModel customEntity in customEntities)
			{
				customEntity.CreateNewIds(projectGuid, oldNewGuidMap);
				customEntity.StructureNodeId = Id;
				customEntity.CreatePathList();
			}

			TagModel[] tags = Tags.ToList().ToArray();
			foreach (TagModel tag in tags)
			{
				tag.CreateNewIds(projectGuid, oldNewGuidMap);
				tag.StructureNodeId = Id;
				tag.CreatePathList();
			}

			// X Listenelemente
			// Eigene Schleife notwendig, da z.B. ein Listenelement eine Änderung an der Dokument-Collection vornehmen
			// kann.
			ListItemModel[] listItems = ListItems.ToList().ToArray();
			foreach (ListItemModel listItem in listItems)
			{
				listItem.CreateNewIds(projectGuid, oldNewGuidMap);
				listItem.StructureNodeId = Id;
				listItem.CreatePathList();
			}
		}

		/// <summary>
		/// Erstellt einen Pfad basierend auf der eigenen Id.
		/// </summary>
		/// <param name="pathList">Aufgeklappte Liste mit Id, die als Pfad gilt.</param>
		public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
		{
			// Without a list, this node rebuilds its own PathAsList from its ancestors only, so
			// its own id is not included. With a list, the ancestors are added first and then this
			// node as "SN", which gives a root-first path.
			if (pathList == null)
			{
				// A read-only path list cannot be cleared, so it is replaced instead.
				if (PathAsList.IsReadOnly)
				{
					PathAsList = new List<Tuple<string, Guid>>();
				}
				else
				{
					PathAsList.Clear();
				}

				var parent = GetParent();

				parent?.CreatePathList(PathAsList);
			}
			else
			{
				var parent = GetParent();

				parent?.CreatePathList(pathList);

				pathList.Add(new Tuple<string, Guid>("SN", Id));
			}
		}

		/// <summary>
		/// Liefert immer true.
		/// </summary>
		public bool EnsureDefaultTableSheet()
		{
			return true;
		}

		/// <summary>
		/// Überprüft, ob das angegebene Objekt dem StructureNode gleicht.
		/// </summary>
		/// <param name="other">Andere Instanz.</param>
		/// <returns>True, wenn das Objekt mit der angegebenen Id hier im Baum vorhanden ist.</returns>
		public bool Equals(StructureNodeModel other)
		{
			if (other == null)
			{
				return false;
			}

			// Equality is by Id alone, so two clones that keep the same Id compare equal.
			// Collection Contains checks rely on this through IEquatable.
			return Id == other.Id;
		}

		/// <summary>
		/// Überprüft, ob das angegebene Objekt im DomainModel dem StructureNode gleicht.
		/// </summary>
		/// <param name="objectGuid">Die GUID.</param>
		/// <param name="entityType">Objekttyp.</param>
		/// <param name="foundObject">Referenz auf das Objekt. Falls nicht gefunden, wird <c>null</c> zurückgegeben.</param>
		/// <returns>True, wenn das Objekt mit der angegebenen Id hier im Baum vorhanden ist.</returns>
		public override bool FindDomainObject(
			Guid objectGuid,
			EntityType entityType,
			out DomainObjectModel foundObject)
		{
			foundObject = null;

			if (base.FindDomainObject(objectGuid, entityType, out foundObject))
			{
				return true;
			}

			// Falls das StructureNode-Objekt die Id hat: Ergebnis true
			foreach (StructureNodeModel child in Children)
			{
				// Children are searched depth-first before list items and table sheets, and the
				// first match wins.
				if (child != null && child.FindDomainObject(objectGuid, entityType, out foundObject))
				{
					return true;
				}
			}

			// Falls das StructureNode-Objekt die Id hat: Ergebnis true
			foreach (ListItemModel listItem in ListItems)
			{
				if (listItem.FindDomainObject(objectGuid, entityType, out foundObject))
				{
					return true;
				}
			}

			// Falls das StructureNode-Objekt die Id hat: Ergebnis true
			foreach (TableSheetModel sheet in TableSheets)
			{
				if (sheet.FindDomainObject(objectGuid, entityType, out foundObject))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gibt alle Attachments des Knoten zurück, der aufgerufen wurde
		/// </summary>
		public void GetAttachmentsRecursive(List<AttachmentModel> attachmentList)
		{
			attachmentList.AddRange(Attachments);
			foreach (StructureNodeModel child in Children)
			{
				child.GetAttachmentsRecursive(attachmentList);
			}

			foreach (ListItemModel item in ListItems)
			{
				item.GetAttachmentsRecursive(attachmentList);
			}
		}

		/// <summary>
		/// Gibt die Links des aktiven Knoten zurück.
		/// </summary>
		/// <param name="masterStructureNode">Master-StructureNodeModel, zu beachten ist, dass die Geschwister-Links nicht gefunden werden, da auf die untergeordneten Elemente geschlossen wird.</param>
		/// <param name="linkNodes">Liste mit den Treffern. </param>
		public void GetLinksRecursive(StructureNodeModel masterStructureNode, IList<StructureNodeModel> linkNodes)
		{
			if (masterStructureNode != null)
			{
				// Hier kann die Master-Node mitgegeben werden, dann wird nur dieser als Treffer zurückgegeben.
				if (LinkedToId == masterStructureNode.Id)
				{
					linkNodes.Add(this);

					return;
				}
			}
			else
			{
				// Ist die Master-Node unbekannt, wird jeder Node mit einer Master-Referenz zurückgegeben.
				if (LinkedToId != Guid.Empty)
				{
					linkNodes.Add(this);
				}
			}

			foreach (StructureNodeModel child in Children)
			{
				child?.GetLinksRecursive(masterStructureNode, linkNodes);
			}
		}

		/// <summary>
		/// Liefert die Liste der Listenelemente, eventuell rekursiv sortiert.
		/// </summary>
		/// <param name="listItems">Liste mit Listenelementen.</param>
		/// <param name="withChildren">Fügt dem Ergebnis Kindelemente hinzu.</param>
		/// <param name="recursive">Aktueller Knoten und Kindobjekte.</param>
		public void GetListItems(IList<ListItemModel> listItems, bool withChildren = true, bool recursive = true)
		{
			foreach (ListItemModel li in ListItems.OrderBy(n => n.SortIndex))
			{
				listItems.Add(li);

				if (withChildren)
				{
					foreach (ListItemModel child in li.Children.OrderBy(n => n.SortIndex))
					{
						listItems.Add(child);
					}
				}
			}

			if (!recursive)
			{
				return;
			}

			foreach (StructureNodeModel sn in Children.OrderBy(n => n.SortIndex))
			{
				// Only withChildren is passed on, so recursive keeps its default of true in the
				// deeper levels.
				sn.GetListItems(listItems, withChildren);
			}
		}

		/// <summary>
		/// Liste des Pfades bis zum aktuellen Knoten.
		/// </summary>
		/// <returns>Pfad als Liste.</returns>
		public IList<StructureNodeModel> GetMyPathTopDown()
		{
			List<StructureNodeModel> retval = new List<StructureNodeModel>();

			StructureNodeModel n = this;

			// The loop stops when the parent is not a StructureNodeModel, such as a Project. The
			// result therefore runs from the topmost structure node down to this one.
			do
			{
				retval.Add(n);

				n = n.GetParent() as StructureNodeModel;
			} while (n != null);

			// Umdrehen des Pfades
			retval.Reverse();

			return retval;
		}

		/// <summary>
		/// Liefert die Liste der StructureNodes in Postorder (beachtet die Kindknoten zuerst und den aktiven Knoten zuletzt zurückliefern). 
		/// </summary>
		/// <returns>StructureNodes in Postorder. </returns>
		public IEnumerable<StructureNodeModel> GetNodesPostOrder()
		{
			return TraversePostOrder(this);
		}

		/// <summary>
		/// Liefert die Liste der Labels in Preorder (Pfad von oben nach unten). 
		/// </summary>
		/// <returns>Labels in Preorder. </returns>
		public IEnumerable<StructureNodeModel> GetNodesPreOrder()
		{
			return TraversePreOrder(this);
		}

		/// <summary>
		/// Gibt das übergeordnete DomainObjectModel zurück.
		/// </summary>
		/// <returns>Das übergeordnete DomainObjectModel.</returns>
		public override DomainObjectModel GetParent()
		{
			// Project has priority, so a node that has both links reports the project as its
			// parent.
			if (Project != null)
			{
				return Project;
			}

			return StructureNodeParent;
		}

		/// <summary>
		/// Liefert alle Tablesheets die Bezuge zum übergebenen Listenelement haben
		/// </summary>
		/// <param name="nodeId">Id des ListItem</param>
		/// <returns>Die TableSheets mit Bezug oder eine leere Liste.</returns>
		public IList<TableSheetModel> GetTableSheetsForNodeId(Guid nodeId)
		{
			return TableSheets.Where(sheet => sheet.Cells.Any(cell => cell.ListItemLinks.Any(link => link.LinkedToId == nodeId))).ToList();
		}

		/// <summary>
		/// Liefert true wenn alle Tabellen des Knotens mit denen des übergebenen übereinstimmen. Als Vergleich können nur die Titel der 
		/// Tabelle verwendet werden
		/// </summary>
		/// <param name="otherNode">der andere Node welcher auf die gleiche Konfiguration prüft</param>
		/// <returns>true wenn die Konfiguration übereinstimmt, ansonsten false</returns>
		public bool HasSameTableSheetConfiguration(StructureNodeModel otherNode)
		{
			bool retval = false;

			// Sheets are compared by position, so the same titles in a different order do not
			// match. Two nodes with no sheets return false, because the loop never reaches the
			// last index.
			if (TableSheets.Count == otherNode.TableSheets.Count)
			{
				for (int i = 0; i < TableSheets.Count; i++)
				{
					// The comparison trims whitespace and ignores case, so " Sheet " and "sheet"
					// are treated as equal.
					if (!TableSheets[i].Description.Title.Trim().Equals(otherNode.TableSheets[i].Description.Title.Trim(), StringComparison.OrdinalIgnoreCase))
					{
						break;
					}

					if (i == TableSheets.Count - 1)
					{
						retval = true;
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Liefert true wenn der Knoten in einem der Tables die Spalte mit deer übergebenen Id belegt hält
		/// </summary>
		/// <param name="tableColumnId">Id der Table</param>
		public bool HasTableNodeLinksForColumnId(Guid tableColumnId)
		{
			return TableSheets.Any(sheet => sheet.Cells.Any(cell => cell.ListItemLinks.Any() && cell.TableColumnId == tableColumnId));
		}

		/// <summary>
		/// Liefert true wenn der Knoten in einem der Tables die Spalte mit deer übergebenen Id belegt hält
		/// </summary>
		/// <param name="tableRowId">Id der Table</param>
		public bool HasTableNodeLinksForRowId(Guid tableRowId)
		{
			return TableSheets.Any(sheet => sheet.Cells.Any(cell => cell.ListItemLinks.Any() && cell.TableRowId == tableRowId));
		}

		/// <summary>
		/// Konfiguriert das Objekt (rekursiv). Neue Ids werden vergeben, soweit sie leer sind oder newId == true.
		/// </summary>
		/// <param name="newId">Falls <c>true</c>, werden immer neue Ids vergeben (auch, wenn es Ids gibt).</param>
		public override void Initialize(bool newId = true)
		{
			// Basisklasse ansprechen
			base.Initialize(newId);

			foreach (AnnotationModel annotation in Annotations)
			{
				annotation.Initialize(newId);
				annotation.StructureNodeId = Id;
				annotation.StructureNode = this;
			}

			foreach (CustomEntityModel customEntity in CustomEntities)
			{
				customEntity.Initialize(newId);
				customEntity.StructureNodeId = Id;
				customEntity.StructureNode = this;
			}

			foreach (TagModel tag in Tags)
			{
				tag.Initialize(newId);
				tag.StructureNodeId = Id;
				tag.StructureNode = this;
			}

			foreach (AttachmentModel attachment in Attachments)
			{
				attachment.Initialize(newId);
				attachment.StructureNodeId = Id;
				attachment.StructureNode = this;
			}

			foreach (StructureNodeModel node in Children)
			{
				node.Initialize(newId);
				node.StructureNodeParentId = Id;
				node.StructureNodeParent = this;
			}

			foreach (ListItemModel node in ListItems)
			{
				node.Initialize(newId);
				node.StructureNodeId = Id;
				node.StructureNode = this;
			}

			foreach (TableSheetModel table in TableSheets)
			{
				table.Initialize(newId);
				table.StructureNodeId = Id;
				table.StructureNode = this;
			}
		}

		/// <summary>
		/// Setzt die Parent- (und ggf. Parent-Parent-) Referenzen. Der Einfachheit halber wird der Anfang des Pfades mitgegeben.
		/// </summary>
		/// <param name="parentModel">Ursprung des Models (der Kern steht dort allerdings drin; Ranges bis ReferencedEntities nicht).</param>
		public override void RefreshParentReferences(DomainObjectModel parentModel = null)
		{
			foreach (var annotation in Annotations)
			{
				annotation.StructureNode = this;
				annotation.StructureNodeId = Id;
			}

			foreach (var attachment in Attachments)
			{
				attachment.StructureNode = this;
				attachment.StructureNodeId = Id;
			}

			foreach (var customEntity in CustomEntities)
			{
				customEntity.StructureNode = this;
				customEntity.StructureNodeId = Id;
			}

			foreach (var tag in Tags)
			{
				tag.StructureNode = this;
				tag.StructureNodeId = Id;
			}

			// An unrecognised parent entity type leaves the existing parent links unchanged.
			if (parentModel != null)
			{
				if (parentModel.EntityType == EntityType.Project)
				{
					this.Project = (ProjectModel)parentModel;
					this.ProjectId = parentModel.Id;
				}
				else if (parentModel.EntityType == EntityType.StructureNode)
				{
					this.StructureNodeParent = (StructureNodeModel)parentModel;
					this.StructureNodeParentId = parentModel.Id;
				}
			}

			foreach (var sheet in TableSheets)
			{
				sheet.RefreshParentReferences(this);
			}

			foreach (var listItem in ListItems)
			{
				listItem.RefreshParentReferences(this);
			}

			foreach (var child in Children)
			{
				child.RefreshParentReferences(this);
			}
		}

		/// <summary>
		/// Erstellt einen Pfad basierend auf der eigenen Id.
		/// </summary>
		public override void RefreshPathLists()
		{
			CreatePathList();

			// Kind-Knoten
			foreach (var child in Children.ToList())
			{
				child.RefreshPathLists();
			}

			// X Listenelemente
			foreach (var listItem in ListItems.ToList())
			{
				listItem.RefreshPathLists();
			}

			// X Tables
			foreach (var sheet in TableSheets.ToList())
			{
				sheet.RefreshPathLists();
			}

			// Y Anmerkungen
			foreach (var annotation in Annotations.ToList())
			{
				annotation.RefreshPathLists();
			}

			// Y Dokumente
			foreach (var attachment in Attachments.ToList())
			{
				attachment.RefreshPathLists();
			}

			// Y Custom Entity
			foreach (CustomEntityModel customEntity in CustomEntities.ToList())
			{
				customEntity.RefreshPathLists();
			}

			// Y Tags
			foreach (var tag in Tags.ToList())
			{
				tag.RefreshPathLists();
			}
		}

		/// <summary>
		/// Gleicht die SyncGroupId der EWT und aller Kinder auf die der aktuellen Instanz an.
		/// </summary>
		public void RefreshSyncGroupIdInDescendants()
		{
			foreach (var annotation in Annotations)
			{
				annotation.SyncGroup = SyncGroup;
			}

			foreach (var listItem in ListItems)
			{
				listItem.RefreshSyncGroupIdInDescendants();
			}

			foreach (var child in Children)
			{
				child.RefreshSyncGroupIdInDescendants();
			}
		}

		/// <summary>
		/// Entfernt die gesamte Authorisierung des Knoten.
		/// </summary>
		/// <param name="subjects">Liste mit zu löschenden Benutzern/Gruppen. Falls leer oder null, werden alle Einträge gelöscht.</param>
		public void RemoveAuthorizationsRecursive(IList<string> subjects = null)
		{
			// Besrenke auf Eigenschaften, wenn diese angegeben sind.
			if (subjects != null && subjects.Any())
			{
				// The matches are collected with ToList before removal, so the collection is not
				// changed while it is being enumerated.
				foreach (var auth in Authorizations.Where(authorization => subjects.Any(subject => subject.Equals(authorization.Subject, StringComparison.OrdinalIgnoreCase))).ToList())
				{
					Authorizations.Remove(auth);
				}
			}
			// Kompletter Abschnitt.
			else
			{
				Authorizations.Clear();
			}

			foreach (StructureNodeModel child in Children)
			{
				child.RemoveAuthorizationsRecursive(subjects);
			}
		}

		/// <summary>
		/// Entfernt das angegebene Children, sofern es vorhanden ist.
		/// </summary>
		/// <param name="childGuid">Id des Arbeitsschrittes.</param>
		public void RemoveChild(Guid childGuid)
		{
			StructureNodeModel retval = Children.FirstOrDefault(n => n.Id == childGuid);
			if (retval != null)
			{
				RemoveChild(retval);
			}
		}

		/// <summary>
		/// Entfernt den angegebenen Kindknoten, sofern er vorhanden ist.
		/// </summary>
		/// <param name="node">Node.</param>
		public void RemoveChild(StructureNodeModel node)
		{
			// Falls die Step im Ziel vorhanden ist, wird es entfernt.
			if (Children.Contains(node))
			{
				// Der neue Index des Knotens ist auch der alte Index im aktuellen Knoten dieser Instanz
				int newIndex = Children.IndexOf(node);

				Children.Remove(node);

				// Sortierindex der restlichen Knoten korrigieren
				for (int i = newIndex; i < Children.Count; i++)
				{
					if (Children[i].SortIndex >= 0)
					{
						Children[i].SortIndex--;
						Children[i].Modified();
					}
				}

				// Anzahl der Knoten aktualisieren
				ChildrenCount = Children.Count;

				// Only the object reference is cleared; StructureNodeParentId keeps the old id.
				node.StructureNodeParent = null;
			}
		}

		/// <summary>
		/// Entfernt das angegebene Dokument, sofern es vorhanden ist.
		/// </summary>
		/// <param name="item">ListItemModel.</param>
		/// <returns>Entfernte Position.</returns>
		public int RemoveListItem(ListItemModel item)
		{
			int retval = -1;

			// Falls die Step im Ziel vorhanden ist, wird es entfernt.
			if (ListItems.Contains(item))
			{
				retval = ListItems.IndexOf(item);
				ListItems.Remove(item);

				// Sortierindex der restlichen Knoten korrigieren
				for (int i = retval; i < ListItems.Count; i++)
				{
					if (ListItems[i].SortIndex >= 0)
					{
						ListItems[i].SortIndex--;
						ListItems[i].Modified();
					}
				}

				// Anzahl der Dokumente aktualisieren
				ListItemsCount = ListItems.Count;

				item.StructureNode = null;
			}

			return retval;
		}

		/// <summary>
		/// Entfernt das angegebene Dokument, sofern es vorhanden ist.
		/// </summary>
		/// <param name="listItemGuid">Id des Listenelements.</param>
		public bool RemoveListItem(Guid listItemGuid)
		{
			ListItemModel item = ListItems.FirstOrDefault(n => n.Id == listItemGuid);

			if (item != null)
			{
				return RemoveListItem(item) >= 0;
			}

			return false;
		}

		/// <summary>
		/// Lösche alle ListItemLinks auf das angegebene ListItem aus jeder vorhandenen Colum einer jeden Tabelle.
		/// </summary>
		/// <param name="forListItemId">ListItemId, dessen Links in den Tabellenzellen aufgeräumt werden soll.</param>
		/// <returns>Ids der entfernten Links.</returns>
		public IList<Guid> RemoveListItemLinksInTables(Guid forListItemId)
		{
			var result = new List<Guid>();

			foreach (TableSheetModel sheet in TableSheets)
			{
				foreach (TableCellModel cell in sheet.Cells)
				{
					// The ids are collected before the links are removed, and removal iterates
					// over a snapshot list.
					result.AddRange(cell.ListItemLinks.Where(link => link.LinkedToId == forListItemId).Select(link => link.Id));
					foreach (ListItemModel link in cell.ListItemLinks.Where(link => link.LinkedToId == forListItemId).ToList())
					{
						cell.RemoveListItemLink(link);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Entfernt das angegebene TableSheet, sofern es vorhanden ist.
		/// </summary>
		/// <param name="sheet">Tabellenblattdefinition.</param>
		public int RemoveTableSheet(TableSheetModel sheet)
		{
			int retval = -1;

			// Falls die Step im Ziel vorhanden ist, wird es entfernt.
			if (TableSheets.Contains(sheet))
			{
				retval = TableSheets.IndexOf(sheet);

				TableSheets.Remove(sheet);

				// Sortierindex der restlichen Knoten korrigieren
				for (int i = retval; i < TableSheets.Count; i++)
				{
					if (TableSheets[i].SortIndex >= 0)
					{
						TableSheets[i].SortIndex--;
						TableSheets[i].Modified();
					}
				}

				sheet.StructureNode = null;
			}

			return retval;
		}

		/// <summary>
		/// Aktualisiert die Projekt-GUID.
		/// </summary>
		/// <param name="projectGuid">Die Guid des Projektes.</param>
		public override void SetMyProjectId(Guid projectGuid)
		{
			MyProjectId = projectGuid;

			StructureNodeModel[] childStructureNodes = Children.ToList().ToArray();
			foreach (StructureNodeModel childStructureNode in childStructureNodes)
			{
				childStructureNode.SetMyProjectId(projectGuid);
			}

			// X Listenelemente
			ListItemModel[] listItems = ListItems.ToList().ToArray();
			foreach (ListItemModel listItem in listItems)
			{
				listItem.SetMyProjectId(projectGuid);
			}

			// X Dokumente
			// Eigene Schleife notwendig, da z.B. ein Listenelement eine Änderung an der Dokument-Collection
			// vornehmen kann.
			TableSheetModel[] sheets = TableSheets.ToList().ToArray();
			foreach (TableSheetModel sheet in sheets)
			{
				sheet.SetMyProjectId(projectGuid);
			}

			// Y Anmerkungen
			var annotations = Annotations.ToList().ToArray();
			foreach (var annotation in annotations)
			{
				annotation.MyProjectId = projectGuid;
			}

			// Y Dokumente
			var attachments = Attachments.ToList().ToArray();
			foreach (var attachment in attachments)
			{
				attachment.MyProjectId = projectGuid;
			}

			// Y Custom Entity
			var customEntities = CustomEntities.ToList().ToArray();
			foreach (CustomEntityModel customEntity in customEntities)
			{
				customEntity.MyProjectId = projectGuid;
			}

			// Y Tags
			var tags = Tags.ToList().ToArray();
			foreach (var tag in tags)
			{
				tag.MyProjectId = projectGuid;
			}
		}

		/// <summary>
		/// Gibt eine Textdarstellung der Datenstruktur zurück.
		/// </summary>
		public override string ToString()
		{
			string retval = "";

			retval += "\n[StructureNodeModel]";
			retval += base.ToString();

			return retval;
		}

		/// <summary>
		/// Verwendet die Map mit den Links auf die im Ursprungsknoten auftretenden Ids.
		/// </summary>
		/// <param name="oldNewGuidMap">Dictionary aus Quell- und Zielguids.</param>
		public override void UpdateLinkIds(Dictionary<Guid, Guid> oldNewGuidMap)
		{
			// Links to nodes outside the re-keyed tree are not in the map, so they keep their old
			// target.
			if (IsLink && oldNewGuidMap.ContainsKey(LinkedToId))
			{
				LinkedToId = oldNewGuidMap[LinkedToId];
			}

			StructureNodeModel[] childStructureNodes = Children.ToList().ToArray();
			foreach (StructureNodeModel childStructureNode in childStructureNodes)
			{
				childStructureNode.UpdateLinkIds(oldNewGuidMap);
			}

			ListItemModel[] listItems = ListItems.ToList().ToArray();
			foreach (ListItemModel listItem in listItems)
			{
				listItem.UpdateLinkIds(oldNewGuidMap);
			}
		}

		// Protected Methods (1) 

		/// <summary>
		/// Gibt dieses Objekt frei. Dabei sind mögliche Referenzen auf verbundene Klassen zu clearen.
		/// </summary>
		/// <param name="disposing">False, wenn dieses Objekt gerade durch dien Garbage Collecter zerstört wird.</param>
		protected override void Dispose(bool disposing)
		{
			// The flag is set before the base cleanup runs.
			_Disposed = true;

			base.Dispose(disposing);
		}

		// Private Methods (11) 

		/// <summary>
		/// Liefert alle Kindelemente in Postorder (beachtet die Kindknoten zuerst und den aktiven Knoten zuletzt zurückliefern). 
		/// </summary>
		/// <param name="parent">Elternknoten.</param>
		/// <returns>Post-Order der Kindelemente. </returns>
		private static IEnumerable<StructureNodeModel> TraversePostOrder(StructureNodeModel parent)
		{
			// Nested iterators give each yield a cost proportional to the depth, which is
			// acceptable for shallow trees.
			foreach (StructureNodeModel child in parent.Children)
			{
				foreach (StructureNodeModel grandchild in TraversePostOrder(child))
				{
					yield return grandchild;
				}
			}

			yield return parent;
		}

		/// <summary>
		/// Liefert alle Kindelemente in Preorder (Pfad von oben nach unten).
		/// </summary>
		/// <param name="parent">Folder to parse.</param>
		/// <returns>Pre Order of objects.</returns>
		private static IEnumerable<StructureNodeModel> TraversePreOrder(StructureNodeModel parent)
		{
			yield return parent;

			foreach (StructureNodeModel child in parent.Children)
			{
				foreach (StructureNodeModel grandchild in TraversePreOrder(child))
				{
					yield return grandchild;
				}
			}
		}

		// Private Fields (2) 
		#region Private Fields

		private static readonly Dictionary<ProjectType, Dictionary<StructureNodeType, List<License>>> _ValidProjectChildrenTypes =
			new Dictionary<ProjectType, Dictionary<StructureNodeType, List<License>>>()
			{
					// Standard-Projekt
					{
						ProjectType.Quality,
						new Dictionary<StructureNodeType, List<License>>
						{
							{
								StructureNodeType.Default,
								new List<License>
								{
									License.Smart,
									License.Professional,
									License.Extended
								}
							},
							{
								StructureNodeType.Catalog_Defaultvalues,
								new List<License>
								{
									License.Professional,
									License.Extended
								}
							},
							{
								StructureNodeType.Catalog_Sections,
								new List<License>
								{
									License.Professional,
									License.Extended
								}
							},
							{
								StructureNodeType.Catalog_HeaderFooterDesigner,
								new List<License>
								{
									License.PseEditor,
									License.PseHierarchy
								}
							}
						}
					},
					{
						ProjectType.Variability,
						new Dictionary<StructureNodeType, List<License>>
						{
							{
								StructureNodeType.Default,
								new List<License>
								{
									License.Smart,
									License.Professional,
									License.Extended
								}
							},
							{
								StructureNodeType.Catalog_HeaderFooterDesigner,
								new List<License>
								{
									License.PseEditor,
									License.PseHierarchy
								}
							},
							{
								StructureNodeType.Catalog_HeaderFooterGroup,
								new List<License>
								{
									License.PseEditor
								}
							},
							{
								StructureNodeType.Catalog_HeaderFooter,
								new List<License>
								{
									License.PseEditor
								}
							}
						}
					},
					{
						ProjectType.Commission,
						new Dictionary<StructureNodeType, List<License>>
						{
							{
								StructureNodeType.CommissionOrder,
								null
							}
						}
					},
					// Deckblattbibliothek-Projekt
					{
						ProjectType.HeaderLibrary,
						new Dictionary<StructureNodeType, List<License>>
						{
							{
								StructureNodeType.Default,
								new List<License>
								{
									License.Professional,
									License.Extended
								}
							},
							{
								StructureNodeType.Catalog_Defaultvalues,
								null
							},
							{
								StructureNodeType.Catalog_Sections,
								null
							}
						}
					},
					// Profil-Projekt
					{
						ProjectType.ProfileLibrary,
						new Dictionary<StructureNodeType, List<License>>
						{
							{
								StructureNodeType.ProfileLibrary,
								new List<License>
								{
									License.Smart,
									License.Professional,
									License.Extended
								}
							},
							{
								StructureNodeType.CompanyProfiles,
								new List<License>
								{
									License.Smart,
									License.Professional,
									License.Extended
								}
							}
						}
					}
			};

		/// <summary>
		/// Parent node type → allowed child node type → licences that permit it. A null inner
		/// dictionary marks a leaf type, and a null licence list means no licence check. Parent
		/// types missing from this table reject every child.
		/// </summary>
		private static readonly Dictionary<StructureNodeType, Dictionary<StructureNodeType, List<License>>> _ValidStructureNodeChildrenTypes =
					new Dictionary<StructureNodeType, Dictionary<StructureNodeType, List<License>>>()
					{
						{
							StructureNodeType.Default,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Default,
									new List<License>
									{
										License.Smart,
										License.Professional,
										License.Extended
									}
								},
								{
									StructureNodeType.Catalog_Defaultvalues,
									new List<License>
									{
										License.Professional,
										License.Extended
									}
								},
								{
									StructureNodeType.Catalog_Sections,
									new List<License>
									{
										License.Professional,
										License.Extended
									}
								}
							}
						},
						{
							StructureNodeType.Catalog_HeaderFooterDesigner,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Catalog_HeaderFooter,
									new List<License>
									{
										License.PseEditor
									}
								},
								{
									StructureNodeType.Catalog_HeaderFooterGroup,
									new List<License>
									{
										License.PseEditor
									}
								},
								{
									StructureNodeType.Catalog_Defaultvalues,
									new List<License>
									{
										License.PseHierarchy
									}
								},
								{
									StructureNodeType.Catalog_Sections,
									new List<License>
									{
										License.PseHierarchy
									}
								}
							}
						},
						{
							StructureNodeType.Catalog_HeaderFooterGroup,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Catalog_HeaderFooterGroup,
									new List<License>
									{
										License.PseEditor
									}
								},
								{
									StructureNodeType.Catalog_HeaderFooter,
									new List<License>
									{
										License.PseEditor
									}
								}
							}
						},
						{
							StructureNodeType.Catalog_HeaderFooter,
							null
						},
						{
							StructureNodeType.CommissionOrder,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.CommissionOrderGroup,
									null
								}
							}
						},
						{
							StructureNodeType.CommissionOrderGroup,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.CommissionOrder,
									null
								}
							}
						},
						{
							StructureNodeType.Catalog_Defaultvalues,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Catalog_Values,
									null
								},
								{
									StructureNodeType.Catalog_SectionGroup,
									null
								}
							}
						},
						{
							StructureNodeType.Catalog_Sections,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Catalog_Values,
									null
								},
								{
									StructureNodeType.Catalog_SectionGroup,
									null
								}
							}
						},
						{
							StructureNodeType.Catalog_Values,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Catalog_Value,
									null
								},
								{
									StructureNodeType.Catalog_ValueGroup,
									null
								},
								{
									StructureNodeType.Catalog_ValueList,
									null
								},
								{
									StructureNodeType.Catalog_ValueSet,
									null
								}
							}
						},
						{
							StructureNodeType.Catalog_Value,
							null
						},
						{
							StructureNodeType.Catalog_ValueGroup,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Catalog_Value,
									null
								},
								{
									StructureNodeType.Catalog_ValueGroup,
									null
								},
								{
									StructureNodeType.Catalog_ValueList,
									null
								},
								{
									StructureNodeType.Catalog_ValueSet,
									null
								}
							}
						},
						{
							StructureNodeType.Catalog_ValueSet,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Catalog_Value,
									null
								},
								{
									StructureNodeType.Catalog_ValueGroup,
									null
								},
								{
									StructureNodeType.Catalog_ValueList,
									null
								},
								{
									StructureNodeType.Catalog_ValueSet,
									null
								}
							}
						},
						{
							StructureNodeType.Catalog_ValueList,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Catalog_Value,
									null
								},
								{
									StructureNodeType.Catalog_ValueGroup,
									null
								},
								{
									StructureNodeType.Catalog_ValueList,
									null
								},
								{
									StructureNodeType.Catalog_ValueSet,
									null
								}
							}
						},
						{
							StructureNodeType.Catalog_SectionGroup,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.Catalog_Section,
									null
								}
							}
						},
						{
							StructureNodeType.Catalog_Section,
							null
						},
						{
							StructureNodeType.CompanyProfiles,
							new Dictionary<StructureNodeType, List<License>>
							{
								{
									StructureNodeType.CompanyProfile,
									new List<License>
									{
										License.Smart,
										License.Professional,
										License.Extended
									}
								},
								{
									StructureNodeType.SharedProfile,
									new List<License>
									{
										License.Smart,
										License.Professional,
										License.Extended
									}
								}
							}
						}
					};

		#endregion Private Fields

		#endregion Methods 
	}
}
