using System;
using System.Text;

namespace TabletAnwendung.NORSAVIKShared
{
    /// <summary>
    /// Dient der Identifizierung eines Dokuments im Datenbestand der NORSAVIK. Das Schema lautet AKTE://AkteID/VorgangID/BelegID/DokumentID/Seite(/AnnotationID/Relationsspalte/Rects/Meta).
    /// </summary>
    /// <remarks>
    /// Ein AkteURI ist vollständig, wenn eine Seitenzahl gegeben ist, bzw. es sich um einen DeepLink handelt.
    /// </remarks>
    public class AkteURI
    {
        readonly string patternAkteURIFlat = "AKTE://{0}/{1}/{2}/{3}/{4}";
        readonly string patternAkteURIDeep = "AKTE://{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}/{8}";
        private Guid akteID;
        private Guid vorgangID;
        private Guid belegID;
        private Guid dokumentID;
        private readonly int seite;
        private Guid annotationID;
        private int relationsspalte;
        private readonly string coords;
        private string meta;
        /// <summary>
        /// Set only in constructors. It selects between the 5-segment and 9-segment URI forms.
        /// </summary>
        private readonly bool isDeepLink = false;

        /// <summary>
        /// Gibt an, ob diese Annotation einen DeepLink referenziert.
        /// </summary>
        public bool IsDeepLink
        {
            get { return isDeepLink; }
        }
        /// <summary>
        /// Liefert Identifikationszeichenkette des Akte-URI.
        /// </summary>
        public string UriString
        {
            get
            {
                if (IsDeepLink == false)
                {
                    // Each Guid is written as 32 uppercase hex digits with the hyphens removed.
                    // The Guid(string) constructor in the parsing constructor accepts this form
                    // again.
                    return string.Format(patternAkteURIFlat, akteID.ToString().Replace("-", "").ToUpper(), vorgangID.ToString().Replace("-", "").ToUpper(), belegID.ToString().Replace("-", "").ToUpper(), dokumentID.ToString().Replace("-", "").ToUpper(), seite);
                }
                else
                {
                    // Meta is Base64-encoded so that free text cannot add '/' separators. Base64
                    // can still contain '/', which is why parsing limits the split to 11 parts.
                    // Coords is inserted unencoded.
                    return string.Format(patternAkteURIDeep, akteID.ToString().Replace("-", "").ToUpper(), vorgangID.ToString().Replace("-", "").ToUpper(), belegID.ToString().Replace("-", "").ToUpper(), dokumentID.ToString().Replace("-", "").ToUpper(), seite, annotationID.ToString().Replace("-", "").ToUpper(), relationsspalte, coords, ConvertToBase64(meta));
                }
            }
        }

