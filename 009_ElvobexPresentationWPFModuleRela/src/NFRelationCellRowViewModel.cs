/*
 * View model for one row inside a relation cell. It wraps an NFNode, which can be shown as a link
 * to another node, picks the category used for the row icon, supplies drag feedback text and
 * image, and passes row and column commands on to the owning cell and relation view models. The
 * core is edit mode: OnEditCellRow finds or creates an NF-format annotation for the node, makes it
 * the infrastructure service's current annotation and flips IsEditMode. Leaving edit mode through
 * the IsEditMode setter writes EditRtfText back, saves, records one undo action and publishes
 * change events. Attached documents are viewed or opened by publishing events that carry the node.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;


namespace Elvobex.Presentation.WPF.Module.Relations
{
    /// <summary>
    /// NonShared creation policy means each MEF import of this type gets its own instance, so every
    /// row keeps its own edit and drag state.
    /// </summary>
    [Export(typeof(NFRelationCellRowViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class NFRelationCellRowViewModel : NFViewModelLight
    {
        #region private fields

        bool _Disposed;
        private NFRelationCellViewModel _RelationCellViewModel;
        bool _ShowButton1;
        bool _ShowButton2;
        bool _ShowTitle;
        NFNode _Node;
        bool _IsExpanded;
        bool _IsEditMode;
        bool _IsAnnotationEditMode;
        bool _EditTitleNow;
        /// <summary>
        /// True only while OnEditCellRow runs. When the handler sets IsEditMode or
        /// IsAnnotationEditMode to true, the setters see this flag and do not call the handler
        /// again.
        /// </summary>
        bool _EditModeCommandHandlerRunning;
        /// <summary>
        /// When false, OnEditCellRow only prepares the annotation and skips the toggle block. The
        /// setters clear it around their own call so the handler does not flip the very value being
        /// assigned.
        /// </summary>
        bool _ToggleEditModeInCommandHandler = true;
        NFAnnotation _EditedAnnotation;
        ImageSource _DragImage;
        string _DragText1 = "";
        string _DragText2 = "";
        bool _DragForMove = true;
        bool _HasFileSheetNumber;
        string _FileInfo = "";
        string _EditRtfText = "";
        /// <summary>
        /// Title captured on entering edit mode. On leaving, it is compared with the current title
        /// to decide whether to publish a relation column configuration change.
        /// </summary>
        string _OldTitle = "";

        #endregion

        #region ctor

        /// <summary>
        /// RelationCellViewModel and its RelationViewModel must be set, and node must not be null,
        /// because both are dereferenced here. _Node is assigned first because SetDragInfoPossible
        /// reads it.
        /// </summary>
        public NFRelationCellRowViewModel(NFRelationCellViewModel RelationCellViewModel, NFNode node,
            bool showButton1 = true, bool showButton2 = true, bool showTitle = true, bool AsLink = false, NFNode linkNode = null, bool IsExpanded = false)
        {
            _RelationCellViewModel = RelationCellViewModel;
            _Node = node;
            SetDragInfoPossible();
            IsLink = AsLink;
            LinkNode = linkNode;

            // A link row takes its category from linkNode and passes true to GetFullCategoryName.
            // Otherwise the row uses node and passes false. If AsLink is true but linkNode is
            // null, the node branch is used.
            if (IsLink && linkNode != null)
                Category = _RelationCellViewModel.RelationViewModel.SystemService.GetCategory(linkNode.DomainObjectType, linkNode.GetFullCategoryName(true));
            else
                Category = _RelationCellViewModel.RelationViewModel.SystemService.GetCategory(node.DomainObjectType, node.GetFullCategoryName(false));

            _ShowButton1 = showButton1;
            _ShowButton2 = showButton2;
            _ShowTitle = showTitle;
            this.IsExpanded = IsExpanded;

            // The sheet info is shown only when the first attachment has Sheet > 0. For example,
            // with Sheet = 3, FileInfo is the resource format string filled with that attachment's
            // TargetValue1, and HasFileSheetNumber becomes true.
            if (_Node.GetAttachmentCount() > 0 && _Node.GetAttachmentAtIndex(0).Sheet > 0)
            {
                FileInfo = string.Format(Strings.NFRelationCellRowViewModel_NFRelationCellRowViewModel_Blatt__0__der_Akte, _Node.GetAttachmentAtIndex(0).TargetValue1);
                HasFileSheetNumber = true;
            }
        
            // Each command pairs an On handler with a Can predicate. WPF re-checks the predicates
            // only when UpdateCommandStates raises CanExecuteChanged.
            ViewDocumentCommand = new DelegateCommand(OnViewDocument, CanViewDocument);
            OpenDocumentCommand = new DelegateCommand(OnOpenDocument, CanOpenDocument);

            AddRelationColumnCommand = new DelegateCommand(OnAddRelationColumn, CanAddRelationColumn);
            InheritRelationColumnsCommand = new DelegateCommand(OnInheritRelationColumns, CanInheritRelationColumns);
            InheritDownRelationColumnsCommand = new DelegateCommand(OnInheritDownRelationColumns, CanInheritDownRelationColumns);
            DeleteEmptyRelationColumnsCommand = new DelegateCommand(OnRemoveEmptyRelationColumns, CanRemoveEmptyRelationColumns);

            EditCellRowCommand = new DelegateCommand(OnEditCellRow, CanEditCellRow);
            AddRelationRowCommand = new DelegateCommand(OnAddRelationRow, CanAddRelationRow);
            DeleteRelationRowCommand = new DelegateCommand(OnDeleteRelationRow, CanDeleteRelationRow);
            MoveUpCommand = new DelegateCommand(OnMoveUp, CanMoveUp);
            MoveDownCommand = new DelegateCommand(OnMoveDown, CanMoveDown);
            DeleteCellCommand = new DelegateCommand(OnDeleteCell, CanDeleteCell);
        }
        
        #endregion

        #region Dispose(bool disposing)

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            
            _Disposed = true;
            
            base.Dispose(disposing);
        }

        #endregion

        #region properties

        public NFRelationCellViewModel RelationCellViewModel
        {
            get { return _RelationCellViewModel; }

            private set { _RelationCellViewModel = value; }
        }

        /// <summary>
        /// Finds the column view model by Id with a linear scan of
        /// RelationViewModel.RelationColumns. A column node matches on its own Id; a list item
        /// matches on its parent relation column's Id. Returns null for other node types, when no
        /// Id matches, or when the list item has no parent column.
        /// </summary>
        public NFRelationColumnViewModel RelationColumnViewModel
        {
            get
            {
                if (Node is NFRelationColumn)
                {
                    foreach (var relCol in _RelationCellViewModel.RelationViewModel.RelationColumns)
                    {
                        if (relCol.RelationColumn.Id == Node.Id)
                            return relCol;
                    }
                }
                else if (Node is NFListItem)
                {
                    NFListItem li = null;
                    if (IsLink)
                    {
                        // Link rows resolve through LinkNode, not Node. If LinkNode is not an
                        // NFListItem, li stays null and the getter returns null.
                        li = LinkNode as NFListItem;
                    }
                    else
                    {
                        li = Node as NFListItem;
                    }

                    if (li != null)
                    {
                        NFRelationColumn rc = li.GetParentRelationColumn();
                        if (rc != null)
                        {
                            foreach (var relCol in _RelationCellViewModel.RelationViewModel.RelationColumns)
                            {
                                if (relCol.RelationColumn.Id == rc.Id)
                                    return relCol;
                            }
                        }
                    }
                }
                return null;
                
            }
        }

        public NFNode Node
        {
            get
            {
                return _Node;
            }
            set
            {
                // IsEnabled follows whether a node is set. DragText1 here uses the plain ToString
                // of the nullable ReferencedOn, which gives an empty string when there is no
                // value, and not the short date format used by SetDragInfoPossible.
                if (value != _Node)
                {
                    _Node = value;
                    RaisePropertyChanged("Node");
                    IsEnabled = (value != null);
                    if (_Node != null)
                    {
                        DragText1 = _Node.ReferencedOn.ToString();
                        DragText2 = _Node.Title;
                    }
                }
            }
        }

        /// <summary>
        /// Null unless the node is an NFTag. OnEditCellRow uses this to skip loading annotations
        /// and the editor refresh for tag rows.
        /// </summary>
        public NFTag Tag
        {
            get
            {
                return _Node as NFTag;
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _IsExpanded;
            }
            set
            {
                if (value != _IsExpanded)
                {
                    _IsExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                }
            }
        }

        public bool IsEditMode
        {
            get
            {
                return _IsEditMode;
            }
            set
            {
                if (value != _IsEditMode)
                {
                    // Switching on from outside the handler first runs OnEditCellRow with toggling
                    // turned off. The annotation is therefore loaded and made current before the
                    // new value is stored.
                    if (value && !_EditModeCommandHandlerRunning)
                    {
                        _ToggleEditModeInCommandHandler = false;
                        OnEditCellRow();
                        _ToggleEditModeInCommandHandler = true;
                    }

                    _IsEditMode = value;
                    RaisePropertyChanged("IsEditMode");

                    // Commit path when edit mode ends while annotation editing is still on.
                    // OnEditCellRow clears IsAnnotationEditMode only after setting IsEditMode to
                    // false, so this check still sees true.
                    if (!_IsEditMode && IsAnnotationEditMode)
                    {
                        // The text from before the edit is kept so the undo action can restore it.
                        string oldText = EditedAnnotation.ContentText;
                        EditedAnnotation.ContentText = EditRtfText;
                        if (_RelationCellViewModel.RelationViewModel.InfrastructureClientService.CurrentAnnotation != null)
                        {
                            _RelationCellViewModel.RelationViewModel.InfrastructureClientService.CurrentAnnotation.ContentText = EditRtfText;
                        }
                        // Only an Unchanged annotation is promoted to Modified. Other states, such
                        // as one for a newly created annotation, are left as they are.
                        if (EditedAnnotation.State == NFEntityState.Unchanged)
                            EditedAnnotation.State = NFEntityState.Modified;
                        _RelationCellViewModel.RelationViewModel.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);
                        // OnEditCellRow resets AnnotationTextChanged to false on entry. This guard
                        // therefore records at most one undo action and one content-changed event
                        // per edit session.
                        if (!_RelationCellViewModel.RelationViewModel.CommandManager.AnnotationTextChanged)
                        {
                            _RelationCellViewModel.RelationViewModel.CommandManager.AnnotationTextChanged = true;
                            _RelationCellViewModel.RelationViewModel.CommandManager.AddEditAnnotationAction(
                                    _RelationCellViewModel.RelationViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel,
                                    EditedAnnotation, "ContentText", typeof(string).ToString(),
                                    oldText, EditedAnnotation.ContentText);
                            // The parent's Id is published so other views can refresh that
                            // content. An annotation without a parent is saved but not announced.
                            if (EditedAnnotation.GetParent() != null)
                            {                                
                                _RelationCellViewModel.RelationViewModel.EventAggregator.GetEvent<NFAnnotationContentChangedEvent>().Publish(EditedAnnotation.GetParent().Id);
                            }
                        }
                    }
                }
            }
        }

        public bool IsAnnotationEditMode
        {
            get
            {
                return _IsAnnotationEditMode;
            }
            set
            {
                if (value != _IsAnnotationEditMode)
                {
                    // Same pattern as IsEditMode: turning annotation editing on from outside the
                    // handler prepares the annotation first, without toggling edit mode.
                    if (value && !_EditModeCommandHandlerRunning)
                    {
                        _ToggleEditModeInCommandHandler = false;
                        OnEditCellRow();
                        _ToggleEditModeInCommandHandler = true;
                    }
                    _IsAnnotationEditMode = value;
                    RaisePropertyChanged("IsAnnotationEditMode");
                }
            }
        }

        /// <summary>
        /// OnEditCellRow sets this to true and then straight back to false. This sends two change
        /// notifications that the view can use as a one-shot trigger to start editing the title.
        /// </summary>
        public bool EditTitleNow
        {
            get
            {
                return _EditTitleNow;
            }
            set
            {
                if (value != _EditTitleNow)
                {
                    _EditTitleNow = value;
                    RaisePropertyChanged("EditTitleNow");
                }
            }
        }

        public NFAnnotation EditedAnnotation
        {
            get
            {
                return _EditedAnnotation;
            }
            set
            {
                if (value != _EditedAnnotation)
                {
                    _EditedAnnotation = value;
                    RaisePropertyChanged("EditedAnnotation");
                }
            }
        }

        public string EditRtfText
        {
            get
            {
                return _EditRtfText;
            }
            set
            {
                if (value != _EditRtfText)
                {
                    _EditRtfText = value;
                    RaisePropertyChanged("EditRtfText");
                }
            }
        }

        /// <summary>
        /// Converts the category's byte array into an image on every read. When there is no
        /// category, a fixed fallback icon is returned.
        /// </summary>
        public ImageSource ImageSmall
        {
            get
            {
                if (Category == null)
                {
                    return NFInfrastructureImage.GetImageSource("Images/questionmark_green_16x16.png");
                }
                else
                {
                    return NFImageConverter.ByteArrayToBitmapImage(Category.ImageSmall);
                }
            }

        }

        /// <summary>
        /// Returns 0 for relation column rows, structure node rows and rows without a node, and 1
        /// for every other node type.
        /// </summary>
        public int BorderThickness
        {
            get
            {
                if (Node != null)
                {
                    if (Node.DomainObjectType == (int)NFDomainObjectType.RelationColumn || Node.DomainObjectType == (int)NFDomainObjectType.StructureNode)
                        return 0;
                    else
                        return 1;
                }
                else
                    return 0;
            }
        }

        public bool Button1Visible
        {
            get
            {
                return _ShowButton1;
            }
        }

        public bool Button2Visible
        {
            get
            {
                return _ShowButton2;
            }
        }
        
        public bool TitleVisible
        {
            get
            {
                return _ShowTitle;
            }
            set
            {
                if (value != _ShowTitle)
                {
                    _ShowTitle = value;
                    RaisePropertyChanged("TitleVisible");
                }
            }
        }

        public bool ImageVisible
        {
            get
            {
                // Hides the image only for relation column rows. _Node must not be null here.
                return !(_Node.DomainObjectType == (int)NFDomainObjectType.RelationColumn);
            }
            set
            {
            }
        }

        /// <summary>
        /// A tooltip appears only when CanOpenDocument is true, meaning the node has attachments.
        /// Otherwise null suppresses the tooltip.
        /// </summary>
        public string TooltipText
        {
            get
            {
                if (CanOpenDocument())
                    return Strings.NFRelationCellRowViewModel_TooltipText_;
                else
                    return null;
            }
        }

        public ImageSource DragImage
        {
            get
            {
                return _DragImage;
            }
            set
            {
                if (value != _DragImage)
                {
                    _DragImage = value;
                    RaisePropertyChanged("DragImage");
                }
            }
        }

        public string DragText1
        {
            get
            {
                return _DragText1;
            }
            set
            {
                if (value != _DragText1)
                {
                    _DragText1 = value;
                    RaisePropertyChanged("DragText1");
                }
            }
        }

        public string DragText2
        {
            get
            {
                return _DragText2;
            }
            set
            {
                if (value != _DragText2)
                {
                    _DragText2 = value;
                    RaisePropertyChanged("DragText2");
                }
            }
        }

        public bool DragForMove
        {
            get
            {
                return _DragForMove;
            }
            set
            {
                if (value != _DragForMove)
                {
                    _DragForMove = value;
                    RaisePropertyChanged("DragForMove");
                }
            }
        }

        public bool HasFileSheetNumber
        {
            get
            {
                return _HasFileSheetNumber;
            }
            set
            {
                if (value != _HasFileSheetNumber)
                {
                    _HasFileSheetNumber = value;
                    RaisePropertyChanged("HasFileSheetNumber");
                }
            }
        }

        public string FileInfo
        {
            get
            {
                return _FileInfo;
            }
            set
            {
                if (value != _FileInfo)
                {
                    _FileInfo = value;
                    RaisePropertyChanged("FileInfo");
                }
            }
        }

        public bool IsInternalReference
        {
            get
            {
                // Looks only at the first attachment. Further attachments never affect the result,
                // and Node must not be null.
                if (Node.HasAttachments)
                {
                    var attachment = Node.GetAttachmentAtIndex(0);
                    if (attachment != null)
                        return attachment.AttachmentType == (int)NFAttachmentType.Elvobex;
                }
                return false;
            }
        }

        public bool IsExternalReference
        {
            get
            {
                // Both FileSystem and FileSystemAbsolute count as external. As with
                // IsInternalReference, only the first attachment is checked.
                if (Node.HasAttachments)
                {
                    var attachment = Node.GetAttachmentAtIndex(0);
                    if (attachment != null)
                        return attachment.AttachmentType == (int)NFAttachmentType.FileSystem ||
                            attachment.AttachmentType == (int)NFAttachmentType.FileSystemAbsolute;
                }
                return false;
            }
        }

        public ICommand ViewDocumentCommand { get; private set; }
        public ICommand OpenDocumentCommand { get; private set; }

        public ICommand AddRelationColumnCommand { get; set; }
        public ICommand InheritRelationColumnsCommand { get; set; }
        public ICommand InheritDownRelationColumnsCommand { get; set; }
        public ICommand DeleteEmptyRelationColumnsCommand { get; set; }

        public ICommand EditCellRowCommand { get; private set; }
        public ICommand AddRelationRowCommand { get; private set; }
        public ICommand DeleteRelationRowCommand { get; private set; }
        public ICommand MoveUpCommand { get; private set; }
        public ICommand MoveDownCommand { get; private set; }
        public ICommand DeleteCellCommand { get; private set; }

        /// <summary>
        /// Derived from the two document predicates. UpdateCommandStates raises its change
        /// notification, because nothing else signals when the value changes.
        /// </summary>
        public bool ShowSeparator1
        {
            get
            {
                return CanOpenDocument() || CanViewDocument();
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Column-level commands are passed straight on to the RelationViewModel, which owns the
        /// column collection.
        /// </summary>
        void OnAddRelationColumn()
        {
            _RelationCellViewModel.RelationViewModel.OnAddRelationColumn();
        }
        bool CanAddRelationColumn()
        {
            return _RelationCellViewModel.RelationViewModel.CanAddRelationColumn();
        }

        void OnInheritRelationColumns()
        {
            _RelationCellViewModel.RelationViewModel.OnInheritRelationColumns();
        }
        bool CanInheritRelationColumns()
        {
            return _RelationCellViewModel.RelationViewModel.CanInheritRelationColumns();
        }

        void OnInheritDownRelationColumns()
        {
        }
        bool CanInheritDownRelationColumns()
        {
            return false;
        }

        void OnRemoveEmptyRelationColumns()
        {
            _RelationCellViewModel.RelationViewModel.OnRemoveEmptyRelationColumns();
        }
        bool CanRemoveEmptyRelationColumns()
        {
            return _RelationCellViewModel.RelationViewModel.CanRemoveEmptyRelationColumns();
        }

        /// <summary>
        /// Prepares the annotation and flips edit mode. The wait cursor set here is cleared at the
        /// end, and _EditModeCommandHandlerRunning blocks the setters from calling back in while
        /// the handler runs.
        /// </summary>
        public void OnEditCellRow()
        {           
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            _EditModeCommandHandlerRunning = true;
            // The annotation is prepared only when entering edit mode, since IsEditMode is still
            // false at this point, and only for rows that are not tags.
            if (!IsEditMode && Tag == null)
            {
                EditedAnnotation = null;
                // If the node has no annotations loaded yet, they are fetched from the repository
                // by endpoint postfix, repository Id and node Id. Every fetched annotation is
                // attached to the node. The loop does not break, so the last NF-format annotation
                // becomes EditedAnnotation.
                if (!Node.GetAnnotations().Any())
                {
                    var annotations = _RelationCellViewModel.RelationViewModel.RepositoryService.GetAnnotations(
                        RelationCellViewModel.RelationViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                        RelationCellViewModel.RelationViewModel.MyStructureItemViewModel.Repository.Id, Node.Id);
                    bool foundRtfAnnotation = false;
                    if (annotations.Count > 0)
                    {
                        foreach (var annotation in annotations)
                        {
                            if (annotation.ContentTextIsNfFormat)
                            {
                                EditedAnnotation = annotation;
                                foundRtfAnnotation = true;
                            }
                            
                            Node.AddAnnotation(annotation);
                        }
                    }
                    // If no fetched annotation is in NF format, a new writable annotation for the
                    // project is created, attached and edited. A node whose fetch returns nothing
                    // therefore always gets a fresh annotation.
                    if (!foundRtfAnnotation)
                    {
                        var annotation = NFAnnotation.GetInstance(RelationCellViewModel.RelationViewModel.MyStructureItemViewModel.Project.Id);
                        annotation.ReadOnly = false;
                        Node.AddAnnotation(annotation);
                        EditedAnnotation = annotation;
                    }
                }
                else
                {
                    // When annotations are already loaded, the first NF-format one is chosen. If
                    // none qualifies, EditedAnnotation stays null and no new annotation is created
                    // in this branch.
                    foreach (var annotation in Node.GetAnnotations())
                    {
                        if (annotation.ContentTextIsNfFormat)
                        {
                            EditedAnnotation = annotation;
                            break;
                        }
                    }
                }

                // Snapshots the starting text for the infrastructure service. It also resets
                // AnnotationTextChanged so that the commit in the IsEditMode setter records an
                // undo action for this session.
                if (EditedAnnotation != null)
                {
                    EditRtfText = EditedAnnotation.ContentText;
                    _RelationCellViewModel.RelationViewModel.InfrastructureClientService.AnnotationTextBeforeFirstChange = EditRtfText;
                    _RelationCellViewModel.RelationViewModel.CommandManager.AnnotationTextChanged = false;

                    // CurrentAnnotation is replaced only when it is null or holds an annotation
                    // with a different Id.
                    if (_RelationCellViewModel.RelationViewModel.InfrastructureClientService.CurrentAnnotation == null || 
                        _RelationCellViewModel.RelationViewModel.InfrastructureClientService.CurrentAnnotation.Id != EditedAnnotation.Id)

                        _RelationCellViewModel.RelationViewModel.InfrastructureClientService.CurrentAnnotation = EditedAnnotation;
                }
            }
            if (_ToggleEditModeInCommandHandler)
            {
                // The setter sees _EditModeCommandHandlerRunning and does not call back in. When
                // switching off, it commits the annotation before IsAnnotationEditMode is cleared
                // below; reversing these two steps would skip the commit.
                IsEditMode = !IsEditMode;
                if (!IsEditMode)
                {
                    IsAnnotationEditMode = false;
                    if (Tag == null)
                    {
                        // For non-tag rows, the view and the text editor are told to refresh after
                        // editing ends.
                        RelationCellViewModel.RelationViewModel.View.AnnotationContentChanged(Node.Id);
                        _RelationCellViewModel.RelationViewModel.EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Publish(null);
                    }

                    // A column configuration change is published only if the title differs from
                    // the one captured on entry (invariant-culture comparison) and a TreeNode is
                    // present.
                    if (!Node.Title.Equals(_OldTitle, StringComparison.InvariantCulture) && _RelationCellViewModel.RelationViewModel.TreeNode != null)
                    {
                        _RelationCellViewModel.RelationViewModel.EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(_RelationCellViewModel.RelationViewModel.TreeNode);
                    }
                }
                else
                {
                    // Annotation editing is switched on only for writable annotations. Annotations
                    // created in this handler are always writable, because ReadOnly is set to
                    // false.
                    if (EditedAnnotation != null)
                    {
                        if (!EditedAnnotation.ReadOnly)
                            IsAnnotationEditMode = true;
                    }

                    EditTitleNow = true;
                    EditTitleNow = false;
                    // Captures the title at the start of editing for the comparison made when
                    // editing ends.
                    _OldTitle = Node.Title;
                }
            }

            _EditModeCommandHandlerRunning = false;
            System.Windows.Input.Mouse.OverrideCursor = null;            
        }
        /// <summary>
        /// Editing depends only on whether the owning structure item is editable, not on the node
        /// type or the current mode.
        /// </summary>
        public bool CanEditCellRow()
        {
            return RelationCellViewModel.RelationViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// Row and cell commands are passed on to the owning RelationCellViewModel, which knows the
        /// row's position among its neighbours.
        /// </summary>
        void OnAddRelationRow()
        {
            RelationCellViewModel.OnAddRelationRow();
        }
        bool CanAddRelationRow()
        {
            return RelationCellViewModel.CanAddRelationRow();
        }

        void OnDeleteRelationRow()
        {
            RelationCellViewModel.OnDeleteRelationRow();
        }
        bool CanDeleteRelationRow()
        {
            return RelationCellViewModel.CanDeleteRelationRow();
        }

        void OnMoveUp()
        {
            RelationCellViewModel.OnMoveUp();
        }
        bool CanMoveUp()
        {
            return RelationCellViewModel.CanMoveUp();
        }

        void OnMoveDown()
        {
            RelationCellViewModel.OnMoveDown();
        }
        bool CanMoveDown()
        {
            return RelationCellViewModel.CanMoveDown();
        }

        void OnDeleteCell()
        {
            RelationCellViewModel.OnDeleteCell();
        }
        bool CanDeleteCell()
        {
            return RelationCellViewModel.CanDeleteCell();
        }

        /// <summary>
        /// Shows the ReferencedOn date in the current culture's short date pattern, or an empty
        /// string when there is no date. It also shows the node title and the row icon.
        /// </summary>
        public void SetDragInfoPossible()
        {
            if (_Node.ReferencedOn.HasValue)
                DragText1 = _Node.ReferencedOn.Value.ToString("d");
            else
                DragText1 = "";
            DragText2 = _Node.Title;
            DragImage = ImageSmall;
        }

        /// <summary>
        /// Feedback for a drop target that does not accept the row: a resource message, no second
        /// line, and a forbidden icon.
        /// </summary>
        public void SetDragInfoImpossible()
        {
            DragText1 = Strings.NFRelationCellRowViewModel_SetDragInfoImpossible_Ungültiges_Ziel;
            DragText2 = "";
            DragImage = NFInfrastructureImage.GetImageSource("Images/sign_forbidden_16x16.png");
        }
        
        public void OnViewDocument()
        {
            // The repository Id is stamped on the node before publishing, so handlers of the event
            // know which repository the attachment belongs to.
            Node.MyRepositoryId = RelationCellViewModel.RelationViewModel.MyStructureItemViewModel.Repository.Id;
            RelationCellViewModel.RelationViewModel.EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(Node);

        }
        public bool CanViewDocument()
        {
            // The integration context flags EIP and E2A, and LicenseManager6, each disable the
            // internal viewer regardless of the node.
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
                return false;

            if (RelationCellViewModel.RelationViewModel.InfrastructureClientService.LicenseManager6)
                return false;

            // The node also needs a structure item view model, a category and attachments, and
            // must not be a hyperlink, before the category name is inspected.
            if (RelationCellViewModel.RelationViewModel.MyStructureItemViewModel != null
                && Category != null && Node.HasAttachments && !Node.IsHyperlink)
            {

                // For "$FILE:"-prefixed categories, the rest of the name is lowercased and checked
                // as a file type, so "$FILE:PDF" is tested as "pdf". Two fixed category names are
                // accepted without that check.
                if (Category.CategoryName.StartsWith("$FILE:"))
                {
                    var fileType = Category.CategoryName.Substring("$FILE:".Length).ToLower();
                    if (RelationCellViewModel.RelationViewModel.InfrastructureClientService.ValidInternalViewerFileType(fileType))
                        return true;
                }
                else if (Category.CategoryName.Equals("_ListItem_EFileAttachment") ||
                    Category.CategoryName.Equals("_StructureNode_EFileAttachment"))
                    return true;
            }
            return false;
        }
        public void OnOpenDocument()
        {
            // Opening does nothing while the row is in edit mode, even though CanOpenDocument does
            // not check edit mode.
            if (IsEditMode)
                return;

            // Only structure nodes and list items are opened; other node types fall through with
            // no action. The "as" casts guard against a DomainObjectType value that does not match
            // the runtime type.
            switch (Node.DomainObjectType)
            {
                case (int)NFDomainObjectType.StructureNode:
                    var structureNode = Node as NFStructureNode;
                    if (structureNode != null)
                    {
                        structureNode.MyRepositoryId = RelationCellViewModel.RelationViewModel.MyStructureItemViewModel.Repository.Id;
                        _RelationCellViewModel.RelationViewModel.EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(structureNode);
                    }
                    break;
                case (int)NFDomainObjectType.ListItem:
                    var listItem = Node as NFListItem;
                    if (listItem != null)
                    {
                        listItem.MyRepositoryId = RelationCellViewModel.RelationViewModel.MyStructureItemViewModel.Repository.Id;
                        _RelationCellViewModel.RelationViewModel.EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(listItem);
                    }
                    break;
            }
        }
        public bool CanOpenDocument()
        {
            return Node != null && Node.HasAttachments;
        }

        /// <summary>
        /// Every command property must hold a DelegateCommand, since each one is cast here. Call
        /// this after state changes so WPF re-checks all the Can predicates.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)ViewDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)OpenDocumentCommand).RaiseCanExecuteChanged();

            ((DelegateCommand)AddRelationColumnCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InheritRelationColumnsCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InheritDownRelationColumnsCommand).RaiseCanExecuteChanged();            
            ((DelegateCommand)DeleteEmptyRelationColumnsCommand).RaiseCanExecuteChanged();

            ((DelegateCommand)EditCellRowCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AddRelationRowCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)DeleteRelationRowCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)MoveUpCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)MoveDownCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)DeleteCellCommand).RaiseCanExecuteChanged();

            RaisePropertyChanged("ShowSeparator1");
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion
    }
}
