/*
 * Turns an NFTag into a bindable row for one tag column: the constructor copies the id, the sort
 * index and ValueString as Text, and records the column index, while LongText stays null.
 */
using System;
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Common;



namespace Elvobex.Presentation.WPF.Infrastructure
{
	[Serializable]
	public class NFTagItem
	{
		public NFTagItem()
		{
		}


		public NFTagItem(NFTag Tag, int Index)
		{
			this.Id = Tag.Id;
			this.SortIndex = Tag.SortIndex;
			this.Text = Tag.ValueString;
			this.ColumnIndex = Index;
		}


		public Guid Id { get; set; }
		public int SortIndex { get; set; }
		public string Text { get; set; }
		public string LongText { get; set; }
		public int ColumnIndex { get; set; }
	}
}
