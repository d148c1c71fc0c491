/*
 * Hosts the search pane as one shared MEF instance. Injecting the view model links the two in both
 * directions: the model gets this view, and the inner user control gets the model as its
 * DataContext. The view then answers the model's INFSearchView calls. It maps visibility and
 * floating state onto base-class properties, rebinds the result grid, and saves or restores the
 * grid layout through Telerik persistence.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Persistence;
using Telerik.Windows.Persistence.Services;

namespace Elvobex.Presentation.WPF.Module.Search
{
  /// <summary>
  /// Interaction logic for NFSearchView.xaml
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public partial class NFSearchView : INFSearchView
  {
    /// <param name="container"></param>
    [ImportingConstructor]
    public NFSearchView(CompositionContainer container)
    {
      InitializeComponent();
    }

    [Import]
    private NFSearchViewModel ViewModel
    {
      get
      {
        return (NFSearchViewModel)SearchViewUserControl.DataContext;
      }
      set
      {
        // The view is handed to the model before it becomes the DataContext, so the model can
        // already call back into it. The handler is added with handledEventsToo, so it still runs
        // when the grid has already marked the double click handled.
        value.View = this;
        SearchViewUserControl.DataContext = value;
        SearchViewUserControl.SearchResultGridView.AddHandler(GridViewCell.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(OnCellDoubleClick), true);
      }
    }

    private void OnCellDoubleClick(object sender, RadRoutedEventArgs args)
    {
      var _Cell = args.OriginalSource as GridViewCell;
      if (_Cell != null)
      {
        // Only read-only columns or cells already in edit mode trigger navigation, so a double
        // click that starts editing a cell does nothing here. FoundIn is compared
        // case-insensitively with the current localized place names. Title and annotation hits
        // select the match, file hits open the document, and any other place does nothing.
        if (_Cell.Column.IsReadOnly || _Cell.IsInEditMode)
        {
          if (ViewModel.SelectedSearchResultRow != null)
          {
            if (ViewModel.SelectedSearchResultRow.FoundIn.Equals(ViewModel.Localizer.GetString("Manager.Module.Search", "SearchResultPlaceTitle"), StringComparison.InvariantCultureIgnoreCase))
            {
              if (ViewModel.CanFindAndSelect())
                ViewModel.OnFindAndSelect();
            }
            else
            {
              if (ViewModel.SelectedSearchResultRow.FoundIn.Equals(ViewModel.Localizer.GetString("Manager.Module.Search", "SearchResultPlaceAnnotation"), StringComparison.InvariantCultureIgnoreCase))
              {
                if (ViewModel.CanFindAndSelect())
                  ViewModel.OnFindAndSelect();
              }
              else
              {
                if (ViewModel.SelectedSearchResultRow.FoundIn.Equals(ViewModel.Localizer.GetString("Manager.Module.Search", "SearchResultPlaceFile"), StringComparison.InvariantCultureIgnoreCase))
                {
                  if (ViewModel.CanOpenDocument())
                    ViewModel.OnOpenDocument();
                }
              }
            }
          }
        }
      }
    }
    /// <param name="ResourceKey"></param>
    /// <returns></returns>
    public string GetString(string ResourceKey)
    {
      // FindResource throws when the key cannot be found; otherwise ToString is applied to
      // whatever resource it returns.
      return FindResource(ResourceKey).ToString();
    }

    public void Refresh()
    {
      SearchViewUserControl.SearchResultGridView.Rebind();
    }

    public bool IsFloatingPane
    {
      get
      {
        return base.IsFloating;
      }
    }

    public void Show()
    {
      IsHidden = false;
    }

    public void Hide()
    {
      IsHidden = true;
    }
    /// <returns></returns>
    public bool Hidden()
    {
      return IsHidden;
    }

    public Stream SaveTableLayout()
    {
      // Exceptions from unregistering are swallowed, so this works whether or not a provider is
      // already registered for RadGridView.
      try
      { ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadGridView)); }
      catch { }
      ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadGridView), new NFTelerikGridViewCustomPropertyProvider(true, true, true, false));
      PersistenceManager _PersistenceManager = new PersistenceManager() { AllowCrossVersion = true };
      return _PersistenceManager.Save(SearchViewUserControl.SearchResultGridView);
    }

    public void LoadTableLayout(Stream LayoutData)
    {
      try
      { ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadGridView)); }
      catch { }
      ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadGridView), new NFTelerikGridViewCustomPropertyProvider(true, true, true, false));
      PersistenceManager _PersistenceManager = new PersistenceManager() { AllowCrossVersion = true };
      // Rewinds the stream so that one just written, for example by SaveTableLayout, is read from
      // its start; this requires a seekable stream.
      LayoutData.Position = 0;
      _PersistenceManager.Load(SearchViewUserControl.SearchResultGridView, LayoutData);
    }
    private void SearchViewUserControl_Loaded(object sender, RoutedEventArgs e)
    {
    }
  }
}
