/*
 * Declares a text buffer that is appended to, read back and cleared.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
	public interface IProtocolBuffer
	{
		void Append(string message);
		void AppendLine(string message);
		void AppendFormat(string message, params object[] p);
		string ToString();
		void Clear();
	}
}
