using System.Collections.Generic;
using System.ComponentModel;
using Telerik.Windows.Persistence.Services;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// Restores saved grid sort settings into a dictionary of server-side column name to ascending
    /// flag. Only the three mapped columns survive a restore.
    /// </summary>
    public class NFSortCustomPropertyProvider : ICustomPropertyProvider
    {

        /// <summary>
        /// Maps grid column unique names to lowercase sort keys. Columns missing from this map are
        /// dropped when sorting is restored.
        /// </summary>
        private readonly Dictionary<string, string> ColumnNameMap = new Dictionary<string, string>{
            {"Node.Title","title"},
            {"Node.Remarks","remarks"},
            {"Node.ReferencedOn","referencedon"}
        };

        #region ICustomPropertyProvider Members

        /// <summary>
        /// Gets the custom properties provided by the IPersistenceProvider.
        /// </summary>
        /// <returns>An array of CustomPropertyInfo objects that represent the custom
        /// properties offered by this provider.</returns>
        public CustomPropertyInfo[] GetCustomProperties()
        {
            // Declares FilterDescriptors alongside SortDescriptors, but RestoreValue acts only on
            // SortDescriptors.
            return new[]
                          {new CustomPropertyInfo("SortDescriptors", typeof (List<NFSortDescriptorProxy>)),
                           new CustomPropertyInfo("FilterDescriptors", typeof(List<NFFilterSetting>))};
        }

        /// <summary>
        /// Called when initializing the object that the IPersistenceProvider is handling.
        /// Here you can reset any stored state related to restoring.
        /// </summary>
        /// <param name="Context">The object instance that has been initialized with default values.</param>
        public void InitializeObject(object Context)
        {
            // Only a Dictionary<string, bool> context is reset. Any other context type is left as
            // it is.
            var sortDescriptors = Context as Dictionary<string, bool>;
            if (sortDescriptors != null)
            {
                sortDescriptors.Clear();
            }
        }

        /// <summary>
        /// Called when initializing a custom property value.
        /// </summary>
        /// <param name="PropertyInfo">The info about the property being initialized.</param>
        /// <param name="Context">The context as passed to the Provider on OnInitializing.</param>
        /// <returns>The default value of the custom property with name equal to the PropertyName.</returns>
        public object InitializeValue(CustomPropertyInfo PropertyInfo, object Context)
        {
            return null;
        }

        /// <summary>
        /// Provides the state of the custom property.
        /// </summary>
        /// <param name="PropertyInfo">The info about the property being saved.</param>
        /// <param name="Context">The context as passed to the Provider on OnSavingObject.</param>
        /// <returns>The value of the custom property.</returns>
        public object ProvideValue(CustomPropertyInfo PropertyInfo, object Context)
        {
            // Nothing is written when saving, so restored values come only from state produced
            // elsewhere.
            return null;
        }

        /// <summary>
        /// Restores the state of the custom property.
        /// </summary>
        /// <param name="PropertyInfo">The info about the property being restored.</param>
        /// <param name="Context">The context as passed to the Provider on OnApplyingState.</param>
        /// <param name="Value">The value of the custom property.</param>
        public void RestoreValue(CustomPropertyInfo PropertyInfo, object Context, object Value)
        {
            var sortDescriptors = Context as Dictionary<string, bool>;
            if (sortDescriptors != null)
            {
                if (PropertyInfo.Name == "SortDescriptors")
                {
                    // The dictionary is cleared before refilling, so a restore replaces the
                    // earlier sort order rather than merging with it.
                    sortDescriptors.Clear();
                    var sortDescriptors2 = Value as List<NFSortDescriptorProxy>;
                    if (sortDescriptors2 != null)
                    {
                        foreach (var sortDescriptor in sortDescriptors2)
                        {
                            if(ColumnNameMap.ContainsKey(sortDescriptor.ColumnUniqueName)){
                                // The value is true for ascending and false for any other
                                // direction. Example: ColumnUniqueName "Node.Title" with
                                // Descending gives the entry "title" = false. Add throws if two
                                // descriptors map to the same key.
                                sortDescriptors.Add(ColumnNameMap[sortDescriptor.ColumnUniqueName], sortDescriptor.SortDirection == ListSortDirection.Ascending);
                            }
                        }
                    }
                }
            }
        }


        #endregion
    }
}
