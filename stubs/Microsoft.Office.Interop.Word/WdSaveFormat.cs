// Stand-in for Word's interop types: the save formats that the DOCX import (005) hands to Word's SaveAs.
namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatDocument = 0,
        wdFormatRTF = 6,
        wdFormatXMLDocument = 12
    }
}
