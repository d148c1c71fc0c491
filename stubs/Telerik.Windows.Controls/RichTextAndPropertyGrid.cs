// Stand-in for Telerik UI for WPF (rich text box, its dialogs and the property grid): plain WPF controls;
// the property grid builds its property definitions from the item's properties. Only the members the parts use.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.Data.PropertyGrid;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.Model
{
    public class HyperlinkClickedEventArgs : EventArgs
    {
        public HyperlinkClickedEventArgs(string url)
        {
            URL = url;
        }

        public string URL { get; private set; }
        public bool Handled { get; set; }
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// This stub has no template, so it neither shows nor edits its Document, and HyperlinkClicked
    /// is never raised; the Telerik control renders and edits the document and raises the event
    /// when a hyperlink is clicked.
    /// </summary>
    public class RadRichTextBox : Control
    {
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(RadRichTextBox), new PropertyMetadata(false));

        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register("Document", typeof(RadDocument), typeof(RadRichTextBox), new PropertyMetadata(null));

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public RadDocument Document
        {
            get { return (RadDocument)GetValue(DocumentProperty); }
            set { SetValue(DocumentProperty, value); }
        }

        public event EventHandler<HyperlinkClickedEventArgs> HyperlinkClicked;
    }

    public class RadInsertHyperlinkDialog : RadWindow { }

    public class RadInsertSymbolDialog : RadWindow { }

    public class RadParagraphPropertiesDialog : RadWindow { }

    /// <summary>
    /// This stub builds its definitions as soon as Item changes but has no template, so no field is
    /// ever shown or edited, unlike the Telerik grid.
    /// </summary>
    public class RadPropertyGrid : Control
    {
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register("Item", typeof(object), typeof(RadPropertyGrid), new PropertyMetadata(null, (d, e) => ((RadPropertyGrid)d).GenerateDefinitions()));

        public static readonly DependencyProperty AutoGeneratePropertyDefinitionsProperty =
            DependencyProperty.Register("AutoGeneratePropertyDefinitions", typeof(bool), typeof(RadPropertyGrid), new PropertyMetadata(true));

        public static readonly DependencyProperty IsGroupedProperty =
            DependencyProperty.Register("IsGrouped", typeof(bool), typeof(RadPropertyGrid), new PropertyMetadata(false));

        public static readonly DependencyProperty EditorTemplateSelectorProperty =
            DependencyProperty.Register("EditorTemplateSelector", typeof(DataTemplateSelector), typeof(RadPropertyGrid), new PropertyMetadata(null));

        public RadPropertyGrid()
        {
            PropertyDefinitions = new ObservableCollection<PropertyDefinition>();
        }

        public object Item
        {
            get { return GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }

        public bool AutoGeneratePropertyDefinitions
        {
            get { return (bool)GetValue(AutoGeneratePropertyDefinitionsProperty); }
            set { SetValue(AutoGeneratePropertyDefinitionsProperty, value); }
        }

        public bool IsGrouped
        {
            get { return (bool)GetValue(IsGroupedProperty); }
            set { SetValue(IsGroupedProperty, value); }
        }

        /// <summary>Picks the editor of each property definition (the renderer that shows it is not rebuilt).</summary>
        public DataTemplateSelector EditorTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(EditorTemplateSelectorProperty); }
            set { SetValue(EditorTemplateSelectorProperty, value); }
        }

        public ObservableCollection<PropertyDefinition> PropertyDefinitions { get; private set; }
        public ObservableCollection<GroupDefinition> GroupDefinitions { get; } = new ObservableCollection<GroupDefinition>();

        public event EventHandler<AutoGeneratingPropertyDefinitionEventArgs> AutoGeneratingPropertyDefinition;
        public event EventHandler<FieldEventArgs> FieldLoaded;

        /// <summary>One definition per browsable property of the item, each offered to the handlers first.</summary>
        private void GenerateDefinitions()
        {
            if (!AutoGeneratePropertyDefinitions)
                return;
            PropertyDefinitions.Clear();
            GroupDefinitions.Clear();
            if (Item == null)
                return;
            int index = 0;
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(Item))
            {
                if (!property.IsBrowsable)
                    continue;
                var definition = new PropertyDefinition
                {
                    SourceProperty = property,
                    DisplayName = property.DisplayName,
                    Description = property.Description,
                    GroupName = property.Category,
                    IsReadOnly = property.IsReadOnly,
                    OrderIndex = index++,
                    Binding = new Binding(property.Name) { Mode = property.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay }
                };
                var args = new AutoGeneratingPropertyDefinitionEventArgs(definition);
                AutoGeneratingPropertyDefinition?.Invoke(this, args);
                if (!args.Cancel)
                {
                    PropertyDefinitions.Add(definition);
                    if (definition.GroupName != null && !GroupDefinitions.Any(g => g.DisplayName == definition.GroupName))
                        GroupDefinitions.Add(new GroupDefinition { DisplayName = definition.GroupName, IsExpanded = true });
                    // FieldLoaded is raised here as each definition is generated, with the
                    // definition itself and before any field exists; in Telerik it is raised when
                    // a field's visual is loaded, and its arguments carry that field.
                    FieldLoaded?.Invoke(this, new FieldEventArgs(definition));
                }
            }
        }
    }
}

