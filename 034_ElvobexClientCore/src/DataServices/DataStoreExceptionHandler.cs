/*
 * Declares an event-style handler delegate taking a sender and DataStoreExceptionHandlerArgs.
 */
namespace Elvobex.Client.Core.DataServices
{
    public delegate void DataStoreExceptionHandler(object sender, DataStoreExceptionHandlerArgs args);
}
