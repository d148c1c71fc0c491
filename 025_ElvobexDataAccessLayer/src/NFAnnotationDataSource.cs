using dtSearch.Engine;
using Elvobex.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elvobex.Tools;
using Elvobex.BusinessLayer.ApplicationServices;
using ZetaLongPaths;
using System.Text;


namespace Elvobex.DataAccessLayer
{
	[Serializable]
	public class NFAnnotationDataSource : dtSearch.Engine.DataSource, IDisposable
	{
		private readonly IList<NFAnnotation> annotations;
		private readonly IList<NFFulltextIndexInfo> nfFulltextInfos;
		private readonly bool update;
		/// <summary>
		/// Index of the next annotation; advanced before any early return.
		/// </summary>
		private int docIndex;

		/// <summary>
		/// Created with the source and not disposed in Dispose.
		/// </summary>
		private readonly RichTextBox rtf = new RichTextBox();
		private bool visibility = false;


		/// <summary>
		/// Konstruktor des DataSource-Objekts.
		/// Annotations and Post-it notes
		/// Fulltext comments indexing in PDF docs: we need to check actual comments each time, and remove from index those that are missing
		/// </summary>
		public NFAnnotationDataSource(IList<NFAnnotation> Annotations, bool Update = false, IList<NFFulltextIndexInfo> FulltextInfos = null) : base()
		{
			this.annotations = Annotations;
			update = Update;
			nfFulltextInfos = FulltextInfos;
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
			if (disposing)
				annotations.Clear();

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
			docIndex = 0;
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
			if (annotations == null)
			{
				return false;
			}
			// Running past the end returns false without closing the source.
			if (docIndex >= annotations.Count)
				return false;

			// Annotation laden
			NFAnnotation anno = annotations[docIndex];
			docIndex++;

			// Prüfen und auch aus Objektliste entfernen (Annotationen, die gelöscht werden sollen)
			if (anno.State == NFEntityState.Deleted)
				return GetNextDoc();
			
			// Prüfen und auch aus Indextabelle entfernen (Annotationen, die nicht mehr existieren)
			if (update == true)
			{
				// In update mode a temporary annotation is skipped the same way.
				if (anno.State == NFEntityState.Temporary)
				{
					return GetNextDoc();
				}
			}

			NFFulltextIndexInfo fii;
			// Existing index info is reused only outside update mode; otherwise fresh info is
			// built below.
			if (nfFulltextInfos != null && update == false)
			{
				fii = nfFulltextInfos.FirstOrDefault(n => n.ObjectID == anno.GetStringID().ToString() && n.TypeID == anno.GetType().Name);
			}
			else
			{
				fii = null;
			}

			// Tag in Object-String schreiben, um Zuordnung des Indexdokuments im Suchergebnis zu regenerieren
			string tag;
			string geom;
			string page;

			// Style ermitteln und in den Index schreiben
			INFAnnotationPostIt postIt = anno as INFAnnotationPostIt;
			if (postIt != null)
			{
				tag = anno.GetType().Name;
				page = postIt.PageNumber.ToString();
				geom = "x:" + postIt.LeftTopPoint.X + "/y:" + postIt.LeftTopPoint.Y + "/w:" + postIt.Width + "/h:" + postIt.Height;

				// Style ermitteln
				string style = "snWhiteStyle";
				// Style name is built in parts: yellow or white base, "Red" at ZOrder 2000 or
				// more, then "Min" at 1000 or more, else "Plain". ZOrder 2500 on yellow gives
				// "snYellowStyleRedMin".
				if (postIt.BackColor == NFAnnotationCommentStyle.BackColorYellow)
					style = "snYellowStyle";

				// Z-Order ermitteln
				if (postIt.ZOrder >= 2000)
					style += "Red";

				if (postIt.ZOrder >= 1000)
					style += "Min";
				else
					style += "Plain";
				Stream.SetDocumentHeaderVar("*Style", style);
			}
			else
			{
				tag = anno.GetType().Name;
				// Throws if a non-post-it annotation does not implement
				// INFAnnotationWithTimestamp.
				page = (anno as INFAnnotationWithTimestamp).PageNumber.ToString();
				geom = "";
			}

			if (fii == null)
			{
				// Fresh info has an empty file path, so the Filename header starts with "/".
				fii = new NFFulltextIndexInfo(tag, anno.GetStringID(), tag, "", "", "", "", DateTime.Now, null, DateTime.Now);
				visibility = false;
			}

			Stream.SetDocumentHeaderVar("*Name", anno.Text);
			Stream.SetDocumentHeaderVar("*Title", tag);
			// Datei filtern, dabei Geometrie an Ausgabetextstrom anhängen
			Stream.SetDocumentHeaderVar("*Filename", fii.FilePath + "/" + page + geom);
			Stream.SetDocumentHeaderVar("*Parent", fii.ToXML());
			Stream.SetDocumentHeaderVar("*HostFilePaths", "");

			byte[] docBytes = System.Text.Encoding.UTF8.GetBytes(anno.Text);
			//Diese Datenquelle wird auch für die Aktualisierung verwendet - in diesem Fall wird LastModifiedDate nicht auf die aktuelle Zeit gesetzt (90031)
			Stream.SetDocumentHeaderDate(anno.DateChanged);
			Stream.WriteBytes(docBytes);
			return true;
		}


		/// <summary>
		/// Liefert einen String mit Details dieses DataSource-Objekts im Bezug auf Debugging.
		/// </summary>
		/// <returns>Lokaler String</returns>
		public override string ToString()
		{
			return "Elvobex annotation datasource debug string :-)";
		}
	}
}
