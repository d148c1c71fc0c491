/*
 * Tests how the command manager records edit history and navigation history for each project. Each
 * test builds a new manager without running its constructor, filling its private fields by
 * reflection. A service locator, set per test instance, hands out this instance's event aggregator
 * and one fake per interface. The constructor opens one project, activates it and gives it a node
 * titled "a", so every test starts with that project active and recording. Dispose releases the
 * manager, and History() reads back the recorded edit actions for assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Elvobex.Tools;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Xunit;

namespace Elvobex.Tests.Infrastructure
{
    /// <summary>
    /// 043's command manager: the project is opened and activated as the project events do it, and the views'
    /// edits, creations and selections are recorded by its rules.
    /// </summary>
    public class CommandManagerTests : IDisposable
    {
        /// <summary>
        /// The same aggregator goes to the manager's EventAggregator property and to the locator
        /// for IEventAggregator, so publishers and subscribers on either path meet.
        /// </summary>
        private readonly EventAggregator _Events = new EventAggregator();
        /// <summary>
        /// Kept in step with _Services: for each interface type, the InterfaceFake behind the
        /// object handed out.
        /// </summary>
        private readonly Dictionary<Type, InterfaceFake> _Fakes = new Dictionary<Type, InterfaceFake>();
        /// <summary>
        /// Caches one object per interface for the whole test, so CreateManager and later locator
        /// lookups get the same instance.
        /// </summary>
        private readonly Dictionary<Type, object> _Services = new Dictionary<Type, object>();
        private readonly NFCommandManager _Manager;
        private readonly NFStructureItemViewModel _Item;
        private readonly NFStructureNode _Node;

        public CommandManagerTests()
        {
            // The locator is set first so that lookups made while the manager and view model are
            // built go to this instance's services; each test instance replaces the global
            // provider.
            ServiceLocator.SetLocatorProvider(() => new Locator(this));
            _Manager = CreateManager();
            NFProject project = NFProject.GetInstance();
            _Item = new NFStructureItemViewModel { Project = project, Repository = NFRepository.GetInstance(), Engine = NFEngine.GetInstance() };
            _Node = NFStructureNode.GetInstance(project.Id);
            // "a" is the old value the tests pass for their first Title edit.
            _Node.Title = "a";
            // Opening comes before activating; until a project is active the manager records
            // nothing, as the closed-project test shows.
            _Manager.ProjectOpened(_Item);
            _Manager.ProjectActivated(_Item);
        }

        public void Dispose() => _Manager.Dispose();

        /// <summary>
        /// The manager as its constructor leaves it, but without the infrastructure client service: that
        /// interface names WPF's ImageSource, which Mono cannot load, so neither it nor a stand-in for it can
        /// be had here, and the constructor's hand-over to it is left out. The undo and redo workers run on it.
        /// </summary>
        private NFCommandManager CreateManager()
        {
            // GetUninitializedObject runs no constructor and no field initializers, so every field
            // the manager reads must be set below or it stays null, zero or false.
            var manager = (NFCommandManager)FormatterServices.GetUninitializedObject(typeof(NFCommandManager));
            // GetField returns null for a name that doesn't exist, and SetValue on that null
            // throws, so a renamed private field fails the test here.
            void Set(string field, object value) => typeof(NFCommandManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, value);
            Set("_EditHistory", new Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>>());
            Set("_NavigationHistory", new Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>>());
            Set("_EditIndex", new Dictionary<Guid, int>());
            Set("_NavigationIndex", new Dictionary<Guid, int>());
            Set("_LockObject", new object());
            Set("_LockObjectPublicMethod", new object());
            // Guid.Empty means no project is active until ProjectActivated sets one.
            Set("_ActiveProjectGuid", Guid.Empty);
            Set("_EditPropertyName", "");
            Set("_Enabled", true);
            manager.MaxDepth = 10000;
            typeof(NFCommandManager).GetProperty("EventAggregator").SetValue(manager, _Events);
            typeof(NFCommandManager).GetProperty("SystemService").SetValue(manager, Service<INFSystemClientService>());
            typeof(NFCommandManager).GetProperty("RepositoryService").SetValue(manager, Service<INFRepositoryClientService>());
            return manager;
        }

        /// <summary>
        /// Creates the fake for T on first request and returns the cached one afterwards; the lock
        /// keeps the check and the two inserts together when several threads resolve services.
        /// </summary>
        private T Service<T>()
        {
            lock (_Services)
            {
                if (!_Services.TryGetValue(typeof(T), out object service))
                {
                    // Create returns the object that implements T and hands back the fake that
                    // drives it through the out parameter.
                    service = InterfaceFake.Create<T>(out InterfaceFake fake);
                    _Fakes[typeof(T)] = fake;
                    _Services[typeof(T)] = service;
                }
                return (T)service;
            }
        }

        private sealed class Locator : ServiceLocatorImplBase
        {
            private readonly CommandManagerTests _Test;
            public Locator(CommandManagerTests test) { _Test = test; }

            /// <summary>
            /// The key is ignored. Every type except IEventAggregator is known only at run time, so
            /// Service&lt;T&gt; is closed over it with MakeGenericMethod and invoked by reflection.
            /// </summary>
            protected override object DoGetInstance(Type serviceType, string key)
            {
                if (serviceType == typeof(IEventAggregator))
                    return _Test._Events;
                return typeof(CommandManagerTests).GetMethod("Service", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(serviceType).Invoke(_Test, null);
            }

            /// <summary>
            /// Returns an empty array for any type.
            /// </summary>
            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new object[0];
        }

        /// <summary>
        /// Throws KeyNotFoundException once the project has no edit history entry, for example
        /// after it is closed.
        /// </summary>
        private NFCommandUndoRedoAction[] History() => _Manager.EditHistory[_Item.Project.Id].Select(n => n.Action).ToArray();

        [Fact]
        public void PropertyEditsAreGroupedByNodeAndPropertyIgnoredOnesLeftOutStepOverOnesStandAlone()
        {
            // Expected trace: the two Title edits on the same node form GroupStart, EditNode,
            // EditNode, and the next property closes them with GroupEnd. UpdatedOn records
            // nothing. ExternalId1 is a single EditNode outside any group. Description opens a new
            // group that stays open, followed by a trailing DoNothing.
            _Manager.AddEditAction(_Item, _Node, "Title", "String", "a", "ab");
            _Manager.AddEditAction(_Item, _Node, "Title", "String", "ab", "abc");
            _Manager.AddEditAction(_Item, _Node, "UpdatedOn", "DateTime", DateTime.MinValue, DateTime.Now);
            _Manager.AddEditAction(_Item, _Node, "ExternalId1", "String", "", "4711");
            _Manager.AddEditAction(_Item, _Node, "Description", "String", "", "d");

            Assert.Equal(new[]
            {
                NFCommandUndoRedoAction.GroupStart, NFCommandUndoRedoAction.EditNode, NFCommandUndoRedoAction.EditNode, NFCommandUndoRedoAction.GroupEnd,
                NFCommandUndoRedoAction.EditNode,
                NFCommandUndoRedoAction.GroupStart, NFCommandUndoRedoAction.EditNode,
                NFCommandUndoRedoAction.DoNothing
            }, History());
            Assert.DoesNotContain(_Manager.EditHistory[_Item.Project.Id], n => n.PropertyName == "UpdatedOn");
        }

        [Fact]
        public void AStructuralChangeClosesTheOpenGroupAndForgetsTheNavigation()
        {
            Guid other = Guid.NewGuid();
            // One selection change leaves two navigation entries, as the next line asserts.
            _Manager.AddSelectedTreeNodeChangedAction(_Item, _Node.Id, other);
            Assert.Equal(2, _Manager.NavigationHistory[_Item.Project.Id].Count);
            _Manager.AddEditAction(_Item, _Node, "Title", "String", "a", "ab");

            NFStructureNode child = NFStructureNode.GetInstance(_Item.Project.Id);
            // Creating a child under _Node is the structural change: it closes the open Title
            // group and cuts navigation back to the single SelectedProjectChanged entry.
            _Manager.AddCreateAction(_Item, child, _Node);

            Assert.Equal(NFCommandUndoRedoAction.SelectedProjectChanged, Assert.Single(_Manager.NavigationHistory[_Item.Project.Id]).Action);
            NFCommandUndoRedoAction[] history = History();
            // The last entry after CreateNode is not checked; only GroupEnd and CreateNode, in
            // that order, just before it.
            Assert.Equal(NFCommandUndoRedoAction.GroupEnd, history[history.Length - 3]);
            Assert.Equal(NFCommandUndoRedoAction.CreateNode, history[history.Length - 2]);
        }

        [Fact]
        public void AClosedProjectLeavesNothingToUndoAndRecordsNothingUntilAProjectIsActive()
        {
            _Manager.AddEditAction(_Item, _Node, "Title", "String", "a", "ab");

            _Manager.ProjectClosed(_Item);

            Assert.False(_Manager.HasEditActionsForProject(_Item.Project.Id));
            Assert.False(_Manager.CanUndo());
            // AddEditAction still reports true, but with no active project it writes nothing.
            // EditHistory is empty, so closing removed the project's key entirely.
            Assert.True(_Manager.AddEditAction(_Item, _Node, "Title", "String", "ab", "abc"));
            Assert.Empty(_Manager.EditHistory);
        }

        [Fact]
        public void ClosingAnotherProjectKeepsTheActiveOneRecordingAndUndoable()
        {
            var other = new NFStructureItemViewModel { Project = NFProject.GetInstance(), Repository = NFRepository.GetInstance(), Engine = NFEngine.GetInstance() };
            _Manager.ProjectOpened(other);
            // Opening another project could change the active one, so _Item is activated again;
            // closing the other must leave it active.
            _Manager.ProjectActivated(_Item);

            _Manager.ProjectClosed(other);
            _Manager.AddEditAction(_Item, _Node, "Title", "String", "a", "ab");

            Assert.True(_Manager.CanUndo());
            Assert.Contains(_Manager.EditHistory[_Item.Project.Id], n => n.Action == NFCommandUndoRedoAction.EditNode);
        }
    }
}
