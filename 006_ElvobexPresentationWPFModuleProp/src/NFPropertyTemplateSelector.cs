/*
 * Chooses the Telerik property grid editor template for each property by comparing the property
 * definition's source property name against a fixed list of names, each mapped to its own settable
 * DataTemplate. The file also declares a small serializable class that pairs a relation column
 * Guid with its view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    public class NFPropertyTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Names are checked one after another and the first match returns. For example, a property
        /// named TagValue3 fails the seven checks before it (Title through TagValue2) and gets
        /// Tag3DataTemplate.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            PropertyDefinition propertyDefinition = item as PropertyDefinition;

            // String equality here is ordinal and case-sensitive, so a property named title would
            // not match this check.
            if (propertyDefinition.SourceProperty.Name == "Title")
            {
                return TitleDataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "Remarks")
            {
                return RemarksDataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "ReferencedOn")
            {
                return ReferencedOnDataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "Category")
            {
                return CategoryDataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "NewRelationColumnId")
            {
                return RelationColumnDataTemplate;
            }
            // Tag
            if (propertyDefinition.SourceProperty.Name == "TagValue1")
            {
                // TagValue1 through TagValue6 each map to their own numbered template rather than
                // sharing one.
                return Tag1DataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "TagValue2")
            {
                return Tag2DataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "TagValue3")
            {
                return Tag3DataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "TagValue4")
            {
                return Tag4DataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "TagValue5")
            {
                return Tag5DataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "TagValue6")
            {
                return Tag6DataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "TargetType")
            {
                return TargetTypeDataTemplate;
            }
            if (propertyDefinition.SourceProperty.Name == "Uri")
            {
                return UriDataTemplate;
            }

            if (propertyDefinition.SourceProperty.Name == "OutOfBandMode")
            {
                return OutOfBandModeDataTemplate;
            }

            // Any name not in the list falls through to null, so this selector supplies no
            // template for that property.
            return null;
        }
        /// <summary>
        /// These templates are assigned by whoever creates the selector. One left unset is null, so
        /// its property also gets null from SelectTemplate.
        /// </summary>
        public DataTemplate CategoryDataTemplate { get; set; }
        public DataTemplate RelationColumnDataTemplate { get; set; }
        public DataTemplate Tag1DataTemplate { get; set; }
        public DataTemplate Tag2DataTemplate { get; set; }
        public DataTemplate Tag3DataTemplate { get; set; }
        public DataTemplate Tag4DataTemplate { get; set; }
        public DataTemplate Tag5DataTemplate { get; set; }
        public DataTemplate Tag6DataTemplate { get; set; }
        public DataTemplate TitleDataTemplate { get; set; }
        public DataTemplate RemarksDataTemplate { get; set; }
        public DataTemplate ReferencedOnDataTemplate { get; set; }
        public DataTemplate TargetTypeDataTemplate { get; set; }
        public DataTemplate UriDataTemplate { get; set; }
        public DataTemplate OutOfBandModeDataTemplate { get; set; }
    }
    #region Property Items Source Classes
    #region NFRelationColumnGuidViewModelItem
    /// <summary>
    /// Holds a relation column Guid together with its view model. The constructor copies both
    /// arguments into settable properties, which can be changed later.
    /// </summary>
    [Serializable]
    public class NFRelationColumnGuidViewModelItem
    {
        public NFRelationColumnGuidViewModelItem(System.Guid Guid,NFRelationColumnViewModel ViewModel)
        {
            RelationColumnGuid = Guid;
            RelationColumnViewModel = ViewModel;
        }
        public System.Guid RelationColumnGuid { get; set; }
        public NFRelationColumnViewModel RelationColumnViewModel { get; set; }

    }
    #endregion NFRelationColumnGuidViewModelItem
    #endregion Property Items Source Classes
}
