/*
 * Removes cached list items from the shared _NFListItems set by their Id, either as a batch or one
 * at a time, and supplies a comparer that orders file info objects by last access time. Both
 * removal methods lock the set while changing it. If a single Id is not found, the method logs an
 * error and does not throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel.Composition;
using Ionic.Zip;
using Microsoft.Practices.Prism.ViewModel;
using ZetaLongPaths;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Controls;
using System.Windows;
using Telerik.Windows.Persistence.Core;
using Telerik.Windows.Persistence.Storage;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.RibbonView;
using System.Xml.Serialization;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Net.Mail;
using System.Data.Common;
using System.Collections.Concurrent;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Threading;


namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
    {
        public void FilterByGuids(IEnumerable<Guid> Guids)
        {
        }

        /// <summary>
        /// Builds a new set holding only the items whose Id is not in Guids, then replaces the
        /// cache with it. A null Guids leaves the cache untouched, and an empty one copies it
        /// unchanged.
        /// </summary>
        public void RemoveByGuids(IEnumerable<Guid> Guids)
        {
            if (Guids != null)
            {
                lock (_NFListItems)
                {
                    var RemainingItems = from n in _NFListItems where !Guids.Contains(n.Id) select n;
                    _NFListItems = new HashSet<NFListItem>(RemainingItems);
                }
            }

        }

        public void RemoveByGuid(Guid  Guid1)
        {
            if (Guid1 != null)
            {
                // Takes the first item with a matching Id. If none matches, the else branch logs
                // that Id through a formatted resource message.
                var Item = (from n in _NFListItems where n.Id == Guid1 select n).FirstOrDefault();
                if (Item != null)
                {                    
                    lock (_NFListItems)
                    _NFListItems.Remove(Item);                   
                }
                else
                {
                    Elvobex.Tools.NFLogManager.LogError(string.Format(Elvobex.Resource.Resources.NFResources.NFInfrastructureClientService_RemoveByGuid_SelectedFileWasNotFoundInCache, Guid1));
                }
            }


        }
    }



    /// <summary>
    /// Orders ZlpFileInfo objects by LastAccessTime, so an ascending sort puts the least recently
    /// accessed file first.
    /// </summary>
    public class NFFileInfoLastAccessTimeComparer : IComparer<ZlpFileInfo>
    {
        public int Compare(ZlpFileInfo First, ZlpFileInfo Second)
        {
            if (First != null && Second != null)
            {
                return (First.LastAccessTime.CompareTo(Second.LastAccessTime));
            }




            // If either argument is null, the pair counts as equal, so nulls are not placed first
            // or last.
            return 0;
        }
    }
}
