using System.IO;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Table layout is kept as a stream so it can be saved and restored between sessions.
    /// </summary>
    public interface INFSelectObjectView
    {
        void SetTitle(string Title);

        void Close();

        Stream SaveTableLayout();

        void LoadTableLayout(Stream LayoutData);
    }

    public interface INFSelectObjectViewModel : INFViewModel
    {
        INFSelectObjectView View { get; set; }

        NFObservableCollection<NFSelectObjectRowViewModel> Rows { get; set; }

        NFObservableCollection<NFSelectObjectRowViewModel> SelectedRows { get; set; }

        NFSelectObjectRowViewModel SelectedRow { get; set; }

        /// <summary>
        /// Set when the column layout or query changes, so SaveSettings knows what to persist.
        /// </summary>
        bool TableColumnLayoutChanged { get; set; }

        bool TableQueryChanged { get; set; }

        void Dispose();

        // Activates/Initializes this view model after it is created.
        void Initialize();

        // Called when user wants to confirm view model
        void OnOk();

        // Returns true if the view model can be confirmed
        bool CanOk();

        void GetSettings();

        void SaveSettings();
    }
}
