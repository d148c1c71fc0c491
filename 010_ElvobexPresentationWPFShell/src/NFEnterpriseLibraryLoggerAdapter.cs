/*
 * Adapts Prism's ILoggerFacade to the Enterprise Library LogWriter, writing every entry under the
 * single trace category given at construction and prefixing it with the Prism category.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Logging;
using System.Runtime.CompilerServices;

namespace Elvobex.Presentation.WPF.Shell
{
	public class NFEnterpriseLibraryLoggerAdapter : ILoggerFacade
	{
		private readonly string _Category;

		/// <summary>
		/// Every entry goes to the Enterprise Library log under this trace category.
		/// </summary>
		public NFEnterpriseLibraryLoggerAdapter(string Category)
		{
			_Category = Category;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Log(string message, Category category, Priority priority)
		{
			// The LogWriter is resolved on every call, so the Enterprise Library container must be
			// configured first; priority is not passed on. Example: Info and "started" write
			// "Info: started".
			EnterpriseLibraryContainer.Current.GetInstance<LogWriter>().Write(category + ": " + message, _Category);
		}

		public void WriteInformation(string message)
		{
			Log(message, Category.Info, Priority.None);
		}
	}
}
