using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZetaLongPaths;

namespace Elvobex.Common
{
  [Serializable]
  [DataContract]
  public class NFImportDefinition : INotifyPropertyChanged
  {
    /// <summary>
    /// This and the like-shaped properties below compare with != before storing, so setting the
    /// current value again raises no PropertyChanged event.
    /// </summary>
    private string _EnginePostfix = "";
    [DataMember]
    public string EnginePostfix
    {
      get { return _EnginePostfix; }
      set { if (value != _EnginePostfix) { _EnginePostfix = value; NotifyPropertyChanged("EnginePostfix"); } }
    }
    private string _SourceEnginePostfix = "";
    [DataMember]
    public string SourceEnginePostfix
    {
      get { return _SourceEnginePostfix; }
      set { if (value != _SourceEnginePostfix) { _SourceEnginePostfix = value; NotifyPropertyChanged("SourceEnginePostfix"); } }
    }



    /// <summary>
    /// Each target guid has a Source twin below; all four start as Guid.Empty until a caller
    /// assigns them.
    /// </summary>
    private Guid _RepositoryGuid = Guid.Empty;
    [DataMember]
    public Guid RepositoryGuid
    {
      get { return _RepositoryGuid; }
      set { if (value != _RepositoryGuid) { _RepositoryGuid = value; NotifyPropertyChanged("RepositoryGuid"); } }
    }

    private Guid _SourceRepositoryGuid = Guid.Empty;
    [DataMember]
    public Guid SourceRepositoryGuid
    {
      get { return _SourceRepositoryGuid; }
      set { if (value != _SourceRepositoryGuid) { _SourceRepositoryGuid = value; NotifyPropertyChanged("SourceRepositoryGuid"); } }
    }

    private Guid _ProjectGuid = Guid.Empty;
    [DataMember]
    public Guid ProjectGuid
    {
      get { return _ProjectGuid; }
      set { if (value != _ProjectGuid) { _ProjectGuid = value; NotifyPropertyChanged("ProjectGuid"); } }
    }

    private Guid _SourceProjectGuid = Guid.Empty;
    [DataMember]
    public Guid SourceProjectGuid
    {
      get { return _SourceProjectGuid; }
      set { if (value != _SourceProjectGuid) { _SourceProjectGuid = value; NotifyPropertyChanged("SourceProjectGuid"); } }
    }

