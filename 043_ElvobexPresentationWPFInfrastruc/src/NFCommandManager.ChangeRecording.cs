using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using Elvobex.Common;
using Elvobex.Tools;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public partial class NFCommandManager : INFCommandManager, IDisposable
    {
        #region Public methods

        /// <summary>
        /// Einen Convert eintragen
        /// </summary>
        /// <param name="StructureItemViewModel">Das aktuelle viewModel</param>
        /// <param name="ParentNode">Der übergeordnete Knoten</param>
        /// <param name="FromType">Der alte Objekt-Typ</param>
        /// <param name="ToType">Der neue Objekt-Typ</param>
        /// <param name="OldGuid">Die alte Guid des Systems</param>
        /// <param name="NewGuid">DIe neue Guid des Objekts</param>
        /// <param name="OldCategory">Die alte Kategorie</param>
        /// <param name="NewCategory">Die neue Kategorie</param>
        /// <returns>True, wenn ok</returns>
        public bool AddConvertAction(NFStructureItemViewModel StructureItemViewModel, NFNode ParentNode,
            NFDomainObjectType FromType, NFDomainObjectType ToType, Guid OldGuid, Guid NewGuid, string OldCategory, string NewCategory)
        {
            // All public recording methods share this lock, so the enabled check, closing the
            // group and adding the entry run as one step and cannot interleave with another
            // thread's recording.
            lock (_LockObjectPublicMethod)
            {
                // Returning true when undo/redo is off or the active project has no edit history
                // treats "nothing recorded" as success, so callers never see a failure merely
                // because recording is not possible.
                if (!Enabled || !_EditHistory.ContainsKey(_ActiveProjectGuid))
                    return true;

                // Sollte evtl. eine offen EditGruppe angelegt worden sein, so wird diese nun ordentlich abgeschlossen
                if (_OpenEditGroup)
                {
                    // An open edit group is closed before the new entry is added, so the new
                    // action is never taken into that group and is undone as a step of its own.
                    // The flag is reset right after so the group is closed only once.
                    AddEditGroupEnd(StructureItemViewModel);
                    _OpenEditGroup = false;
                }

                // Vorwärts-Rückwärtsliste löschen
                InternalClearNavigationHistory();

                // The history item has no dedicated fields for a conversion, so the object types
                // go into OldValue/NewValue as their int values, the old category into
                // PropertyName and the new category into PropertyType. The undo/redo side must
                // read them back from these same fields.
                var item = new NFCommandHistoryItem
                               {
                                   Action = NFCommandUndoRedoAction.ConvertNode,
                                   StructureItemViewModel = StructureItemViewModel,
                                   OldParent = ParentNode,
                                   OldValue = (int)FromType,
                                   NewValue = (int)ToType,
                                   OldGuid = OldGuid,
                                   NewGuid = NewGuid,
                                   PropertyName = OldCategory,
                                   PropertyType = NewCategory
                               };

                // Aktion hinzufügen
                
                return AddEditAction(item);
            }
        }


        /// <summary>
        /// Einen Eintrag für eine geänderte Kategorie eintragen
        /// </summary>
        /// <param name="Node">Der Node</param>
        /// <param name="StructureItemViewModel">Das aktuelle viewModel</param>
        /// <param name="OldCategory">Der alte Wert</param>
        /// <param name="NewCategory">Der neue Wert</param>
        /// <returns>True, wenn ok</returns>
        public bool AddChangeCategoryAction(NFNode Node, NFStructureItemViewModel StructureItemViewModel, string OldCategory, string NewCategory, NFViewModelLight ViewModel)
        {
            lock (_LockObjectPublicMethod)
            {
                if (!Enabled || !_EditHistory.ContainsKey(_ActiveProjectGuid))
                    return true;

                // Sollte evtl. eine offen EditGruppe angelegt worden sein, so wird diese nun ordentlich abgeschlossen
                if (_OpenEditGroup)
                {
                    AddEditGroupEnd(StructureItemViewModel);
                    _OpenEditGroup = false;
                }

                var item = new NFCommandHistoryItem
                               {
                                   Action = NFCommandUndoRedoAction.ChangeCategory,
                                   StructureItemViewModel = StructureItemViewModel,
                                   Node = Node,
                                   OldValue = OldCategory,
                                   NewValue = NewCategory,
                                   ViewModel = ViewModel
                               };

                // Aktion hinzufügen
          
                return AddEditAction(item);
            }
        }

       
        /// <summary>
        /// Eine EditTag Aktion hinzufügen
        /// </summary>
        /// <param name="StructureItemViewModel">Das aktuelle viewModel</param>
        /// <param name="Node">Der Knoten, wo der EditTag eingetragen wird</param>
        /// <param name="TagName">Der Name des Tags</param>
        /// <param name="OldPropertyGuid">Ggf. die Property-Guid, evtl. auch Guid.Empty, wenn neu erzeugt</param>
        /// <param name="NewPropertyGuid">Ggf. die neue Property-Guid</param>
        public bool AddEditTagAction(NFStructureItemViewModel StructureItemViewModel, NFNode Node, string TagName, Guid OldPropertyGuid, Guid NewPropertyGuid)
        {
            lock (_LockObjectPublicMethod)
            {
                if (!Enabled || !_EditHistory.ContainsKey(_ActiveProjectGuid))
                    return true;
                     

                // Sollte evtl. eine offen EditGruppe angelegt worden sein, so wird diese nun ordentlich abgeschlossen
                if (_OpenEditGroup)
                {
                    AddEditGroupEnd(StructureItemViewModel);
                    _OpenEditGroup = false;
                }

                // The old property Guid may be Guid.Empty when the tag was newly created, so undo
                // has to treat an empty old Guid as "no previous property".
                var item = new NFCommandHistoryItem
                               {
                                   Action = NFCommandUndoRedoAction.EditTag,
                                   StructureItemViewModel = StructureItemViewModel,
                                   Node = Node,
                                   PropertyName = TagName,
                                   OldGuid = OldPropertyGuid,
                                   NewGuid = NewPropertyGuid
                               };

                // The result of AddEditAction is discarded here, so this method returns true even
                // when the edit could not be recorded, unlike AddConvertAction and
                // AddChangeCategoryAction.
                AddEditAction(item);

                return true;
            }
        }

        /// <summary>
        /// Einen Baumknoten setzen
        /// </summary>
        /// <param name="StructureItemViewModel">Das gerade aktuelle viewModel</param>
        /// <param name="OldTreeNodeGuid">Guid alt</param>
        /// <param name="NewTreeNodeGuid">Guid neu</param>
        public bool AddSelectedTreeNodeChangedAction(NFStructureItemViewModel StructureItemViewModel, Guid OldTreeNodeGuid, Guid NewTreeNodeGuid)
        {
            lock (_LockObjectPublicMethod)
            {
                if (!Enabled || !_EditHistory.ContainsKey(_ActiveProjectGuid))
                    return true;

                // Sollte evtl. eine offen EditGruppe angelegt worden sein, so wird diese nun ordentlich abgeschlossen
                if (_OpenEditGroup)
                {
                    AddEditGroupEnd(StructureItemViewModel);
                    _OpenEditGroup = false;
                }

                // The same item instance is recorded twice, once in the edit history and once in
                // the navigation history, so undo/redo can step through it either as an edit or as
                // a navigation step; changes made to it through one list are seen through the
                // other.
                var item = new NFCommandHistoryItem
                               {
                                   IsNavigationAction = true,
                                   Action = NFCommandUndoRedoAction.SelectedTreeNodeChanged,
                                   StructureItemViewModel = StructureItemViewModel,
                                   OldValue = OldTreeNodeGuid,
                                   NewValue = NewTreeNodeGuid,
                               };

                // Aktion hinzufügen
                AddEditAction(item);

                // Zum Undo/Redo genau das gleiche nochmals erstellen, nur merkt sich das Undo/Redo
                // keine Edit-Änderung, sondern eine Navigations-Änderung
                return AddNavigationAction(item);
            }
        }

        /// <summary>
        /// Einen Listenitem setzen
        /// </summary>
        /// <param name="StructureItemViewModel">Das gerade aktive viewModel</param>
        /// <param name="OldListItemGuid">Guid alt</param>
        /// <param name="NewListItemGuid">Guid neu</param>
        public bool AddSelectedListItemChangedAction(NFStructureItemViewModel StructureItemViewModel, Guid OldListItemGuid, Guid NewListItemGuid)
        {
            lock (_LockObjectPublicMethod)
            {
                if (!Enabled || !_EditHistory.ContainsKey(_ActiveProjectGuid))
                    return true;

                // Sollte evtl. eine offen EditGruppe angelegt worden sein, so wird diese nun ordentlich abgeschlossen
                if (_OpenEditGroup)
                {
                    AddEditGroupEnd(StructureItemViewModel);
                    _OpenEditGroup = false;
                }

                // Like a tree node change, a changed list selection is flagged as a navigation
                // action and placed in both the edit and the navigation history.
                var item = new NFCommandHistoryItem
                               {
                                   IsNavigationAction = true,
                                   Action = NFCommandUndoRedoAction.SelectedListItemChanged,
                                   StructureItemViewModel = StructureItemViewModel,
                                   OldValue = OldListItemGuid,
                                   NewValue = NewListItemGuid
                               };

                // Aktion hinzufügen
                AddEditAction(item);

                // Zum Undo/Redo genau das gleiche nochmals erstellen, nur merkt sich das Undo/Redo
                // keine Edit-Änderung, sondern eine Navigations-Änderung
                return AddNavigationAction(item);
            }
        }
        
        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Property names in this list are stepped over during change tracking.
        /// </summary>
        private static readonly List<string> StepOverPropertyNames = new List<string> { "ExternalId1", "ExternalId1Type", "ExternalId2", "ExternalId2Type", "TextFormatMime" };

        /// <summary>
        /// Changes to these property names are ignored when edits are recorded; Category is listed
        /// because category changes are recorded through AddChangeCategoryAction instead.
        /// </summary>
        private static readonly List<string> IgnorePropertyNames = new List<string> { "UpdatedBy", "UpdatedOn", "UpdatedAt", "NeedsFulltextIndexUpdate", "SortIndex", "Category" };

        #endregion Private methods

        #region Static

        // Lock für die eigentliche Undo/Redo Methode
        private static readonly AutoResetEvent WaitForAsyncHandlers = new AutoResetEvent(false);
        #endregion

    }
}
