/*
 * Hosts a TX Text Control editor inside a WPF user control and handles its file commands, page
 * numbers in headers and footers, embedded resources, template loading and the insertion of merge,
 * if and date fields. File work goes through a FileHandler. Confirmations and annotation saving go
 * through an infrastructure client service taken from the service locator. After New and Open
 * change the document, the parent view is marked changed and the annotation text is refreshed and
 * saved. Each inserted field gets the same defaults: not editable, doubled input position, and
 * highlighting taken from _bHighlightFields. Flags stop Save As and Print from running twice at
 * once.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using ZetaLongPaths;
using TXTextControl;
using TXTextControl.DocumentServer.Fields;

using RibbonGalleryItem = System.Windows.Controls.Ribbon.RibbonGalleryItem;

#endregion




namespace Elvobex.Presentation.WPF.Module.TextEditor
{
   /// <summary>
   /// Interaction logic for NFTextEditorViewUserControl.xaml
   /// </summary>
   [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
   public partial class NFTextEditorViewUserControl : UserControl
   {
      #region Private fields

      /// <summary>
      /// Set while FileSaveAsHandler runs, so a second call that arrives during the same save
      /// returns at once. It is cleared again after the try/catch.
      /// </summary>
      private bool _bInSaveAsHandler;
      /// <summary>
      /// Set while PrintHandler runs, so a repeated call while the print dialog is open returns at
      /// once.
      /// </summary>
      private bool _bInPrintHandler;
      private DataBaseConnection _dbCon;
      /// <summary>
      /// Current field display mode. CreateMergeField uses it to choose the visible text of a new
      /// merge field.
      /// </summary>
      private FieldDisplayMode _fldDispModeCur;

      const string MsgNoFields = "The document does not contain any fields.";
      private const string MergeBlockStartPrefix = "BlockStart_";
      private const string MergeBlockEndPrefix = "BlockEnd_";
      private int _nMergedDocs;

      private readonly CompositionContainer _Container;
      private readonly FileHandler _FileHandler;
      private readonly FileDragDropHandler _FileDragDropHandler;
      private bool _LoadFileOnCreate;
      private bool _CheckedVersion;
      private readonly string _InsertTableGalleryCategory;
      private FrameBase _ObjSel;
      private readonly List<string> _StyleNames;
      private bool _FocusState;
      private bool _Loaded;
      private bool _GotFocus;
      private readonly SaveSettings _InternalSaveSettings;
      private bool _FindSelectionActive;
      private ListFormat _DefaultBulletedListFormat;
      private ListFormat _DefaultNumberedListFormat;
      private TXTextControl.WPF.Proofing.TXSpellChecker _SpellChecker;
      private TXTextControl.Proofing.UserDictionary _UserDictionary;

      #endregion

      #region Private execute and can execute event handlers for commands

      /// <summary>
      /// CanExecuteRoutedEventArgs starts with CanExecute false, so a null text control leaves Save
      /// disabled. Otherwise Save is enabled only while the file handler reports unsaved changes.
      /// </summary>
      public void CanSave( object sender, CanExecuteRoutedEventArgs e )
      {
         if( TxTextControl == null ) return;

         e.CanExecute = _FileHandler.DocumentDirty;
      }

      /// <summary>
      /// Save As is disabled whenever NFIntegrationContext.EIP is true.
      /// </summary>
      public void CanSaveAs( object sender, CanExecuteRoutedEventArgs e )
      {
         e.CanExecute = !NFIntegrationContext.EIP;
      }

      private void FileNewHandler( object sender, ExecutedRoutedEventArgs e )
      {
         // Only a control in Edit mode may be cleared. In any other mode the command does nothing.
         if( TxTextControl.EditMode != EditMode.Edit ) return;

         var notifier = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();

         if( notifier == null ) return;

         // No is the default button, and answering No leaves the content and the file name
         // untouched.
         if( notifier.ShowMessageBox( Tools.Strings.NFTextEditorViewUserControl_FileNewHandler_Möchten_Sie_den_gesamten_Inhalt_löschen_, Tools.Strings.NFTextEditorViewUserControl_FileNewHandler_Bestätigung, NFMessageBoxButton.YesNo, NFMessageBoxImage.Question, NFMessageBoxResult.No ) == NFMessageBoxResult.No ) 
         {
            return;
         }

         // The file name is cleared together with the contents, so the emptied document no longer
         // points at a previous file.
         _FileHandler.DocumentFileName = string.Empty;
         TxTextControl.ResetContents();

         // After the reset the parent view is flagged as changed and the editor text is copied
         // into the annotation before the annotation is saved.
         ParentView.TextChanged = true;
         this.RefreshAnnotationText();
         notifier.SaveCurrentAnnotation(true, false, false);

      }

      private void FileOpenHandler( object sender, ExecutedRoutedEventArgs e )
      {
         // As with New, replacing the content is allowed only in Edit mode.
         if( TxTextControl.EditMode != EditMode.Edit ) return;


         var notifier = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();

         if( notifier == null ) return;

         if( notifier.ShowMessageBox( Tools.Strings.NFTextEditorViewUserControl_FileOpenHandler_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_, Tools.Strings.NFTextEditorViewUserControl_FileNewHandler_Bestätigung, NFMessageBoxButton.YesNo, NFMessageBoxImage.Question, NFMessageBoxResult.No ) == NFMessageBoxResult.No ) 
         {
            return;
         }

         // The file name is cleared before the open attempt, so it stays empty even if FileOpen
         // fails or returns false.
         _FileHandler.DocumentFileName = string.Empty;

         try
         {
            // The annotation is refreshed and saved only when FileOpen returns true. Otherwise the
            // annotation is left as it was.
            if( _FileHandler.FileOpen() )
            {
               ParentView.TextChanged = true;
               this.RefreshAnnotationText();
               notifier.SaveCurrentAnnotation(true, false, false);
            }

            // The cursor override is cleared on both the success path and the exception path.
            Mouse.OverrideCursor = null;
         }
         catch( Exception exception )
         {
            Mouse.OverrideCursor = null;
            notifier.ShowMessageBox( Tools.Strings.NFTextEditorViewUserControl_FileOpenHandler_ + exception.Message, Tools.Strings.NFTextEditorViewUserControl_FileOpenHandler_Fehler_beim_Öffnen, NFMessageBoxButton.OK, NFMessageBoxImage.Error );
         }
      }

      private void FileSaveHandler( object sender, ExecutedRoutedEventArgs e )
      {
         var notifier = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();

         if( notifier == null ) return;

         // Copies the editor text into the annotation, then saves it with all three flags true.
         this.RefreshAnnotationText();
         notifier.SaveCurrentAnnotation(true, true, true);

         var useOverlappedFields = false;

         // Reloads the stored annotation ContentText into the editor using the annotation culture.
         // The useOverlappedFields value returned by reference is not used afterwards.
         this.LoadStringInTextEditor(this.ParentView.ViewModel.Annotation.ContentText, ParentView.ViewModel.Annotation.Culture, ref useOverlappedFields, true);
         
      }

      private void FileSaveAsHandler( object sender, ExecutedRoutedEventArgs e )
      {
         StreamType streamType = StreamType.RichTextFormat;

         // The flag is set before any work, so a re-entrant call during the dialog returns without
         // a second message box.
         if( _bInSaveAsHandler ) return; // avoid the twice message box in WPF
         _bInSaveAsHandler = true;

         // A parameter that is not a string becomes "", and an unknown string matches no case.
         // Both keep the RTF default. For example "docx" selects WordprocessingML, while "txt"
         // still saves as RichTextFormat.
         var mode = e.Parameter as string ?? "";
         switch( mode )
         {
            case "doc":
               streamType = StreamType.MSWord;
               break;
            case "docx":
               streamType = StreamType.WordprocessingML;
               break;
            case "rtf":
               streamType = StreamType.RichTextFormat;
               break;
            case "pdf":
               streamType = StreamType.AdobePDF;
               break;
            case "html":
               streamType = StreamType.HTMLFormat;
               break;
         }

         try
         {
            var fname = _FileHandler.FileSaveAs( streamType );
            // Word notes are created only when FileSaveAs returned a non-empty name and that file
            // exists. ZlpIOHelper handles the existence check so long paths work.
            if( !string.IsNullOrEmpty( fname ) && ZlpIOHelper.FileExists( fname ) )
            {
               ViewModel.CreateMsWordNotes( fname );
            }
         }
         catch( Exception exception )
         {
            var notifier = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();

            // Without the infrastructure service, the error falls back to a plain WPF MessageBox
            // with the same text and caption.
            if( notifier == null )
            {
               MessageBox.Show( Tools.Strings.NFTextEditorViewUserControl_FileSaveAsHandler_ + exception.Message, Tools.Strings.NFTextEditorViewUserControl_FileSaveAsHandler_Fehler_beim_Speichern, MessageBoxButton.OK, MessageBoxImage.Error );
            }
            else
            {
               notifier.ShowMessageBox( Tools.Strings.NFTextEditorViewUserControl_FileSaveAsHandler_ + exception.Message, Tools.Strings.NFTextEditorViewUserControl_FileSaveAsHandler_Fehler_beim_Speichern, NFMessageBoxButton.OK, NFMessageBoxImage.Error );
            }
            
         }

         // The flag is reset after the try/catch, so a failed save does not block later Save As
         // commands.
         _bInSaveAsHandler = false;
      }

      private void PrintHandler( object sender, ExecutedRoutedEventArgs e )
      {
         // avoid the twice showing of messageboxes
         if( _bInPrintHandler ) return;
         _bInPrintHandler = true;

         // Prints with a job title made of the product name, an en dash and the document title.
         TxTextControl.Print( ProductName + " – " + _FileHandler.DocumentTitle, true );

         _bInPrintHandler = false;
      }

      private void QuickPrintHandler( object sender, ExecutedRoutedEventArgs e )
      {
         // Quick print sends pages 1 through the current page count as one collated copy, using
         // the overload that takes an explicit page range.
         TxTextControl.Print( ProductName + " – " + _FileHandler.DocumentTitle, new PageRange( 1, TxTextControl.Pages ), 1, System.Printing.Collation.Collated );
      }

      private void ExitHandler( object sender, ExecutedRoutedEventArgs e ) {}
      #endregion

      #region Standard file commands

      #region FileSaveQuestion

      /// <summary>
      /// Returns true when the caller may go on: on No, or on Yes when the save left a non-empty
      /// file name. Cancel, or a Yes whose save still leaves the name empty, returns false.
      /// </summary>
      private bool FileSaveQuestion()
      {
         var result = MessageBox.Show( Tools.Strings.NFTextEditorViewUserControl_FileSaveQuestion_Save_changes_to_ + _FileHandler.DocumentTitle + "?", Tools.Strings.NFTextEditorViewUserControl_FileSaveQuestion_Question, MessageBoxButton.YesNoCancel );

         switch( result )
         {
            case MessageBoxResult.Yes:
               _FileHandler.FileSave();
               if( _FileHandler.DocumentFileName == "" )
               {
                  return false;
               }
               break;
            case MessageBoxResult.No:
               break;
            case MessageBoxResult.Cancel:
               return false;
         }

         return true;
      }

      #endregion

      #endregion

      #region RecentFiles

      private void RecentFiles_SelectionChanged( object sender, RoutedPropertyChangedEventArgs<object> e )
      {
         // e.NewValue is cast straight to RibbonGalleryItem. Any other non-null type throws
         // InvalidCastException here.
         _FileHandler.RecentFileSelected( (RibbonGalleryItem)e.NewValue );
      }

      #endregion

      #region File options

      private void HTMLOptionsHandler( object sender, ExecutedRoutedEventArgs e )
      {
         // Opens a modal HTML options dialog that shares this control's file handler.
         var htmlOpts = new HTMLOptions();
         htmlOpts.FileHandler = _FileHandler;
         htmlOpts.ShowDialog();
      }

      private void PDFOptionsHandler( object sender, ExecutedRoutedEventArgs e )
      {
         // Opens a modal PDF options dialog that shares this control's file handler.
         var pdfOpts = new PDFOptions();
         pdfOpts.FileHandler = _FileHandler;
         pdfOpts.ShowDialog();
      }

      #endregion

      #region InsertPageNumber

      /// <summary>
      /// Works on the section at the input position. It adds a header or footer only if neither the
      /// plain nor the first-page variant exists. On the section's start page it uses the
      /// first-page variant if that exists. It then adds one non-editable page number field
      /// starting at 1, and any exception is shown as an information box.
      /// </summary>
      private void InsertPageNumber( HeaderFooterType headerFooterType )
      {
         HeaderFooter headerFooter = null;

         try 
         {	        
            Section section = TxTextControl.Sections.GetItem();
            if( section == null ) return;

            switch( headerFooterType )
            {
               case HeaderFooterType.Header:

                  // for existing headers
                  if( !HeaderExists() )
                  {
                     section.HeadersAndFooters.Add( headerFooterType );
                  }

                  // Compares the section's start page with the page holding the input position. A
                  // match means the caret is on the first page of the section.
                  if( section.Start == TxTextControl.InputPosition.Page )
                  {
                     if( section.HeadersAndFooters.GetItem( HeaderFooterType.FirstPageHeader ) != null )
                     {
                        headerFooterType = HeaderFooterType.FirstPageHeader;
                     }
                        
                  }

                  headerFooter = section.HeadersAndFooters.GetItem( headerFooterType );

                  break;

               case HeaderFooterType.Footer:

                  // for existing footers
                  if( !FooterExists() )
                  {
                     section.HeadersAndFooters.Add( headerFooterType );
                  }

                  if( section.Start == TxTextControl.InputPosition.Page )
                  {
                     if( section.HeadersAndFooters.GetItem( HeaderFooterType.FirstPageFooter ) != null )
                     {
                        headerFooterType = HeaderFooterType.FirstPageFooter;
                     }
                  }

                  headerFooter = section.HeadersAndFooters.GetItem( headerFooterType );

                  break;

            }

            // A HeaderFooterType other than Header or Footer leaves headerFooter null and returns
            // without changes.
            if( headerFooter == null ) return;

            // Keeps at most one page number field per header or footer. A second call on the same
            // header or footer does nothing.
            if( headerFooter.PageNumberFields.Count > 0 ) return;
		
            var pageNumberField = new TXTextControl.PageNumberField
            {
                                   StartNumber = 1,
                                   Editable = false,
                                   DoubledInputPosition = true,
                                   ShowActivated = true
                                };

            headerFooter.PageNumberFields.Add( pageNumberField );

         }
         catch( Exception exception ) 
         {
            MessageBox.Show( exception.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Information ); 
         }
      }

      #endregion

      #region RemovePageNumber

      /// <summary>
      /// Removes the page number fields from every header and footer of the current section, but
      /// not from other sections.
      /// </summary>
      private void RemovePageNumbers()
      {
         Section section = null;

         try
         {
            section = TxTextControl.Sections.GetItem();
            if( section == null ) return;

            foreach( HeaderFooter headerFooter in section.HeadersAndFooters )
            {
               headerFooter.PageNumberFields.Clear( false );
            }
         }
         catch( Exception exception )
         {
           MessageBox.Show( exception.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Information ); 
         }

      }

     /// <summary>
     /// Checks the current section for a Header, then a FirstPageHeader. A null section throws
     /// inside the try and the method returns false.
     /// </summary>
     private bool HeaderExists()
      {
         if( TxTextControl == null ) return false;

         try
         {  
            var header = TxTextControl.Sections.GetItem().HeadersAndFooters.GetItem( HeaderFooterType.Header  ) ??
                         TxTextControl.Sections.GetItem().HeadersAndFooters.GetItem( HeaderFooterType.FirstPageHeader );

            return ( header != null );
         }
         catch {}

         return false;
      }

      /// <summary>
      /// Same check as HeaderExists for Footer and FirstPageFooter. Any exception gives false.
      /// </summary>
      private bool FooterExists()
      {
         if( TxTextControl == null ) return false;

         try
         {
            var footer = TxTextControl.Sections.GetItem().HeadersAndFooters.GetItem( HeaderFooterType.Footer  ) ??
                         TxTextControl.Sections.GetItem().HeadersAndFooters.GetItem( HeaderFooterType.FirstPageFooter );
            return ( footer != null );
         }
         catch {}

         return false;
      }

      #endregion

      #region Resource loading

      /// <summary>
      /// Reads an embedded resource of this assembly to its end as text with StreamReader's default
      /// encoding.
      /// </summary>
      static internal string GetResourceByName( string resource )
      {
         var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream( resource );
         return new StreamReader( stream ).ReadToEnd();
      }

      /// <summary>
      /// Copies the resource in 4096-byte chunks until Read returns 0. For example, a 10000-byte
      /// resource is read as 4096, 4096 and 1808 bytes. An exception while opening the reader shows
      /// an error box and returns null.
      /// </summary>
      static internal byte[] GetBinaryResourceByName( string resource )
      {
         var resourceBuffer = new byte[ 4096 ];

         var OutStream = new MemoryStream();

         BinaryReader _BinReader = null;
         try 
         {
            _BinReader = new BinaryReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream( resource ) );
         }
         catch( Exception caught ) 
         {
            MessageBox.Show( caught.Message, "Binary Resources", MessageBoxButton.OK, MessageBoxImage.Error ); 
            return null;
         }

         while( true )
         {
            int n = _BinReader.Read( resourceBuffer, 0, resourceBuffer.Length );
            if( n <= 0 ) break;
            OutStream.Write( resourceBuffer, 0, n );
         }

         return OutStream.ToArray();

      }

      #endregion

      #region TxTextControl specific functions

      private void LoadTemplateFile( string fileName, StreamType streamType )
      {
         if( string.IsNullOrEmpty( fileName ) ) return;

         // Goes ahead when the document is clean, or when it is dirty and FileSaveQuestion returns
         // true. Cancel, or an unsuccessful save, leaves the current document loaded.
         if( !_FileHandler.DocumentDirty || ( _FileHandler.DocumentDirty && FileSaveQuestion() ) )
         {
            try
            {
               // Loads the template and treats MS Word, Heiler and TX form-field formats as
               // application fields.
               TxTextControl.Load( fileName, streamType, new LoadSettings
                                                                           {
                                                                              ApplicationFieldFormat = ApplicationFieldFormat.MSWord | ApplicationFieldFormat.Heiler | ApplicationFieldFormat.MSWordTXFormFields
                                                                           } );
            }
            catch( Exception exception ) 
            {
               MessageBox.Show( exception.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Error );
            }

            // Runs even if Load threw, then clears the file name and the dirty flag. The result
            // counts as a new, unchanged, unnamed document.
            SetDefaultFieldProperties();

            _FileHandler.DocumentFileName = "";
            _FileHandler.DocumentDirty = false;
         }
      }

      private void LoadBlankDocTemplate()
      {

         var loadsettings = new LoadSettings()
                            {
                               DocumentBasePath = ""
                            };

         // Change events stay suspended while the blank template loads and its culture is set, and
         // are resumed after both steps.
         _FileHandler.SuspendChangeEvents = true;

         TxTextControl.Load( GetBinaryResourceByName(@"TX_Text_Control_Words.Templates.styles.docx"), BinaryStreamType.WordprocessingML, loadsettings );

         Title = ProductName;

         // Selects the whole document and gives it the current thread culture, so text typed later
         // starts in that culture.
         var loggedInCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
         
         TxTextControl.SelectAll();
         TxTextControl.Selection.Culture = loggedInCulture;

         _FileHandler.SuspendChangeEvents = false;
      }

      #endregion

      #region Default field properties

      /// <summary>
      /// Applies the shared field defaults to every application field in the document. Exceptions
      /// are swallowed, so fields handled before a failure keep the new values.
      /// </summary>
      public void SetDefaultFieldProperties()
      {
         try
         {
            foreach( ApplicationField applicationField in TxTextControl.ApplicationFields )
            {
               applicationField.Editable = false;
               applicationField.DoubledInputPosition = true;
               applicationField.ShowActivated = _bHighlightFields;
            }
         }
         catch
         {}
      }

      #endregion

      #region InsertMergeField()

      /// <summary>
      /// Inserts a new merge field with name at the current cursor position
      /// </summary>
      private MergeField InsertMergeField( string strName )
      {
         // In the standard version no field is inserted and null is returned, so callers must
         // handle null.
         if( IsStandardVersion )
         {
            MessageBox.Show( _StdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information );
            return null;
         }

         var mergeField = CreateMergeField( strName );
         TxTextControl.ApplicationFields.Add( mergeField.ApplicationField );

         return mergeField;
      }

      private MergeField CreateMergeField( string strName )
      {
         var mergeField = new MergeField();

         mergeField.ApplicationField.DoubledInputPosition = true;
         mergeField.ApplicationField.Editable = false;
         mergeField.ApplicationField.ShowActivated = _bHighlightFields;

         // An empty name skips naming and text, leaving the text to the field dialog used by the
         // parameterless InsertMergeField.
         if( strName != string.Empty )
         {
            mergeField.Name = strName;

            string szText;
            switch( _fldDispModeCur )
            {
               case FieldDisplayMode.ShowFieldCodes:
                  szText = "";
                  foreach( string szParam in mergeField.ApplicationField.Parameters )
                  {
                     szText = szText + " " + szParam;
                  }
                  // Field-code mode joins the parameters with spaces inside braces. Parameters "a"
                  // and "b" give "{" + TypeName + " a b }".
                  mergeField.Text = "{" + mergeField.TypeName + szText + " }";
                  break;
               case FieldDisplayMode.ShowFieldText:
               case FieldDisplayMode.PreviewFields:
                  // Text and preview modes show the name in guillemets, so "City" becomes «City».
                  mergeField.Text = "«" + strName + "»";
                  break;
            }
         }

         return mergeField;
      }

      #endregion

      private void InsertMergeField()
      {
         // Creates an unnamed field with the default properties and adds it to the document only
         // if the field dialog returns OK.
         var mergeField = CreateMergeField(string.Empty);

         if( mergeField.ShowDialog() == TXTextControl.DocumentServer.Fields.DialogResult.OK ) 
         {
            TxTextControl.ApplicationFields.Add( mergeField.ApplicationField );
         }
      }

      #region Insert If Field
      private void InsertIfField()
      {
         
            // Uses the same defaults as merge fields. The field is added only when its dialog
            // returns OK.
            var ifField = new IfField();

            ifField.ApplicationField.DoubledInputPosition = true;
            ifField.ApplicationField.Editable = false;
            ifField.ApplicationField.ShowActivated = _bHighlightFields;

            if( ifField.ShowDialog() == TXTextControl.DocumentServer.Fields.DialogResult.OK ) 
            {
                  TxTextControl.ApplicationFields.Add( ifField.ApplicationField );
            }
         
      }

      #endregion

      #region Insert Date Field
      private void InsertDateField()
      {
            // Uses the same defaults as the other fields, and is inserted only after the dialog
            // returns OK.
            var dateField = new DateField();

            dateField.ApplicationField.DoubledInputPosition = true;
            dateField.ApplicationField.Editable = false;
            dateField.ApplicationField.ShowActivated = _bHighlightFields;

            if( dateField.ShowDialog() == TXTextControl.DocumentServer.Fields.DialogResult.OK ) 
            {
                  TxTextControl.ApplicationFields.Add( dateField.ApplicationField );
            }
      }
      #endregion


   }
}