        /// <summary>
        /// Gibt den Wert der AkteID des Akte-URI zurück.
        /// </summary>
        public Guid AkteID
        {
            get { return akteID; }
        }
        /// <summary>
        /// Gibt den Wert der VorgangID des Akte-URI zurück.
        /// </summary>
        public Guid VorgangID
        {
            get { return vorgangID; }
        }
        /// <summary>
        /// Gibt den Wert der BelegID des Akte-URI zurück.
        /// </summary>
        public Guid BelegID
        {
            get { return belegID; }
        }
        /// <summary>
        /// Gibt den Wert der DokumentID des Akte-URI zurück.
        /// </summary>
        public Guid DokumentID
        {
            get { return dokumentID; }
        }
        /// <summary>
        /// Gibt den Wert der Seite des Akte-URI zurück.
        /// </summary>
        public int Seite
        {
            get { return seite; }
        }
        /// <summary>
        /// Liefert den Wert der AnnotationID des Akte-URI zurück.
        /// </summary>
        public Guid AnnotationID
        {
            get { return annotationID; }
        }
        /// <summary>
        /// Gibt den Wert der Relationsspalte des Akte-URI zurück oder legt ihn fest.
        /// </summary>
        public int Relationsspalte
        {
            get { return relationsspalte; }
            set { relationsspalte = value; }
        }
        /// <summary>
        /// Gibt den Wert der Zeichenfolge der Rechtecke des Akte-URI zurück.
        /// </summary>
        public string Coords
        {
            get { return coords; }
        }
        /// <summary>
        /// Gibt den Wert der Metainformation des Akte-URI zurück.
        /// </summary>
        public string Meta
        {
            get { return meta; }
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AkteURI"/> Klasse, um ein Objekt zu erhalten, das einen Flat-URI repräsentiert.<para></para>
        /// Das Schema eines Flat-URIs lautet: AKTE://AkteID/VorgangID/BelegID/DokumentID/Seite
        /// </summary>
        /// <param name="akteID">Die GUID der Akte, in der sich das Dokument befindet.</param>
        /// <param name="vorgangID">Die GUID des Vorgangs, in dem sich das Dokument befindet.</param>
        /// <param name="belegID">Die GUID des Belegs, in dem sich das Dokument befindet.</param>
        /// <param name="dokumentID">Die GUID des Dokuments.</param>
        /// <param name="seite">Die Seite des Dokuments, auf der sich die XFDFAnnotation befindet.</param>
        public AkteURI(Guid akteID, Guid vorgangID, Guid belegID, Guid dokumentID, int seite)
        {
            this.akteID = akteID;
            this.vorgangID = vorgangID;
            this.belegID = belegID;
            this.dokumentID = dokumentID;
            this.seite = seite;
        }
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AkteURI"/> Klasse, um ein Objekt zu erhalten, das einen Deep-URI repräsentiert.<para></para>
        /// Das Schema eines Deep-URIs lautet: AKTE://AkteID/VorgangID/BelegID/DokumentID/Seite/AnnotationID/Relationsspalte/Rects/Meta
        /// </summary>
        /// <param name="akteID">Die GUID der Akte, in der sich das Dokument befindet.</param>
        /// <param name="vorgangID">Die GUID des Vorgangs, in dem sich das Dokument befindet.</param>
        /// <param name="belegID">Die GUID des Belegs, in dem sich das Dokument befindet.</param>
        /// <param name="dokumentID">Die GUID des Dokuments.</param>
        /// <param name="seite">Die Seite des Dokuments, auf der sich die XFDFAnnotation befindet.</param>
        /// <param name="annotationID">Die eindeutige ID der XFDFAnnotation.</param>
        /// <param name="relationsspalte">Die Spaltennummer innerhalb des Dokuments, auf das die XFDFAnnotation sich bezieht.</param>
        /// <param name="coords">Die Koordinaten aller Rechtecke, aus denen die XFDFAnnotation besteht.</param>
        /// <param name="meta">Die Metainformation der XFDFAnnotation.</param>
        public AkteURI(Guid akteID, Guid vorgangID, Guid belegID, Guid dokumentID, int seite, Guid annotationID, int relationsspalte, string coords, string meta) : this(akteID, vorgangID, belegID, dokumentID, seite)
        {
            this.annotationID = annotationID;
            this.relationsspalte = relationsspalte;
            this.coords = coords;
            this.meta = meta;
            // The deep constructor chains to the flat one for the shared fields. This flag decides
            // which pattern UriString uses.
            this.isDeepLink = true;
        }
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AkteURI"/>-Klasse, um ein neues Objekt zu erhalten, das einen Flat- oder Deep-URI repräsentiert.
        /// </summary>
        /// <param name="akteuri">Die Zeichenfolge, die den Flat- oder Deep-URI identifiziert.</param>
        public AkteURI(string akteuri)
        {
            // Splitting by '/' with a limit of 11 keeps any later '/' inside the last part, so a
            // Base64 meta value containing '/' stays whole. "AKTE:" and the empty string between
            // the two slashes take parts 0 and 1, so the identifiers start at index 2. A flat URI
            // gives 7 parts and a deep URI gives 11.
            string[] parts = akteuri.Split(new char[] { '/' }, 11);
            // Any other part count matches no case, leaving every Guid empty, the page 0 and the
            // object flat, with no exception thrown.
            switch (parts.Length)
            {
                case 7:
                    akteID = new Guid(parts[2]);
                    vorgangID = new Guid(parts[3]);
                    belegID = new Guid(parts[4]);
                    dokumentID = new Guid(parts[5]);
                    // Convert.ToInt32 throws on a non-numeric page segment, and new Guid throws on
                    // a malformed identifier segment.
                    seite = Convert.ToInt32(parts[6]);
                    break;
                case 11:
                    akteID = new Guid(parts[2]);
                    vorgangID = new Guid(parts[3]);
                    belegID = new Guid(parts[4]);
                    dokumentID = new Guid(parts[5]);
                    seite = Convert.ToInt32(parts[6]);
                    annotationID = new Guid(parts[7]);
                    relationsspalte = Convert.ToInt32(parts[8]);
                    // The coordinate string is taken as it stands, so it must not contain '/' or
                    // the split shifts the meta segment. Its commas are kept here and parsed later
                    // by XFDFRect.GetFromCoords.
                    coords = parts[9];
                    // Meta is decoded from Base64 as UTF-16 (Encoding.Unicode), matching
                    // ConvertToBase64, so a round trip restores the original text.
                    meta = ConvertFromBase64(parts[10]);
                    this.isDeepLink = true;
                    break;
            }
        }
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AkteURI"/>-Klasse, um ein neues Objekt zu erhalten, das einen Deep-URI auf eine <see cref="XFDFAnnotation"/> repräsentiert.<para></para>
        /// Nicht zu verwechseln mit Flat-URI bzw. Standard.
        /// </summary>
        /// <param name="akteID">Die GUID der Akte, in der sich das Dokument befindet.</param>
        /// <param name="vorgangID">Die GUID des Vorgangs, in dem sich das Dokument befindet.</param>
        /// <param name="belegID">Die GUID des Belegs, in dem sich das Dokument befindet.</param>
        /// <param name="dokumentID">Die GUID des Dokuments.</param>
        /// <param name="annotation">Die <see cref="XFDFAnnotation"/> auf die dieser URI verweist.</param>
        public AkteURI(Guid akteID, Guid vorgangID, Guid belegID, Guid dokumentID, XFDFAnnotation annotation) : this(akteID, vorgangID, belegID, dokumentID, annotation.Seite, annotation.AnnotationID, annotation.Relationsspalte, annotation.Coords, annotation.Meta)
        {
        }
        /// <summary>
        /// Liefert Identifikationszeichenkette des Akte-URI.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.UriString;
        }
        /// <summary>
        /// Entfernt eine gegebenenfalls vorhandene Metainformation.
        /// </summary>
        public void MetaEntfernen()
        {
            // After this call UriString encodes an empty meta as an empty final segment. Parsing
            // that URI still gives 11 parts and decodes the segment to an empty string.
            meta = string.Empty;
        }
        /// <summary>
        /// Ruft den Hashcode für diese Instanz ab.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash is taken from the canonical URI string, so two objects with the same URI
            // text hash alike. Equals is not overridden, so equality stays by reference.
            return this.UriString.GetHashCode();
        }
        /// <summary>
        /// Methode welche aus einem string einen base 64 encoded string macht.
        /// </summary>
        /// <param name="plainString">String welcher kodiert werden soll.</param>
        /// <returns></returns>
        private string ConvertToBase64(string plainString)
        {
            // A null meta makes Encoding.GetBytes throw, so a deep link built with null meta
            // cannot produce its UriString.
            return Convert.ToBase64String(Encoding.Unicode.GetBytes(plainString));
        }
        /// <summary>
        /// Methode welche aus einem base 64 encoded string einen normalen string macht.
        /// </summary>
        /// <param name="base64string">Base64 String welcher kodiert wurde</param>
        /// <returns></returns>
        private string ConvertFromBase64(string base64string)
        {
            return Encoding.Unicode.GetString(Convert.FromBase64String(base64string));
        }
    }
}