namespace Telerik.Windows.Controls.Data.PropertyGrid
{
    public class PropertyDefinition
    {
        public PropertyDescriptor SourceProperty { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string GroupName { get; set; }
        public bool IsReadOnly { get; set; }
        public int OrderIndex { get; set; }
        public Binding Binding { get; set; }
        public Visibility Visibility { get; set; }
    }

    public class GroupDefinition
    {
        public string DisplayName { get; set; }
        public bool IsExpanded { get; set; }
    }

    public class AutoGeneratingPropertyDefinitionEventArgs : CancelEventArgs
    {
        public AutoGeneratingPropertyDefinitionEventArgs(PropertyDefinition propertyDefinition)
        {
            PropertyDefinition = propertyDefinition;
        }

        public PropertyDefinition PropertyDefinition { get; private set; }
    }

    public class FieldEventArgs : EventArgs
    {
        public FieldEventArgs(PropertyDefinition propertyDefinition)
        {
            PropertyDefinition = propertyDefinition;
        }

        public PropertyDefinition PropertyDefinition { get; private set; }
    }

    public class PropertyGridPresenter : Control { }
}

namespace Telerik.Windows.Controls.RichTextBoxUI
{
    /// <summary>
    /// Empty controls in this stub; the Telerik toolbars appear beside selected text and selected
    /// images with formatting commands.
    /// </summary>
    public class SelectionMiniToolBar : Control { }

    public class ImageMiniToolBar : Control { }
}

namespace Telerik.Windows.Controls.RichTextBoxUI.Dialogs
{
    // The rich text box's dialogs, offered to its composition catalog; the parts open none of them.
    public class AddNewBibliographicSourceDialog : RadWindow { }
    public class ChangeEditingPermissionsDialog : RadWindow { }
    public class EditCustomDictionaryDialog : RadWindow { }
    public class FindReplaceDialog : RadWindow { }
    public class FloatingBlockPropertiesDialog : RadWindow { }
    public class FontPropertiesDialog : RadWindow { }
    public class ImageEditorDialog : RadWindow { }
    public class InsertCaptionDialog : RadWindow { }
    public class InsertCrossReferenceWindow : RadWindow { }
    public class InsertDateTimeDialog : RadWindow { }
    public class InsertTableDialog : RadWindow { }
    public class InsertTableOfContentsDialog : RadWindow { }
    public class ManageBibliographicSourcesDialog : RadWindow { }
    public class ManageBookmarksDialog : RadWindow { }
    public class ManageStylesDialog : RadWindow { }
    public class NotesDialog : RadWindow { }
    public class ProtectDocumentDialog : RadWindow { }
    public class SetNumberingValueDialog : RadWindow { }
    public class SpellCheckingDialog : RadWindow { }
    public class StyleFormattingPropertiesDialog : RadWindow { }
    public class TableBordersDialog : RadWindow { }
    public class TablePropertiesDialog : RadWindow { }
    public class TabStopsPropertiesDialog : RadWindow { }
    public class UnprotectDocumentDialog : RadWindow { }
    public class WatermarkSettingsDialog : RadWindow { }
}

// Namespaces the parts import without using a type of them.
namespace Telerik.Windows.RichTextBoxUI { internal static class NamespaceMarker { } }
namespace Telerik.Windows.Zip { internal static class NamespaceMarker { } }
namespace Telerik.Windows.DragDrop.Behaviors { internal static class NamespaceMarker { } }
namespace Telerik.Windows.Controls.Navigation { internal static class NamespaceMarker { } }
namespace Telerik.Windows.Controls.FieldList { internal static class NamespaceMarker { } }
namespace Telerik.Windows.Controls.PropertyGrid { internal static class NamespaceMarker { } }
namespace Telerik.Windows.Controls.Data.DataFilter { internal static class NamespaceMarker { } }
namespace Telerik.Windows.Controls.Data.DataForm { internal static class NamespaceMarker { } }
namespace Telerik.Windows.Controls.GridView.Resources { internal static class NamespaceMarker { } }
namespace Telerik.Windows.Controls.RibbonView { internal static class NamespaceMarker { } }
