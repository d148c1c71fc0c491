using dtSearch.Engine;
using ZetaLongPaths;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Common;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Elvobex.DataAccessLayer
{
	/// <summary>
	/// Diese Datenquelle wird von Elvobex 7 verwendet, um den Volltextindex einer Akte
	/// um Titel und Dateinamen zu erweitern. Sie entspricht im Wesentlichen der NFDocumentDataSource,
	/// enthält jedoch einige zusätzliche Anpassungen.
	/// </summary>
	[Serializable]
	public class NFTitleAndFileDataSource : dtSearch.Engine.DataSource, IDisposable
	{

		private readonly INFDocumentService dmService;
		private readonly IList<NFNode> nodes;
		private readonly NFRepository repository;
		private readonly IList<NFFulltextIndexInfo> nfFulltextInfos;
		private readonly bool update;
		/// <summary>
		/// Guards Dispose against running twice.
		/// </summary>
		private bool disposing;
		/// <summary>
		/// Index of the next node to load; after GetNextDoc returns true it points one past the
		/// emitted node.
		/// </summary>
		private int nodeIndex;
		/// <summary>
		/// Collects the file names actually emitted, skipped nodes excluded; exposed through
		/// GetIndexedFilenames.
		/// </summary>
		private readonly List<string> indexedFilenames = new List<string>();
		/// <summary>
		/// File names of documents emitted while in Edit or New state, whose changes Dispose may
		/// undo.
		/// </summary>
		private readonly List<string> undoChangesFilenames = new List<string>();


		/// <summary>
		/// Konstruktor des TitleAndFileDataSource-Objekts.
		/// </summary>
		public NFTitleAndFileDataSource(NFRepository Repository, INFDocumentService DocumentService, IList<NFNode> Nodes, bool Update = false, IList<NFFulltextIndexInfo> FulltextInfos = null) : base()
		{
			this.repository = Repository;
			this.dmService = DocumentService;
			this.nodes = Nodes;
			this.update = Update;
			this.nfFulltextInfos = FulltextInfos;
		}


		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}


		private void Dispose(bool disposing)
		{
			// Prevent reentrance
			if (this.disposing)
			{
				return;
			}
			this.disposing = true;

			if (disposing)
			{

#pragma warning disable RS0030
				// Only the last emitted node (nodeIndex - 1) is looked at; if none was emitted,
				// nothing is undone.
				int currentIndex = nodeIndex - 1;
				NFDocument document = (currentIndex >= 0 && currentIndex < nodes.Count) ? dmService.LoadFullDocument(nodes[currentIndex], NFDocumentInitialization.Headers) : null;
#pragma warning restore RS0030

				// Dateibearbeitung zurücksetzen
				if ((currentIndex >= 0) && (currentIndex < nodes.Count) && (nodes[currentIndex] is NFDocument) && undoChangesFilenames.Contains(document.Filename))
				{
					// Wenn das aktuelle Dokument wieder entsperrt wird (ohne Änderungen zu speichern)
					// und offen ist, dann sollte die Vorschau entsprechend aktualisiert werden
					// Flag prüfen ob das Dokument geändert wurde.

					NFDocument doc = repository.GetDocument(repository.GetDocumentID(document));
					// Dirtiness is measured before UndoChanges discards the changes it looks at.
					bool dirty = !NFFilePathUtil.IsEqualDocumentFilePath(ZlpPathHelper.GetDirectoryPathName(doc.FilePath), doc.GetAbsoluteFilePath());
					if (!dirty)
					{
						dirty = doc.HasDirtyStamps();
					}

					dmService.UndoChanges(doc);

					// Fetched again because UndoChanges may replace the repository's instance.
					doc = repository.GetDocument(repository.GetDocumentID(document));
					// A null ID means the document no longer exists, so its parent is not touched.
					if (doc.ID != NFGuid.Null) doc.Parent.SetState(NFEntityState.Edit);

					if ((dirty) && (doc.ID != Guid.Empty))
					{
						NFApplication.Instance.ShapeMainView(nodes[currentIndex]);
					}

				}
				nodes.Clear();
				undoChangesFilenames.Clear();

				// Closes the source after the lists are cleared, so closing happens even when
				// nothing was undone.
				Close();
			}
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// gibt alle bereits indizierten Dateien als Liste zurück
		/// </summary>
		/// <returns></returns>
		public IList<string> GetIndexedFilenames()
		{
			return indexedFilenames;
		}


		/// <summary>
		/// Hilfsfunktion zur Erzeugung von DT-String-Datumswerten aus .NET-Datumswerten
		/// </summary>
		private string NFToDT(DateTime val)
		{
			String s;

			// für die Monate müssen führende Nullen erzeugt werden
			s = val.Year.ToString() +
			((val.Month < 10) ? ("0" + val.Month.ToString()) : val.Month.ToString()) +
			((val.Day < 10) ? ("0" + val.Day.ToString()) : val.Day.ToString());
			return s;
		}


		/// <summary>
		/// Diese Methode stellt das Datum auf den Anfang der Datenquelle zurück. Sie wird aufgerufen,
		/// bevor die Suche durchgeführt wird.
		/// <returns>immer true</returns>
		/// </summary>
		public override bool Rewind()
		{
			nodeIndex = 0;
			Stream.Position = 0;
			return true;
		}


		/// <summary>
		/// Diese Methode wird im Anschluß an die Suche aufgerufen, wenn die Datenquelle 
		/// geschlossen wird.Sie dient bei dieser DatenquelleDataSource der Freigabe aller sonstigen Resourcen. 
		/// Sie muss daneben auch allen Speicher freigeben, der beim Indizieren mit 'new' bzw. 'malloc' 
		/// reserviert wurde. Wenn Sie in einer generischen Datenquelle auch eine Vorschau generieren...
		/// </summary>
		/// <returns></returns>
		public override bool GetNextDoc()
		{
			if (nodes == null)
			{
				return false;
			}
			// Running past the end also closes the source, not only returning false.
			if (nodeIndex >= nodes.Count)
			{
				Close();
				return false;
			}

			// Knoten laden
			while (nodeIndex < nodes.Count)
			{
				NFNode node = nodes[nodeIndex];
				// Advanced before any skip so a skipped node is never visited again in this pass.
				nodeIndex += 1;
#pragma warning disable RS0030
				NFDocument doc = dmService.LoadFullDocument(node, NFDocumentInitialization.Headers);
#pragma warning restore RS0030
				if (update == false)
				{
					// In update mode no skipping happens and every node is emitted.
					if (nfFulltextInfos != null)
					{
						//40023: Fehler bei Volltextsuche wenn sich Dateinamen in unterschiedlichen Unterordnern aber mit gleichem Namen befinden
						//Dateipfad sowie Label müssen mit einbezogen werden, da sowohl Ordner- als auch Dateiname übereinstimmen können
						NFFulltextIndexInfo nfFulltextIndexInfo = nfFulltextInfos.FirstOrDefault(n => n.FilePath == doc.FilePathWithFilename && n.TypeID == doc.GetStringID() && n.ObjectLabel == node.Label);
						if (nfFulltextIndexInfo != null)
						{
							doc.DateIndexed = nfFulltextIndexInfo.IndexedDate;
							// An unchanged last-modified date means the entry is current; the loop
							// moves on to the next node.
							if (nfFulltextIndexInfo.LastModifiedDate == doc.GetLastModified())
							{
								continue; // Skip document
							}
						}
					}
				}
				indexedFilenames.Add(doc.Filename);

				if ((doc.State == NFEntityState.Edit) || (doc.State == NFEntityState.New))
				{
					undoChangesFilenames.Add(doc.Filename);
				}

				Stream.SetDocumentHeaderVar("*Name", doc.Filename);
				Stream.SetDocumentHeaderVar("*Title", doc.Title);
				Stream.SetDocumentHeaderVar("*Filename", doc.GetAbsoluteFilePath());
				// Title/file entries carry no parent info or host paths; the fields are written
				// empty.
				Stream.SetDocumentHeaderVar("*Parent", "");
				Stream.SetDocumentHeaderVar("*HostFilePaths", "");

				// Only title and file name are indexed, separated by a space, never the content.
				byte[] docBytes = System.Text.Encoding.UTF8.GetBytes(doc.Title + " " + doc.Filename);
				Stream.SetDocumentHeaderDate(doc.GetLastModified());
				Stream.WriteBytes(docBytes);
				return true;
			}
			return false;
		}


		/// <summary>
		/// Liefert einen String mit Details dieses DataSource-Objekts im Bezug auf Debugging.
		/// </summary>
		/// <returns>Lokaler String</returns>
		public override string ToString()
		{
			return "My generic DataSource debug string";
		}
	}
}
