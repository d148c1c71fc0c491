/*
 * Dialog that adds a table with the chosen row and column counts to the TX Text Control held in
 * TextControlMain, then closes.
 */
#pragma warning disable CS1591

namespace Elvobex.Presentation.WPF.Module.Attachment
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Windows;
    public partial class InsertTable : Window
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InsertTable()
        {
            InitializeComponent();
        }

        public TXTextControl.WPF.TextControl TextControlMain
        {
	        get;
	        set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertButton_Click(object sender, RoutedEventArgs e)
        {
            // Without an assigned control nothing is inserted, but the window still closes.
            bool flag = this.TextControlMain != null;
            if (flag)
            {
                // Rows are passed first, then columns.
                this.TextControlMain.Tables.Add(
                    Convert.ToInt32(this.rowsInput.Value),
                    Convert.ToInt32(this.columnsInput.Value));
            }
            this.Close();
        }
    }
}
