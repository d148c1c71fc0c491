using System;
using System.Collections.Generic;
using System.IO;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Projects;
using Elvobex.Presentation.WPF.Module.Structures;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The dialogs that start a new project (047's tag definition choice) and its first structure nodes (026's new
    /// node dialog), handing their choices to the project controller. The steps after them cannot run under Mono:
    /// 047's new-project view model sets the WPF wait cursor first in OnOk and reads images in its constructor, the
    /// node view models of 043 set it before they create the nodes, and the infrastructure client service they all
    /// read names WPF image types. 026's controller holds a Telerik pane group and 032's system client service reads
    /// images in its constructor, so Mono loads neither: both stand in, keeping what the dialogs set on them.
    /// </summary>
    public class NewProjectAndNodeDialogTests
    {
        private readonly ModuleServices _Services = new ModuleServices();
        private readonly INFProjectController _Controller;
        private readonly Dictionary<string, object> _Saved = new Dictionary<string, object>();

        public NewProjectAndNodeDialogTests()
        {
            _Controller = _Services.Stand<INFProjectController>();
            _Services.Stand<INFSystemClientService>();
            _Services.Answers["SaveSetting"] = args => { _Saved[(string)args[0]] = args[1]; return null; };
        }

        [Fact]
        public void New_node_dialog_refuses_a_blank_title_and_hands_the_trimmed_title_category_and_count_to_the_controller()
        {
            var ViewModel = new NFNewStructureNodeViewModel { ProjectController = _Controller, View = _Services.Stand<INFNewStructureNodeView>() };
            NFCategory Standard = NFCategory.GetInstance();
            Standard.CategoryName = "StructureNode_Standard";
            ViewModel.SelectedNodeCategory = Standard;

            ViewModel.Title = "  ";
            Assert.False(ViewModel.OkCommand.CanExecute(null));
            ViewModel.Title = "  Sachverhalt ";
            ViewModel.Count = 3;
            ViewModel.InheritRelationColumns = true;
            ViewModel.OkCommand.Execute(null);

            Assert.True(_Controller.NewNodeOk);
            Assert.Equal("Sachverhalt", _Controller.NewNodeTitle);
            Assert.Equal("StructureNode_Standard", _Controller.NewNodeCategory);
            Assert.Equal(3, _Controller.NewNodeCount);
            Assert.True(_Controller.NewNodeInheritsRelationColumns);
            Assert.Contains("Close", _Services.Calls);
        }

        [Fact]
        public void New_node_dialog_without_a_standard_category_closes_on_ok_and_hands_on_no_category()
        {
            var ViewModel = new NFNewStructureNodeViewModel { ProjectController = _Controller, View = _Services.Stand<INFNewStructureNodeView>() };

            ViewModel.Title = "Ordner";
            ViewModel.OkCommand.Execute(null);

            Assert.True(_Controller.NewNodeOk);
            Assert.Equal("Ordner", _Controller.NewNodeTitle);
            Assert.Null(_Controller.NewNodeCategory);
            Assert.Contains("Close", _Services.Calls);
        }

        [Fact]
        public void Tag_definitions_from_a_file_need_the_file_and_are_saved_and_handed_to_the_controller()
        {
            var ViewModel = new NFSelectTagDefinitionsViewModel { View = _Services.Stand<Elvobex.Presentation.WPF.Module.Projects.INFSelectTagDefinitionsView>() };
            string File1 = Path.Combine(Path.GetTempPath(), "tags-" + Guid.NewGuid().ToString("N") + ".nfdat");

            ViewModel.TagDefinitionsSource = NFTagDefinitionsSetting.FromFilesystem;
            ViewModel.TagsProjectFilename = File1;
            Assert.False(ViewModel.OkCommand.CanExecute(null));
            File.WriteAllText(File1, "");
            try
            {
                Assert.True(ViewModel.OkCommand.CanExecute(null));
                ViewModel.OkCommand.Execute(null);
            }
            finally { File.Delete(File1); }

            Assert.True(_Controller.SelectTagDefinitionsOk);
            Assert.Equal(NFTagDefinitionsSetting.FromFilesystem, _Controller.SelectTagDefinitionsSetting);
            Assert.Equal(File1, _Controller.SelectTagDefinitionsProjectFilename);
            Assert.Equal((int)NFTagDefinitionsSetting.FromFilesystem, _Saved["TagDefinitionsSource"]);
            Assert.Equal(File1, _Saved["TagDefinitionsProjectFilename"]);
        }
    }
}
