/*
 * Provides the mail-merge features and many ribbon command handlers for the text editor control.
 * Fields (merge, date, include-text, IF) are inserted and edited, then redrawn in the current
 * field display mode: as names, as field codes, or as preview values from the current row of the
 * selected database table. Merge blocks are marked by pairs of document targets, and
 * GetMergeBlockTableNames reads those names back so that each merge path (print, multiple files,
 * single file, current document) can call MergeBlocks before Merge. The multi-file merge passes
 * per-row saving to the DataRowMerged handler through shared fields (folder, prefix, stream type,
 * counter, error message), which MergeToMultipleFiles resets before each run. The record
 * navigation methods move the selected table's cursor and refresh the preview, and the remaining
 * handlers cover paste, view, go-to, find, font, case, color, formatting and header/footer
 * commands.
 */
using System.Windows.Controls.Ribbon;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using TXSpell;
using TXTextControl;
using TXTextControl.DocumentServer;
using TXTextControl.DocumentServer.Fields;
using ZetaLongPaths;
using Elvobex.Presentation.WPF.Module.Attachment;
using Font = System.Drawing.Font;
using Point = System.Windows.Point;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{   
   public partial class NFTextEditorViewUserControl
   {
      /// <summary>
      /// Builds an include-text field, configures it and shows its dialog. ShowActivated takes the
      /// value of _bHighlightFields at insert time, so a later change to that flag does not affect
      /// fields that were already inserted.
      /// </summary>
      private void InsertIncludeTextField()
      {
         IncludeText field = new IncludeText();

         // simulate double click on the merge field 
         field.ApplicationField.DoubledInputPosition = true;
         // prevent the field from being overwritten 
         field.ApplicationField.Editable = false;
         // this setting ensures that the field is only displayed activated
         // when the displaymode is set to textfield
         field.ApplicationField.ShowActivated = _bHighlightFields;

         // The field is added to the control only when the dialog returns OK, so cancelling leaves
         // the document unchanged.
         if (field.ShowDialog() == DialogResult.OK)
         {
            // insert the textfield into the textcontrol
            TxTextControl.ApplicationFields.Add(field.ApplicationField);
         }

      }


      /// <summary>
      /// create document target before and after current selection to mark merge block
      /// upon document merging every table row between the two targets will be subject to the block merge
      /// </summary>
      /// <param name="strName">optional name of the merge block(s)
      /// if no name is provided a dialog allows the user to enter a block name</param>
      private void InsertMergeBlock(string strName)
      {
         // In the standard version, merge blocks are not available: a message is shown and no
         // targets are inserted.
         if (IsStandardVersion)
         {
            MessageBox.Show(_StdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return;
         }

         // require some text selection
         if (TxTextControl.Selection.Length == 0)
         {
            return;
         }

         // Only an empty string triggers the prompt. A null name skips the prompt, and because
         // string concatenation treats null as empty, the targets are then named by their prefixes
         // alone.
         if (strName ==  string.Empty)
         {
            // ask user for merge block name
            InputBox.ShowInputBox("Block name:", ref strName);
            // An empty result means the user cancelled or typed nothing, and in either case no
            // target is inserted.
            if (strName == string.Empty)
            {
               // user cancled out
               return;
            }
         }

         // block start at selection start
         int nPos = TxTextControl.Selection.Start;
         // block end at selection end
         int nPosEnd = nPos + TxTextControl.Selection.Length;

         // create a document target for the block start
         DocumentTarget docTargetStart = new DocumentTarget(MergeBlockStartPrefix + strName);

         // create a document target for the block end
         DocumentTarget docTargetEnd = new DocumentTarget(MergeBlockEndPrefix + strName);

         // set input position and insert document target
         TxTextControl.InputPosition = new InputPosition(nPos);
         // Both positions come from the original selection and are computed before anything is
         // inserted. For example, a selection with start 10 and length 25 puts the start target at
         // 10 and the end target at 35. Both target names carry the same block name, so the block
         // can be identified from either one.
         TxTextControl.DocumentTargets.Add(docTargetStart);

         // set input position and insert document target
         TxTextControl.InputPosition = new InputPosition(nPosEnd);
         // Only the start target is read back by GetMergeBlockTableNames. The end target marks
         // where the block ends.
         TxTextControl.DocumentTargets.Add(docTargetEnd);
      }

      /// <summary>
      /// GetItem returns the field at the current input position, and that field is removed from
      /// the collection.
      /// </summary>
      private void DeleteField()
      {
         // remove the field at the input position from the ApplicationFields collection
         TxTextControl.ApplicationFields.Remove(TxTextControl.ApplicationFields.GetItem());
      }

      /// <summary>
      /// Opens the settings dialog that matches the type of the field at the caret, then redraws
      /// all fields. A type name that is not listed opens no dialog but still triggers the refresh.
      /// Any exception is shown in a message box.
      /// </summary>
      private void FieldSettings()
      {
         try
         {
            // When the caret is not inside a field, the method returns before any dialog opens and
            // before the refresh.
            if (TxTextControl.ApplicationFields.GetItem() == null)
            {
               // no field under cursor
               return;
            }
            switch (TxTextControl.ApplicationFields.GetItem().TypeName)
            {
               // The dialog result is not checked; UpdateFieldValues runs after every listed case.
               case "MERGEFIELD":
                  new MergeField(TxTextControl.ApplicationFields.GetItem()).ShowDialog();
                  break;

               case "DATE":
                  new DateField(TxTextControl.ApplicationFields.GetItem()).ShowDialog();
                  break;

               case "INCLUDETEXT":
                  new IncludeText(TxTextControl.ApplicationFields.GetItem()).ShowDialog();
                  break;

               case "IF":
                  new IfField(TxTextControl.ApplicationFields.GetItem()).ShowDialog();
                  break;
            }

            // update all fields based on the selected field display mode
            UpdateFieldValues();
         }
         catch (Exception ex)
         {
            // Shows only the exception message, with the product name as the title.
            MessageBox.Show(ex.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
         }
      }

      /// <summary>
      /// Rewrites the visible text of the fields according to _fldDispModeCur. The first two modes
      /// change only the fields in TxTextControl.ApplicationFields, while preview mode goes through
      /// every text part. In the standard version nothing happens. Any exception is swallowed, so
      /// an error partway through leaves some fields updated and others not, with no message.
      /// </summary>
      private void UpdateFieldValues()
      {
         if (IsStandardVersion)
         {
            return;
         }
         try
         {
            switch (_fldDispModeCur)
            {
               // Merge fields show their name in guillemets and the other listed types show their
               // type name in braces. For example, a merge field named City shows «City» and a
               // date field shows {DATE}. Field types that are not listed keep their current text.
               case FieldDisplayMode.ShowFieldText:

                  // display field text
                  foreach (ApplicationField field in TxTextControl.ApplicationFields)
                  {
                     switch (field.TypeName)
                     {
                        case "MERGEFIELD":
                           MergeField mergeField = new MergeField(field);
                           mergeField.Text = "«" + mergeField.Name + "»";
                           break;

                        case "IF":
                           IfField ifField = new IfField(field);
                           ifField.Text = "{" + ifField.TypeName + "}";
                           break;

                        case "DATE":
                           DateField dateField = new DateField(field);
                           dateField.Text = "{" + dateField.TypeName + "}";
                           break;

                        case "INCLUDETEXT":
                           IncludeText includeTextField = new IncludeText(field);
                           includeTextField.ApplicationField.Text
                              = "{" + includeTextField.TypeName + "}";
                           break;
                     }
                  }

                  break;

               // Every field, whatever its type, shows its type name followed by its parameters.
               case FieldDisplayMode.ShowFieldCodes:

                  // display the field code
                  foreach (ApplicationField field in TxTextControl.ApplicationFields)
                  {
                     string strFieldParameters = string.Empty;

                     // compile the field parameters
                     foreach (string strFieldParameter in field.Parameters)
                     {
                        strFieldParameters = strFieldParameters + " " + strFieldParameter;
                     }

                     // Each parameter is added with a leading space, and one more space follows
                     // the type name. So the type MERGEFIELD with the parameters City and \* Upper
                     // gives "{ MERGEFIELD  City \* Upper }" with two spaces after the type, and a
                     // field with no parameters gives "{ DATE  }".
                     field.Text = "{ " + field.TypeName + " " + strFieldParameters + " }";
                  }

                  break;

               case FieldDisplayMode.PreviewFields:
                  // Without a connection or a selected table, the preview leaves the field text as
                  // it was.
                  if (_dbCon != null && _dbCon.SelectedTable != null)
                  {
                     PopulateFields(_dbCon.SelectedTable.CurrentRow);

                  }
                  break;
            }
         }
         catch
         {

         }
      }

      /// <summary>
      /// populate fields inside main and header/footer from the given data row
      /// </summary>
      private void PopulateFields(DataRow row)
      {
         // Walks every text part, not only the main text. When the row is null, merge and IF
         // fields keep their text, but date fields are still set.
         foreach (var part in TxTextControl.TextParts)
         {
            foreach (ApplicationField field in ((IFormattedText) part).ApplicationFields)
            {
               switch (field.TypeName)
               {
                  case "MERGEFIELD":
                     if (row != null)
                     {
                        MergeField mergeField = new MergeField(field);
                        // A field whose name is not a column of the row's table falls back to the
                        // «Name» placeholder, so an unmatched field stays visible. For example,
                        // with the columns Name and City, a field named Zip shows «Zip».
                        if (row.Table.Columns.Contains(mergeField.Name))
                        {
                           // A database null converts to an empty string through DBNull's
                           // ToString, so empty values show as blank text.
                           mergeField.Text = row[mergeField.Name].ToString();
                        }
                        else
                        {
                           mergeField.Text = "«" + mergeField.Name + "»";
                        }
                     }
                     break;

                  case "DATE":
                     DateField dateField = new DateField(field);
                     // In preview, date fields always show the current local time, whatever row is
                     // shown.
                     dateField.Date = DateTime.Now;
                     break;

                  case "IF":
                     if (row != null)
                     {
                        IfField ifField = new IfField(field);
                        // The column check uses the selected table's ColumnNames, not the row's
                        // own table. When Expression1 names a column, that column's value is
                        // assigned to FieldValue; otherwise the {IF} placeholder is shown.
                        if (_dbCon.SelectedTable.ColumnNames.Contains(ifField.Expression1))
                        {
                           ifField.FieldValue = row[ifField.Expression1].ToString();
                        }
                        else
                        {
                           ifField.Text = "{" + ifField.TypeName + "}";
                        }
                     }
                     break;
               }
            }
         }
      }

      /// <summary>
      /// Rebuilds the ribbon's table menu from the connection, listing tables first and then views.
      /// The list is cleared first, so repeated calls replace the items instead of adding to them.
      /// Without a connection, the existing items stay.
      /// </summary>
      private void ListTablesAndViews()
      {
         // DB connection set?
         if (_dbCon == null)
         {
            return;
         }

         // clear list
         rmbSelectTable.Items.Clear();

         // prepare List of table and view names
         List<string> aryTablesAndViews = new List<string>();
         aryTablesAndViews.AddRange(_dbCon.TableNames);
         aryTablesAndViews.AddRange(_dbCon.ViewNames);

         // compile menu items of names in List
         foreach (string strName in aryTablesAndViews)
         {
            // The menu item's header holds the raw table or view name, and every item shares the
            // SelectTable_Click handler.
            RibbonMenuItem ribbonMenuItem = new RibbonMenuItem { Header = strName };
            ribbonMenuItem.Click += SelectTable_Click;
            rmbSelectTable.Items.Add(ribbonMenuItem);
         }
      }

      /// <summary>
      /// Merges the selected table into a copy of the current document and prints the result. The
      /// editor's content is saved to bytes and loaded as the template, so the merge does not
      /// depend on later edits in the editor.
      /// </summary>
      private void MergePrint()
      {
         // DB connection set?
         if (_dbCon == null)
         {
            return;
         }

         // check wether text contains fields
         if (!DocumentContainsFields())
         {
            MessageBox.Show(MsgNoFields, ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return;
         }
         // save template
         TxTextControl.Save(out byte[] bytes, BinaryStreamType.InternalUnicodeFormat);
         // The template is saved before this try block, so an exception from that save does not
         // reach the merge-failed message below.
         try
         {
            // initialize the MailMerge class
            MailMerge mailMerge = new MailMerge
                                  {
                                     
                                     // link the MailMerge class to TextControl
                                     TextComponent = TxTextControl
                                  };

            // load template into the MailMerge class
            mailMerge.LoadTemplateFromMemory(bytes, FileFormat.InternalUnicodeFormat);

            // merge block tables
            List<string> aryBlockTables = GetMergeBlockTableNames();
            // Block data is requested only when the document contains at least one block start
            // target. The block names are passed as table names to GetDataSet.
            if (aryBlockTables.Count > 0)
            {
               mailMerge.MergeBlocks(_dbCon.GetDataSet(aryBlockTables));
            }

            // perform mail merge
            DataTable dataTable 
               = _dbCon.SelectedTable == null ?
                  null : _dbCon.SelectedTable.DataTable;
            // With no selected table, Merge receives null. The second argument is true here,
            // unlike the multi-file path, which passes false and collects each row's result
            // through DataRowMerged.
            mailMerge.Merge(dataTable, true);

            // show print dialog
            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog { UserPageRangeEnabled = false };
            // ShowDialog returns a nullable bool, and only an explicit true prints. User page
            // ranges are disabled, so only the printer, the copy count and collation are taken
            // from the dialog.
            if (printDialog.ShowDialog() == true)
            {
               // collated?
               bool bIsCollated = printDialog.PrintTicket.Collation != null 
                                  && printDialog.PrintTicket.Collation 
                                  == System.Printing.Collation.Collated;
					// print
               mailMerge.Print("Merged document", printDialog.PrintQueue.FullName, 
                               (short) (printDialog.PrintTicket.CopyCount ?? 1), bIsCollated);
            }
         }
         catch (Exception ex)
         {
            // Every merge path reports failures with this same formatted message built from the
            // exception text.
            MessageBox.Show(string.Format(Strings.NFTextEditorViewUserControl_MergePrint_Merge_failed___0_, ex.Message));
         }

      }


      /// <summary>
      /// perform mail merge and save each merged document in source text
      /// as a new document
      /// </summary>
      private void MergeToMultipleFiles(StreamType streamType)
      {
         // DB connection set?
         if (_dbCon == null)
         {
            return;
         }

         // check wether text contains fields
         if (!DocumentContainsFields())
         {
            MessageBox.Show(MsgNoFields, ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return;
         }
         // Writes one file per data row into a folder the user chooses, in the format given by
         // streamType.
         FolderBrowserDialog dlg = new FolderBrowserDialog();

         // let user browse to the folder where he wants to store the merged docs
         string path = dlg.SelectFolder(Strings.NFTextEditorViewUserControl_MergeToMultipleFiles_Browse_for_Folder, "", IntPtr.Zero);
         
         // cancelled?
         if (path == null)
         {
            return;
         }
         // These fields are shared with MailMerge_DataRowMerged, which runs once per row during
         // Merge. They have to be set before Merge starts, and they are reset on every run so that
         // a count or error from an earlier run does not carry over.
         _strMergeDocPath = path;

         // store mergeDocument type
         _mergeStreamType = streamType;

         // reset exception message
         _strMergeExceptionMessage = string.Empty;

         // reset counter
         _nMergedDocs = 0;

         // prepare result file name
         _strMergeDocPrefix = "MergedDocument_" + $"{DateTime.Now:HHmmss}_";

         // save template
         TxTextControl.Save(out byte[] bytes, BinaryStreamType.InternalUnicodeFormat);

         // The prefix uses the time when the dialog closed. For example, at 14:05:09, row 7 merged
         // as PDF becomes MergedDocument_140509_00007.pdf in the chosen folder.
         try
         {
            // initialize the MailMerge class
            MailMerge mailMerge = new MailMerge
                                  {
                                     // link the MailMerge class to TextControl
                                     TextComponent = TxTextControl
                                  };

            // load template into the MailMerge class
            mailMerge.LoadTemplateFromMemory(bytes, FileFormat.InternalUnicodeFormat);

            // merge block tables
            List<string> aryBlockTables = GetMergeBlockTableNames();
            if (aryBlockTables.Count > 0)
            {
               mailMerge.MergeBlocks(_dbCon.GetDataSet(aryBlockTables));
            }

            // attach event handler to save merged document
            mailMerge.DataRowMerged += MailMerge_DataRowMerged;

            // perform mail merge, causes multiple execution of the event handler
            DataTable table 
               = _dbCon.SelectedTable == null ? 
                  null : _dbCon.SelectedTable.DataTable;
            // Merge runs the DataRowMerged handler for each row before it returns, so the counter
            // and the error message are final when the checks below run.
            mailMerge.Merge(table, false);

            // If an error message was recorded, it is shown instead of the success count. Files
            // written before the failure remain in the folder.
            if (_strMergeExceptionMessage.Length > 0)
            {
               MessageBox.Show(Strings.NFTextEditorViewUserControl_MergeToMultipleFiles_Merge_failed__ + _strMergeExceptionMessage, ProductName);
            }
            else
            {
               // result
               MessageBox.Show(string.Format(Strings.NFTextEditorViewUserControl_MergeToMultipleFiles_Merge_successful___0__documents_were_created_, _nMergedDocs),
                               ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

         }
         catch (Exception ex)
         {
            MessageBox.Show(string.Format(Strings.NFTextEditorViewUserControl_MergePrint_Merge_failed___0_, ex.Message));
         }
      }

      /// <summary>
      /// executed for each data row upon document merge
      /// save each merged document into new file
      /// </summary>
      private void MailMerge_DataRowMerged(object sender, MailMerge.DataRowMergedEventArgs e)
      {
         // Once a save has failed, every later row is skipped, so only the first error message is
         // kept.
         if (_strMergeExceptionMessage.Length > 0)
         {
            return;
         }
         // The row number is zero-padded to at least five digits, so 7 becomes 00007 and 123456
         // stays 123456. The extension comes from StreamTypeToFileExt for the chosen type.
         string path = _strMergeDocPath + @"\" + _strMergeDocPrefix 
            + $"{e.DataRowNumber:00000}" + "."
            + StreamTypeToFileExt(_mergeStreamType);

         switch (_mergeStreamType)
         {
            // The merged row bytes are already in the internal Unicode format, so they are written
            // to disk without conversion.
            case StreamType.InternalUnicodeFormat:
               ZlpIOHelper.WriteAllBytes(path, e.MergedRow);
               _nMergedDocs++;
               break;
					
            // For these formats, the merged bytes are loaded into a temporary ServerTextControl
            // and saved in the target format; the using block disposes the control after each row.
            // Stream types that are not listed fall through the switch, so they write no file and
            // add nothing to the counter.
            case StreamType.HTMLFormat:
            case StreamType.RichTextFormat:
            case StreamType.PlainAnsiText:
            case StreamType.MSWord:
            case StreamType.AdobePDF:
            case StreamType.WordprocessingML:
               using (ServerTextControl tx = new ServerTextControl())
               {
                  // create an empty document
                  tx.Create();

                  // load merged document
                  tx.Load(e.MergedRow, BinaryStreamType.InternalUnicodeFormat);

                  try
                  {
                     // default save settings
                     SaveSettings mergeDocumentSaveSettings = new SaveSettings();

                     // save the merged document
                     tx.Save(path, _mergeStreamType, mergeDocumentSaveSettings);
                     // The counter grows only after a successful save. A failure stores its
                     // message, which stops the later rows.
                     _nMergedDocs++;
                  }
                  catch (Exception ex)
                  {
                     _strMergeExceptionMessage = ex.Message;
						}
               }

               break;
         }
      }

      /// <summary>
      /// perform merge and save only one document
      /// which is choosen by user
      /// </summary>
      private void MergeSaveSingleDoc(StreamType streamType)
      {
         // DB connection set?
         if (_dbCon == null)
         {
            return;
         }

         // check wether text contains fields
         if (!DocumentContainsFields())
         {
            MessageBox.Show(MsgNoFields, ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return;
         }
         // show save dialog
         SaveDocumentFileDialog dialog 
            = new SaveDocumentFileDialog { SelectedFileType = streamType };
         
         // user cancelled?
         if (!dialog.ShowDialog().GetValueOrDefault(false))
         {
            // A null dialog result counts as cancel, and nothing is saved or merged.
            return;
         }

         // save template document
         TxTextControl.Save(out byte[] bytes, BinaryStreamType.InternalUnicodeFormat);

         // Follows the same steps as MergePrint, but the single merged result is written to the
         // file chosen in the dialog, in the format selected there. That format can differ from
         // the streamType passed in.
         try
         {
            // initialize the MailMerge class
            MailMerge mailMerge = new MailMerge
                                  {
                                     // link the MailMerge class to TextControl
                                     TextComponent = TxTextControl
                                  };

            // load template into the MailMerge class
            mailMerge.LoadTemplateFromMemory(bytes, FileFormat.InternalUnicodeFormat);

            // merge block tables
            List<string> aryBlockTables = GetMergeBlockTableNames();
            if (aryBlockTables.Count > 0)
            {
               mailMerge.MergeBlocks(_dbCon.GetDataSet(aryBlockTables));
            }

            // merge data
            DataTable dataTable 
               = (_dbCon.SelectedTable == null ?
                  null 
                  :  _dbCon.SelectedTable.DataTable);
            mailMerge.Merge(dataTable, true);
            
            // save merged document
            mailMerge.SaveDocument(dialog.FileName, dialog.SelectedFileType, new SaveSettings());
         }
         catch (Exception ex)
         {
            MessageBox.Show(string.Format(Strings.NFTextEditorViewUserControl_MergePrint_Merge_failed___0_, ex.Message));
         }
      }

      /// <summary>
      /// perform merge and replace document in the editor
      /// </summary>
      private void MergeIntoCurrentDoc()
      {
         // DB connection set?
         if (_dbCon == null)
         {
            return;
         }

         // check wether text contains fields
         if (!DocumentContainsFields())
         {
            MessageBox.Show(MsgNoFields, ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return;
         }

         // Unsaved changes first trigger the save prompt, and a false result from FileSaveQuestion
         // aborts the merge.
         if (_FileHandler.DocumentDirty)
         {
            // document has changes
            // ask for saving the changes
            if (!FileSaveQuestion())
            {
               // cancelled
               return;
            }
         }

         // No template is loaded here. The MailMerge object works through the linked TextComponent
         // on the editor's own document.
         try
         {
            // initialize the MailMerge class
            MailMerge mailMerge = new MailMerge
                                  {
                                     // link the MailMerge class to TextControl
                                     TextComponent = TxTextControl
                                  };

            // merge block tables
            List<string> aryBlockTables = GetMergeBlockTableNames();
            if (aryBlockTables.Count > 0)
            {
               mailMerge.MergeBlocks(_dbCon.GetDataSet(aryBlockTables));
            }

            // merge data 
            DataTable dataTable 
               = _dbCon.SelectedTable == null ?
                  null : _dbCon.SelectedTable.DataTable;
            mailMerge.Merge(dataTable, true);
         }
         catch (Exception ex)
         {
            MessageBox.Show(string.Format(Strings.NFTextEditorViewUserControl_MergePrint_Merge_failed___0_, ex.Message));
         }

         // This line runs after the catch, so the document is marked dirty even when the merge
         // failed.
         _FileHandler.DocumentDirty = true;
      }

      /// <summary>
      /// Returns true as soon as any text part has a field. A field that exists only in a header or
      /// footer is enough, and parts whose field collection is null are skipped.
      /// </summary>
      private bool DocumentContainsFields()
      {
         foreach (IFormattedText part in TxTextControl.TextParts)
         {
            if (part.ApplicationFields != null && part.ApplicationFields.Count > 0)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Collects block names from targets whose names start with MergeBlockStartPrefix, ignoring
      /// case, and strips the prefix by its length. For example, a start target named with the
      /// prefix followed by Orders yields Orders. End targets are ignored, and duplicate names are
      /// kept.
      /// </summary>
      private List<string> GetMergeBlockTableNames()
      {
         List<string> aryBlockTables = new List<string>();

         foreach (DocumentTarget docTarget in TxTextControl.DocumentTargets)
         {
            if (docTarget.TargetName.StartsWith(MergeBlockStartPrefix, StringComparison.OrdinalIgnoreCase))
            {
               aryBlockTables.Add(docTarget.TargetName.Substring(MergeBlockStartPrefix.Length));
            }
         }

         return aryBlockTables;
      }

      /// <summary>
      /// PlainText and PlainAnsiText both map to txt, both PDF variants map to pdf, and both
      /// internal formats map to tx. Any type not listed returns an empty string, which leaves the
      /// file name ending in a dot.
      /// </summary>
      private string StreamTypeToFileExt(StreamType streamType)
      {
         switch (streamType)
         {
            case StreamType.PlainText:
               return "txt";
					
            case StreamType.InternalFormat:
               return "tx";
					
            case StreamType.HTMLFormat:
               return "html";
					
            case StreamType.RichTextFormat:
               return "rtf";
					
            case StreamType.PlainAnsiText:
               return "txt";
					
            case StreamType.InternalUnicodeFormat:
               return "tx";
					
            case StreamType.MSWord:
               return "doc";
					
            case StreamType.XMLFormat:
               return "xml";
					
            case StreamType.CascadingStyleSheet:
               return "css";
					
            case StreamType.AdobePDF:
               return "pdf";
					
            case StreamType.WordprocessingML:
               return "docx";
					
            case StreamType.AdobePDFA:
               return "pdf";
					
         }
         return string.Empty;
      }
      #region Merge Record Methods

      /// <summary>
      /// Record navigation works only in preview mode with a connection and a selected table, and
      /// otherwise returns silently. After the table cursor moves, UpdateFieldValues refills the
      /// fields from the new current row through PopulateFields.
      /// </summary>
      private void GoToFirstRecord()
      {
         if (_fldDispModeCur != FieldDisplayMode.PreviewFields)
         {
            return;
         }
         if (_dbCon == null)
         {
            return;
         }
         if (_dbCon.SelectedTable == null)
         {
            return;
         }
         _dbCon.SelectedTable.GoToFirstRecord();
         UpdateFieldValues();
      }

      /// <summary>
      /// Uses the same guards and refresh as GoToFirstRecord, stepping one record back.
      /// </summary>
      private void GoToPreviousRecord()
      {
         if (_fldDispModeCur != FieldDisplayMode.PreviewFields)
         {
            return;
         }
         if (_dbCon == null)
         {
            return;
         }
         if (_dbCon.SelectedTable == null)
         {
            return;
         }
         _dbCon.SelectedTable.GoToPreviousRecord();
         UpdateFieldValues();
      }

      /// <summary>
      /// Uses the same guards and refresh as GoToFirstRecord, stepping one record forward.
      /// </summary>
      private void GoToNextRecord()
      {
         if (_fldDispModeCur != FieldDisplayMode.PreviewFields)
         {
            return;
         }
         if (_dbCon == null)
         {
            return;
         }
         if (_dbCon.SelectedTable == null)
         {
            return;
         }
         _dbCon.SelectedTable.GoToNextRecord();
         UpdateFieldValues();
      }

      /// <summary>
      /// Uses the same guards and refresh as GoToFirstRecord, jumping to the final record.
      /// </summary>
      private void GoToLastRecord()
      {
         if (_fldDispModeCur != FieldDisplayMode.PreviewFields)
         {
            return;
         }
         if (_dbCon == null)
         {
            return;
         }
         if (_dbCon.SelectedTable == null)
         {
            return;
         }
         _dbCon.SelectedTable.GoToLastRecord();
         UpdateFieldValues();
      }

      #endregion

      #region Command Handlers 

      /// <summary>
      /// The dialog's selected item is cast to ClipboardFormat, and the paste happens only after OK
      /// with an item chosen.
      /// </summary>
      private void PasteSpecialHandler(object sender, ExecutedRoutedEventArgs e)
      {
         PasteSpecial dlg = new PasteSpecial { TextControl = TxTextControl };
         if (dlg.ShowDialog().GetValueOrDefault(false))
         {
            if (dlg.SelectedItem != null)
            {
               TxTextControl.Paste((ClipboardFormat) dlg.SelectedItem);
            }
         }
      }

      private void PrintLayoutHandler(object sender, ExecutedRoutedEventArgs e)
      {
         TxTextControl.ViewMode = ViewMode.PageView;
      }

      private void DraftViewHandler(object sender, ExecutedRoutedEventArgs e)
      {
         TxTextControl.ViewMode = ViewMode.DraftView;
      }

      /// <summary>
      /// Moves the caret to a page or section chosen in a dialog and scrolls to it. If reading the
      /// pages throws, the message is shown and nothing moves.
      /// </summary>
      private void GoToHandler(object sender, ExecutedRoutedEventArgs e)
      {
         PageCollection page = null;
         try
         {
            page = TxTextControl.GetPages();
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, ProductName);
            return;
         }
         if (page == null)
         {
            return;
         }
         // The dialog receives the page and section counts as the upper bounds for the number the
         // user can enter.
         GoTo gotoDlg = new GoTo
                        {
                           MaxPages = TxTextControl.Pages,
                           MaxSections = TxTextControl.Sections.Count
                        };
         if (gotoDlg.ShowDialog() == false)
         {
            return;
         }
         if (gotoDlg.IsSection)
         {
            // The collection's Start is reduced by one before it is assigned to Selection.Start.
            // Sections.GetItem() then returns the section at the new caret position, and the view
            // scrolls to the top of its first character, or to the last line when that start lies
            // beyond the character count.
            TxTextControl.Selection.Start = TxTextControl.Sections[gotoDlg.Number].Start - 1;
            TxTextControl.ScrollLocation =
               TxTextControl.Sections.GetItem().Start <= TxTextControl.TextChars.Count
                  ? new Point(TxTextControl.ScrollLocation.X,
                              TxTextControl.TextChars[TxTextControl.Sections.GetItem().Start]
                                          .Bounds.Top)
                  : new Point(TxTextControl.ScrollLocation.X,
                              TxTextControl.Lines[TxTextControl.Lines.Count].TextBounds.Top);
         }
         else
         {
            // The page is taken from the collection read above. The view scrolls vertically to the
            // page's top edge and keeps the current horizontal position.
            TxTextControl.Selection.Start = page[gotoDlg.Number].Start - 1;
            TxTextControl.ScrollLocation
               = new Point(TxTextControl.ScrollLocation.X, page.GetItem().Bounds.Top);
         }
      }

      private void FindHandler(object sender, ExecutedRoutedEventArgs e)
      {
         TxTextControl.Find();
      }

      private void ReplaceHandler(object sender, ExecutedRoutedEventArgs e)
      {
         TxTextControl.Replace();
      }

      private void EnlargeFontHandler(object sender, ExecutedRoutedEventArgs e)
      {
         /// Increase font size of selection
         TxTextControl.Selection.GrowFont();
      }

      private void ShrinkFontHandler(object sender, ExecutedRoutedEventArgs e)
      {
         /// Decrease font size of selection
         TxTextControl.Selection.ShrinkFont();
      }

      /// <summary>
      /// The command parameter names the case mode. A parameter that is not a string, or an empty
      /// selection, ends the method without changes.
      /// </summary>
      private void ChangeCaseHandler(object sender, ExecutedRoutedEventArgs e)
      {
         var strSelection = e.Parameter as string;
         if (strSelection == null)
         {
            return;
         }
         if (TxTextControl.Selection.Length == 0)
         {
            return; /// No selected text
         }
         string strSelectedText = TxTextControl.Selection.Text;

         switch (strSelection)
         {
            // The first character is uppercased and the rest is lowercased, so "hELLO World"
            // becomes "Hello world".
            case "sentence":

               // First character is upper, the rest lower
               TxTextControl.Selection.Text = strSelectedText.Substring(0, 1).ToUpper()
                                              + strSelectedText.Substring(1, strSelectedText.Length - 1).ToLower();
               break;

            case "lower":
               TxTextControl.Selection.Text = strSelectedText.ToLower();
               break;

            case "upper":
               TxTextControl.Selection.Text = strSelectedText.ToUpper();
               break;

            // ToTitleCase uses the current UI culture with user overrides turned off. It leaves
            // words that are entirely uppercase unchanged, so "hello wORLD" becomes "Hello World",
            // but "NASA" stays "NASA".
            case "capitalize":
               TxTextControl.Selection.Text
                  = new CultureInfo(CultureInfo.CurrentUICulture.Name, false)
                     .TextInfo.ToTitleCase(strSelectedText);
               break;

            // Each character's case is swapped, so "aBc1" becomes "AbC1". Characters without case
            // pass through unchanged.
            case "toggle":
               StringBuilder strBldr = new StringBuilder();

               // Upper characters become lower and vice versa
               foreach (char neu in strSelectedText)
               {
                  strBldr.Append(char.IsLower(neu) ? char.ToUpper(neu) : char.ToLower(neu));
               }
               TxTextControl.Selection.Text = strBldr.ToString();
               break;
         }


      }

      private void FontHighlightTransparentHandler(object sender, ExecutedRoutedEventArgs e)
      {
         ///Select first context menu item to make font backcolor transparent
         TxTextControl.Selection.TextBackColor = Color.Transparent;
      }

      private void FontColorAutoHandler(object sender, ExecutedRoutedEventArgs e)
      {
         ///Select first context menu item to make font forecolor automatic
         TxTextControl.Selection.ForeColor = System.Drawing.SystemColors.WindowText;
      }

      /// <summary>
      /// The picker opens with the selection's current highlight color, and the new color is
      /// applied only when the dialog returns true.
      /// </summary>
      private void FontHighlightMoreColorsHandler(object sender, ExecutedRoutedEventArgs e)
      {
         /// Select second context menu item to make font highlight color manual
         ColorPicker colorPicker = new ColorPicker
                                   {
                                      SelectedColor = ColorUtils.FromSystemDrawingColor(TxTextControl.Selection.TextBackColor),
                                      Title = Strings.NFTextEditorViewUserControl_FontHighlightMoreColorsHandler_Font_Highlight_Color
                                   };
         if (colorPicker.ShowDialog().GetValueOrDefault(false))
         {
            TxTextControl.Selection.TextBackColor = ColorUtils.FromWindowsMediaColor(colorPicker.SelectedColor);
         }
      }

      /// <summary>
      /// Works like the highlight picker but reads and sets the selection's foreground color.
      /// </summary>
      private void FontMoreColorsHandler(object sender, ExecutedRoutedEventArgs e)
      {
         ColorPicker colorPicker = new ColorPicker
                                   {
                                      SelectedColor =
                                         ColorUtils.FromSystemDrawingColor(TxTextControl.Selection.ForeColor),
                                      Title = "Font Color"

                                   };
         if (colorPicker.ShowDialog().GetValueOrDefault(false))
         {
            TxTextControl.Selection.ForeColor = ColorUtils.FromWindowsMediaColor(colorPicker.SelectedColor);
         }
      }

      private void CharacterPropertiesHandler(object sender, ExecutedRoutedEventArgs e)
      {
         // show the font dialog
         TxTextControl.FontDialog();
      }

      /// <summary>
      /// The font list is fetched again each time the drop-down opens, so it reflects the fonts the
      /// control reports at that moment.
      /// </summary>
      private void rcbFontNames_DropDownOpened(object sender, EventArgs e)
      {
         // set the items for the ComboBox
         rgcFontNames.ItemsSource = TxTextControl.InputFormat.GetFontFamilies();
      }

      /// <summary>
      /// Offers a fixed list of point sizes as strings, from 6 to 96.
      /// </summary>
      private void rcbFontSizes_DropDownOpened(object sender, EventArgs e)
      {
         // set the items for the ComboBox
         rgcFontSizes.ItemsSource
            = new[] {"6", "7", "8", "9", "10", "11", "12", "14", "16", "18", "20", "24", "36", "48", "60", "72", "84", "96"};
      }

      /// <summary>
      /// With no selection, the input formatting is reset to the [Normal] style. With a selection,
      /// an empty inline style with a unique GUID name is created, applied and then removed, in
      /// that order. Applying the empty style clears the inline formatting, and the GUID name
      /// avoids a clash with existing styles. Any exception is ignored.
      /// </summary>
      private void ClearFormattingHandler(object sender, ExecutedRoutedEventArgs e)
      {
         if (TxTextControl.Selection.Length == 0)
         {
            // empty the InputFormatting
            TxTextControl.Selection.FormattingStyle = "[Normal]";
         }
         else
         {
            try
            {
               // Create an empty formatting style in the text control
               string guidFormattingStyleName = Guid.NewGuid().ToString();
               TxTextControl.InlineStyles.Add(new InlineStyle(guidFormattingStyleName));
               TxTextControl.Selection.FormattingStyle = guidFormattingStyleName;
               TxTextControl.InlineStyles.Remove(guidFormattingStyleName);
            }
            catch
            {
               // do nothing 
            }
         }
      }

      /// <summary>
      /// The header and footer handlers pass their HeaderFooterType to the shared EditHF and
      /// RemoveHF methods.
      /// </summary>
      private void EditHeaderHandler(object sender, ExecutedRoutedEventArgs e)
      {
         EditHF(HeaderFooterType.Header);
      }

      private void RemoveHeaderHandler(object sender, ExecutedRoutedEventArgs e)
      {
         RemoveHF(HeaderFooterType.Header);
      }

      private void EditFooterHandler(object sender, ExecutedRoutedEventArgs e)
      {
         EditHF(HeaderFooterType.Footer);
      }

      private void RemoveFooterHandler(object sender, ExecutedRoutedEventArgs e)
      {
         RemoveHF(HeaderFooterType.Footer);
      }

      #endregion


   }
}
