using System;
using System.Collections.Generic;
using System.Linq;

namespace TabletAnwendung.NORSAVIKShared
{
    /// <summary>
    /// Stellt ein einzelnes Rechteck im Coreportal der NORSAVIK dar.
    /// </summary>
    public class XFDFRect
    {
        private double x;
        private double y;
        private double width;
        private double height;
        private double[] coords;
        /// <summary>
        /// Gibt den Wert der X-Koordinate der oberen linken Ecke dieses Rechtecks zurück.
        /// </summary>
        public double X
        {
            get { return x; }
            set { x = value; }
        }
        /// <summary>
        /// Gibt den Wert der Y-Koordinate der oberen linken Ecke dieses Rechtecks zurück.
        /// </summary>
        public double Y
        {
            get { return y; }
            set { y = value; }
        }
        /// <summary>
        /// Gibt den Wert der Breite dieses Rechtecks zurück.
        /// </summary>
        public double Width
        {
            get { return width; }
            set { width = value; }
        }
        /// <summary>
        /// Gibt den Wert der Höhe dieses Rechtecks zurück.
        /// </summary>
        public double Height
        {
            get { return height; }
            set { height = value; }
        }
        /// <summary>
        /// Gibt den Wert der Koordinaten des Rechtecks zurück.<para></para>
        /// Wurde kein individuelles Arrayobjekt angegeben, so wird ein Achter-Array mit dem Wert 0 verwendet.
        /// </summary>
        public double[] Coords
        {
            get { return coords; }
            set { coords = value; }
        }
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="XFDFRect" />-Klasse. Erzeugt ein Rechteck ohne individuelle Koordinaten.
        /// </summary>
        public XFDFRect()
        {
            // The default is eight zeros, matching the eight values per rectangle that
            // GetFromCoords fills in.
            coords = new double[8];
        }
        /// <summary>
        /// Liefert alle relevanten Objekteigenschaften durch Leerzeichen getrennt.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The hash and string form include all eight raw coordinate values as well as the
            // derived box, so equal boxes with different corner values differ.
            return string.Join(" ", new object[] { x, y, width, height, string.Join<double>(" ", this.coords) });
        }
        /// <summary>
        /// Ruft den Hashcode für diese Instanz ab.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
        /// <summary>
        /// Liest aus einer Listenrepräsentation der Koordinaten achtere Blöcke aus und erzeugt daraus eine <see cref="List{XFDFRect}"/>.<para></para>
        /// Jeder Block besteht aus acht durch Komma getrennten Koordinatenwerten.
        /// </summary>
        /// <param name="coords">Die als Zeichenfolge formatierten Koordinaten einer XFDFAnnotation.</param>
        /// <returns>Eine Liste von XFDFRects.</returns>
        public static List<XFDFRect> GetFromCoords(string coords)
        {
            List<XFDFRect> rects = new List<XFDFRect>();
            // An empty string gives one element, so 1 % 8 != 0 and the result is an empty list,
            // not an exception. A null string throws.
            string[] numList = coords.Split(new char[] { ',' });

            // Annahme, dass die Coords einer Annotation die Rects in einem 8 Werte pro Rect Format beinhalten.
            if ((numList.Length % 8) == 0)
            {
                for (int i8 = 0; i8 < numList.Length; i8 = i8 + 8)
                {
                    XFDFRect xfrect = new XFDFRect();
                    for (int i = 0; i < 8; ++i)
                    {
                        // Line breaks and surrounding whitespace are removed because the
                        // coordinate text may be wrapped across lines.
                        string strNum = numList[i8 + i].Replace("\n", "").Replace("\r", "").Trim();
                        // Only a decimal point is allowed, with invariant culture, so "1.5" parses
                        // anywhere. A sign, exponent or inner space makes Parse throw, and that
                        // aborts the whole annotation.
                        xfrect.Coords[i] = double.Parse(strNum, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.NumberFormatInfo.InvariantInfo);
                    }
                    // Coords[0] and Coords[1] become X and Y. For example, with values
                    // 10,20,30,5,…,… the width is 30-10 = 20.
                    xfrect.x = xfrect.Coords[0];
                    xfrect.y = xfrect.Coords[1];
                    xfrect.width = xfrect.Coords[2] - xfrect.Coords[0];
                    // Height is taken as Coords[3] minus Coords[5], the difference between the
                    // second and third points' Y values. For example, Coords[3]=50 and
                    // Coords[5]=40 give a height of 10. A reversed order gives a negative height.
                    xfrect.height = xfrect.Coords[3] - xfrect.Coords[5];
                    rects.Add(xfrect);
                }
            }
            return rects;
        }
    }
    /// <summary>
    /// Stellt eine "Anmerkung" im Coreportal der NORSAVIK dar. Entspricht damit in Bezug auf den Anwendungsfall einem in einem Textdokument unterstrichen Text, den der Bearbeiter im Rahmen des Verwaltungsvorgangs bestimmten Informationen zuordnet.
    /// Xml- bzw. Datenbankelementgleich zu Annotation.
    /// </summary>
    /// <remarks>
    /// AnnotationsIDs werden aus GUIDs erstellt.<para></para>
    /// Koordinaten werden als XFDFRects intern und als Zeichenkette wie erwartet übertragen.
    /// </remarks>    
    public class XFDFAnnotation
    {
        private readonly int seite;
        private Guid annotationID;
        private readonly int relationsspalte;
        private readonly string coords;
        private readonly string meta;
        private readonly List<XFDFRect> rects;
        /// <summary>
        /// Gibt den Wert der Seitennummer in einem Dokument, in dem sich der Inhalt der Instanz befindet, zurück.
        /// </summary>
        public int Seite
        {
            get { return seite; }
        }
        /// <summary>
        /// Gibt den Wert der eindeutigen ID dieser XFDFAnnotation zurück.
        /// </summary>
        public Guid AnnotationID
        {
            get { return annotationID; }
        }
        /// <summary>
        /// Gibt den Wert der Spaltennummer eines Dokuments, in dem sich der Inhalt dieser Instanz befindet, zurück.
        /// </summary>
        public int Relationsspalte
        {
            get { return relationsspalte; }
        }
        /// <summary>
        /// Gibt den Wert der als Zeichenfolge formatierten Koordinaten dieser XFDFAnnotation zurück.
        /// </summary>
        public string Coords
        {
            get { return coords; }
        }
        /// <summary>
        /// Gibt den Wert der Metainformationen dieser XFDFAnnotation zurück.
        /// </summary>
        public string Meta
        {
            get { return meta; }
        }
        /// <summary>
        /// Gibt die Rechtecke dieser XFDFAnnotation zurück.
        /// </summary>
        public List<XFDFRect> Rects
        {
            get { return rects; }
        }
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="XFDFAnnotation"/>-Klasse.
        /// </summary>
        /// <param name="seite">Die Seitenzahl, auf der sich der Inhalt dieser XFDFAnnotation innerhalb des Dokumentes befindet</param>
        /// <param name="annotationID">Die eindeutige ID dieser XFDFAnnotation</param>
        /// <param name="relationsspalte">Die Spaltennummer, in der sich der Inhalt dieser XFDFAnnotation innerhalb des Dokuments befindet</param>
        /// <param name="coords">Die Koordinaten der Rechtecke, aus denen sich diese XFDFAnnotation zusammensetzt.</param>
        /// <param name="meta">Die Metainformation zu dieser XFDFAnnotation</param>
        public XFDFAnnotation(int seite, Guid annotationID, int relationsspalte, string coords, string meta)
        {
            this.seite = seite;
            this.annotationID = annotationID;
            this.relationsspalte = relationsspalte;
            this.coords = coords;
            this.meta = meta;

            // The rectangles are parsed once at construction. Because coords is readonly, Rects
            // stays consistent with Coords, although the list itself can still be changed by
            // callers.
            this.rects = XFDFRect.GetFromCoords(coords);
        }
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="XFDFAnnotation"/>-Klasse aus einer AkteURI.
        /// </summary>
        /// <param name="link">Ein AkteURI-Objekt, das die XFDFAnnotation repräsentiert.</param>
        public XFDFAnnotation(AkteURI link) : this(link.Seite, link.AnnotationID, link.Relationsspalte, link.Coords, link.Meta)
        {
        }

        /// <summary>
        /// Liefert alle relevanten Objekteigenschaften durch Leerzeichen getrennt.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The ID is formatted like in AkteURI (uppercase, no hyphens). Meta is left out, so
            // annotations differing only in meta produce equal strings and hashes.
            return string.Join(" ", new object[] { this.seite, this.annotationID.ToString().Replace("-", "").ToUpper(), this.relationsspalte, this.coords });
        }

        /// <summary>
        /// Ruft den Hashcode für diese Instanz ab.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

    }
}
