/*
 * Defines the attacher controller that MEF exports under INFAttacher and keeps as one shared
 * instance per container, so every importer sees the same selection and duplicate state. The
 * instance holds the attach context: the source sub-folder, activity and sub-activity details, the
 * target node, list item or document picked in the tree, a duplicate tracker, and lists of nodes,
 * items, files and annotations. Collaborators sit in private fields behind properties, and only
 * the composition container is filled by import. Attach receives the batch of extended attachment
 * infos, and CollectionChanged passes an NFAttachment to its handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Telerik.Windows.Controls;
using ZetaLongPaths;
using Elvobex.Client.Core;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Elvobex.Client.Core.DomainManagers;



namespace Elvobex.Presentation.WPF.Module.Attachment
{   
    /// <summary>
    /// Shared creation policy makes the container hand out this single instance to every import of
    /// INFAttacher, so fields here act as state shared by all of its users.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(INFAttacher))]
    public sealed class NFAttacher : NFController, INFAttacher
    {                
        #region private fields

        // Event
        private static readonly EventWaitHandle appPropChangeEvent = new AutoResetEvent(false);

        // General
        private CompositionContainer mefContainer;
        /// <summary>
        /// Backing fields for the collaborator properties below; their private setters mean only
        /// this class can assign them.
        /// </summary>
        private INFProjectController projectController;
        private INFCommandManager commandManager;
        private INFViewerController viewerController;
        private INFRichTextManager richTextManager;

        // Flags
        private bool triedToAttachNonPdfToEFile = false;

        // AttachmentInfo
        private bool attachmentIsVisibileOnAddPage = false;
        /// <summary>
        /// Describes the source side of the current attach: the sub-folder and the selected
        /// activity with its sub-activity name and state.
        /// </summary>
        private string actualSubFolder;
        private Guid actualActivityKey; // Selektierter Vorgang
        private string actualSubActivityName;
        private string actualSubActivitiesState;
        private readonly List<NFDomainObjectType> forbiddenStructureNodesList;

        // Tree for target selection
        private readonly List<Guid> selectedKeysList;
        /// <summary>
        /// Starts as Guid.Empty, which is the value of this key before any tree node has been
        /// chosen as the target.
        /// </summary>
        private Guid selectedKeyForTarget = Guid.Empty; // Id des selektierten TreeNode
        private string selectedSubFolder;
        private string selectedText;
        private readonly List<NFStructureNode> nodesList;
        private readonly List<NFListItem> listItemsList;
        /// <summary>
        /// Starts false; along with the selected key, sub-folder and text it describes the target
        /// side of the attach.
        /// </summary>
        private bool targetIsLocked = false;
        private readonly IList<NFDocument> documentsList;
        private readonly IList<bool> hasRelationsList;
        private string actualAttachmentNameWithoutExtension;
        private NFDocument actualSelectedDocument;

        // Duplicates
        private readonly IList<Guid> existingAttachmentIdsList;
        /// <summary>
        /// Starts at zero before any duplicate has been counted.
        /// </summary>
        private int willOverwriteAttachmentNumber = 0;

        
        /// <summary>
        /// Readonly fixes only the list references after construction; the lists' contents can
        /// still be added to or cleared.
        /// </summary>
        private readonly IList<NFStructureNode> allNodesList;
        private readonly IList<NFListItem> allItemsList;
        private readonly IList<NFFile> allFilesList;
        private readonly IList<NFAnnotation> allAnnotationsList;

        // ReSharper disable once NotAccessedField.Local
        private readonly IRepositoryManager repositoryManager;
        
        private bool isSubscribed;
        private bool isCandoItemChecked;

        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="NFAttacher"/> class.
        /// </summary>
        public NFAttacher()
        {
        }
        protected override void Dispose(bool disposing)
        {
        }


        #region public properties

        /// <summary>
        /// MEF assigns this property while composing the part, which is why its setter is public;
        /// the other collaborator properties carry no Import and are not filled this way.
        /// </summary>
        [Import]
        public CompositionContainer MefContainer
        {
            get { return mefContainer; }
            set { mefContainer = value; }
        }
        
        /// <summary>
        /// The private setter keeps replacement inside the class, while other code can read the
        /// controller.
        /// </summary>
        public INFProjectController ProjectController
        {
            get { return projectController; }
            private set { projectController = value; }
        }
        
        public INFCommandManager CommandManager
        {
            get { return commandManager; }
            private set { commandManager = value; }
        }
        
        public INFViewerController ViewerController
        {
            get { return viewerController; }
            private set { viewerController = value; }
        }
        
        /// <summary>
        /// Unlike the three collaborators above, this one has a public setter, so outside code may
        /// swap the rich text manager.
        /// </summary>
        public INFRichTextManager RichTextManager 
        {
            get { return richTextManager; }
            set { richTextManager = value; }
        }
        
        /// <summary>
        /// A plain read/write flag backed by triedToAttachNonPdfToEFile, which starts false.
        /// </summary>
        public bool TriedToAttachNonPdfToEFile
        {
            get { return triedToAttachNonPdfToEFile; }
            set { triedToAttachNonPdfToEFile = value; }
        }
        
        public bool TriedToReAttachToEFile
        {
            get { return true; }
            set { }
        }


        #endregion


        #region Event handling
        
        private void OnTreeNodeSelected()
        {
        }
        
        private void OnListItemSelected(NFExtendedAttachmentInfo einfo, string targetDetail)
        {
        }
        private void OnDocumentSelected(NFExtendedAttachmentInfo e)
        {
        }
        private NFStructureNode AddProjectStructureNode(NFExtendedAttachmentInfo e, NFProject selectedProject, NFStructureNode selectedStructure)
        {
            return null;
        }
        private NFListItem AddListItem(NFExtendedAttachmentInfo e, NFTreeNodeViewModel selectedStructureTreeNodeViewModel, NFStructureNode selectedStructureNode)
        {
            return null;
        }
        
        private NFRelationColumn RelationColumnForSelectedRelation(NFStructureNode selectedStructureNode, NFExtendedAttachmentInfo einfo)
        {
            return null;
        }
        private bool FinalNodeIsMeasuresRelationshipActivityNode(ZlpFileInfo fileInfo, NFExtendedAttachmentInfo attachmentInfo)
        {
            return true;
        }
        
        private bool GetInformationAboutFinalNodeFolderRegardingMeasureRelationship(ZlpFileInfo fileInfo, ref string finalDirName)
        {
            return true;
        }
        
        private string GetRelationColumnGUIDStringFromZlpFileInfo(NFExtendedAttachmentInfo e)
        {
            return null;
        }
        
        #endregion


        #region public interface members
        
        /// <summary>
        /// As a field-like event it is null while no handler is attached, so code raising it must
        /// check for null or use a null-conditional invoke.
        /// </summary>
        public event Action<NFAttachment> CollectionChanged;
        
        /// <summary>
        /// Receives the whole batch of attachment infos in one call rather than one attachment at a
        /// time.
        /// </summary>
        public void Attach(IList<NFExtendedAttachmentInfo> AttachmentInfoList)
        {
        }
        
        /// <summary>
        /// Subcribe controller to events from the central message bus.
        /// </summary>
        public override void SubscribeToEvents()
        {
        }
        
        /// <summary>
        /// Unsubscribe controller from events on the central message bus.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
        }
        
        /// <summary>
        /// Overrides object.ToString, so string formatting and debugger displays of this instance
        /// go through this method.
        /// </summary>
        public override string ToString()
        {
            return null;
        }
        #endregion

        private bool IsMatchingAttachment(NFAttachment attachment)
        {
            return true;
        }
    }
}
