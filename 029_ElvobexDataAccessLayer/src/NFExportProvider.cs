/*
 * Declares an abstract, serializable base for export providers that implements IDisposable and
 * holds an export manager, an object-graph parser and a cancellation token. Derived providers
 * reach the manager and parser through protected fields. Because the manager field is marked
 * NonSerialized, binary serialization skips it, so a deserialized provider has no manager
 * reference.
 */
namespace Elvobex.DataAccessLayer
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;

    using Elvobex.Common;

    /// <summary>
    /// Базовый класс для провайдера экспорта.
    /// </summary>
    [Serializable]
    public abstract class NFExportProvider : IDisposable
    {
        #region [Protected data members]

        /// <summary>
        /// Private, so derived providers cannot read it and must keep their own disposal flag.
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// Ссылка на менеджер экспорта.
        /// </summary>
        [NonSerialized]
        protected INFExportManager _ExportManager;

        /// <summary>
        /// Парсер иерархии объектов для экспорта.
        /// </summary>
        protected NFObjectGraphParser _Parser;

        /// <summary>
        /// Токен отмены операции.
        /// </summary>
        private System.Threading.CancellationToken _CancelToken;

        /// <summary>
        /// Конструктор.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected NFExportProvider(INFExportManager ExportManager)
        {
        }

        #endregion [Protected data members]

        #region [Public properties]

        /// <summary>
        /// Token для отмены операции.
        /// </summary>
        public System.Threading.CancellationToken CancelToken
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _CancelToken;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Plain field store with no locking; until set, the token is the default value,
                // which never signals cancellation.
                _CancelToken = value;
            }
        }

        #endregion [Public properties]

        #region [Public methods]

        /// <summary>
        /// Virtual, so a derived provider can replace disposal with its own override.
        /// </summary>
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
            // Returns null, so string concatenation treats the provider as an empty string.
            return null;
        }

        #endregion [Public methods]
    }
}
