/*
 * Abstracts a window so callers can set content, owner, styles, size locks and startup location,
 * show or close it, and observe its load, state-change and close events.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	public interface INFWindow
	{
		string ViewName { get; set; }
		event RoutedEventHandler Loaded;
		event EventHandler WindowStateChanged;
		event EventHandler Closed;
		
		object Content { get; set; }
		object Owner { get; set; }
		
		Style Style { get; set; }
		Style TitleStyle { get; set; }
		
		bool FixedHeight { get; set; }
		bool FixedWidth { get; set; }
		
		WindowStartupLocation WindowStartupLocation { get; set; }
		
		void Show();
		void ShowDialog();
		void Close();
		
		void DisableMinimizeButton();
		void DisableMaximizeButton();
	}
}
