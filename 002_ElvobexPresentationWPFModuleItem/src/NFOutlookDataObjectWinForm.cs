using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// NFOutlookDataObject over a Windows Forms data object, as the clipboard hands it on: its COM
    /// data object is read through a WPF data object.
    /// </summary>
    public class NFOutlookDataObjectWinForm : NFOutlookDataObject
    {
        public NFOutlookDataObjectWinForm(System.Windows.Forms.IDataObject DataObject)
            : base(new System.Windows.DataObject((ComTypes.IDataObject)DataObject))
        {
        }
    }
}
