namespace Elvobex.Engine.Resources
{
    /// <summary>
    /// Texts of the Engine's crash report. The format strings take: new line, new line, text, new line, new line.
    /// </summary>
    public static class Strings
    {
        public const string ExceptionText = "Fehler:{0}{1}{2}{3}{4}";
        public const string ExceptionMessage = "Meldung:{0}{1}{2}{3}{4}";
        public const string ExceptionStackTrace = "Aufrufliste:{0}{1}{2}{3}{4}";
        public const string ExceptionTitleEngine = "*** Fehler in der Elvobex Engine ***";
        public const string ExceptionTitleManager = "*** Fehler im Elvobex Engine-Prozess ***";
        public const string ExceptionFurtherExceptions = "Weitere Fehler:";
    }
}