    private string _ProjectFilesBasePath = "";
    [DataMember]
    public string ProjectFilesBasePath
    {
      get { return _ProjectFilesBasePath; }
      set
      {
        // A null stored earlier is turned into "" before the comparison; the incoming value itself
        // may still be null and is stored as given.
        if (_ProjectFilesBasePath == null)
          _ProjectFilesBasePath = "";
        if (value != _ProjectFilesBasePath)
        {
          _ProjectFilesBasePath = value;
          NotifyPropertyChanged("ProjectFilesBasePath");
          // FilesBasePath follows a non-blank base: "D:\Files" and a title whose compatible form
          // is "Alpha" give "D:\Files\Alpha". This happens whatever the storage flags are; a blank
          // base leaves FilesBasePath unchanged.
          if (!string.IsNullOrWhiteSpace(_ProjectFilesBasePath))
            FilesBasePath = ZlpPathHelper.Combine(_ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
        }
      }
    }

    private NFImportSource _ImportSource = NFImportSource.None;
    [DataMember]
    public NFImportSource ImportSource
    {
      get { return _ImportSource; }
      set
      {
        if (value != _ImportSource)
        {
          _ImportSource = value;
          // The three computed flags read _ImportSource, so they are re-announced here.
          NotifyPropertyChanged("ImportSource");
          NotifyPropertyChanged("ImportFilesPossible");
          NotifyPropertyChanged("CurrentProjectPossible");
          NotifyPropertyChanged("NewProjectPossible");
          // SourceUri is cleared on every change of kind, so a URI has to be set after the kind,
          // not before it.
          SourceUri = "";
        }
      }
    }

    private string _SourceUri = "";
    [DataMember]
    public string SourceUri
    {
      get { return _SourceUri; }
      set { if (value != _SourceUri) { _SourceUri = value; NotifyPropertyChanged("SourceUri"); } }
    }

    /// <summary>
    /// Despite the name, only SourceUri is re-announced.
    /// </summary>
    public void NotifyAllPropertyChanged()
    {
      NotifyPropertyChanged("SourceUri");
    }

    private bool _AsTemplate = false;
    [DataMember]
    public bool AsTemplate
    {
      get { return _AsTemplate; }
      set { if (value != _AsTemplate) { _AsTemplate = value; NotifyPropertyChanged("AsTemplate"); } }
    }

    /// <summary>
    /// No backing field and no notification; the constructor sets it to -1.
    /// </summary>
    [DataMember]
    public int ProjectLogicalType { get; set; }

    /// <summary>
    /// The type and category that a new project of the type the request names gets, as 047's new-project dialog gives
    /// them (a template is a Standard project of category "Project_Template"); false where it names none of the
    /// dialog's types (-1: the source's stay).
    /// </summary>
    public bool ProjectType(out int LogicalType, out string Category)
    {
      // For Template, LogicalType becomes Standard's value, but Category is built from the
      // unmapped value and so still names Template.
      LogicalType = ProjectLogicalType == (int)NFProjectType.Template ? (int)NFProjectType.Standard : ProjectLogicalType;
      Category = "Project_" + (NFProjectType)ProjectLogicalType;
      return ProjectLogicalType >= (int)NFProjectType.Standard && ProjectLogicalType <= (int)NFProjectType.TextTemplates;
    }

    private string _Area = "";
    [DataMember]
    public string Area
    {
      get { return _Area; }
      set { if (value != _Area) { _Area = value; NotifyPropertyChanged("Area"); } }
    }

    private bool _CreateNewProject = true;
    [DataMember]
    public bool CreateNewProject
    {
      get { return _CreateNewProject; }
      set { if (value != _CreateNewProject) { _CreateNewProject = value; NotifyPropertyChanged("CreateNewProject"); } }
    }

    private bool _CreateNewGuids = false;
    [DataMember]
    public bool CreateNewGuids
    {
      get { return _CreateNewGuids; }
      set { if (value != _CreateNewGuids) { _CreateNewGuids = value; NotifyPropertyChanged("CreateNewGuids"); } }
    }

    private string _ProjectTitle = "";
    [DataMember]
    public string ProjectTitle
    {
      get { return _ProjectTitle; }
      set
      {
        // The comparison is against the stored, already trimmed title, so setting " Alpha " after
        // "Alpha" counts as a change and notifies again.
        if (value != _ProjectTitle)
        {
          _ProjectTitle = value;
          // Listeners are notified before trimming, so a handler that reads ProjectTitle during
          // this event sees the untrimmed value.
          NotifyPropertyChanged("ProjectTitle");
          if (_ProjectTitle != null)
          {
            _ProjectTitle = _ProjectTitle.Trim();
            // Paths are derived only if the title is non-blank, someone listens, filesystem
            // storage is chosen by either flag, and ProjectBasePath is non-blank; otherwise
            // ProjectFilename and FilesBasePath keep their old values.
            if (!string.IsNullOrWhiteSpace(_ProjectTitle))
              if (this.PropertyChanged != null)
                if (SaveInFilesystem || FileStoreFilesystem)
                  if (!string.IsNullOrWhiteSpace(this.ProjectBasePath))
                    if (AddProjectNameDirectory)
                    {
                      ProjectFilename = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_ProjectTitle), NFSystemTools.MakeStringFileSystemCompatible(_ProjectTitle) + ".nfdat");
                      if (!string.IsNullOrWhiteSpace(ProjectFilesBasePath))
                        FilesBasePath = ZlpPathHelper.Combine(ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
                      else if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                        FilesBasePath = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
                    }
                    else
                    {
                      // Without the per-project folder the file lands directly in the base,
                      // "C:\P\Alpha.nfdat", and files go to the full path of the base itself.
                      ProjectFilename = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_ProjectTitle) + ".nfdat");
                      if (!string.IsNullOrWhiteSpace(ProjectFilesBasePath))
                        FilesBasePath = ZlpPathHelper.GetFullPath(ProjectFilesBasePath);
                      else if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                        FilesBasePath = ZlpPathHelper.GetFullPath(ProjectBasePath);
                    }
          }
        }
      }
    }

    /// <summary>
    /// SetOutOfBandMode and OutOfBandMode are separate flags; nothing here ties one to the other.
    /// </summary>
    private bool _SetOutOfBandMode = false;
    [DataMember]
    public bool SetOutOfBandMode
    {
      get { return _SetOutOfBandMode; }
      set { if (value != _SetOutOfBandMode) { _SetOutOfBandMode = value; NotifyPropertyChanged("SetOutOfBandMode"); } }
    }

    private bool _OutOfBandMode = false;
    [DataMember]
    public bool OutOfBandMode
    {
      get { return _OutOfBandMode; }
      set { if (value != _OutOfBandMode) { _OutOfBandMode = value; NotifyPropertyChanged("OutOfBandMode"); } }
    }

    /// <summary>
    /// Defaults to true while SaveInFilesystem defaults to false; no code here keeps the two
    /// exclusive.
    /// </summary>
    private bool _SaveInRepository = true;
    [DataMember]
    public bool SaveInRepository
    {
      get { return _SaveInRepository; }
      set
      {
        if (value != _SaveInRepository)
        {
          _SaveInRepository = value;
          NotifyPropertyChanged("SaveInRepository");
          // Only switching on does work: the project file name is cleared and FilesBasePath is
          // rebuilt by the same rules as the title setter. Switching off changes nothing else.
          if (_SaveInRepository)
          {
            ProjectFilename = "";
            if (AddProjectNameDirectory)
            {
              if (!string.IsNullOrWhiteSpace(ProjectFilesBasePath))
                FilesBasePath = ZlpPathHelper.Combine(ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
              else if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                FilesBasePath = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
            }
            else
            {
              if (!string.IsNullOrWhiteSpace(ProjectFilesBasePath))
                FilesBasePath = ZlpPathHelper.GetFullPath(ProjectFilesBasePath);
              else if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                FilesBasePath = ZlpPathHelper.GetFullPath(ProjectBasePath);
            }
          }
        }
      }
    }

    private bool _SaveInFilesystem = false;
    [DataMember]
    public bool SaveInFilesystem
    {
      get { return _SaveInFilesystem; }
      set
      {
        if (value != _SaveInFilesystem)
        {
          _SaveInFilesystem = value;
          NotifyPropertyChanged("SaveInFilesystem");
          // Unlike the title setter, this runs with or without listeners and only needs a
          // non-blank ProjectBasePath.
          if (_SaveInFilesystem)
            if (!string.IsNullOrWhiteSpace(this.ProjectBasePath))
            {
              // _SaveInFilesystem is already true here, so if FileStoreFilesystem switches on and
              // fills an empty FilesBasePath for an Nf5 source, it takes the source-folder branch.
              // The lines below then overwrite FilesBasePath anyway.
              FileStoreFilesystem = true;
              if (AddProjectNameDirectory)
              {
                // Always true given the check above; ProjectFilesBasePath is ignored here, so
                // files follow ProjectBasePath only.
                if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                {
                  ProjectFilename = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle), NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle) + ".nfdat");
                  FilesBasePath = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
                }
              }
              else
              {
                if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                {
                  ProjectFilename = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle) + ".nfdat");
                  // Assigned as given, not passed through GetFullPath as in the other setters.
                  FilesBasePath = ProjectBasePath;
                }
              }
            }
        }
      }
    }

    private bool _AddProjectNameDirectory = true;
    [DataMember]
    public bool AddProjectNameDirectory
    {
      get { return _AddProjectNameDirectory; }
      set
      {
        if (value != _AddProjectNameDirectory)
        {
          _AddProjectNameDirectory = value;
          NotifyPropertyChanged("AddProjectNameDirectory");
          // Paths are rebuilt only while FileStoreFilesystem is on and ProjectBasePath is
          // non-blank; no listener is required.
          if (FileStoreFilesystem)
            if (!string.IsNullOrWhiteSpace(this.ProjectBasePath))
            {
              if (_AddProjectNameDirectory)
              {
                ProjectFilename = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle), NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle) + ".nfdat");
                if (!string.IsNullOrWhiteSpace(ProjectFilesBasePath))
                  FilesBasePath = ZlpPathHelper.Combine(ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
                else if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                  FilesBasePath = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
              }
              else
              {
                ProjectFilename = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle) + ".nfdat");
                if (!string.IsNullOrWhiteSpace(ProjectFilesBasePath))
                  FilesBasePath = ZlpPathHelper.GetFullPath(ProjectFilesBasePath);
                else if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                  FilesBasePath = ZlpPathHelper.GetFullPath(ProjectBasePath);
              }
            }
        }
      }
    }

    /// <summary>
    /// Setting this raises no event and rebuilds nothing; dependent paths change only when one of
    /// the setters above runs afterwards.
    /// </summary>
    [DataMember]
    public string ProjectBasePath { get; set; }

    private string _ProjectFilename = "";
    [DataMember]
    public string ProjectFilename
    {
      get { return _ProjectFilename; }
      set
      {
        // Same null-to-empty reset as ProjectFilesBasePath before comparing.
        if (_ProjectFilename == null)
          _ProjectFilename = "";
        if (value != _ProjectFilename) { _ProjectFilename = value; NotifyPropertyChanged("ProjectFilename"); }
      }
    }

    private bool _FileStoreElvobex = true;
    [DataMember]
    public bool FileStoreElvobex
    {
      get { return _FileStoreElvobex; }
      set
      {
        if (value != _FileStoreElvobex)
        {
          _FileStoreElvobex = value;
          NotifyPropertyChanged("FileStoreElvobex");
        }
        // Runs on every assignment while true, even if unchanged, so setting true again wipes any
        // FilesBasePath set meanwhile. Setting false does not switch FileStoreFilesystem on.
        if (_FileStoreElvobex)
          FilesBasePath = "";
      }
    }

    private bool _FileStoreFilesystem = false;
    [DataMember]
    public bool FileStoreFilesystem
    {
      get { return _FileStoreFilesystem; }
      set
      {
        if (value != _FileStoreFilesystem)
        {
          _FileStoreFilesystem = value;
          NotifyPropertyChanged("FileStoreFilesystem");
          // Without a listener the flag is stored but FilesBasePath is neither cleared nor
          // derived.
          if (PropertyChanged != null)
            if (!_FileStoreFilesystem)
              FilesBasePath = "";
            else if (string.IsNullOrWhiteSpace(FilesBasePath))
              if (ProjectTitle != null)
                switch (ImportSource)
                {
                  case NFImportSource.FileSystem:
                    {
                      // For a filesystem import the files stay where they were read from, the
                      // source URI itself.
                      FilesBasePath = SourceUri;
                      break;
                    }
                  case NFImportSource.Nf5:
                    {
                      // SourceUri "C:\Old\Proj\data" gives "C:\Old\Proj", the folder holding the
                      // source file; otherwise the default rules below apply.
                      if ((SaveInFilesystem) && !string.IsNullOrWhiteSpace(SourceUri))
                      {
                        ZlpFileInfo p_fi = new ZlpFileInfo(SourceUri);
                        FilesBasePath = p_fi.DirectoryName;
                      }
                      else if (!string.IsNullOrWhiteSpace(ProjectFilesBasePath))
                        FilesBasePath = ZlpPathHelper.Combine(ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
                      else if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                        FilesBasePath = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
                      break;
                    }
                  default:
                    {
                      // Same fallback as the title setter: "<ProjectFilesBasePath>\<title>", else
                      // "<ProjectBasePath>\<title>", else FilesBasePath stays empty.
                      if (!string.IsNullOrWhiteSpace(ProjectFilesBasePath))
                        FilesBasePath = ZlpPathHelper.Combine(ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
                      else if (!string.IsNullOrWhiteSpace(ProjectBasePath))
                        FilesBasePath = ZlpPathHelper.Combine(ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(ProjectTitle));
                      break;
                    }
                }
        }
      }
    }

    private string _FilesBasePath = "";
    [DataMember]
    public string FilesBasePath
    {
      get { return _FilesBasePath; }
      set
      {
        if (_FilesBasePath == null)
          _FilesBasePath = "";
        if (value != _FilesBasePath)
        {
          _FilesBasePath = value;
          NotifyPropertyChanged("FilesBasePath");
        }
      }
    }

    /// <summary>
    /// These three describe the source's file storage; they are plain values with no notification
    /// and no derived paths.
    /// </summary>
    [DataMember]
    public bool SourceFileStoreElvobex { get; set; }

    [DataMember]
    public bool SourceFileStoreFilesystem { get; set; }

    [DataMember]
    public string SourceFilesBasePath { get; set; }

    private bool _PreserveTextformat = true;
    [DataMember]
    public bool PreserveTextformat
    {
      get { return _PreserveTextformat; }
      set { if (value != _PreserveTextformat) { _PreserveTextformat = value; NotifyPropertyChanged("PreserveTextformat"); } }
    }

    /// <summary>
    /// The only reference-typed setter here that raises no notification.
    /// </summary>
    private NFProject _Project;
    [DataMember]
    public NFProject Project
    {
      get { return _Project; }
      set
      {
        if (value != _Project)
          _Project = value;
      }
    }

    private NFProject _TargetProject;
    [DataMember]
    public NFProject TargetProject
    {
      get { return _TargetProject; }
      set
      {
        if (value != _TargetProject)
        {
          // Both computed properties depend on the target, so they are re-announced together with
          // it.
          _TargetProject = value;
          NotifyPropertyChanged("TargetProject");
          NotifyPropertyChanged("CurrentProjectPossible");
          NotifyPropertyChanged("TargetParentTitle");
        }
      }
    }

    private NFStructureNode _TargetStructureNode;
    [DataMember]
    public NFStructureNode TargetStructureNode
    {
      get { return _TargetStructureNode; }
      set
      {
        if (value != _TargetStructureNode)
        {
          _TargetStructureNode = value;
          NotifyPropertyChanged("TargetStructureNode");
          NotifyPropertyChanged("CurrentProjectPossible");
          NotifyPropertyChanged("TargetParentTitle");
        }
      }
    }

    /// <summary>
    /// ReplaceTargetParent, AsChild (default true) and AsSibbling are independent flags; nothing
    /// here keeps only one of them set.
    /// </summary>
    private bool _ReplaceTargetParent = false;
    [DataMember]
    public bool ReplaceTargetParent
    {
      get { return _ReplaceTargetParent; }
      set { if (value != _ReplaceTargetParent) { _ReplaceTargetParent = value; NotifyPropertyChanged("ReplaceTargetParent"); } }
    }

    private bool _AsChild = true;
    [DataMember]
    public bool AsChild
    {
      get { return _AsChild; }
      set { if (value != _AsChild) { _AsChild = value; NotifyPropertyChanged("AsChild"); } }
    }

    private bool _AsSibbling = false;
    [DataMember]
    public bool AsSibbling
    {
      get { return _AsSibbling; }
      set { if (value != _AsSibbling) { _AsSibbling = value; NotifyPropertyChanged("AsSibbling"); } }
    }

    /// <summary>
    /// Same condition as SibblingPossible. No setter raises a notification for either name, so a
    /// binding reads them again only when it refreshes for another reason.
    /// </summary>
    public bool ReplacePossible
    {
      get
      {
        return !CreateNewProject && TargetStructureNode != null;
      }
    }

    public bool SibblingPossible
    {
      get
      {
        return !CreateNewProject && TargetStructureNode != null;
      }
    }

    private bool _WithFiles = true;
    [DataMember]
    public bool WithFiles
    {
      get { return _WithFiles; }
      set { if (value != _WithFiles) { _WithFiles = value; NotifyPropertyChanged("WithFiles"); } }
    }

    private string _UsedTextStyle = "";
    [DataMember]
    public string UsedTextStyle
    {
      get { return _UsedTextStyle; }
      set { if (value != _UsedTextStyle) { _UsedTextStyle = value; NotifyPropertyChanged("UsedTextStyle"); } }
    }

    private bool _FilesystemFilesAsListItems = true;
    [DataMember]
    public bool FilesystemFilesAsListItems
    {
      get { return _FilesystemFilesAsListItems; }
      // ImportFilesPossible reads this flag, so it is re-announced as well.
      set { if (value != _FilesystemFilesAsListItems) { _FilesystemFilesAsListItems = value; NotifyPropertyChanged("FilesystemFilesAsListItems"); NotifyPropertyChanged("ImportFilesPossible"); } }
    }
    
    private bool _FilesystemImportFiles = true;
    [DataMember]
    public bool FilesystemImportFiles
    {
      get { return _FilesystemImportFiles; }
      set { if (value != _FilesystemImportFiles) { _FilesystemImportFiles = value; NotifyPropertyChanged("FilesystemImportFiles"); } }
    }

    private bool _CreateFulltextSearchIndex = true;
    [DataMember]
    public bool CreateFulltextSearchIndex
    {
      get { return _CreateFulltextSearchIndex; }
      set { if (value != _CreateFulltextSearchIndex) { _CreateFulltextSearchIndex = value; NotifyPropertyChanged("CreateFulltextSearchIndex"); } }
    }

    /// <summary>
    /// Starts at 0, the int default; the constructor does not set it.
    /// </summary>
    private int _MaxStructureDepth;
    [DataMember]
    public int MaxStructureDepth
    {
      get { return _MaxStructureDepth; }
      set { if (value != _MaxStructureDepth) { _MaxStructureDepth = value; NotifyPropertyChanged("MaxStructureDepth"); } }
    }

    private string _NewStructureNodeTitle = "";
    [DataMember]
    public string NewStructureNodeTitle
    {
      get { return _NewStructureNodeTitle; }
      set { if (value != _NewStructureNodeTitle) { _NewStructureNodeTitle = value; NotifyPropertyChanged("NewStructureNodeTitle"); } }
    }

    private List<Guid> _NewDocumentGuids;
    [DataMember]
    public List<Guid> NewDocumentGuids
    {
      get { return _NewDocumentGuids; }
      // Accepts null, which replaces the list the constructor created.
      set { if (value != _NewDocumentGuids) { _NewDocumentGuids = value; NotifyPropertyChanged("NewDocumentGuids"); } }
    }

    /// <summary>
    /// DataContractSerializer creates instances without running constructors or field initializers,
    /// so after deserialization these defaults hold only where the data supplies them.
    /// </summary>
    public NFImportDefinition()
    {
      _NewDocumentGuids = new List<Guid>();
      RelationColumnNames = new List<string>();
      RelationColumnCategories = new List<string>();
      DeleteSourceAfterImport = false;
      WithGui = true;
      Silent = false;
      OpenProject = true;
      ExitAfterImport = false;
      // -1 lies outside the range ProjectType accepts, so ProjectType returns false until a caller
      // picks a type.
      ProjectLogicalType = -1;
      // Already true from its field initializer, so this raises no event.
      CreateFulltextSearchIndex = true;
    }

    [DataMember]
    public bool DeleteSourceAfterImport { get; set; }

    [DataMember]
    public string Secret { get; set; }

    [DataMember]
    public bool SuppressMsgDialogs { get; set; }

    [DataMember]
    public bool SuppressYnDialogs { get; set; }

    [DataMember]
    public bool OpenProject { get; set; }

    [DataMember]
    public bool ExitAfterImport { get; set; }

    [DataMember]
    public bool WithGui { get; set; }

    [DataMember]
    public bool Silent { get; set; }

    [DataMember]
    public string SourceSecret { get; set; }

    /// <summary>
    /// Two parallel lists; no code here checks that their lengths match.
    /// </summary>
    [DataMember]
    public List<string> RelationColumnNames { get; set; }

    [DataMember]
    public List<string> RelationColumnCategories { get; set; }

    /// <summary>
    /// These read the backing field directly and are not re-announced when ImportSource changes.
    /// </summary>
    public bool IsSourceDocx => _ImportSource == NFImportSource.Docx;

    public bool IsSourceDocxOrNf5 => _ImportSource == NFImportSource.Docx || _ImportSource == NFImportSource.Nf5;

    public bool IsSourceFilesystem => _ImportSource == NFImportSource.FileSystem;

    /// <summary>
    /// Both parts are watched: ImportSource and FilesystemFilesAsListItems each re-announce this
    /// name.
    /// </summary>
    public bool ImportFilesPossible => FilesystemFilesAsListItems && IsSourceFilesystem;

    public bool NewProjectPossible
    {
      get
      {
        // FlatXml is the only source kind that rules out a new project.
        if (_ImportSource == NFImportSource.FlatXml)
          return false;
        return true;
      }
    }

    public bool CurrentProjectPossible
    {
      get
      {
        // An Nf5 source can never go into the current project, even with a target set; any other
        // kind needs a project or a structure node.
        if (_ImportSource == NFImportSource.Nf5)
          return false;
        return TargetProject != null || TargetStructureNode != null;
      }
    }

    public string TargetParentTitle
    {
      get
      {
        // A target project wins over a structure node; with neither, the title is "".
        if (TargetProject != null)
          return TargetProject.Title;
        if (TargetStructureNode != null)
          return TargetStructureNode.Title;
        return "";
      }
    }

    /// <summary>
    /// Kept out of binary serialization so subscribers are not written with the data. Since it is
    /// also no DataMember, a deserialized instance starts without listeners.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Does nothing without subscribers, which is also the test several setters use to skip their
    /// path derivations.
    /// </summary>
    public void NotifyPropertyChanged(string info)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(info));
    }
  }
}
