using Microsoft.Practices.Prism.Logging;
using System.Runtime.CompilerServices;

namespace Elvobex.Presentation.WPF.Shell
{
	/// <summary>
	/// Prism writes its framework log output through this adapter to the program's logger.
	/// </summary>
	public class NFEnterpriseLibraryLoggerAdapter : ILoggerFacade
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Log(string message, Category category, Priority priority)
		{
		}
	}
}
