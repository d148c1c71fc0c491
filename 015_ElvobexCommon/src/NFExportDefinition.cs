/*
 * Holds every setting for one export run as a bindable object that can be serialized: which
 * repository and project to read, which kind of target to write, and which content, sorting,
 * layout and PDF options apply. Almost every setting is a backing field plus a property whose
 * setter stores the value and raises PropertyChanged only when it differs from the stored one, so
 * bound views update without echo loops. A few setters cascade. ExportTarget resets dependent
 * options and refreshes every computed flag through NotifyAllPropertyChanged. SelectedSortType
 * switches exactly one of three sort flags on. The integer selection drives the project-placement
 * enum. The read-only flags near the end store nothing and are computed from the current settings
 * on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;

using Elvobex.Tools;

namespace Elvobex.Common
{
   /// <summary>
   /// Both Serializable and DataContract apply, and only members carrying DataMember belong to the
   /// data contract, so RelationColumnNames, the computed flags and the event are left out of it.
   /// </summary>
   [Serializable]
   [DataContract]
   public class NFExportDefinition : INotifyPropertyChanged
   {
      /// <summary>
      /// Sets up the collections that the field initializers do not cover; SortTypes receives its
      /// three display strings in the fixed order that the SelectedSortType setter matches by
      /// index.
      /// </summary>
      public NFExportDefinition()
      {
         // The selection list is built from a one-element list holding an empty string and is
         // cleared on the next line, so it ends up with no entries.
         RelationColumnNames = new NFSelectionList<string>(new List<string> { "" });
         RelationColumnNames.Clear();
         RelationColumnTitles = new List<string>();

         Bookmarks = new ObservableCollection<string>();

         // Order matters: in the SelectedSortType setter, index 0 maps to SortBySortIndex, 1 to
         // SortByTitle and 2 to SortByReferencedOn, and that mapping runs only while exactly three
         // entries are present.
         SortTypes = new ObservableCollection<string>
         {
            Strings.NFExportSecondPageViewModel_NFExportSecondPageViewModel_Manuell,
            Strings.NFExportSecondPageViewModel_NFExportSecondPageViewModel_Titel,
            Strings.NFExportSecondPageViewModel_NFExportSecondPageViewModel_Datum
         };
      }

      /// <summary>
      /// The properties below share one pattern: the setter compares with the backing field and
      /// raises PropertyChanged under the property's own name only on a real change, and strings
      /// compare by value, so assigning an equal string raises nothing.
      /// </summary>
      private string _EnginePostfix = "";
      [DataMember]
      public string EnginePostfix
      {
         get { return _EnginePostfix; }
         set { if (value != _EnginePostfix) { _EnginePostfix = value; NotifyPropertyChanged("EnginePostfix"); } }
      }

      private string _TargetEnginePostfix = "";
      [DataMember]
      public string TargetEnginePostfix
      {
         get { return _TargetEnginePostfix; }
         set { if (value != _TargetEnginePostfix) { _TargetEnginePostfix = value; NotifyPropertyChanged("TargetEnginePostfix"); } }
      }

      /// <summary>
      /// The identifier properties here start at Guid.Empty, and nothing in this class checks them,
      /// so an empty Guid is stored and passed on like any other value.
      /// </summary>
      private Guid _RepositoryGuid = Guid.Empty;
      [DataMember]
      public Guid RepositoryGuid
      {
         get { return _RepositoryGuid; }
         set { if (value != _RepositoryGuid) { _RepositoryGuid = value; NotifyPropertyChanged("RepositoryGuid"); } }
      }

      private Guid _TargetRepositoryGuid = Guid.Empty;
      [DataMember]
      public Guid TargetRepositoryGuid
      {
         get { return _TargetRepositoryGuid; }
         set { if (value != _TargetRepositoryGuid) { _TargetRepositoryGuid = value; NotifyPropertyChanged("TargetRepositoryGuid"); } }
      }

      private Guid _ProjectGuid = Guid.Empty;
      [DataMember]
      public Guid ProjectGuid
      {
         get { return _ProjectGuid; }
         set { if (value != _ProjectGuid) { _ProjectGuid = value; NotifyPropertyChanged("ProjectGuid"); } }
      }

      /// <summary>
      /// Defaults to Nfx, which matches WithFiles starting out true, the value the setter below
      /// forces for that target.
      /// </summary>
      private NFExportTarget _ExportTarget = NFExportTarget.Nfx;
      [DataMember]
      public NFExportTarget ExportTarget
      {
         get { return _ExportTarget; }
         set 
         { 
            if (value != _ExportTarget)
            {
               _ExportTarget = value;
               NotifyPropertyChanged("ExportTarget");
               // Raises change events for the computed target flags in one batch, before the
               // resets below run; each of those resets then raises its own event through its
               // setter, so listeners can see two rounds of notifications for one change of
               // target.
               NotifyAllPropertyChanged();

               // Any target other than TextDocument puts the text-document destination back to
               // NewFile; for example, switching from TextDocument with ExistingFile to Pdf leaves
               // ExportTextDocumentTarget at NewFile, and switching back to TextDocument keeps
               // NewFile.
               if (_ExportTarget != NFExportTarget.TextDocument)
               {
                  ExportTextDocumentTarget = NFExportTextDocumentTarget.NewFile;
               }
               // Only Nfx forces WithFiles on; every other target keeps whatever WithFiles held
               // before.
               if (_ExportTarget == NFExportTarget.Nfx)
               {
                  WithFiles = true;
               }
               // The target location is cleared on every change of target, so a path entered for
               // the previous kind of target does not stay in place for the new one.
               TargetUri = "";
            }
         }
      }

      private NFExportTextDocumentTarget _ExportTextDocumentTarget = NFExportTextDocumentTarget.NewFile;
      [DataMember]
      public NFExportTextDocumentTarget ExportTextDocumentTarget
      {
         get { return _ExportTextDocumentTarget; }
         // Besides its own name, the setter raises the two derived flags that read this value, so
         // views bound to ExportTextDocumentTargetIsExistingDocument or
         // ExportTextDocumentTargetIsProject refresh together with it.
         set { if (value != _ExportTextDocumentTarget) 
               {
                  _ExportTextDocumentTarget = value; 
                  NotifyPropertyChanged("ExportTextDocumentTarget");
                  NotifyPropertyChanged("ExportTextDocumentTargetIsExistingDocument");
                  NotifyPropertyChanged("ExportTextDocumentTargetIsProject");
               } 
            }
      }

      private NFExportTextDocumentToProjectType _ExportTextDocumentToProjectType = NFExportTextDocumentToProjectType.NewStructureNodeSibbling;
      [DataMember]
      public NFExportTextDocumentToProjectType ExportTextDocumentToProjectType
      {
         get { return _ExportTextDocumentToProjectType; }
         // Also raises ExportTextDocumentTargetIsContextNode, the only computed flag that reads
         // this value.
         set { if (value != _ExportTextDocumentToProjectType) 
               {
                  _ExportTextDocumentToProjectType = value; 
                  NotifyPropertyChanged("ExportTextDocumentToProjectType");
                  NotifyPropertyChanged("ExportTextDocumentTargetIsContextNode");
               } 
             }
      }

      private string _TextDocumentToProjectTitle = string.Empty;
      [DataMember]
      public string TextDocumentToProjectTitle
      {
         get { return _TextDocumentToProjectTitle; }
         set { if (value != _TextDocumentToProjectTitle) { _TextDocumentToProjectTitle = value; NotifyPropertyChanged("TextDocumentToProjectTitle"); } }
      }   

      /// <summary>
      /// Integer mirror of ExportTextDocumentToProjectType, starting at the same enum default cast
      /// to int.
      /// </summary>
      private int _SelectedExportTextDocumentToProjectType = (int)(NFExportTextDocumentToProjectType.NewStructureNodeSibbling);
      [DataMember]
      public int SelectedExportTextDocumentToProjectType
      {
         set
         {
            if (value != _SelectedExportTextDocumentToProjectType)
            {
               _SelectedExportTextDocumentToProjectType = value;
               NotifyPropertyChanged("SelectedExportTextDocumentToProjectType");
               // Casts the stored int to the enum and assigns it, which raises that property's own
               // events; the link runs one way, so setting ExportTextDocumentToProjectType
               // directly leaves this int unchanged, and an int with no matching enum member is
               // cast as it is.
               ExportTextDocumentToProjectType = (NFExportTextDocumentToProjectType)_SelectedExportTextDocumentToProjectType;
            }
         }
         get { return _SelectedExportTextDocumentToProjectType; }
      }

      private Guid _SelectedTextExportTemplateSetNodeId = Guid.Empty;
      [DataMember]
      public Guid SelectedTextExportTemplateSetNodeId
      {
         get { return _SelectedTextExportTemplateSetNodeId; }
         set { if (value != _SelectedTextExportTemplateSetNodeId){ _SelectedTextExportTemplateSetNodeId = value; NotifyPropertyChanged("SelectedTextExportTemplateSetNodeId"); } }
      }    

      /// <summary>
      /// Besides ordinary assignment, this value is reset to an empty string by the ExportTarget
      /// setter whenever the target changes.
      /// </summary>
      private string _TargetUri = "";
      [DataMember]
      public string TargetUri
      {
         get {return _TargetUri;}
         set { if (value != _TargetUri) { _TargetUri = value; NotifyPropertyChanged("TargetUri"); } }
      }

      private bool _CreateNewTarget = true;

      private bool _AsTemplate = false;
      [DataMember]
      public bool AsTemplate
      {
         get { return _AsTemplate; }
         set { if (value != _AsTemplate) { _AsTemplate = value; NotifyPropertyChanged("AsTemplate"); } }
      }

      private bool _FirstSynchronization = false;
      [DataMember]
      public bool FirstSynchronization
      {
         get { return _FirstSynchronization; }
         set { if (value != _FirstSynchronization) { _FirstSynchronization = value; NotifyPropertyChanged("FirstSynchronization"); } }
      }

      private bool _ExportProject = true;
      [DataMember]
      public bool ExportProject
      {
         get { return _ExportProject; }
         set { if (value != _ExportProject) { _ExportProject = value; NotifyPropertyChanged("ExportProject"); } }
      }

      private bool _CompleteSubtree = true;
      [DataMember]
      public bool CompleteSubtree
      {
         get { return _CompleteSubtree; }
         set { if (value != _CompleteSubtree) { _CompleteSubtree = value; NotifyPropertyChanged("CompleteSubtree"); } }
      }

      /// <summary>
      /// The setter accepts any int, including zero or negative values; no range is enforced in
      /// this class.
      /// </summary>
      private int _MaxExportDepth = 1;
      [DataMember]
      public int MaxExportDepth
      {
         get { return _MaxExportDepth; }
         set { if (value != _MaxExportDepth) { _MaxExportDepth = value; NotifyPropertyChanged("MaxExportDepth"); } }
      }

      private NFDomainObjectType _SourceRootType = NFDomainObjectType.Project;
      [DataMember]
      public NFDomainObjectType SourceRootType
      {
         get { return _SourceRootType; }
         set { if (value != _SourceRootType) { _SourceRootType = value; NotifyPropertyChanged("SourceRootType"); } }
      }

      /// <summary>
      /// The change check compares list references, so assigning the same instance raises nothing,
      /// and adding or removing Guids inside the list raises no PropertyChanged either.
      /// </summary>
      private IList<Guid> _SourceRootGuidList = new List<Guid>();
      [DataMember]
      public IList<Guid> SourceRootGuidList
      {
         get { return _SourceRootGuidList; }
         set { if (value != _SourceRootGuidList) { _SourceRootGuidList = value; NotifyPropertyChanged("SourceRootGuidList"); } }
      }

      private string _SourceRootTitle = "";
      [DataMember]
      public string SourceRootTitle
      {
         get { return _SourceRootTitle; }
         set { if (value != _SourceRootTitle) { _SourceRootTitle = value; NotifyPropertyChanged("SourceRootTitle"); } }
      }

      private bool _FileStoreFilesystem = false;
      [DataMember]
      public bool FileStoreFilesystem
      {
         get { return _FileStoreFilesystem; }
         set { if (value != _FileStoreFilesystem) { _FileStoreFilesystem = value; NotifyPropertyChanged("FileStoreFilesystem"); } }
      }

      private string _FilesBasePath = "";
      [DataMember]
      public string FilesBasePath
      {
         get { return _FilesBasePath; }
         set 
         {
            // verhindert Fehler beim Laden von Daten ohne Pfade
            if (_FilesBasePath == null)
               _FilesBasePath = "";
            // The null repair touches only the backing field before the comparison; assigning null
            // as the new value still differs from an empty string, so it is stored and announced.
            if (value != _FilesBasePath) 
            { 
               _FilesBasePath = value;
               NotifyPropertyChanged("FilesBasePath"); 
            } 
         }
      }

      private string _Bookmark = "";
      [DataMember]
      public string Bookmark
      {
         get { return _Bookmark; }
         set { if (value != _Bookmark) { _Bookmark = value; NotifyPropertyChanged("Bookmark"); } }
      }

      private string _AtBookmark = "";
      [DataMember]
      public string AtBookmark
      {
         get{ return _AtBookmark;}
         set{ if (value != _AtBookmark) { _AtBookmark = value; NotifyPropertyChanged("AtBookmark"); } }
      }

      /// <summary>
      /// The private setter means outside code changes the contents, not the instance; the
      /// collection raises its own collection-change notifications as items are added or removed.
      /// </summary>
      [DataMember]
      public ObservableCollection<string> Bookmarks { get; private set; }

      /// <summary>
      /// InsertBefore, InsertAfter, InsertReplace and Append are independent flags: no setter here
      /// clears the others, so nothing in this class keeps them mutually exclusive.
      /// </summary>
      private bool _InsertBefore = false;
      [DataMember]
      public bool InsertBefore
      {
         get { return _InsertBefore; }
         set { if (value != _InsertBefore) { _InsertBefore = value; NotifyPropertyChanged("InsertBefore"); } }
      }

      private bool _InsertAfter = false;
      [DataMember]
      public bool InsertAfter
      {
         get { return _InsertAfter; }
         set { if (value != _InsertAfter) { _InsertAfter = value; NotifyPropertyChanged("InsertAfter"); } }
      }

      private bool _InsertReplace = false;
      [DataMember]
      public bool InsertReplace
      {
         get { return _InsertReplace; }
         set { if (value != _InsertReplace) { _InsertReplace = value; NotifyPropertyChanged("InsertReplace"); } }
      }

      private bool _Append = true;
      [DataMember]
      public bool Append
      {
         get { return _Append; }
         set { if (value != _Append) { _Append = value; NotifyPropertyChanged("Append"); } }
      }


      private int _TargetStructureLevel = 1;
      [DataMember]
      public int TargetStructureLevel
      {
         get { return _TargetStructureLevel; }
         set { if (value != _TargetStructureLevel) { _TargetStructureLevel = value; NotifyPropertyChanged("TargetStructureLevel"); } }
      }

      /// <summary>
      /// When an instance is loaded through a data-contract serializer the constructor does not
      /// run, so the entries here come from the stored data rather than from the three strings the
      /// constructor adds.
      /// </summary>
      [DataMember]
      public ObservableCollection<string> SortTypes { get; private set; }

      private string _SelectedSortType = "";
      [DataMember]
      public string SelectedSortType
      {
         get { return _SelectedSortType; }
         set 
         {
            if (value != _SelectedSortType)
            {
               _SelectedSortType = value;
               NotifyPropertyChanged("SelectedSortType");

               // All three flags are cleared first, and each clear raises its own event if the
               // flag was set; a value matching none of the entries, or an empty string, leaves
               // every sort flag false.
               SortBySortIndex = false;
               SortByTitle = false;
               SortByReferencedOn = false;

               // The lookup by index runs only with exactly three entries; for example, selecting
               // the string stored at index 1 turns SortByTitle on and leaves SortBySortIndex and
               // SortByReferencedOn false.
               if ((SortTypes != null) && (SortTypes.Count == 3))
               {
                  if (_SelectedSortType == SortTypes[0])
                  {
                     SortBySortIndex = true;
                  }

                  else if (_SelectedSortType == SortTypes[1])
                  {
                     SortByTitle = true;
                  }
                  else if (_SelectedSortType == SortTypes[2])
                  {
                     SortByReferencedOn = true;
                  }
               }
            }
         
         }
      }

      private bool _WithContext = true;
      [DataMember]
      public bool WithContext
      {
         get { return _WithContext; }
         set { if (value != _WithContext) { _WithContext = value; NotifyPropertyChanged("WithContext"); } }
      }

      private bool _CreateStructuredList = true;
      [DataMember]
      public bool CreateStructuredList
      {
         get { return _CreateStructuredList; }
         set { if (value != _CreateStructuredList) { _CreateStructuredList = value; NotifyPropertyChanged("CreateStructuredList"); } }
      }

      private bool _OnlyStructureNodes = false;
      [DataMember]
      public bool OnlyStructureNodes
      {
         get { return _OnlyStructureNodes; }
         set { if (value != _OnlyStructureNodes) { _OnlyStructureNodes = value; NotifyPropertyChanged("OnlyStructureNodes"); } }
      }

      private bool _WithListItems = true;
      [DataMember]
      public bool WithListItems
      {
         get { return _WithListItems; }
         set { if (value != _WithListItems) { _WithListItems = value; NotifyPropertyChanged("WithListItems"); } }
      }

      private bool _WithDates = false;
      [DataMember]
      public bool WithDates
      {
         get { return _WithDates; }
         set { if (value != _WithDates) { _WithDates = value; NotifyPropertyChanged("WithDates"); } }
      }

      private bool _WithTitles = true;
      [DataMember]
      public bool WithTitles
      {
         get { return _WithTitles; }
         set { if (value != _WithTitles) { _WithTitles = value; NotifyPropertyChanged("WithTitles"); } }
      }

      private bool _PreserveTextformat = true;
      [DataMember]
      public bool PreserveTextformat
      {
         get { return _PreserveTextformat; }
         set { if (value != _PreserveTextformat) { _PreserveTextformat = value; NotifyPropertyChanged("PreserveTextformat"); } }
      }

      private bool _FootNotesPerChildNode = false;
      [DataMember]
      public bool FootNotesPerChildNode
      {
         get { return _FootNotesPerChildNode; }
         set { if (value != _FootNotesPerChildNode) { _FootNotesPerChildNode = value; NotifyPropertyChanged("FootNotesPerChildNode"); } }
      }

      private bool _AmericanQuotation = false;
      [DataMember]
      public bool AmericanQuotation
      {
         get { return _AmericanQuotation; }
         set { if (value != _AmericanQuotation) { _AmericanQuotation = value; NotifyPropertyChanged("AmericanQuotation"); } }
      }

      private bool _RelationsAsTable = false;
      [DataMember]
      public bool RelationsAsTable
      {
         get { return _RelationsAsTable; }
         set { if (value != _RelationsAsTable) { _RelationsAsTable = value; NotifyPropertyChanged("RelationsAsTable"); } }
      }

      /// <summary>
      /// This is not a data member, unlike RelationColumnTitles beside it, so its entries are not
      /// written by data-contract serialization, and replacing it raises no PropertyChanged.
      /// </summary>
      public NFSelectionList<string> RelationColumnNames { get; set; }

      [DataMember]
      public List<string> RelationColumnTitles { get; set; }

      private bool _WithRelationColumns = false;
      [DataMember]
      public bool WithRelationColumns
      {
         get { return _WithRelationColumns; }
         set { if (value != _WithRelationColumns) { _WithRelationColumns = value; NotifyPropertyChanged("WithRelationColumns"); } }
      }

      private bool _WithRemarks = true;
      [DataMember]
      public bool WithRemarks
      {
         get { return _WithRemarks; }
         set { if (value != _WithRemarks) { _WithRemarks = value; NotifyPropertyChanged("WithRemarks"); } }
      }

      private bool _WithAnnotations = true;
      [DataMember]
      public bool WithAnnotations
      {
         get { return _WithAnnotations; }
         set { if (value != _WithAnnotations) { _WithAnnotations = value; NotifyPropertyChanged("WithAnnotations"); } }
      }

      private bool _WithAttachments = true;
      [DataMember]
      public bool WithAttachments
      {
         get { return _WithAttachments; }
         set { if (value != _WithAttachments) { _WithAttachments = value; NotifyPropertyChanged("WithAttachments"); } }
      }

      private bool _WithAuthorizationContexts = true;
      [DataMember]
      public bool WithAuthorizationContexts
      {
         get { return _WithAuthorizationContexts; }
         set { if (value != _WithAuthorizationContexts) { _WithAuthorizationContexts = value; NotifyPropertyChanged("WithAuthorizationContexts"); } }
      }

      /// <summary>
      /// The ExportTarget setter sets this back to true each time the target becomes Nfx,
      /// overriding an earlier false.
      /// </summary>
      private bool _WithFiles = true;
      [DataMember]
      public bool WithFiles
      {
         get { return _WithFiles; }
         set { if (value != _WithFiles) { _WithFiles = value; NotifyPropertyChanged("WithFiles"); } }
      }

      private bool _OpenTarget = true;
      [DataMember]
      public bool OpenTarget
      {
         get { return _OpenTarget; }
         set { if (value != _OpenTarget) { _OpenTarget = value; NotifyPropertyChanged("OpenTarget"); } }
      }

      private bool _WithRelationColumnAnnotationsForTable = true;
      [DataMember]
      public bool WithRelationColumnAnnotationsForTable
      {
         get { return _WithRelationColumnAnnotationsForTable; }
         set { if (value != _WithRelationColumnAnnotationsForTable) { _WithRelationColumnAnnotationsForTable = value; NotifyPropertyChanged("WithRelationColumnAnnotationsForTable"); } }
      }

      private bool _WithDescStructureNodesForTable = false;
      [DataMember]
      public bool WithDescStructureNodesForTable
      {
         get { return _WithDescStructureNodesForTable; }
         set { if (value != _WithDescStructureNodesForTable) { _WithDescStructureNodesForTable = value; NotifyPropertyChanged("WithDescStructureNodesForTable"); } }
      }

      private bool _WithStructureNodeTitleForTable = true;
      [DataMember]
      public bool WithStructureNodeTitleForTable
      {
         get { return _WithStructureNodeTitleForTable; }
         set { if (value != _WithStructureNodeTitleForTable) { _WithStructureNodeTitleForTable = value; NotifyPropertyChanged("WithStructureNodeTitleForTable"); } }
      }

      private bool _WithStructureNodeAnnotationsForTable = true;
      [DataMember]
      public bool WithStructureNodeAnnotationsForTable
      {
         get { return _WithStructureNodeAnnotationsForTable; }
         set { if (value != _WithStructureNodeAnnotationsForTable) { _WithStructureNodeAnnotationsForTable = value; NotifyPropertyChanged("WithStructureNodeAnnotationsForTable"); } }
      }


      private bool _WithRelationRowNamesForTable = true;
      [DataMember]
      public bool WithRelationRowNamesForTable
      {
         get { return _WithRelationRowNamesForTable; }
         set { if (value != _WithRelationRowNamesForTable) { _WithRelationRowNamesForTable = value; NotifyPropertyChanged("WithRelationRowNamesForTable"); } }
      }

      private bool _OnlyConflictsForTable = false;
      [DataMember]
      public bool OnlyConflictsForTable
      {
         get { return _OnlyConflictsForTable; }
         set { if (value != _OnlyConflictsForTable) { _OnlyConflictsForTable = value; NotifyPropertyChanged("OnlyConflictsForTable"); } }
      }


      /// <summary>
      /// Before any sort selection, this starts true while SelectedSortType is still empty, because
      /// the field initializers do not go through the mapping in the SelectedSortType setter.
      /// </summary>
      private bool _SortBySortIndex = true;
      [DataMember]
      public bool SortBySortIndex
      {
         get { return _SortBySortIndex; }
         set { if (value != _SortBySortIndex) { _SortBySortIndex = value; NotifyPropertyChanged("SortBySortIndex"); } }
      }

      private bool _SortByTitle = false;
      [DataMember]
      public bool SortByTitle
      {
         get { return _SortByTitle; }
         set { if (value != _SortByTitle) { _SortByTitle = value; NotifyPropertyChanged("SortByTitle"); } }
      }

      private bool _SortByReferencedOn = false; 
      [DataMember]
      public bool SortByReferencedOn
      {
         get { return _SortByReferencedOn; }
         set { if (value != _SortByReferencedOn) { _SortByReferencedOn = value; NotifyPropertyChanged("SortByReferencedOn"); } }
      }
      /// <summary>
      /// The sort direction is independent of which sort flag is active, and SelectedSortType
      /// leaves it unchanged.
      /// </summary>
      private bool _SortDescending = false;
   
      [DataMember]
      public bool SortDescending
      {
         get { return _SortDescending; }
         set { if (value != _SortDescending) { _SortDescending = value; NotifyPropertyChanged("SortDescending"); } }
      }

      private bool _Landscape = false;
      [DataMember]
      public bool Landscape
      {
         get { return _Landscape; }
         set { if (value != _Landscape) { _Landscape = value; NotifyPropertyChanged("Landscape"); } }
      }

      private string _DocxTemplateFilename = "";
      [DataMember]
      public string DocxTemplateFilename
      {
         get { return _DocxTemplateFilename; }
         set { if (value != _DocxTemplateFilename) { _DocxTemplateFilename = value; NotifyPropertyChanged("DocxTemplateFilename"); } }
      }
      
      private string _DocxHeadingStylePrefix = "";
      [DataMember]
      public string DocxHeadingStylePrefix
      {
         get { return _DocxHeadingStylePrefix; }
         set { if (value != _DocxHeadingStylePrefix) { _DocxHeadingStylePrefix = value; NotifyPropertyChanged("DocxHeadingStylePrefix"); } }
      }

      /// <summary>
      /// Optionales Secret des Quellprojekts.
      /// </summary>
      [DataMember]
      public string Secret { get; set; }

      /// <summary>
      /// Optionales Secret des Zielprojekts.
      /// </summary>
      [DataMember]
      public string TargetSecret { get; set; }

      /// <summary>
      /// Without an access modifier this field is private by default, like the others in the class.
      /// </summary>
      bool _ResolveLinks = false;
      [DataMember]
      public bool ResolveLinks
      {
         get { return _ResolveLinks; }
         set { if (value != _ResolveLinks) { _ResolveLinks = value; NotifyPropertyChanged("ResolveLinks"); } }
      }

      private bool _UseListItemsFilter = true;
      [DataMember]
      public bool UseListItemsFilter
      {
         get { return _UseListItemsFilter; }
         set { if (value != _UseListItemsFilter) { _UseListItemsFilter = value; NotifyPropertyChanged("UseListItemsFilter"); } }
      }

      private bool _UseListItemsSorting = true;
      [DataMember]
      public bool UseListItemsSorting
      {
         get { return _UseListItemsSorting; }
         set { if (value != _UseListItemsSorting) { _UseListItemsSorting = value; NotifyPropertyChanged("UseListItemsSorting"); } }
      }

      private bool _PdfExportRecognizeAttachedPages = true;
      [DataMember]
      public bool PdfExportRecognizeAttachedPages
      {
         get { return _PdfExportRecognizeAttachedPages; }
         // Also triggers NotifyAllPropertyChanged, so PdfExportEachPageOncePossible, which reads
         // this flag, is re-evaluated by bound views.
         set { if (value != _PdfExportRecognizeAttachedPages) { _PdfExportRecognizeAttachedPages = value; NotifyPropertyChanged("PdfExportRecognizeAttachedPages"); NotifyAllPropertyChanged(); } }
      }


      /// <summary>
      /// The value is stored whether or not PdfExportEachPageOncePossible is true at the time; the
      /// setter does not consult that flag.
      /// </summary>
      private bool _PdfExportEachPageOnce = false;
      [DataMember]
      public bool PdfExportEachPageOnce
      {
         get { return _PdfExportEachPageOnce; }
         set { if (value != _PdfExportEachPageOnce) { _PdfExportEachPageOnce = value; NotifyPropertyChanged("PdfExportEachPageOnce"); } }
      }

      private bool _PdfExportShowSource = true;
      [DataMember]
      public bool PdfExportShowSource
      {
         get { return _PdfExportShowSource; }
         set { if (value != _PdfExportShowSource) { _PdfExportShowSource = value; NotifyPropertyChanged("PdfExportShowSource"); } }
      }

      private bool _PdfExportShowSourceWithTitleAndRemarks = false;
      [DataMember]
      public bool PdfExportShowSourceWithTitleAndRemarks
      {
         get { return _PdfExportShowSourceWithTitleAndRemarks; }
         set { if (value != _PdfExportShowSourceWithTitleAndRemarks) { _PdfExportShowSourceWithTitleAndRemarks = value; NotifyPropertyChanged("PdfExportShowSourceWithTitleAndRemarks"); } }
      }

      private bool _PdfExportAutoLandscape = false;
      [DataMember]
      public bool PdfExportAutoLandscape
      {
         get { return _PdfExportAutoLandscape; }
         set { if (value != _PdfExportAutoLandscape) { _PdfExportAutoLandscape = value; NotifyPropertyChanged("PdfExportAutoLandscape"); } }
      }

      /// <summary>
      /// The synchronization identifiers and secrets below are plain auto-properties: they start at
      /// Guid.Empty or null and raise no PropertyChanged, so a bound view does not see later
      /// changes to them.
      /// </summary>
      [DataMember]
      public Guid SyncLocalRepositoryGuid { get; set; }

      [DataMember]
      public Guid SyncLocalProjectGuid { get; set; }

      [DataMember]
      public Guid SyncRemoteRepositoryGuid { get; set; }

      [DataMember]
      public Guid SyncRemoteProjectGuid { get; set; }

      [DataMember]
      public string SyncLocalSecret { get; set; }

      [DataMember]
      public string SyncRemoteSecret { get; set; }

      /// <summary>
      /// The computed flags below hold no state and are recomputed on each read; listeners learn of
      /// their changes only when NotifyAllPropertyChanged or a related setter raises their names.
      /// </summary>
      public bool ExportToNfx { get { return (ExportTarget == NFExportTarget.Nfx); } }

      public bool ExportToTextDocument { get { return (ExportTarget == NFExportTarget.TextDocument); } }

      public bool ExportToPdf { get { return (ExportTarget == NFExportTarget.Pdf); } }

      public bool ExportToTextDocumentOrPdf { get { return (ExportTarget == NFExportTarget.TextDocument || ExportTarget == NFExportTarget.Pdf); } }

      /// <summary>
      /// ExportAsCopy and ExportToRepositoryPossible, further down, are both true exactly when the
      /// target is Repository.
      /// </summary>
      public bool ExportAsCopy { get { return (ExportTarget == NFExportTarget.Repository); } }

      /// <summary>
      /// Detail options are offered for TextDocument only, plus any other target that is not NFX,
      /// Repository or Pdf.
      /// </summary>
      public bool DetailOptionsAvailable { get { return (ExportTarget != NFExportTarget.Nfx && ExportTarget != NFExportTarget.Repository && ExportTarget != NFExportTarget.Pdf); } }
      
      /// <summary>
      /// True for Pdf, and for TextDocument unless its destination is a project: TextDocument with
      /// ExistingFile gives true, TextDocument with Project gives false, and Nfx or Repository give
      /// false.
      /// </summary>
      public bool OpenTargetPossible { get { return (ExportTarget == NFExportTarget.TextDocument && ExportTextDocumentTarget != NFExportTextDocumentTarget.Project) || ExportTarget == NFExportTarget.Pdf; } }

      /// <summary>
      /// This depends on SourceRootType rather than on the target, and that setter raises only its
      /// own name, so this flag is re-announced only through NotifyAllPropertyChanged.
      /// </summary>
      public bool SubStructurePossible { get { return SourceRootType != NFDomainObjectType.Project; } }
      
      /// <summary>
      /// Files can be included only for Nfx and Repository targets; TextDocument and Pdf give
      /// false.
      /// </summary>
      public bool WithFilesPossible { get { return (ExportTarget == NFExportTarget.Nfx || ExportTarget == NFExportTarget.Repository); } }

      public bool ExportToRepositoryPossible { get { return (ExportTarget == NFExportTarget.Repository); } }

      /// <summary>
      /// These two flags are re-announced by the ExportTextDocumentTarget setter, not by
      /// NotifyAllPropertyChanged.
      /// </summary>
      public bool ExportTextDocumentTargetIsExistingDocument { get { return (ExportTextDocumentTarget == NFExportTextDocumentTarget.ExistingFile); } }
      public bool ExportTextDocumentTargetIsProject { get { return (ExportTextDocumentTarget == NFExportTextDocumentTarget.Project); } }

      public bool ExportTextDocumentTargetIsContextNode { get { return (ExportTextDocumentToProjectType == NFExportTextDocumentToProjectType.ContextStructureNode); } }

      /// <summary>
      /// Requires both conditions: Pdf with PdfExportRecognizeAttachedPages true gives true, Pdf
      /// with it false gives false, and any other target gives false.
      /// </summary>
      public bool PdfExportEachPageOncePossible { get { return (ExportTarget == NFExportTarget.Pdf) && PdfExportRecognizeAttachedPages; } }
      /// <summary>
      /// Raises PropertyChanged for each computed target flag plus TargetUri and ExportProject in
      /// one pass; ExportTarget and PdfExportRecognizeAttachedPages call it, and it is public, so
      /// code outside the class may call it as well.
      /// </summary>
      public void NotifyAllPropertyChanged()
      {
         NotifyPropertyChanged("ExportToNfx");
         NotifyPropertyChanged("ExportToTextDocument");
         NotifyPropertyChanged("ExportToPdf");
         NotifyPropertyChanged("ExportToTextDocumentOrPdf");
         NotifyPropertyChanged("ExportAsCopy");
         NotifyPropertyChanged("TargetUri");
         NotifyPropertyChanged("ExportProject");
         NotifyPropertyChanged("DetailOptionsAvailable");
         NotifyPropertyChanged("ExportToRepositoryPossible");
         NotifyPropertyChanged("OpenTargetPossible");
         NotifyPropertyChanged("SubStructurePossible");
         NotifyPropertyChanged("WithFilesPossible");
         NotifyPropertyChanged("PdfExportEachPageOncePossible");
      }
      #region INotifyPropertyChanged Members
      /// <summary>
      /// Tritt auf, wenn sich ein Eigenschaftswert ändert
      /// </summary>
      [field: NonSerialized]
      public event PropertyChangedEventHandler PropertyChanged;
      #endregion 

      /// <summary>
      /// (Aus-)Löst den Geänderte-Eigenschaftswerte-Event für die angegebene Eigenschaft.
      /// </summary>
      /// <param name="info">Name der Eigenschaft, die einen geänderten Wert enthält</param>
      public void NotifyPropertyChanged(String info)
      {
         // The null check skips raising when no handler is attached; the event field is
         // NonSerialized and carries no DataMember, so a deserialized instance starts with no
         // handlers until views subscribe again.
         if (null != PropertyChanged)
         {
            // Each call creates a new PropertyChangedEventArgs and runs the attached handlers
            // synchronously on the calling thread, in the order the setters above make their
            // calls.
            PropertyChanged(this, new PropertyChangedEventArgs(info));
         }
      }
  }
}
