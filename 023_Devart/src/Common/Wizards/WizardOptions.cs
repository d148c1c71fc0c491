/*
 * Bit flags for wizard steps; combine them, e.g. Connection | Query = 3.
 */
using System;

namespace Devart.Common.Wizards
{
	[Flags]
	internal enum WizardOptions
	{
		Connection = 1,
		Query = 2,
		Tables = 4,
		Columns = 8,
		Keys = 16,
		Preview = 32,
		Advanced = 64
	}
}
