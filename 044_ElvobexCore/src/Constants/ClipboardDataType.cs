using System;
using System.Collections.Generic;

namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the data format used for copy&paste and drag&drop.
    /// </summary>
    public struct ClipboardDataType
    {
        /// <summary>
        /// List of StructureNodeGuidState objects.
        /// </summary>
        public const string StructureNodeList = "com.elvobex.8.structurenode.list";
        
        /// <summary>
        /// List of StructureNodeGuidState objects.
        /// </summary>
        public const string StructureNodeLinkList = "com.elvobex.8.structurenode.link.list";

        /// <summary>
        /// List of ListItemGuidStatePair objects.
        /// </summary>
        public const string ListItemList = "com.elvobex.8.listitem.list";

        /// <summary>
        /// List of ListItemLinkListGuidStatePair objects.
        /// </summary>
        public const string ListItemLinkList = "com.elvobex.8.listitem.link.list";

        /// <summary>
        /// List with ListItemGuidStatePair and ListItemLinkListGuidStatePair objects.
        /// </summary>
        public const string FileList = "com.elvobex.8.file.list";

        #region Known standard clipboard types defined in native Windows header files.

        /// <summary>
        /// Array of PIDLs (DROP_CSIDLDATA).
        /// </summary>
        public const string CfstrShellidlist = "Shell IDList Array";

        /// <summary>
        /// Array of offsets between PIDLs and parent (DROP_CSIDLDATA).
        /// </summary>
        public const string CfstrShellidlistoffset = "Shell Object Offsets";

        /// <summary>
        /// Nameset with UNCs (DROP_NETWORK).
        /// </summary>
        public const string CfstrNetresources = "Net Resource";

        /// <summary>
        /// File to be saved is described with FILEDESCRIPTOR.
        /// </summary>
        public const string CfstrFiledescriptora = "FileGroupDescriptor";

        /// <summary>
        /// File to be saved is described with FILEDESCRIPTOR.
        /// </summary>
        public const string CfstrFiledescriptorw = "FileGroupDescriptorW";

        /// <summary>
        /// File to be saved (IStorage/IStream).
        /// </summary>
        public const string CfstrFilecontents = "FileContents";

        /// <summary>
        /// Filename for CFSTR_FILECONTENTS (file to be saved, ANSI).
        /// </summary>
        public const string CfstrFilenamea = "FileName";

        /// <summary>
        /// Filename for CFSTR_FILECONTENTS (file to be saved, UNICODE).
        /// </summary>
        public const string CfstrFilenamew = "FileNameW";

        /// <summary>
        /// Name of the current printer.
        /// </summary>
        public const string CfstrPrintergroup = "PrinterFreindlyName";

        /// <summary>
        /// FileMap for FILENAMEMAP structures (ANSI).
        /// </summary>
        public const string CfstrFilenamemapa = "FileNameMap";

        /// <summary>
        /// FileMap for FILENAMEMAP structures (UNICODE).
        /// </summary>
        public const string CfstrFilenamemapw = "FileNameMapW";

        /// <summary>
        /// ANSI Text for a URL to be opened.
        /// </summary>
        public const string CfstrShellurl = "UniformResourceLocator";

        /// <summary>
        /// ANSI Text for a URL to be opened (unexpanded for of shell url).
        /// </summary>
        public const string CfstrIneturla = "UniformResourceLocator";

        /// <summary>
        /// UNICODE Text for a URL to be opened (unexpanded for of shell url).
        /// </summary>
        public const string CfstrIneturlw = "UniformResourceLocatorW";

        /// <summary>
        /// DWORD for DROPEFFECT_ values used in Drag/Drop operations.
        /// </summary>
        public const string CfstrPreferreddropeffect = "Preferred DropEffect";

        /// <summary>
        /// DWORD for DROPEFFECT_ values used in Drag/Drop operations.
        /// </summary>
        public const string CfstrPerformeddropeffect = "Performed DropEffect";

        /// <summary>
        /// DWORD for successful paste (DROPEFFECT_COPY or DROPEFFECT_MOVL).
        /// </summary>
        public const string CfstrPastesucceeded = "Paste Succeeded";

        /// <summary>
        /// DWORD indicating that a Drag/Drop operation is in progress.
        /// </summary>
        public const string CfstrIndragloop = "InShellDragLoop";

        /// <summary>
        /// DWORD for DROPEFFECT_ values used in a Drag operations.
        /// </summary>
        public const string CfstrDragcontext = "DragContext";

        /// <summary>
        /// DWORD drive bitmask.
        /// </summary>
        public const string CfstrMountedvolume = "MountedVolume";

        /// <summary>
        /// DWORD DataType of the IDataObject performed.
        /// </summary>
        public const string CfstrPersisteddataobject = "PersistedDataObject";

        /// <summary>
        /// CLSID of the object for delay rendering operation.
        /// </summary>
        public const string CfstrTargetclsid = "TargetCLSID";

        /// <summary>
        /// DWORD DROPEFFECT value set by the target when the data has been dropped.
        /// </summary>
        public const string CfstrLogicalperformeddropeffect = "Logical Performed DropEffect";

        /// <summary>
        /// Enumerated IDList as used to build folder contents.
        /// </summary>
        public const string CfstrAutoplayShellidlists = "Autoplay Enumerated IDList Array";

        #endregion
    }
}
