namespace Elvobex.DataAccessLayer
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;

    using Elvobex.Common;

    /// <summary>
    /// Базовый класс для провайдеров импорта.
    /// </summary>
    [Serializable]
    public abstract class NFImportProvider : IDisposable
    {
        #region [Protected data members]

        /// <summary>
        /// Set once disposal has run, so that a repeated Dispose call can be told apart from the
        /// first.
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// Описывает параметры импорта.
        /// </summary>
        protected NFImportDefinition _ImportDefinition;

        /// <summary>
        /// Ссылка на менеджер импорта.
        /// </summary>
        [NonSerialized]
        protected INFImportManager _ImportManager;

        /// <summary>
        /// Результат импорта - корень импортированного дерева NFProject.
        /// </summary>
        protected NFProject _RootProject;

        /// <summary>
        /// Результат импорта - корень создаваемой структуры NFStructureNode.
        /// </summary>
        protected NFStructureNode _RootStructureNode;

        /// <summary>
        /// Глобальный идентификатор целевого проекта.
        /// </summary>
        protected Guid _ProjectGuid;

        /// <summary>
        /// Токен для отмены операции.
        /// </summary>
        private System.Threading.CancellationToken _CancelToken;

        #endregion [Protected data members]

        #region [Public properties]

        /// <summary>
        /// Token для отмены операции.
        /// </summary>
        public System.Threading.CancellationToken CancelToken
        {
            // NoInlining keeps this accessor as its own call frame, so the JIT never folds it into
            // callers.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // CancellationToken is a struct, so this returns a copy. Until a token is
                // assigned, it is the default token, which can never be cancelled.
                return _CancelToken;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only later checks by this provider see the new token. Work that already took a
                // copy keeps observing the old one.
                _CancelToken = value;
            }
        }

        #endregion [Public properties]

        #region [Public methods]

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Dispose()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dispose(bool explicitly)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return null;
        }

        #endregion [Public methods]

        /// <summary>
        /// Protected, so instances exist only through derived providers such as the file-system
        /// importer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected NFImportProvider()
        {
        }
    }
}
