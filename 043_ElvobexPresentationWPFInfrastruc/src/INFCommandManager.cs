/*
 * Contract for an undo/redo manager with separate edit and navigation histories, each a dictionary
 * from Guid to an observable list of history items. Callers report changes through the Add...
 * methods, each returning a bool, and report project activation, opening and closing through the
 * Project... methods. Undo, Redo and their navigation counterparts take a step count defaulting to
 * 1, and each has a Can... query beside it.
 */
using System;
using System.Collections.Generic;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
   public interface INFCommandManager
   {
      bool IsBusy { get; }

      Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>> EditHistory { get; }

      Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>> NavigationHistory { get; }

      bool AnnotationTextChanged { get; set; }

      bool Undo(int Steps = 1);
      bool Redo(int Steps = 1);

      bool CanUndo();
      bool CanRedo();

      bool UndoNavigation(int Steps = 1);
      bool RedoNavigation(int Steps = 1);

      bool CanUndoNavigation();
      bool CanRedoNavigation();

      void Enable(bool Enable);

      /// <summary>
      /// AsyncHandlerStarted and AsyncHandlerFinished are named as a pair around asynchronous work,
      /// which WaitUntilAsyncHandlersFinished waits for; its timeout is in milliseconds and
      /// defaults to 0, whose meaning the implementation decides.
      /// </summary>
      void AsyncHandlerStarted();
      void AsyncHandlerFinished();
      void WaitUntilAsyncHandlersFinished(int TimeoutMilliseconds = 0);

      #region Event handling

      void ProjectActivated(NFStructureItemViewModel StructureItemViewModel);
      void ProjectOpened(NFStructureItemViewModel StructureItemViewModel);
      void ProjectClosed(NFStructureItemViewModel StructureItemViewModel);

      /// <summary>
      /// The group start and end calls take the same structure item view model and are named to
      /// bracket the edit actions recorded between them.
      /// </summary>
      bool AddEditGroupStart(NFStructureItemViewModel StructureItemViewModel);
      bool AddEditGroupEnd(NFStructureItemViewModel StructureItemViewModel);

      /// <summary>
      /// Old and new values travel as object, with the property name and type as strings, so one
      /// method covers properties of any type.
      /// </summary>
      bool AddEditAction(NFStructureItemViewModel StructureItemViewModel, NFNode Node,
         string PropertyName, string PropertyType, object OldValue, object NewValue);

      bool AddEditAnnotationAction(NFStructureItemViewModel StructureItemViewModel, NFAnnotation Annotation,
         string PropertyName, string PropertyType, object OldValue, object NewValue);

      void SetCurrentAnnotationEditText(string ContentText);

      bool AddCreateAction(NFStructureItemViewModel StructureItemViewModel, NFNode Node, NFNode Parent);
      bool AddDeleteAction(NFStructureItemViewModel StructureItemViewModel, NFNode Node, NFNode Parent);

      /// <summary>
      /// Attachment overloads of create and delete; the compiler picks between the node and
      /// attachment versions by the static type of the second argument.
      /// </summary>
      bool AddCreateAction(NFStructureItemViewModel StructureItemViewModel, NFAttachment Attachment, NFNode Parent);
      bool AddDeleteAction(NFStructureItemViewModel StructureItemViewModel, NFAttachment Attachment, NFNode Parent);

      bool AddMoveAction(NFNode Node, NFStructureItemViewModel FromStructureItemViewModel, NFStructureItemViewModel ToStructureItemViewModel,
         NFNode OldParent, NFNode NewParent, int OldSortIndex, int NewSortIndex);

      bool AddSortNodesAction(NFStructureItemViewModel StructureItemViewModel, NFTreeNodeViewModel ParentTreeNode,
         Dictionary<Guid, Tuple<int, int>> SortIndicesMap);

      bool AddConvertAction(NFStructureItemViewModel StructureItemViewModel, NFNode ParentNode, NFDomainObjectType FromType, NFDomainObjectType ToType,
         Guid OldGuid, Guid NewGuid, string OldCategory, string NewCategory);

      bool AddChangeCategoryAction(NFNode Node, NFStructureItemViewModel StructureItemViewModel, string OldCategory, string NewCategory, NFViewModelLight ViewModel);

      bool AddEditTagAction(NFStructureItemViewModel StructureItemViewModel, NFNode Node, string TagName, Guid OldPropertyGuid, Guid NewPropertyGuid);

      bool AddSelectedTreeNodeChangedAction(NFStructureItemViewModel StructureItemViewModel, Guid OldTreeNodeGuid, Guid NewTreeNodeGuid);

      bool AddSelectedListItemChangedAction(NFStructureItemViewModel StructureItemViewModel, Guid OldListItemGuid, Guid NewListItemGuid);

      #endregion // Event handling

      bool HasEditActionsForProject(Guid ProjectGuid);
   }
}
