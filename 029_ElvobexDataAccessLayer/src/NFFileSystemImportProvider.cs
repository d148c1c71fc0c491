/*
 * Provides a file-system import provider built on the NFImportProvider base. Execute takes an
 * import definition and reports an NFImportResult, handing back a root NFProject and root
 * NFStructureNode through out parameters. ImportDirectory and ImportFile each take a path plus the
 * NFStructureNode that the imported entry falls under.
 */
namespace Elvobex.DataAccessLayer
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Elvobex.Common;

    using ZetaLongPaths;

    /// <summary>
    /// Контролирует импорт объектов NFDomainModel из файловой системы.
    /// </summary>
    [Serializable]
    public class NFFileSystemImportProvider : NFImportProvider, INFImportProvider, IDisposable
    {
        #region [Private data members]

        private bool _Disposed = false;


        /// <summary>
        /// Readonly and initialised to null, so it can only be assigned here or in a constructor.
        /// </summary>
        private readonly List<string> _FileNames = null;

        /// <summary>
        /// No base(...) call is written, so this chains to the protected parameterless
        /// NFImportProvider constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFFileSystemImportProvider(INFImportManager ImportManager)
        {
        }

        #endregion [Private data members]

        #region [Public methods]

        /// <summary>
        /// Overrides the base class's virtual Dispose, so this version runs even through an
        /// NFImportProvider reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Dispose()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dispose(bool explicitly)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportDirectory(string path, NFStructureNode parentNode)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportFile(string path, NFStructureNode parentNode)
        {
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Returns null, so string concatenation treats the provider as an empty string.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFImportResult Execute(NFImportDefinition ImportDefinition, out NFProject RootProject, out NFStructureNode RootStructureNode)
        {
            // C# requires both out parameters to be assigned before return; here both roots come
            // back null, so callers should check them before use.
            RootProject = null;
            RootStructureNode = null;
            return null;
        }

        #endregion [Public methods]
    }
}
