/*
 * Signature of the handlers that NFHttpListener calls for each POST request.
 */
namespace Elvobex.Http
{
    public delegate void MessageHandler(object sender, MessageHandlerArgs args);
}
