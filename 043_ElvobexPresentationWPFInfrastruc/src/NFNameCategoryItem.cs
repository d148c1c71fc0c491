/*
 * Pairs a name with an NFCategory; the constructor sets both, and both stay writable afterwards.
 */
using System;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	[Serializable]
	public class NFNameCategoryItem
	{
		public NFNameCategoryItem(string name, NFCategory category)
		{
			this.Name = name;
			this.Category = category;
		}

		public string Name { get; set; }
		public NFCategory Category { get; set; }
	}
}
