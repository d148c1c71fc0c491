using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Client.Core;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Elvobex.Core.Constants;
using Elvobex.Tools;
using DataFormats = System.Windows.DataFormats;
using MessageBox = System.Windows.MessageBox;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	/// <summary>
	/// Der <see cref="NFCutCopyPasteManager"/> verwaltet die Zwischenablage fuer alle Cut-Copy-Paste
	/// Operationen des Content-Managements.
	/// </summary>
	[Export(typeof(INFCutCopyPasteManager))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class NFCutCopyPasteManager : INFCutCopyPasteManager, IDisposable
	{
		#region Konstruktor

		/// <summary>
		/// Standardkonstruktor
		/// </summary>
		public NFCutCopyPasteManager()
		{
			// Mit dem EventService suchen und abonnieren
			this.EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
			this.ExceptionManager = EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>();
			this.InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
			this.SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
			this.RepositoryService = ServiceLocator.Current.GetInstance<INFRepositoryClientService>();
			this.DocumentService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();
			this.ProjectService = ServiceLocator.Current.GetInstance<INFProjectClientService>();
			this.ProjectTreeManager = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();

			this.LastCopiedNodeList = new List<NFNode>();
			this.LastCopyOperationForCut = false;
			this.LastCopiedNodeLinkList = new List<NFNode>();
			this.ListItemGuidRelationColumnTitleMap = new Dictionary<Guid, string>();
		}

		#endregion

		#region Destruktor

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose releases nothing; it only records the disposed state and is safe to call more
		/// than once.
		/// </summary>
		private bool _Disposed = false;

		private object _LockObject = new object();

		private void Dispose(bool disposing)
		{
			if(!_Disposed)
			{
			}
			_Disposed = true;
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~NFCutCopyPasteManager()
		{
			this.Dispose(false);
		}

		#endregion

		#region Properties

		#region EventAggregator

		/// <summary>
		/// EventAggregator bereithalten
		/// </summary>
		public IEventAggregator EventAggregator { get; private set; }

		#endregion

		#region ExceptionManager

		/// <summary>
		/// Der <see cref="ExceptionManager"/> der EnterpriseLibrary.
		/// </summary>
		public ExceptionManager ExceptionManager { get; private set; }

		#endregion

		#region InfrastructureClientService

		/// <summary>
		/// Der <see cref="INFInfrastructureClientService"/> Service der Elvobex-Anwendung. Der <see cref="INFInfrastructureClientService"/> ist zustaendig fuer alle ViewModels und Views der Elvobex-Anwendung, wichtiger sind aber die Verwaltung der Services der Elvobex-Anwendung sowei der Elvobex-Anwendungs-Status.
		/// </summary>
		public INFInfrastructureClientService InfrastructureClientService { get; private set; }

		#endregion

		#region SystemService

		/// <summary>
		/// Der <see cref="INFSystemClientService"/> Service der Elvobex-Anwendung.
		/// </summary>
		public INFSystemClientService SystemService { get; private set; }

		#endregion

		#region RepositoryService

		/// <summary>
		/// Der <see cref="INFRepositoryClientService"/> Service der Elvobex-Anwendung. Der <see cref="INFRepositoryClientService"/> ist zustaendig fuer alle Requests an den Elvobex-Infrastruktur-Webservice.
		/// </summary>
		public INFRepositoryClientService RepositoryService { get; private set; }

		#endregion
 
		#region DocumentService

		/// <summary>
		/// Der <see cref="INFDocumentClientService"/> Service der Elvobex-Anwendung. Der <see cref="INFDocumentClientService"/> ist zustaendig fuer alle Requests an den Elvobex-Infrastruktur-Webservice.
		/// </summary>
		public INFDocumentClientService DocumentService { get; private set; }

		#endregion

		#region ProjectService

		/// <summary>
		/// Der <see cref="INFProjectClientService"/> Service der Elvobex-Anwendung. Der <see cref="INFProjectClientService"/> ist zustaendig fuer alle Requests an den Elvobex-Infrastruktur-Webservice.
		/// </summary>
		public INFProjectClientService ProjectService { get; private set; }

		#endregion

		#region ProjectTreeManager

		/// <summary>
		/// Der <see cref="IRepositoryManager"/> der Client Core Bibliothek.
		/// </summary>
		public IRepositoryManager ProjectTreeManager { get; private set; }

		#endregion

		#region LastCopiedNodeList

		/// <summary>
		/// Die Liste mit den <see cref="NFNode"/>en der zuletzt ausgef체hrten Kopier-Operation.
		/// </summary>
		public List<NFNode> LastCopiedNodeList { get; set; }

		#endregion

		#region LastCopiedNodeLinkList

		/// <summary>
		/// Die Liste mit den <see cref="NFNode"/>en der zuletzt ausgef체hrten Kopier-Operation.
		/// </summary>
		public List<NFNode> LastCopiedNodeLinkList { get; set; }

		#endregion

		#region LastCopyOperationForCut

		/// <summary>
		/// Gibt an ob die zuletzt ausgef체hrte Kopier-Operation mit oder ohne Cut-Operation ausgef체hrt wurde.
		/// </summary>
		public bool LastCopyOperationForCut { get; set; }

		#endregion

		#region LastCopyOperationForCutProjectStructureViewModel

		/// <summary>
		/// Die <see cref="INFProjectStructureViewModel"/> mit deren ActiveStructureItem die letzte Ausschneiden-Einfuegen-Operation blockiert ist.
		/// </summary>
		public INFProjectStructureViewModel LastCopyOperationForCutProjectStructureViewModel { get; set; }

		#endregion

		#region ListItemGuidRelationColumnTitleMap

		/// <summary>
		/// Damit beim Einfuegen einer Auflistungsposition nach einem
		/// Kopier-Einfuegen-Vorgang die Auflistungsposition in der
		/// beabsichtigten Spalte eingeordnet wird.
		/// </summary>
		public Dictionary<Guid, string> ListItemGuidRelationColumnTitleMap { get; set; }

		#endregion

		#endregion

		#region ToString

		/// <summary>
		/// Override des <see cref="object.ToString()"/>
		/// </summary>
		/// <returns>String-Representation des Objektes</returns>
		public override string ToString()
		{
			return base.ToString();
		}

		#endregion

		#region CopyNodesToClipboard
		/// <summary>
		/// Kopiert die uebergebenen <see cref="NFNode"/>s in die Zwischenablage.
		/// </summary>
		/// <param name="RepositoryGuid">Die <see cref="NFRepository"/> aus der die <see cref="NFNode"/>s kopiert werden sollen.</param>
		/// <param name="ProjectGuid">Das <see cref="NFProject"/> aus der die <see cref="NFNode"/>s kopiert werden sollen.</param>
		/// <param name="Nodes">Die zu kopierenden <see cref="NFNode"/>s.</param>
		/// <param name="AsLinks">Gibt an ob sie <see cref="NFNode"/>s als Verweise kopiert werden.</param>
		/// <param name="Cut">Gibt an ob die <see cref="NFNode"/>s ausgeschnitten oder kopiert werden sollen.</param>
		/// <returns>True: Kopie in die Zwischenablage erfolgreich.</returns>
		public bool CopyNodesToClipboard(Guid RepositoryGuid, Guid ProjectGuid, IEnumerable<NFNode> Nodes, bool AsLinks = false, bool Cut = false)
		{
			// Leeren wg. Änderungen durch den Anwender.
			ListItemGuidRelationColumnTitleMap.Clear();

			// Materialises the sequence once so it is not enumerated several times below.
			NFNode[] nodes = Nodes as NFNode[] ?? Nodes.ToArray();
			if (!nodes.Any())
			{
				return false;
			}

			// Repository-Guid an die Nodes binden: 
			foreach(NFNode Node in nodes)
			{
				// The repository id is stamped onto the caller's node objects themselves, not onto
				// copies.
				Node.MyRepositoryId = RepositoryGuid;
			}

			// Guardar los nodos que fueron copiados en memoria.
			LastCopiedNodeList.Clear();
			// The node objects are kept in memory besides the clipboard data, because the sync copy
			// and link pastes need the original objects that the clipboard only references by id.
			LastCopiedNodeList.AddRange(nodes);
			LastCopyOperationForCut = Cut;

			string type = "";
			// Prüfung ob die Nodes gültig sind.
			if(nodes.First().DomainObjectType == (int)NFDomainObjectType.StructureNode)
			{
				type = "com.elvobex.7.structurenode.list";
			}
			else if(nodes.First().DomainObjectType == (int)NFDomainObjectType.ListItem)
			{
				type = "com.elvobex.7.listitem.list";

				// Guardar las columnas de los objetos de listado selecionados.
				foreach (NFNode no in Nodes)
				{
					NFListItem li = no as NFListItem;
					if (li != null)
					{
						if(li.RelationColumn != null)
						{
							// Dictionary.Add throws on a duplicate id, so the same list item twice
							// in the selection makes the copy fail.
							ListItemGuidRelationColumnTitleMap.Add(li.Id, li.RelationColumn.Title);
						}
					}
				}
			}
			else if (nodes.First().DomainObjectType == (int)NFDomainObjectType.File)
			{
				type = "com.elvobex.7.file.list";
			}
			else
			{
				return false;
			}
			DataFormat dataFormat = DataFormats.GetDataFormat(type);

			NFClipboardDataFormat clipboardData = new NFClipboardDataFormat();
			// Needs an active open structure item; without one this throws a
			// NullReferenceException after the in-memory lists were already replaced.
			clipboardData.SourceEnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix;
			clipboardData.SourceRepositoryGuid = RepositoryGuid;
			clipboardData.SourceProjectGuid = ProjectGuid;

			clipboardData.AsLinks = AsLinks;
			clipboardData.Cut = Cut;
			foreach (NFNode Node in nodes)
			{
				clipboardData.SourceNodeGuidList.Add(Node.Id);
				clipboardData.SourceNodeTypeList.Add((NFDomainObjectType)Node.DomainObjectType);
			}

			DataObject dataObject = new DataObject();
			// The payload is stored without automatic conversion, so it can be read back only
			// under the exact format name.
			dataObject.SetData(dataFormat.Name, clipboardData, false);
			// false means the data is not kept on the clipboard after the application exits.
			Clipboard.SetDataObject(dataObject, false);

			return true;
		}

		#endregion

		#region CopyNodeLinksToClipboard
		/// <summary>
		/// Kopiert die uebergebenen <see cref="NFNode"/>s als Verweise in die Zwischenablage.
		/// </summary>
		/// <param name="RepositoryGuid">Die <see cref="NFRepository"/> aus der die <see cref="NFNode"/>s kopiert werden sollen.</param>
		/// <param name="ProjectGuid">Das <see cref="NFProject"/> aus der die <see cref="NFNode"/>s kopiert werden sollen.</param>
		/// <param name="Nodes">Die zu kopierenden <see cref="NFNode"/>s.</param>
		/// <returns>True: Kopie in die Zwischenablage erfolgreich.</returns>
		public bool CopyNodeLinksToClipboard(Guid RepositoryGuid, Guid ProjectGuid, IList<NFNode> Nodes)
		{
			LastCopyOperationForCut = false;
			// Leeren wg. Änderungen durch den Anwender.
			ListItemGuidRelationColumnTitleMap.Clear();
			if (!Nodes.Any())
			{
				return false;
			}

			// Repository-Guid an die Nodes binden: 
			foreach (NFNode Node in Nodes)
			{
				Node.MyRepositoryId = RepositoryGuid;
			}

			LastCopiedNodeLinkList.Clear();
			LastCopiedNodeLinkList.AddRange(Nodes);

			// Mit dem NFDataObjectEx (erweiterte DataObject)
			// gleichzeitig die Content-Types 
			// für FileDrops (Dateien aus WatiN),
			// Html und Rtf für FastEditor-Verweise unter die Zwischenablage legen:
			NFDataObjectEx.NFSelectedItem[] Items = new NFDataObjectEx.NFSelectedItem[Nodes.Count];
			for (int i = 0; i < Items.Length; ++i)
			{
				if (Nodes[i] as NFProject != null)
				{
					// Projects get only their own title as file name; other nodes are prefixed
					// with the active project's title, e.g. "Plan - Chapter 1.nflnk".
					Items[i].FileName = NFSystemTools.MakeStringFileSystemCompatible(Nodes[i].Title + ".nflnk", true);
				}
				else
				{
					Items[i].FileName = NFSystemTools.MakeStringFileSystemCompatible((InfrastructureClientService.ActiveOpenStructureItemViewModel.Project as NFNode).Title + " - " + Nodes[i].Title + ".nflnk", true);
				}
				Items[i].WriteTime = DateTime.Now;
				
				// NF-Hyperlink:
				Items[i].SetContent(NFHyperlinkTools.GetHyperlink(InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository, Nodes[i], false, ""), Encoding.UTF8);
			}
			NFDataObjectEx Data = new NFDataObjectEx(Items);

			// These formats are set to null so the extended data object supplies its virtual file
			// contents for the shell when asked.
			Data.SetData("FileGroupDescriptorW", null);
			Data.SetData("FileContents", null);
			Data.SetData("Performed DropEffect", null);

			// Html and Rtf forms of the hyperlinks let editors that cannot read the own format
			// paste the links as text.
			Data.SetData(DataFormats.Html, NFHyperlinkTools.ConvertToHtml(InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project, Nodes));
			Data.SetData(DataFormats.Rtf, NFHyperlinkTools.ConvertToRtf(InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project, Nodes));

			string type = "";
			// Prüfung ob die Nodes gültig sind.
			if (Nodes.First().DomainObjectType == (int)NFDomainObjectType.NFStructureNodeLink)
			{
				type = "com.elvobex.7.structurenode.link.list";
			}
			else if (Nodes.First().DomainObjectType == (int)NFDomainObjectType.StructureNode)
			{
				type = "com.elvobex.7.structurenode.link.list";
			}
			else if (Nodes.First().DomainObjectType == (int)NFDomainObjectType.ListItem)
			{
				type = "com.elvobex.7.listitem.link.list";

				// Guardar las columnas de los objetos de listado selecionados.
				foreach (NFNode no in Nodes)
				{
					NFListItem li = no as NFListItem;
					if(li != null)
					{
						if (li.RelationColumn != null)
						{
							ListItemGuidRelationColumnTitleMap.Add(li.Id, li.RelationColumn.Title);
						}
					}
				}
			}
			else
			{
				return false;
			}
			DataFormat dataFormat = DataFormats.GetDataFormat(type);

			NFClipboardDataFormat clipboardData = new NFClipboardDataFormat();
			clipboardData.SourceEnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix;
			clipboardData.SourceRepositoryGuid = RepositoryGuid;
			clipboardData.SourceProjectGuid = ProjectGuid;

			clipboardData.AsLinks = true;
			clipboardData.Cut = false;
			foreach (NFNode Node in Nodes)
			{
				clipboardData.SourceNodeGuidList.Add(Node.Id);
				clipboardData.SourceNodeTypeList.Add((NFDomainObjectType)Node.DomainObjectType);
			}
			// Stores the payload without format conversion, matching CopyNodesToClipboard.
			Data.SetData(dataFormat.Name, false, clipboardData);

			Clipboard.SetDataObject(Data);

			return true;
		}

		#endregion

		#region CopyFilenamesToClipboard
		/// <summary>
		/// Kopiert die uebergebenen Dateinamen in die Zwischenablage.
		/// </summary>
		/// <param name="Filenames">Die zu kopierenden Dateinamen (Pfade).</param>
		/// <returns>True: Kopie in die Zwischenablage erfolgreich.</returns>
		public bool CopyFilenamesToClipboard(IList<string> Filenames)
		{
			LastCopyOperationForCut = false;
			if (!Filenames.Any())
			{
				return false;
			}

			StringCollection col = new StringCollection();
			col.AddRange(Filenames.ToArray());

			// Setting the clipboard can throw, e.g. when another process holds it open; that is
			// reported as false instead.
			try
			{
				Clipboard.SetFileDropList(col);
			}
			catch
			{
				return false;
			}
			return true;
		}

		#endregion

		#region GetClipboardDataForStructureNodes
		/// <summary>
		/// Holt die Daten aus der Zwischenablage für <see cref="NFStructureNode"/>s.
		/// </summary>
		/// <returns>Die <see cref="NFClipboardDataFormat"/>-Instanz mit den Daten aus der Zwischenablage oder null.</returns>
		public NFClipboardDataFormat GetClipboardDataForStructureNodes()
		{
			try
			{
				// GetDataObject may return null; the resulting exception is caught and null
				// returned.
				IDataObject dataObject = Clipboard.GetDataObject();
				if (dataObject.GetDataPresent("com.elvobex.7.structurenode.list"))
				{
					return dataObject.GetData("com.elvobex.7.structurenode.list") as NFClipboardDataFormat;
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		#endregion

		#region GetClipboardDataForListItems
		/// <summary>
		/// Holt die Daten aus der Zwischenablage für <see cref="NFListItem"/>s.
		/// </summary>
		/// <returns>Die <see cref="NFClipboardDataFormat"/>-Instanz mit den Daten aus der Zwischenablage oder null.</returns>
		public NFClipboardDataFormat GetClipboardDataForListItems()
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				if (dataObject.GetDataPresent("com.elvobex.7.listitem.list"))
				{
					return dataObject.GetData("com.elvobex.7.listitem.list") as NFClipboardDataFormat;
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		#endregion

		#region GetClipboardDataForFiles
		/// <summary>
		/// Holt die Daten aus der Zwischenablage für <see cref="NFFile"/>s.
		/// </summary>
		/// <returns>Die <see cref="NFClipboardDataFormat"/>-Instanz mit den Daten aus der Zwischenablage oder null.</returns>
		public NFClipboardDataFormat GetClipboardDataForFiles()
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				if (dataObject.GetDataPresent("com.elvobex.7.file.list"))
				{
					return dataObject.GetData("com.elvobex.7.file.list") as NFClipboardDataFormat;
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		#endregion

		#region GetClipboardDataForStructureNodeLinks
		/// <summary>
		/// Holt die Daten aus der Zwischenablage für Struktur-Knoten-Verweise.
		/// </summary>
		/// <returns>Die <see cref="NFClipboardDataFormat"/>-Instanz mit den Daten aus der Zwischenablage oder null.</returns>
		public NFClipboardDataFormat GetClipboardDataForStructureNodeLinks()
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				if (dataObject.GetDataPresent("com.elvobex.7.structurenode.link.list"))
				{
					return dataObject.GetData("com.elvobex.7.structurenode.link.list") as NFClipboardDataFormat;
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		#endregion

		#region GetClipboardDataForListItemLinks
		/// <summary>
		/// Holt die Daten aus der Zwischenablage für Auflistungspositionen-Verweise.
		/// </summary>
		/// <returns>Die <see cref="NFClipboardDataFormat"/>-Instanz mit den Daten aus der Zwischenablage oder null.</returns>
		public NFClipboardDataFormat GetClipboardDataForListItemLinks()
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				if (dataObject.GetDataPresent("com.elvobex.7.listitem.link.list"))
				{
					return dataObject.GetData("com.elvobex.7.listitem.link.list") as NFClipboardDataFormat;
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		#endregion

		#region GetClipboardDataForFilenames
		/// <summary>
		/// Holt die Daten aus der Zwischenablage für Dateinamen.
		/// </summary>
		/// <returns>Der Liste der Dateinamen (Pfade) mit den Daten aus der Zwischenablage.</returns>
		public IList<string> GetClipboardDataForFilenames()
		{
			// Returns an empty list when the clipboard holds no file drop list.
			return (from string txt in Clipboard.GetFileDropList() select txt).ToList();
		}

		#endregion

		#region ClearClipboard
		/// <summary>
		/// Leert die Zwischenablage.
		/// </summary>
		public void ClearClipboard()
		{
			Clipboard.Clear();
		}

		#endregion

		#region StructureNodesDataForProject
		/// <summary>
		/// Prueft ob <see cref="NFStructureNode"/>s in der Zwischenablage sind, die aus dem angegebenen <see cref="NFProject"/>-Guid kopiert wurden.
		/// </summary>
		/// <param name="ProjectGuid">Die <see cref="NFProject"/>-Guid.</param>
		/// <returns>True: Sind Knoten in der Zwischenablage und aus dem Projekt mit dem <see cref="NFProject"/>-Guid kopiert worden.</returns>
		public bool StructureNodesDataForProject(Guid ProjectGuid)
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				if (dataObject.GetDataPresent("com.elvobex.7.structurenode.list"))
				{
					// A direct cast, so data of a different type throws and is reported as false
					// by the catch.
					NFClipboardDataFormat clipboardData = (NFClipboardDataFormat)dataObject.GetData("com.elvobex.7.structurenode.list");
					return clipboardData.SourceProjectGuid == ProjectGuid;
				}
			}
			catch
			{
				return false;
			}
			return false;
		}

		#endregion

		#region StructureNodeLinksData
		/// <summary>
		/// Prueft ob Struktur-Knoten-Verweise in der Zwischenablage sind.
		/// </summary>
		/// <returns>True: Sind Struktur-Knoten-Verweise in der Zwischenablage.</returns>
		public bool StructureNodeLinksData()
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				return dataObject.GetDataPresent("com.elvobex.7.structurenode.link.list");
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region ListItemsDataForProject
		/// <summary>
		/// Prueft ob <see cref="NFListItem"/>s in der Zwischenablage sind, die aus dem angegebenen <see cref="NFProject"/>-Guid kopiert wurden.
		/// </summary>
		/// <param name="ProjectGuid">Die <see cref="NFProject"/>-Guid.</param>
		/// <returns>True: Sind Knoten in der Zwischenablage und aus dem Projekt mit dem <see cref="NFProject"/>-Guid kopiert worden.</returns>
		public bool ListItemsDataForProject(Guid ProjectGuid)
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				if (dataObject.GetDataPresent("com.elvobex.7.listitem.list"))
				{
					NFClipboardDataFormat clipboardData = (NFClipboardDataFormat)dataObject.GetData("com.elvobex.7.listitem.list");
					return clipboardData.SourceProjectGuid == ProjectGuid;
				}
			}
			catch
			{
				return false;
			}
			return false;
		}

		#endregion

		#region ListItemLinksData
		/// <summary>
		/// Prueft ob Auflistung-Verweise in der Zwischenablage sind.
		/// </summary>
		/// <returns>True: Sind Auflistung-Verweise in der Zwischenablage.</returns>
		public bool ListItemLinksData()
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				return dataObject.GetDataPresent("com.elvobex.7.listitem.link.list");
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region DomainObjectListInClipboard

		/// <summary>
		/// Prueft ob eine <see cref="NFDomainObject"/>-Liste eines bestimmten <see cref="NFDomainObject"/>-Typs in der Zwischenablage sind.
		/// </summary>
		/// <param name="Type">Der <see cref="NFDomainObjectType"/> nach dem gesucht wird.</param>
		/// <returns>True: Sind <see cref="NFDomainObject"/>-Liste des <see cref="NFDomainObjectType"/> in der Zwischenablage.</returns>
		public bool DomainObjectListInClipboard(NFDomainObjectType Type)
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				// Only the three plain copy formats are checked; link formats fall to the default
				// branch and give false.
				if (dataObject == null)
				{
					return false;
				}

				switch (Type)
				{
					case NFDomainObjectType.StructureNode:
						return dataObject.GetDataPresent("com.elvobex.7.structurenode.list");
					case NFDomainObjectType.ListItem:
						return dataObject.GetDataPresent("com.elvobex.7.listitem.list");
					case NFDomainObjectType.File:
						return dataObject.GetDataPresent("com.elvobex.7.file.list");
					default:
						break;
				}
			}
			catch
			{
				return false;
			}

			return false;
		}

		#endregion

		#region InsertAsStructureNode
		/// <summary>
		/// Fuegt den Struktur-Knoten unter den Ziel-Knoten ein.
		/// </summary>
		/// <param name="Operation">Die <see cref="NFCutCopyPasteOperation"/>, die ausgeführt werden soll.</param>
		/// <param name="SourceNodeGuid">Die <see cref="Guid"/> des <see cref="NFStructureNode"/>, der die Quelle ist.</param>
		/// <param name="SourceRepositoryGuid">Die <see cref="Guid"/> des <see cref="NFRepository"/>-Objektes, das die Quelle enthaelt.</param>
		/// <param name="SourceProjectGuid">Die <see cref="Guid"/> des <see cref="NFProject"/>-Objektes, das die Quelle enthaelt.</param>
		/// <param name="TargetRepositoryGuid">Die <see cref="Guid"/> des <see cref="NFRepository"/>-Objektes, in welches die Quelle eingefuegt werden soll.</param>
		/// <param name="TargetProjectGuid">Die <see cref="Guid"/> des <see cref="NFRepository"/>-Objektes in welches die Quelle eingefuegt werden soll.</param>
		/// <param name="TargetParentObject">Die <see cref="NFDomainObject"/>-Instanz, zu welcher die Quelle als Kind eingefuegt werden soll.</param>
		/// <param name="NewSortIndex">Optional: Der neue SortIndex.</param>
		/// <param name="CreateOwnDocumentCopy">Optional: Gibt an ob eine eigene Kopie der Dokumente angelegt werden soll.</param>
		/// <returns>Der <see cref="NFStructureNode"/> der im Ziel-Knoten eingefuegt wurde oder null.</returns>
		public NFStructureNode InsertAsStructureNode(NFCutCopyPasteOperation Operation, Guid SourceNodeGuid, Guid SourceRepositoryGuid, Guid SourceProjectGuid, Guid TargetRepositoryGuid, Guid TargetProjectGuid, NFNode TargetParentObject, int NewSortIndex = -1, bool CreateOwnDocumentCopy = false)
		{
			// Any paste ends a pending cut, so a later paste is treated as a copy.
			LastCopyOperationForCut = false;

			NFStructureNode insertedNode = null;
			// Both project lookups use the target parent's engine postfix, so source and target
			// are assumed to be served by the same engine.
			ProjectManager sourceProject = ProjectTreeManager.GetProject(SourceProjectGuid, SourceRepositoryGuid, TargetParentObject.MyEnginePostfix);
			ProjectManager targetProject = ProjectTreeManager.GetProject(TargetProjectGuid, TargetRepositoryGuid, TargetParentObject.MyEnginePostfix);
			if (Operation == NFCutCopyPasteOperation.DeepCopy)
			{
				
				string prefix = "";
				// The "copy of" prefix is only added when the source node is already a direct
				// child of the target, so a duplicate in the same place gets a distinguishable
				// title.
				if (TargetParentObject as NFProject != null)
				{
					if ((TargetParentObject as NFProject).RootNodes.FirstOrDefault(n => n.Id == SourceNodeGuid) != null)
					{
						prefix = Elvobex.Tools.Strings.NFCutCopyPasteManager_InsertAsStructureNode_Kopie_von_ + " ";
					}
				}
				else if (TargetParentObject as NFStructureNode != null)
				{
					if ((TargetParentObject as NFStructureNode).Children.FirstOrDefault(n => n.Id == SourceNodeGuid) != null)
					{
						prefix = Elvobex.Tools.Strings.NFCutCopyPasteManager_InsertAsStructureNode_Kopie_von_ + " ";
					}
				}

				NFStructureNode sourceNode = sourceProject.FindStructureNodeById(SourceNodeGuid);
				// Falls back to loading the node from the repository when the source project in
				// memory does not hold it, e.g. when copying from another project; the repository
				// id must be set because the loaded node does not carry it.
				if (sourceNode == null)
				{
					sourceNode = RepositoryService.GetStructureNode(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, SourceNodeGuid, true, false, true, true, true, true, true, true, true);
					sourceNode.MyRepositoryId = SourceRepositoryGuid;
				}

				// Kopie ueber die Infrastruktur:
				insertedNode = targetProject.CopyStructureNode(
					sourceNode, // <-- Der Knoten als CCP--Quelle
					TargetParentObject.Id, // <-- Ziel--ID
					new CopyConfiguration() // <-- hier mit Standard Optionen:
					{
						DepthLevel = 2,
						Operation = MELTETIX.Common.Infrastructure.CutCopyPasteOperation.DeepCopy,
						NewSortIndex = NewSortIndex, 
						TitlePrefix = prefix, 
						CreateDocumentCopy = true
					}
				);

				// Wenn die Operation erfolgreich war, haengen ihn noch an den Ziel-Knoten dran:
				if (insertedNode != null && TargetParentObject != null)
				{
					if (TargetParentObject as NFProject != null)
					{
						(TargetParentObject as NFProject).AddRootNode(insertedNode, NewSortIndex - 1);
					}
					else if (TargetParentObject as NFStructureNode != null)
					{
						(TargetParentObject as NFStructureNode).AddChild(insertedNode, NewSortIndex - 1);
					}
				}

				if (insertedNode != null)
				{
					// Attachment views are told to refresh for every document the copy refers to,
					// since CreateDocumentCopy makes new documents.
					List<Guid> attachmentDocumentGuids = new List<Guid>();
					foreach (NFAttachment attachment in insertedNode.Attachments)
					{
						attachmentDocumentGuids.Add(attachment.DocumentId);
					}

					if (attachmentDocumentGuids.Count > 0)
					{
						EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(attachmentDocumentGuids.ToArray());
					}
				}
			}
			else if (Operation == NFCutCopyPasteOperation.DeepSyncCopy)
			{
				NFStructureNode sourceNode = sourceProject.FindStructureNodeById(SourceNodeGuid);

				// Wenn die Quelle ein Verweis ist, verlassen wir uns hier.
				if (sourceNode == null || sourceNode.IsLink)
				{
					return null;
				}

				// Die Kopie mit den zuletzt in die Zwischenablage kopierten Nodes durchfuehren (originale NFNodes ohne children!):
				NFStructureNode sourceNodeFromClipboard = LastCopiedNodeList.Where(n => n.Id == SourceNodeGuid).Single() as NFStructureNode;
				insertedNode = targetProject.CopyStructureNode(
					sourceNodeFromClipboard, // Wichtig ist hier das originale objekt aus dem Klipp
					TargetParentObject.Id, // Das Ziel
					new CopyConfiguration() // die Kopier operations parameter
					{
						DepthLevel = 2,
						Operation = MELTETIX.Common.Infrastructure.CutCopyPasteOperation.DeepSyncCopy,
						NewSortIndex = NewSortIndex
					}
				);
			
				// Any exception while attaching, refreshing sync copies or saving is passed on to
				// the caller.
				try
				{
					// Wenn die Kopiere-Operation erfolgreich ausgefuehrt wurde, haengen wir den neuen Knoten noch an die Ziel-Knoten:
					if (insertedNode != null && TargetParentObject != null)
					{
						if (TargetParentObject as NFProject != null)
						{
							(TargetParentObject as NFProject).AddRootNode(insertedNode, NewSortIndex - 1);
						}
						else if (TargetParentObject as NFStructureNode != null)
						{
							(TargetParentObject as NFStructureNode).AddChild(insertedNode, NewSortIndex - 1);
						}
					}

					// Wenn das eingefuege Element ein Verweis war, mussen wir hier noch die SyncGruppe-Guids angleichen (kopiertes Objekt aus dem Klipp):
					if (insertedNode != null && sourceNodeFromClipboard != null)
					{
						List<NFNode> needToDelete = new List<NFNode>();
						// Refrescar node en memoria, caso este numeros de versiones cambiadas en background.
						INFProjectController controller = ServiceLocator.Current.GetInstance<INFProjectController>();
						if (controller != null)
						{
							needToDelete = controller.RefreshLoadedSyncCopies(InfrastructureClientService.ActiveOpenStructureItemViewModel, sourceNodeFromClipboard);
						}

						// Wenn es aus einer anderen Quelle als dem aktuell geladenen Dokument kommt:
						if (sourceNodeFromClipboard.SyncGroup == Guid.Empty)
						{
							// Wir erzeugen unsere "virtuelle" SyncGruppe:
							sourceNodeFromClipboard.SyncGroup = Guid.NewGuid();
							insertedNode.SyncGroup = sourceNodeFromClipboard.SyncGroup;
							// Wir muesen hier noch das ein Speicher-Operation anmelden such auf der Quell-Repository beziehen wird noch nicht gespeichert.
							sourceNodeFromClipboard.State = NFEntityState.Modified;
							insertedNode.State = NFEntityState.Modified;

							// Speichern des Originals und der Kopie:
							RepositoryService.SaveStructureNode(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, sourceNodeFromClipboard, false, needToDelete, false);
							// needToDelete is passed to the second save with the source added, so
							// the source node is listed there once even if RefreshLoadedSyncCopies
							// already returned it.
							if (!needToDelete.Contains(sourceNodeFromClipboard))
							{
								needToDelete.Add(sourceNodeFromClipboard);
							}
							RepositoryService.SaveStructureNode(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, TargetRepositoryGuid, insertedNode, false, needToDelete, false);

							List<Guid> attachmentDocumentGuids = new List<Guid>();
							foreach (NFAttachment attachment in insertedNode.Attachments)
							{
								attachmentDocumentGuids.Add(attachment.DocumentId);
							}

							if (attachmentDocumentGuids.Count > 0)
							{
								EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(attachmentDocumentGuids.ToArray());
							}
						}
						else
						{
							insertedNode.SyncGroup = sourceNodeFromClipboard.SyncGroup;
							insertedNode.State = NFEntityState.Modified;

							if (!needToDelete.Contains(sourceNodeFromClipboard))
							{
								needToDelete.Add(sourceNodeFromClipboard);
							}
							RepositoryService.SaveStructureNode(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, TargetRepositoryGuid, insertedNode, false, needToDelete, false);

							List<Guid> attachmentDocumentGuids = new List<Guid>();
							foreach (NFAttachment attachment in insertedNode.Attachments)
							{
								attachmentDocumentGuids.Add(attachment.DocumentId);
							}

							if (attachmentDocumentGuids.Count > 0)
							{
								EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(attachmentDocumentGuids.ToArray());
							}
						}
					}
				}
				catch
				{
					throw;
				}
			}
			else if (Operation == NFCutCopyPasteOperation.Link)
			{
				NFStructureNode sourceNode = sourceProject.FindStructureNodeById(SourceNodeGuid);

				// Wenn die Quelle ein Verweis ist, verlassen wir uns hier.
				if (sourceNode == null || sourceNode.IsLink)
				{
					return null;
				}

				insertedNode = targetProject.CopyStructureNode(
					sourceNode, // <-- Die zu kopierende Instanz.
					TargetParentObject.Id, // <-- zu welcher Ziel-Knoten die Kopie eingefuegt wird.
					new CopyConfiguration() // <-- Einstellungen für die Kopier-Operation.
					{
						DepthLevel = 2,
						Operation = MELTETIX.Common.Infrastructure.CutCopyPasteOperation.Link,
						NewSortIndex = NewSortIndex
					}
				);

				// This lookup's result is unused, but Single still throws if the node is not in
				// the last copied list, aborting the clone after it was already inserted on the
				// server.
				LastCopiedNodeList.Where(n => n.Id == SourceNodeGuid).Single();
				
				// Wenn die Kopiere-Operation erfolgreich ausgefuehrt wurde, haengen wir den neuen Knoten noch an die Ziel-Knoten:
				if (insertedNode != null && TargetParentObject != null)
				{
					if (TargetParentObject as NFProject != null)
					{
						(TargetParentObject as NFProject).AddRootNode(insertedNode, NewSortIndex - 1);
					}
					else if (TargetParentObject as NFStructureNode != null)
					{
						(TargetParentObject as NFStructureNode).AddChild(insertedNode, NewSortIndex - 1);
					}
				}
			}
			else if (Operation == NFCutCopyPasteOperation.Hyperlink)
			{
				// Die Quelle ist ein Strukturpunkt oder (als Verknuepfung kopiert) das Projekt:
				NFNode sourceNode = sourceProject.FindStructureNodeById(SourceNodeGuid) ?? LastCopiedNodeLinkList.FirstOrDefault(n => n.Id == SourceNodeGuid);

				// Kopier-Operation an der Infrastruktur ausloesen:
				insertedNode = targetProject.CopyStructureNode(sourceNode, TargetParentObject.Id, new CopyConfiguration()
				{
					DepthLevel = 0,
					Operation = MELTETIX.Common.Infrastructure.CutCopyPasteOperation.Hyperlink,
					NewSortIndex = NewSortIndex
				});

				// Wenn die Operation erfolgreich war, haengen ihn noch an den Ziel-Knoten dran:
				if (insertedNode != null && TargetParentObject != null)
				{
					if (TargetParentObject as NFProject != null)
					{
						(TargetParentObject as NFProject).AddRootNode(insertedNode, NewSortIndex - 1);
					}
					else if (TargetParentObject as NFStructureNode != null)
					{
						(TargetParentObject as NFStructureNode).AddChild(insertedNode, NewSortIndex - 1);
					}
				}
			}
			else if (Operation == NFCutCopyPasteOperation.FlatCopy)
			{
				NFStructureNode sourceNode = sourceProject.FindStructureNodeById(SourceNodeGuid);
				if (sourceNode == null)
				{
					sourceNode = RepositoryService.GetStructureNode(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, SourceNodeGuid, true, false, true, true, true, true, true, true, true);
					sourceNode.MyRepositoryId = SourceRepositoryGuid;
				}

				// Kopie ueber die Infrastruktur:
				insertedNode = targetProject.CopyStructureNode(
					sourceNode, // <-- Der Knoten als CCP--Quelle
					TargetParentObject.Id, // <-- Ziel--ID
					new CopyConfiguration() // <-- hier mit Standard Optionen:
					{
						DepthLevel = 0,
						Operation = MELTETIX.Common.Infrastructure.CutCopyPasteOperation.FlatCopy,
						NewSortIndex = NewSortIndex
					}
				);

				// Wenn die Operation erfolgreich war, haengen ihn noch an den Ziel-Knoten dran:
				if (insertedNode != null && TargetParentObject != null)
				{
					if (TargetParentObject as NFProject != null)
					{
						(TargetParentObject as NFProject).AddRootNode(insertedNode, NewSortIndex - 1);
					}
					else if (TargetParentObject as NFStructureNode != null)
					{
						(TargetParentObject as NFStructureNode).AddChild(insertedNode, NewSortIndex - 1);
					}
				}
			}
			
			return insertedNode;
		}

		#endregion

		#region InsertAsListItem
		/// <summary>
		/// Fuegt die Auflistungsposition unter den Ziel-Eintrag ein.
		/// </summary>
		/// <param name="Operation">Die <see cref="NFCutCopyPasteOperation"/>, die ausgeführt werden soll.</param>
		/// <param name="SourceNodeGuid">Die <see cref="Guid"/> der <see cref="NFListItem"/>, der die Quelle ist.</param>
		/// <param name="SourceRepositoryGuid">Die <see cref="Guid"/> des <see cref="NFRepository"/>-Objektes, das die Quelle enthaelt.</param>
		/// <param name="SourceProjectGuid">Die <see cref="Guid"/> des <see cref="NFProject"/>-Objektes, das die Quelle enthaelt.</param>
		/// <param name="TargetRepositoryGuid">Die <see cref="Guid"/> des <see cref="NFRepository"/>-Objektes, in welches die Quelle eingefuegt werden soll.</param>
		/// <param name="TargetProjectGuid">Die <see cref="Guid"/> des <see cref="NFRepository"/>-Objektes in welches die Quelle eingefuegt werden soll.</param>
		/// <param name="TargetParentObject">Die <see cref="NFDomainObject"/>-Instanz, zu welcher die Quelle als Kind eingefuegt werden soll. Ist dies beim einfuegen eine <see cref="NFListItem"/> dann ist die TargetParentObject die Eltern-Instanz.</param>
		/// <param name="NewSortIndex">Optional: Der neue SortIndex.</param>
		/// <param name="CreateOwnDocumentCopy">Optional: Gibt an ob eine eigene Kopie der Dokumente angelegt werden soll.</param>
		/// <returns>Der <see cref="NFListItem"/> der im Ziel-Eintrag eingefuegt wurde oder null.</returns>
		public NFListItem InsertAsListItem(NFCutCopyPasteOperation Operation, Guid SourceNodeGuid, Guid SourceRepositoryGuid, Guid SourceProjectGuid, Guid TargetRepositoryGuid, Guid TargetProjectGuid, NFNode TargetParentObject, int NewSortIndex = -1, bool CreateOwnDocumentCopy = false)
		{
			LastCopyOperationForCut = false;

			NFListItem insertedNode = null;
			if (Operation == NFCutCopyPasteOperation.DeepCopy)
			{
				string prefix = "";
				if (TargetParentObject as NFRelationColumn != null)
				{
					if ((TargetParentObject as NFRelationColumn).ListItems.FirstOrDefault(n => n.Id == SourceNodeGuid) != null)
					{
						prefix = Elvobex.Tools.Strings.NFCutCopyPasteManager_InsertAsStructureNode_Kopie_von_ + " ";
					}
				}

				// Kopier-Operation an der Infrastruktur ausloesen:
				Guid copyResult = RepositoryService.CopyListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, SourceNodeGuid, TargetRepositoryGuid, TargetProjectGuid, TargetParentObject, true, NewSortIndex, prefix, false, false, CreateOwnDocumentCopy);

				// Wenn das Kopieren Erfolg hatte, haengen wir den rootNodeCopy noch an die Ziel-Knoten mit dem uebergebenen Index:
				if (copyResult != Guid.Empty)
				{
					insertedNode = RepositoryService.GetListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, TargetRepositoryGuid, copyResult, true, false, true, true, true, true);

					if (insertedNode != null && TargetParentObject != null)
					{
						if (TargetParentObject as NFRelationColumn != null)
						{
							NFRelationColumn column = TargetParentObject as NFRelationColumn;

							NFStructureNode structureNode = column.StructureNode;
							if (structureNode != null)
							{
								// Fogbuster para el caso que editaste una columna.
								if (ListItemGuidRelationColumnTitleMap.ContainsKey(SourceNodeGuid))
								{
									NFRelationColumn other = structureNode.RelationColumns.FirstOrDefault(n => n.Title.Equals(ListItemGuidRelationColumnTitleMap[SourceNodeGuid], StringComparison.InvariantCultureIgnoreCase));
									if (other != null)
									{
										// Anwender hat die Spalte geändert. Wir müssen überprüfen ob die Spalte überhaupt, in der Struktur existiert.
										column = other;
									}
								}

								// Si hay RelationColumns en la estructura, es chequeado
								// si existen tag's para esos.
								// Caso no estén presente, los tag's serán generado.
								for (int i = 0; i <= insertedNode.RelationRowIndex; i++)
								{
									NFTag relationRowTitleTag = structureNode.Tags.FirstOrDefault(n => n.Name.Equals("$NF_RelationRowTitle", StringComparison.InvariantCultureIgnoreCase) && (n as NFNode).SortIndex == i);

									if (relationRowTitleTag == null)
									{
										// Tag erstellen:
										relationRowTitleTag = NFTag.GetInstance(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id);
										relationRowTitleTag.Type = "String";
										relationRowTitleTag.Name = "$NF_RelationRowTitle";
										(relationRowTitleTag as NFNode).SortIndex = i;
										relationRowTitleTag.ValueString = Strings.NFRelationRowViewModel_NFRelationRowViewModel_Zeile_ + " " + (i + 1).ToString(CultureInfo.InvariantCulture);
										(structureNode as NFNode).AddTag(relationRowTitleTag);
										// Each created tag is saved at once, independent of
										// whether the list item insert below succeeds.
										RepositoryService.SaveTag(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, relationRowTitleTag, true, true);
									}
								}
							}

							// NewSortIndex is one-based here, so the default -1 is passed on as
							// -2.
							column.AddListItem(insertedNode, NewSortIndex - 1, true);
						}
						else if (TargetParentObject as NFListItem != null)
						{
							(TargetParentObject as NFListItem).AddChild(insertedNode, NewSortIndex - 1, true);
						}
					}
				}
			}
			else if (Operation == NFCutCopyPasteOperation.DeepSyncCopy)
			{
				NFListItem sourceNode = RepositoryService.GetListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, SourceNodeGuid, true, false, false, false, false, false);

				// Wenn die Quelle ein Verweis ist, verlassen wir uns hier.
				if (sourceNode == null || sourceNode.IsLink)
				{
					return null;
				}

				// Kopier-Operation an der Infrastruktur ausloesen:
				Guid copyResult = RepositoryService.CopyListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, SourceNodeGuid, TargetRepositoryGuid, TargetProjectGuid, TargetParentObject, sourceNode.Children.Any() && sourceNode.Children.FirstOrDefault(n => n.Children.Any()) == null, NewSortIndex, String.Empty, false, false, CreateOwnDocumentCopy);

				// Wenn das Kopieren Erfolg hatte, haengen wir den rootNodeCopy noch an die Ziel-Knoten mit dem uebergebenen Index:
				if (copyResult != Guid.Empty)
				{
					try
					{
						// Single throws when the id is not in LastCopiedNodeList, for example
						// after a copy in another process; the exception is passed on to the
						// caller.
						NFListItem cloneSource = LastCopiedNodeList.Single(n => n.Id == SourceNodeGuid) as NFListItem;

						// The copy is reloaded with the same depth rule used for CopyListItem so
						// the loaded tree matches what the server copied.
						insertedNode = RepositoryService.GetListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, TargetRepositoryGuid, copyResult, sourceNode.Children.Any() && sourceNode.Children.FirstOrDefault(n => n.Children.Any()) == null, false, true, true, true, true);
						if (insertedNode != null && TargetParentObject != null)
						{
							if (TargetParentObject as NFRelationColumn != null)
							{
								(TargetParentObject as NFRelationColumn).AddListItem(insertedNode, NewSortIndex - 1, true);
							}
							else if (TargetParentObject as NFListItem != null)
							{
								(TargetParentObject as NFListItem).AddChild(insertedNode, NewSortIndex - 1, true);
							}
						}

						if (insertedNode != null && cloneSource != null)
						{
							// Refrescar node en memoria, caso este numeros de versiones cambiadas en background.
							List<NFNode> needToDelete = new List<NFNode>();
							INFProjectController controller = ServiceLocator.Current.GetInstance<INFProjectController>();
							if (controller != null)
							{
								needToDelete = controller.RefreshLoadedSyncCopies(InfrastructureClientService.ActiveOpenStructureItemViewModel, cloneSource);
							}
						
							// Wenn es aus einer anderen Quelle als dem aktuell geladenen Dokument kommt:
							if (cloneSource.SyncGroup == Guid.Empty)
							{
								// Wir erzeugen unsere "virtuelle" SyncGruppe:
								cloneSource.SyncGroup = Guid.NewGuid();
								insertedNode.SyncGroup = cloneSource.SyncGroup;
								// Wir muesen hier noch das ein Speicher-Operation anmelden such auf der Quell-Repository beziehen wird noch nicht gespeichert.
								cloneSource.State = NFEntityState.Modified;
								insertedNode.State = NFEntityState.Modified;

								// Speichern des Originals und der Kopie:
								RepositoryService.SaveListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, cloneSource, false, needToDelete, false);
								if (!needToDelete.Contains(cloneSource))
								{
									needToDelete.Add(cloneSource);
								}
								RepositoryService.SaveListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, TargetRepositoryGuid, insertedNode, false, needToDelete, false);
							}
							else
							{
								insertedNode.SyncGroup = cloneSource.SyncGroup;
								insertedNode.State = NFEntityState.Modified;

								// needToDelete stays non-null unless RefreshLoadedSyncCopies
								// returns null; in that case the save gets null instead of a list.
								if (needToDelete != null)
								{
									if (!needToDelete.Contains(cloneSource))
									{
										needToDelete.Add(cloneSource);
									}
								}
							
								RepositoryService.SaveListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, TargetRepositoryGuid, insertedNode, false, needToDelete, false);
							}
						}
					}
					catch
					{
						throw;
					}
				}
			}
			else if (Operation == NFCutCopyPasteOperation.Link)
			{
				NFListItem sourceNode = RepositoryService.GetListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, SourceNodeGuid, false, false, false, false, false, false);
				
				// Wenn die Quelle ein Verweis ist, verlassen wir uns hier.
				if (sourceNode == null || sourceNode.IsLink)
				{
					return null;
				}

				// Kopier-Operation an der Infrastruktur ausloesen:
				Guid copyResult = RepositoryService.CopyListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, SourceNodeGuid, TargetRepositoryGuid, TargetProjectGuid, TargetParentObject, false, NewSortIndex, "", true, false, false);
				
				// Wenn das Kopieren Erfolg hatte, haengen wir den rootNodeCopy noch an die Ziel-Knoten mit dem uebergebenen Index:
				if (copyResult != Guid.Empty)
				{
					insertedNode = RepositoryService.GetListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, TargetRepositoryGuid, copyResult, false, false, false, false, false, false);

					if (insertedNode != null && TargetParentObject != null)
					{
						if (TargetParentObject as NFRelationColumn != null)
						{
							(TargetParentObject as NFRelationColumn).AddListItem(insertedNode, NewSortIndex - 1, true);
						}
						else if (TargetParentObject as NFListItem != null)
						{
							(TargetParentObject as NFListItem).AddChild(insertedNode, NewSortIndex - 1, true);
						}
					} 
				}
			}
			else if (Operation == NFCutCopyPasteOperation.Hyperlink)
			{
				// Kopier-Operation an der Infrastruktur ausloesen:
				Guid copyResult = RepositoryService.CopyListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, SourceRepositoryGuid, SourceNodeGuid, TargetRepositoryGuid, TargetProjectGuid, TargetParentObject, false, NewSortIndex, "", false, true, false);

				// Wenn das Kopieren Erfolg hatte, haengen wir den rootNodeCopy noch an die Ziel-Knoten mit dem uebergebenen Index:
				if (copyResult != Guid.Empty)
				{
					insertedNode = RepositoryService.GetListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, TargetRepositoryGuid, copyResult, false, false, true, true, true, true);

					if (insertedNode != null && TargetParentObject != null)
					{
						if (TargetParentObject as NFRelationColumn != null)
						{
							(TargetParentObject as NFRelationColumn).AddListItem(insertedNode, NewSortIndex - 1, true);
						}
						else if (TargetParentObject as NFListItem != null)
						{
							(TargetParentObject as NFListItem).AddChild(insertedNode, NewSortIndex - 1, true);
						}
					}
				}
			}

			return insertedNode;
		}

		#endregion
		
		#region Private Variablen
		/// <summary>
		/// Alle Properties auf die sich der Browser-Code nichts bezieht.
		/// Ansonsten muessen die attr noch gespeichert werden.
		/// </summary>
		static List<string> StepOverPropertyNames = new List<string>()
		{
			"UpdatedBy",
			"UpdatedOn",
			"ExternalId1",
			"ExternalId1Type",
			"ExternalId2",
			"ExternalId2Type",
			"TextFormatMime"
		};
		#endregion
	}
}
