/*
 * Collects static debug helpers. They print trace lines when a method is entered and left. They
 * also save a DataSet, a DataTable, plain text or an exception report as a file in a shared Logs
 * folder under CommonApplicationData. Every writer repeats the same steps: build the folder path,
 * create the folder if it is absent, open the named file through ZetaLongPaths, write, then close
 * the writer and afterwards the stream. The two exception writers take their text from
 * GetExceptionMessage with Source and StackTrace on and Levels set to -1, so the whole
 * inner-exception chain ends up in the file.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Data;
using ZetaLongPaths;

namespace Elvobex.Tools
{
    public class NFDebugTools
    {
        /// <summary>
        /// Debug output on entering and leaving a method (the view models' DebugHelper calls).
        /// </summary>
        public static void EnterMethod([System.Runtime.CompilerServices.CallerMemberName] string Method = "")
        {
            // CallerMemberName makes the compiler fill in the calling member's name, so callers
            // pass no argument. Debug.WriteLine calls are dropped from builds without the DEBUG
            // symbol, so those builds print nothing.
            System.Diagnostics.Debug.WriteLine("Enter " + Method);
        }

        public static void LeaveMethod([System.Runtime.CompilerServices.CallerMemberName] string Method = "")
        {
            System.Diagnostics.Debug.WriteLine("Leave " + Method);
        }

        #region XML-File Tools
        /// <summary>
        /// A null DataSet returns at once, before the folder is checked or created, so nothing is
        /// written.
        /// </summary>
        public static void WriteDataSetToXMLFile(DataSet DS, string Name)
        {
            if (DS == null)
            {
                return;
            }

            // Logs go to the machine-wide CommonApplicationData\Elvobex\Logs folder, shared by
            // all users; the folder is created on first use, and each writer below does the same.
            string FolderPath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Elvobex\Logs");
            if (!ZlpIOHelper.DirectoryExists(FolderPath))
            {
                ZlpIOHelper.CreateDirectory(FolderPath);
            }

            ZlpFileInfo FInfo = new ZlpFileInfo(ZlpPathHelper.Combine(FolderPath,Name));

            FileStream fs = FInfo.OpenCreate();
            // Encoding.Unicode is reached through ASCIIEncoding but is the UTF-16 encoding, so the
            // XML file is written as UTF-16 and not as ASCII.
            XmlTextWriter w = new XmlTextWriter(fs, ASCIIEncoding.Unicode);
            // WriteSchema puts the schema inline ahead of the data, so ReadXml can rebuild the
            // tables and column types from this file alone.
            DS.WriteXml(w, XmlWriteMode.WriteSchema);
            // The writer is closed before the stream so that its buffered output reaches the file
            // first.
            w.Close();
            fs.Close();
        }

        /// <summary>
        /// Same steps as WriteDataSetToXMLFile, applied to a single table; a null table is ignored
        /// and nothing is created.
        /// </summary>
        public static void WriteDataTableToXMLFile(DataTable Table, string Name)
        {
            if (Table == null)
            {
                return;
            }

            string FolderPath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Elvobex\Logs");
            if (!ZlpIOHelper.DirectoryExists(FolderPath))
            {
                ZlpIOHelper.CreateDirectory(FolderPath);
            }

            ZlpFileInfo FInfo = new ZlpFileInfo(ZlpPathHelper.Combine(FolderPath, Name));

            FileStream fs = FInfo.OpenCreate();
            XmlTextWriter w = new XmlTextWriter(fs, ASCIIEncoding.Unicode);
            Table.WriteXml(w, XmlWriteMode.WriteSchema);
            w.Close();
            fs.Close();
        }

        #endregion XML-File Tools

        public static void WriteTextToFileAsUtf8(string Text, string Filename)
        {
            // The text is encoded as UTF-16 bytes, converted to UTF-8 bytes and decoded back into
            // a string; the encoding of the file itself is set by the StreamWriter below.
            String Utf8Text = Encoding.UTF8.GetString(Encoding.Convert(Encoding.Unicode, Encoding.UTF8, Encoding.Unicode.GetBytes(Text)));

            string FolderPath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Elvobex\Logs");
            if (!ZlpIOHelper.DirectoryExists(FolderPath))
            {
                ZlpIOHelper.CreateDirectory(FolderPath);
            }

            ZlpFileInfo FInfo = new ZlpFileInfo(ZlpPathHelper.Combine(FolderPath,Filename));

            FileStream fs = FInfo.OpenCreate();
            // A StreamWriter built without an encoding argument writes UTF-8 with no byte order
            // mark; the other text writers in this class behave the same way.
            StreamWriter w = new StreamWriter(fs);
            w.Write(Utf8Text);
            w.Close();
            fs.Close();
        }
        
        /// <summary>
        /// Writes Text as given, through the same default UTF-8 StreamWriter, into the shared Logs
        /// folder.
        /// </summary>
        public static void WriteTextToFile(string Text, string Filename)
        {
            string FolderPath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Elvobex\Logs");
            if (!ZlpIOHelper.DirectoryExists(FolderPath))
            {
                ZlpIOHelper.CreateDirectory(FolderPath);
            }

            ZlpFileInfo FInfo = new ZlpFileInfo(ZlpPathHelper.Combine(FolderPath,Filename));
            FileStream fs = FInfo.OpenCreate();
            StreamWriter w = new StreamWriter(fs);
            w.Write(Text);
            w.Close();
            fs.Close();
        }

        public static void WriteExceptionToFile(Exception ex, string Filename)
        {
            string FolderPath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Elvobex\Logs");
            if (!ZlpIOHelper.DirectoryExists(FolderPath))
            {
                ZlpIOHelper.CreateDirectory(FolderPath);
            }

            ZlpFileInfo FInfo = new ZlpFileInfo(ZlpPathHelper.Combine(FolderPath,Filename));
            FileStream fs = FInfo.OpenCreate();
            StreamWriter w = new StreamWriter(fs);
            // Source and StackTrace on, with Levels -1, give the full report including every inner
            // exception down the chain.
            w.Write(GetExceptionMessage(ex, true, true, true, -1));
            w.Close();
            fs.Close();
        }

        public static void WriteExceptionToFileWithAddText(Exception ex, string AddText, string Filename)
        {
            string FolderPath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Elvobex\Logs");
            if (!ZlpIOHelper.DirectoryExists(FolderPath))
            {
                ZlpIOHelper.CreateDirectory(FolderPath);
            }

            ZlpFileInfo FInfo = new ZlpFileInfo(ZlpPathHelper.Combine(FolderPath,Filename));
            FileStream fs = FInfo.OpenCreate();
            StreamWriter w = new StreamWriter(fs);
            // AddText comes first, then a blank line made of two newline characters, then the full
            // exception report.
            w.Write(AddText + "\n" + "\n" + GetExceptionMessage(ex, true, true, true, -1));
            w.Close();
            fs.Close();
        }

        /// <summary>
        /// Builds a plain-text report: a local long date and time stamp, the exception's message,
        /// optionally its Source and StackTrace, and then the same block for each inner exception
        /// that Levels allows. ex must not be null, because ex.Message is read right away.
        /// </summary>
        public static string GetExceptionMessage(Exception ex, bool Source = false, bool TargetSite = false, bool StackTrace = false, int Levels = 1)
        {
            System.DateTime dt = System.DateTime.Now;
            string MessgageText = dt.ToLongDateString() + "  " + dt.ToLongTimeString();
            MessgageText += System.Environment.NewLine;
            MessgageText += System.Environment.NewLine;
            MessgageText += "EXCEPTION:";
            MessgageText += System.Environment.NewLine;
            MessgageText += ex.Message;
            MessgageText += System.Environment.NewLine;
            if (Source)
            {
                MessgageText += ex.Source;
                MessgageText += System.Environment.NewLine;
            }

            if (StackTrace)
            {
                MessgageText += ex.StackTrace;
                MessgageText += System.Environment.NewLine;
            }

            // Levels counts the outer exception as level 1. So Levels 1 (the default) or 0 adds no
            // inner exception, Levels 3 adds inner levels 1 and 2, and -1 follows InnerException
            // until it is null.
            int InnerLevel = 1;
            ex = ex.InnerException;
            while ((ex != null) && (InnerLevel < Levels || Levels == -1))
            {
                // Each inner block gets a header with its depth, which starts at 1 for the direct
                // InnerException.
                MessgageText += System.Environment.NewLine + "*** INNER EXCEPTION LEVEL: " + InnerLevel + " ***";
                MessgageText += System.Environment.NewLine;
                MessgageText += System.Environment.NewLine;
                MessgageText += "EXCEPTION:";
                MessgageText += System.Environment.NewLine;
                MessgageText += ex.Message;
                MessgageText += System.Environment.NewLine;
                if (Source)
                {
                    MessgageText += ex.Source;
                    MessgageText += System.Environment.NewLine;
                }

                if (StackTrace)
                {
                    MessgageText += ex.StackTrace;
                    MessgageText += System.Environment.NewLine;
                }

                ex = ex.InnerException;
                InnerLevel++;
            }

            return MessgageText;
        }
    }
}
