/*
 * Bit flags naming consistency checks; combine several with bitwise OR.
 */
using System;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	[Flags]
	public enum ConsistencyCheckOptons
	{
		ViewModel = 1,
		DbOrphanedNodes = 2,
		DbSortOrder = 4,
		ProjectManager = 8,
	}
}
