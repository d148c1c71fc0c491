/*
 * Clipboard format names. Five custom formats cover structure nodes, list items, their links and
 * files; the rest are names of Windows shell formats for drag-and-drop and file transfer. Formats
 * are registered and looked up by name, so each text must stay as it is for another program to
 * recognize the data.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct ClipboardDataType
    {
        /// <summary>
        /// The five custom names share the com.elvobex.8 text before the kind of data.
        /// </summary>
        public const string StructureNodeList = "com.elvobex.8.structurenode.list";
        public const string StructureNodeLinkList = "com.elvobex.8.structurenode.link.list";
        public const string ListItemList = "com.elvobex.8.listitem.list";
        public const string ListItemLinkList = "com.elvobex.8.listitem.link.list";
        public const string FileList = "com.elvobex.8.file.list";


        public const string CfstrShellidlist = "Shell IDList Array";
        public const string CfstrShellidlistoffset = "Shell Object Offsets";
        public const string CfstrNetresources = "Net Resource";
        public const string CfstrFiledescriptora = "FileGroupDescriptor";
        /// <summary>
        /// Names ending in A and W are the ANSI and Unicode variants of the same shell format, as
        /// in the Windows API.
        /// </summary>
        public const string CfstrFiledescriptorw = "FileGroupDescriptorW";
        public const string CfstrFilecontents = "FileContents";
        public const string CfstrFilenamea = "FileName";
        public const string CfstrFilenamew = "FileNameW";
        public const string CfstrPrintergroup = "PrinterFreindlyName";
        public const string CfstrFilenamemapa = "FileNameMap";
        public const string CfstrFilenamemapw = "FileNameMapW";
        public const string CfstrShellurl = "UniformResourceLocator";             // In 16Bit STD_URLMONIKER
        /// <summary>
        /// Holds the same text as CfstrShellurl, so both name one registered format.
        /// </summary>
        public const string CfstrIneturla = "UniformResourceLocator";
        public const string CfstrIneturlw = "UniformResourceLocatorW";
        public const string CfstrPreferreddropeffect = "Preferred DropEffect";
        public const string CfstrPerformeddropeffect = "Performed DropEffect";
        public const string CfstrPastesucceeded = "Paste Succeeded";
        public const string CfstrIndragloop = "InShellDragLoop";
        public const string CfstrDragcontext = "DragContext";
        public const string CfstrMountedvolume = "MountedVolume";
        public const string CfstrPersisteddataobject = "PersistedDataObject";
        public const string CfstrTargetclsid = "TargetCLSID";
        public const string CfstrLogicalperformeddropeffect = "Logical Performed DropEffect";
        public const string CfstrAutoplayShellidlists = "Autoplay Enumerated IDList Array";
    }
}
