using dtSearch.Engine;
using ZetaLongPaths;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Common;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using Elvobex.ResourceLib;


namespace Elvobex.DataAccessLayer
{
	/// <summary>
	/// Diese Datenquelle wird ausschließlich für die Indizierung ganzer Akten verwendet. Sie enthält
	/// eine Liste aller Dokumente einer Akten, die zu indizieren und anschließend im Suchindex der Akte
	/// abzulegen sind.
	/// </summary>
	[Serializable]
	public class NFDocumentDataSource : dtSearch.Engine.DataSource, IDisposable
	{
		/// <summary>
		/// Guards Dispose against running twice; a second call returns before any document is
		/// undone or the list cleared.
		/// </summary>
		private bool disposing = false;
		private readonly NFRepository repository;
		private readonly INFDocumentService documentService;
		private readonly IList<NFDocument> documents;
		/// <summary>
		/// Position in documents of the next candidate; GetNextDoc leaves it one past the document
		/// it last emitted.
		/// </summary>
		private int docIndex;
		/// <summary>
		/// Running total of content characters handed to the stream since the last Rewind.
		/// </summary>
		private int contentCount;


		/// <summary>
		/// Konstruktor des DataSource-Objekts.
		/// </summary>
		/// <param name="Documents">Liste aller Dokumente, die zu indizieren sind</param>
		public NFDocumentDataSource(NFRepository Repository, INFDocumentService DocumentService, IList<NFDocument> Documents) : base()
		{
			this.repository = Repository;
			this.documentService = DocumentService;
			this.documents = Documents;
			// Konfigurationseinstellungen festlegen
			TextFlags |= TextFlags.dtsoTfRecognizeTables;
			// Both flags are OR-ed in so any text flags the base constructor set stay in place.
			TextFlags |= TextFlags.dtsoTfEmail;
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

			// Only an explicit Dispose undoes pending edits; with disposing false only
			// finalization is suppressed.
			if (disposing)
			{
				// Leere Daten vorhanden, Datasource schliessen
				if (documents.Count == 0)
				{
					Close();
					Reset();
					IsValid = false;
				}

				// Dateibearbeitung zuruecksetzen
				if (docIndex < 0) docIndex = 0;
				// With an empty list this clamps docIndex to -1; the loop below does not read
				// docIndex.
				if (docIndex >= documents.Count) docIndex = documents.Count - 1;
				NFDocument doc;
				for (int ix = 0; ix < documents.Count; ix++)
				{
					// The document is fetched again through the repository so its current state is
					// checked, not the state captured in the list.
					doc = repository.GetDocument(repository.GetDocumentID(documents[ix]));
					if (doc.State == NFEntityState.Edit ||
						doc.State == NFEntityState.New)
					{
						// Wenn das aktuelle Dokument wieder entsperrt wird (ohne Änderungen zu speichern)
						// und offen ist, dann sollte die Vorschau entsprechend aktualisiert werden
						// Flag pruefen ob das Dokument geaendert wurde.

						// Hinweis: Bei dokumentDirty wird "Prev" auf false gesetzt bzw. reset. Wird das Dokument
						// direkt zuvor geaendert so bleibt die Previewvorschau offen.
						bool dirty = !NFFilePathUtil.IsEqualDocumentFilePath(ZlpPathHelper.GetDirectoryPathName(doc.FilePath), doc.GetAbsoluteFilePath());
						// A path mismatch already counts as dirty, so dirty stamps are only
						// checked when the paths agree.
						if (!dirty)
						{
							dirty = doc.HasDirtyStamps();
						}
						// Dirtiness must be measured before UndoChanges, which discards the
						// changes it looks at.
						documentService.UndoChanges(doc);

						// Fetched again because UndoChanges may replace the repository's instance
						// of the document.
						doc = repository.GetDocument(repository.GetDocumentID(documents[ix]));
						if (doc.Parent != null) doc.SetState(NFEntityState.Edit);
						if (dirty)
						{
							// Only a dirty document is shown again, so the open view stops showing
							// the discarded changes.
							NFApplication.Instance.GetController<NFDocumentViewController>().ViewDocument(doc, true);
						}
					}
				}
				// Clearing the caller's list means a later Dispose call, or a reuse of the list,
				// sees no documents.
				documents.Clear();
			}
			GC.SuppressFinalize(this);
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
			// Both counters restart so a second pass indexes and totals from the first document
			// again.
			contentCount = docIndex = 0;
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
			if (documents == null)
			{
				return false;
			}

			NFDocument doc = null;
			// Deleted documents are skipped; the scan starts at docIndex so earlier documents are
			// never emitted twice.
			for (int ix = docIndex; ix < documents.Count; ix++)
			{
				doc = documents[ix];
				if (!doc.IsDeleted)
				{
					docIndex = ix;
					break;
				}
				else
				{
					doc = null;
				}
			}

			// Null here means every remaining document is deleted, which ends the source.
			if (doc == null)
			{
				return false;
			}

			// Advanced before fetching content so a thrown cancel still leaves the cursor past
			// this document.
			docIndex++;

			INFDocumentContentResult docContentResult = documentService.GetDocumentContentForIndexing(doc, repository.GetAppVersion());

			// Oversized content asks the user first; answering No closes the source and throws,
			// ending the indexing run.
			if (docContentResult.ContentString.Length > NFRepository.MAX_FULLTEXT_SIZE)
			{
				if (!LocalResource.ShowQuestion(LocalResource.GetResourceString(LocalResource.RESID_DLGTEXT_FULLTEXTINDEXWARNING, doc.Filename), LocalResource.MESSAGE_CAPTION, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, true, LocalResource.RESID_VERYLARGEINDEXVALUE, 0))
				{
					Close();
					throw new ApplicationException("Die Dokumentenverschlagwortung wurde erfolgreich abgebrochen, jedoch ohne, dass das Dokument indiziert wurde.");
				}
			}
			contentCount += docContentResult.ContentString.Length;


			// Requires doc.Parent to be set; its title and file name go into the index info.
			NFFulltextIndexInfo infoClass = new NFFulltextIndexInfo("Document", NFGuid.Parse(doc.GetStringID()), doc.Label, doc.FilePath,
				docContentResult.ContentString, doc.Parent.Title, doc.Parent.Filename, doc.DateCreated, doc.DateChanged, doc.DateIndexed);
			docContentResult.HostFilePaths = infoClass.GetHostFilePaths();

			// Content des Dokuments in den Datenstrom schreiben.
			Stream.SetDocumentHeaderVar("*Name", doc.Filename);
			Stream.SetDocumentHeaderVar("*Title", doc.Label);
			Stream.SetDocumentHeaderVar("*Filename", doc.FilePath);
			// The index info travels as XML in the Parent field so search hits can be traced back
			// to the document.
			Stream.SetDocumentHeaderVar("*Parent", infoClass.ToXML());
			Stream.SetDocumentHeaderVar("*HostFilePaths", docContentResult.HostFilePaths);

			// The last-modified date is stored with each entry so a later pass can compare it and
			// skip unchanged documents.
			Stream.SetDocumentHeaderDate(doc.GetLastModified());
			Stream.WriteBytes(docContentResult.ContentString);
			return true;
		}


		/// <summary>
		/// Liefert einen String mit Details dieses DataSource-Objekts im Bezug auf Debugging.
		/// </summary>
		/// <returns>Lokaler String</returns>
		public override string ToString()
		{
			return "Elvobex Document Datasource debug string :-)";
		}
	}
}
