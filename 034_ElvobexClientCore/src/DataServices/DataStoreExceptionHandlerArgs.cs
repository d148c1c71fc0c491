/*
 * Carries an exception, a flag telling handlers whether to show messages, and an optional
 * repository id to DataStoreExceptionHandler subscribers; only RepositoryId can change after
 * construction.
 */
using System;

namespace Elvobex.Client.Core.DataServices
{
    public class DataStoreExceptionHandlerArgs
    {
        public DataStoreExceptionHandlerArgs(Exception ex, bool showMessages, Guid? repositoryId)
        {
            Exception = ex;
            ShowMessages = showMessages;
            RepositoryId = repositoryId;
        }
        public Exception Exception { get; }
        public bool ShowMessages { get; }
        public Guid? RepositoryId { get; set; }
    }
}
