/*
 * Exports repository content to a file through one of three providers, picked by the definition's
 * target. A caller must call Initialize first. It stores the repository, loads the category list
 * and creates the cancellation source whose token every provider shares. Export then runs
 * ExportDoWork on a separate STA thread and waits. ExportDoWork loads a project or structure
 * nodes, marks them as added and hands them to the provider; the outcome is left in a result field
 * that Export returns. GetCategory maps domain objects to categories with fallbacks, and Cancel
 * signals the shared token at any time.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Elvobex.Tools;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Prism.Events;

using System.Windows;
using System.ComponentModel.Composition;
using System.ComponentModel;
using System.Threading;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
  /// <summary>
  /// MEF shares one instance per container, so the repository, categories and cancellation source
  /// set by Initialize are seen by every importer of INFExportManager.
  /// </summary>
  [Export(typeof(INFExportManager)), PartCreationPolicy(CreationPolicy.Shared), Serializable]
  public class NFExportManager : NFController, INFExportManager
  {
    #region Members
    private bool _Disposed;
    private CancellationTokenSource _CancelSource;
    /// <summary>
    /// Built once in the constructor with exactly the Nfx, TextDocument and Pdf targets; any other
    /// target, such as Xlsi, finds no provider, so ExportDoWork leaves the initial result
    /// unchanged.
    /// </summary>
    private readonly IDictionary<NFExportTarget, INFExportProvider> _Providers;
    private NFRepository _Repository;
    private BackgroundWorker _Worker;
    /// <summary>
    /// Written by the export thread and read by Export after Join, so it is the only channel
    /// through which the thread reports back.
    /// </summary>
    private NFExportResult _Result;
    #endregion Members

    #region Constructor/Destructor
    public NFExportManager()
    {
      // Resolved through the service locator because property imports are only filled in by MEF
      // after the constructor has finished.
      RichTextManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();
      // Each provider receives this manager, so it can call back into GetCategory, Repository and
      // the service properties while exporting.
      _Providers = new Dictionary<NFExportTarget, INFExportProvider>()
                     {
                       {NFExportTarget.Nfx, new NFNfxExportProvider(this)},
                       {NFExportTarget.TextDocument, new NFTextDocumentExportProvider(this)},
                       {NFExportTarget.Pdf, new NFPdfExportProvider(this)}
                     };
      SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
    }
    protected override void Dispose(bool disposing)
    {
      // The _Disposed check makes a repeated Dispose(true) skip the unsubscribe, while the base
      // Dispose is still called every time.
      if (!_Disposed
        && disposing)
      {
        UnsubscribeFromEvents();
      }

      _Disposed = true;

      base.Dispose(disposing);
    }
    #endregion Constructor/Destructor
    
    #region Properties
    #region Service
    public INFRichTextManager RichTextManager { get; set; }

    [Import]
    public ExceptionManager ExceptionManager { get; set; }

    [Import]
    public TraceManager TraceManager { get; set; }

    [Import]
    public LogWriter LogWriter { get; set; }

    [Import]
    public INFCommonInfrastructureService CommonInfrastructureService { get; set; }

    public INFSystemClientService SystemService { get; set; }
    #endregion Service

    public NFCategory UnknownCategory { get; private set; }
    public NFCategory ProjectCategory { get; private set; }
    public IEnumerable<NFCategory> Categories { get; private set; }
    public NFRepository Repository
    {
      get { return _Repository; }
    }
    #endregion Properties

    #region Methods
    private void ExportDoWork(NFExportDefinition ExportDefinition)
    {
      // The result is created before the try block, so the catch always has an object to mark as
      // Aborted or Error.
      _Result = new NFExportResult() { ExportDefinition = ExportDefinition, TargetUri = ExportDefinition.TargetUri };
      try
      {
        IList<NFNode> roots = new List<NFNode>();
        if(_Providers.ContainsKey(ExportDefinition.ExportTarget))
        {
          // Any source type other than Project or StructureNode returns early with the initial
          // result created above.
          if(ExportDefinition.SourceRootType == NFDomainObjectType.Project)
          {
            EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings._E7CB88F4_53D8_446A_8DEE_000000000044);
            // Only the first GUID in SourceRootGuidList is used for a project export.
            NFProject project = DocumentService.GetAllProjectDataByDownloadFile(ExportDefinition.EnginePostfix,
                  ExportDefinition.RepositoryGuid,
                  ExportDefinition.SourceRootGuidList[0],
                  ExportDefinition.OnlyStructureNodes);
            // Nfx always gets the whole project as one root; other targets get it only with
            // context, otherwise each top-level structure node becomes its own root.
            if(ExportDefinition.WithContext
            || ExportDefinition.ExportTarget == NFExportTarget.Nfx)
            {
              roots.Add(project);
            }
            else
            {
              // single structurenode export without context ==> use root structurenodes with childnodes
              foreach(var item in project.RootNodes)
              {
                roots.Add(item);
              }
            }
          }
          else if(ExportDefinition.SourceRootType == NFDomainObjectType.StructureNode)
          {
            // Each GUID is loaded separately, so two GUIDs give up to two roots with context, or
            // all of both nodes' children without context.
            foreach(Guid guid in ExportDefinition.SourceRootGuidList)
            {
              NFStructureNode node = RepositoryService
                                    .GetStructureNode(ExportDefinition.EnginePostfix, ExportDefinition.RepositoryGuid, guid,
                                      true, //IncludeHierarchy
                                      true, //IncludeChildren
                                      true, //IncludeContext
                                      !ExportDefinition.OnlyStructureNodes, //IncludeStructureNodeCategory
                                      true, //IncludePositionData
                                      true, //IncludeText
                                      true, //adapt positiondata to list
                                      true, //add objectpath usages
                                      true); //add objectpath positions
              if(ExportDefinition.WithContext
              || ExportDefinition.ExportTarget == NFExportTarget.Nfx)
              {
                roots.Add(node);
              }
              else
              {
                foreach(var child in node.Children)
                {
                  roots.Add(child);
                }
              }
            }
          }
          else
          {
            return;
          }

          // Every root is marked as Added before it is handed to the provider.
          foreach(NFNode root in roots)
          {
            root.SetState(NFEntityState.Added);
          }

          // Report: 1378 - react on request (or timeout exception on server side is correct)
          _CancelSource.Token.ThrowIfCancellationRequested();

          // This check runs after the loading above, so a cancel sent during loading takes effect
          // here; later cancels are left to the provider through the same token.
          _Result = _Providers[ExportDefinition.ExportTarget].Execute(roots, ExportDefinition);
        }
      }
      catch(Exception ex)
      {
        // OperationCanceledException covers both this check and any provider that throws on the
        // shared token, and both yield Aborted rather than Error.
        if(ex is OperationCanceledException)
        {
          _Result.ResultCode = NFExportResultCode.Aborted;
        }
        else
        {
          _Result.ResultCode = NFExportResultCode.Error;
          _Result.ErrorMessage = NFDebugTools.GetExceptionMessage(ex, true, true, true);
        }
      }
    }

    /// <summary>
    /// Fills in and stores a default category name on the object when it has none, then looks it
    /// up. Example: a non-hyperlink list item with a blank Category gets "ListItem_Standard".
    /// Hyperlink nodes get "ElvobexHyperlink", which falls back to the standard entry if Categories
    /// lacks it. StructureNode and ListItem objects are cast to NFNode here.
    /// </summary>
    public NFCategory GetCategory(NFDomainObject DomainObject)
    {
      if (string.IsNullOrWhiteSpace(DomainObject.Category))
      {
        if (DomainObject.DomainObjectType == (int)NFDomainObjectType.StructureNode)
        {
          if (((NFNode)DomainObject).IsHyperlink)
          {
            DomainObject.Category = "ElvobexHyperlink";
          }
          else
          {
            DomainObject.Category = "StructureNode_Standard";
          }
        }

        if (DomainObject.DomainObjectType == (int)NFDomainObjectType.ListItem)
        {
          if (((NFNode)DomainObject).IsHyperlink)
          {
            DomainObject.Category = "ElvobexHyperlink";
          }
          else
          {
            DomainObject.Category = "ListItem_Standard";
          }
        }

        if (DomainObject.DomainObjectType == (int)NFDomainObjectType.RelationColumn)
        {
          DomainObject.Category = "RelationColumn_Standard";
        }
      }

      return GetCategory(DomainObject.DomainObjectType, DomainObject.Category);
    }

    /// <summary>
    /// Categories must already be loaded by Initialize. Project always yields ProjectCategory
    /// whatever the name. For the other three types, an exact type and name match wins first, then
    /// the type's standard entry, then UnknownCategory. Example: a relation column named "Foo" with
    /// no "Foo" entry returns the "RelationColumn_Standard" entry if one exists. Unlisted types
    /// return UnknownCategory.
    /// </summary>
    public NFCategory GetCategory(int DomainObjectType, string CategoryName)
    {
      switch ((NFDomainObjectType)DomainObjectType)
      {
        case NFDomainObjectType.Project:
          return ProjectCategory;
        case NFDomainObjectType.StructureNode:
          var structureNodeCategories = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.StructureNode && n.CategoryName == CategoryName).ToList();
          if (structureNodeCategories.Count() > 0)
          {
            return structureNodeCategories.First();
          }
          else
          {
            structureNodeCategories = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.StructureNode && n.CategoryName == "StructureNode_Standard").ToList();
            if (structureNodeCategories.Count() > 0)
            {
              return structureNodeCategories.First();
            }
            else
            {
              return UnknownCategory;
            }
          }
        case NFDomainObjectType.RelationColumn:
          var relationColumnCategories = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.RelationColumn && n.CategoryName == CategoryName).ToList();
          if (relationColumnCategories.Count() > 0)
          {
            return relationColumnCategories.First();
          }
          else
          {
            relationColumnCategories = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.RelationColumn && n.CategoryName == "RelationColumn_Standard").ToList();
            if (relationColumnCategories.Count() > 0)
            {
              return relationColumnCategories.First();
            }
            else
            {
              return UnknownCategory;
            }
          }
        case NFDomainObjectType.ListItem:
          var listItemCategories = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.ListItem && n.CategoryName == CategoryName).ToList();
          if(listItemCategories.Count() > 0)
          {
            return listItemCategories.First();
          }
          else
          {
            listItemCategories = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.ListItem && n.CategoryName == "ListItem_Standard").ToList();
            if (listItemCategories.Count() > 0)
            {
              return listItemCategories.First();
            }
            else
            {
              return UnknownCategory;
            }
          }
        default:
          return UnknownCategory;
      }
    }

    public override string ToString()
    {
      return base.ToString();
    }

    public void Initialize(NFRepository Repository, NFExportDefinition ExportDefinition, BackgroundWorker Worker)
    {
      using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
      {
        _Repository = Repository;
        _Worker = Worker;

        // UnknownCategory uses NodeType -1, so it never matches the NodeType filters in
        // GetCategory and only appears as the final fallback.
        UnknownCategory = NFCategory.GetInstance();
        UnknownCategory.NodeType = -1;
        UnknownCategory.CategoryName = "*Unknown*";
        ProjectCategory = NFCategory.GetInstance();
        ProjectCategory.NodeType = (int)NFDomainObjectType.Project;
        ProjectCategory.CategoryName = "Project_Standard";
        
        Categories = SystemService.GetCategories(ExportDefinition.EnginePostfix);
        //give all Providers the possibility to cancel
        _CancelSource = new CancellationTokenSource();
        foreach (var provider in _Providers)
        {
          provider.Value.CancelToken = _CancelSource.Token;
        }

        // Report: 1378 - react on request (or timeout exception on server side is correct)
        if ((ExportDefinition.ExportTarget == NFExportTarget.Nfx) || (ExportDefinition.ExportTarget == NFExportTarget.Xlsi))
        {
          EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings._E7CB88F4_53D8_446A_8DEE_000000000045);
          if (RepositoryService.CleanAndPurgeProject(ExportDefinition.EnginePostfix,
                                                     ExportDefinition.RepositoryGuid,
                                                     ExportDefinition.ProjectGuid))
          {
            // prevent the repository import in project import !
            ExportDefinition.ProjectGuid = Guid.Empty;
          }
        }
      }
    }

    public NFExportResult Export(NFExportDefinition ExportDefinition)
    {
      using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
      {
        try
        {
          //preserve text format is invalid when writing relations as table for Nfx
          if (ExportDefinition.RelationsAsTable)
          {
            ExportDefinition.PreserveTextformat = false;
          }

          // The thread runs in a single-threaded apartment. Join blocks the caller until the
          // thread ends or twelve hours pass, and then whatever _Result holds at that moment is
          // returned.
          Thread thread = new Thread(() => { ExportDoWork(ExportDefinition); });
          thread.SetApartmentState(ApartmentState.STA);
          thread.Start();
          thread.Join(TimeSpan.FromHours(12));

          return _Result;
        }
        catch (Exception ex)
        {
          _Result.ResultCode = NFExportResultCode.Error;
          _Result.ErrorMessage = NFDebugTools.GetExceptionMessage(ex, true, true, true);
          return _Result;
        }
      }
    }

    public void Cancel()
    {
      // Before Initialize there is no source, so the null-conditional call makes Cancel do
      // nothing.
      _CancelSource?.Cancel();
    }
    #endregion Methods
  }
}
