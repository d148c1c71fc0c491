/*
 * Runs the repository pane's open command and the structure tree's move-up and rename commands
 * against real NFEngine, NFRepository and NFProject instances. The constructor registers the
 * services the view models look up through ModuleServices. It also answers SaveStructureNode by
 * recording the saved node in _Saved, so a test can check which nodes were saved and in what
 * order. _Item ties the engine, repository and project together and is shared by every test in the
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Projects;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The commands the navigation pane (047) and the structure tree (026) bind, as far as Mono runs them. Creating,
    /// closing and deleting a project and adding, deleting, copying and pasting a node can't run here: their paths set
    /// the WPF wait cursor, use the WPF clipboard or read the infrastructure client service; the new project view model
    /// and the project controller hold WPF or Telerik types, and the navigation view model reads that service when made.
    /// </summary>
    public class ProjectsAndStructuresTests
    {
        private readonly ModuleServices _Services = new ModuleServices();
        /// <summary>
        /// Filled in the order the saves happen, so tests compare it as a sequence.
        /// </summary>
        private readonly List<NFNode> _Saved = new List<NFNode>();
        private readonly NFStructureItemViewModel _Item;

        public ProjectsAndStructuresTests()
        {
            _Services.Stand<INFSystemClientService>();
            _Services.Stand<INFProjectController>();
            _Services.Stand<INFCommandManager>();
            _Services.Stand<INFRepositoryClientService>();
            _Services.Stand<INFCommonInfrastructureService>();
            // The saved node is the call's third argument. Answering NFSaveResult.Ok lets the
            // caller go on as it would after a successful save.
            _Services.Answers["SaveStructureNode"] = args => { _Saved.Add((NFNode)args[2]); return NFSaveResult.Ok; };
            var Engine = NFEngine.GetInstance();
            Engine.EndpointNamePostfix = "";
            _Item = new NFStructureItemViewModel { Engine = Engine, Repository = NFRepository.GetInstance(), Project = NFProject.GetInstance() };
        }

        [Fact]
        public void Opening_the_selected_project_of_a_repository_hands_it_to_the_project_controller_and_marks_it_open()
        {
            var Repository = new NFRepositoryItemViewModel(null) { Repository = _Item.Repository, Engine = _Item.Engine };
            Repository.ProjectInfos.Add(_Item);
            NFStructureItemViewModel Selected = null;
            // Prism's Subscribe delivers on the publishing thread by default, so Selected is set
            // by the time Execute returns.
            _Services.GetInstance<IEventAggregator>().GetEvent<NFProjectSelectedEvent>().Subscribe(Item => Selected = Item);

            // With no SelectedItem the open command is refused. Selecting _Item enables it.
            Assert.False(Repository.OpenProjectCommand.CanExecute(null));
            Repository.SelectedItem = _Item;
            Repository.OpenProjectCommand.Execute(null);

            Assert.Same(_Item, Selected);
            Assert.True(_Item.IsOpen);
        }

        [Fact]
        public void Moving_a_node_up_swaps_its_place_with_the_node_above_and_saves_both()
        {
            var Structure = new NFProjectStructureViewModel { MyStructureItemViewModel = _Item, View = _Services.Stand<INFProjectStructureView>() };
            NFProject Project = _Item.Project;
            foreach (string Title in new[] { "A", "B" })
            {
                NFStructureNode Node = NFStructureNode.GetInstance(Project.Id);
                Node.Title = Title;
                // SortIndex counts from 1: A gets 1 because there are no root nodes yet, and B
                // gets 2.
                Node.SortIndex = Project.RootNodes.Count + 1;
                Project.AddRootNode(Node);
            }
            var Root = new NFProjectNodeViewModel(Structure, Project);
            // Children are loaded from Project.RootNodes in that order, so Children[1] is B.
            Root.LoadAndAddChildren();
            NFTreeNodeViewModel B = Root.Children[1];
            Structure.SelectedNodeViewModel = B;

            // Moves the selected node B above A.
            Structure.MoveUpCommand.Execute(null);

            // Both the view models' Children and the project's RootNodes change order.
            Assert.Equal(new[] { "B", "A" }, Root.Children.Select(n => n.GetNode().Title));
            Assert.Equal(new[] { "B", "A" }, Project.RootNodes.Select(n => n.Title));
            // After the swap B holds 1 and A holds 2. B is saved first, then A.
            Assert.Equal(new[] { "B:1", "A:2" }, _Saved.Select(n => n.Title + ":" + n.SortIndex));
        }

        [Fact]
        public void Renaming_a_node_puts_it_in_edit_mode_and_its_edited_title_is_saved()
        {
            var Structure = new NFProjectStructureViewModel { MyStructureItemViewModel = _Item, View = _Services.Stand<INFProjectStructureView>() };
            NFStructureNode Node = NFStructureNode.GetInstance(_Item.Project.Id);
            _Item.Project.AddRootNode(Node);
            var Root = new NFProjectNodeViewModel(Structure, _Item.Project);
            Root.LoadAndAddChildren();
            Structure.SelectedNodeViewModel = Root.Children[0];

            // RenameCommand only puts the selected node into edit mode. The new title is written
            // on the node, and Save(true) on the selected view model then leads to exactly one
            // SaveStructureNode call.
            Structure.RenameCommand.Execute(null);
            Assert.True(Root.Children[0].IsInEditMode);
            Root.Children[0].Node.Title = "Sachverhalt";
            Structure.SelectedNodeViewModel.Save(true);

            Assert.Equal("Sachverhalt", Assert.Single(_Saved).Title);
        }
    }
}
