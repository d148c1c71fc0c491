/*
 * Three design modes: default, custom and advanced.
 */
using System.Windows.Forms;

namespace Devart.Common.Design
{
	internal enum DesignKind
	{
		Default,
		Custom,
		Advanced
	}
}
