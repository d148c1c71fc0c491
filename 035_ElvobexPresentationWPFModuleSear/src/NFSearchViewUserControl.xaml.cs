/*
 * Code-behind for the search pane's content. It focuses the search box on load and reports focus
 * changes to other modules and to the client service. It flags the view model whenever the user
 * changes the result table layout and shows a busy cursor while row details load. Cell double
 * clicks and detail hyperlinks become open-document or find-and-select calls. All state lives in
 * the view model reached through DataContext, which must be set before any handler that uses it
 * runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Documents.Model;

namespace Elvobex.Presentation.WPF.Module.Search
{
  /// <summary>
  /// Interaction logic for NFSearchViewUserControl.xaml
  /// </summary>
  public partial class NFSearchViewUserControl  
  {
    #region lifetime handling

    public NFSearchViewUserControl()
    {
      InitializeComponent();

      LayoutRoot.Background = DummyMenu.Background;

      // Registered with handledEventsToo, so the handler runs even when the grid has already
      // handled the double click.
      SearchResultGridView.AddHandler(GridViewCell.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(SearchResultGridView_OnCellDoubleClick), true);
    }

    #endregion //lifetime

    private NFSearchViewModel ViewModel
    {
      get
      {
        // Returns null when DataContext is unset or holds another type.
        return DataContext as NFSearchViewModel;
      }
    }

    #region « Event Handling. »
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      Keyboard.Focus(TextBoxSearchExpression);
    }

    void RadContextMenu_Opened(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Tell the view model that that the input focus has changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UserControl_GotFocus(object sender, RoutedEventArgs e)
    {
      // Publishes the Search focus event. It then records this pane's Tag as the pane with focus
      // when nothing or a different pane is recorded; Tag must be set, because ToString is called
      // on it.
      if ((sender as NFSearchViewUserControl) == this)
      {
        // Raise GotFocus event
        ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Search");

        if ((string.IsNullOrWhiteSpace(ViewModel.InfrastructureClientService.RecentPaneWithFocus) || (!ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))))
        {
          ViewModel.InfrastructureClientService.RecentPaneWithFocus = Tag.ToString();
          if (!_GotFocus)
          {
            _GotFocus = true;
          }
        }
      }
    }

    /// <summary>
    /// True between a focus gain that records this pane and the next lost focus.
    /// </summary>
    private bool _GotFocus;
    /// <summary>
    /// Tell the view model that that the input focus has changed
    /// </summary>
    /// <param name="e"></param>
    private void UserControl_LostFocus(object sender, RoutedEventArgs e)
    {
      if ((sender as NFSearchViewUserControl) == this)
      {
        // Raise LostFocus event
        ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Search");
        // Clears the recorded pane only when it is still this one, so a pane that has already
        // taken focus is not wiped out.
        if (ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
        {
          ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";
        }
        _GotFocus = false;
      }
    }
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SearchResultGridView_ColumnReordered(object sender, GridViewColumnEventArgs e)
    {
      // The reorder, width, filter, group and sort handlers only raise TableLayoutChanged on the
      // view model; none of them saves the layout.
      ViewModel.TableLayoutChanged = true;
    }
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SearchResultGridView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
    {
      ViewModel.TableLayoutChanged = true;
    }
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SearchResultGridView_Filtered(object sender, GridViewFilteredEventArgs e)
    {
      ViewModel.TableLayoutChanged = true;
    }
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SearchResultGridView_Grouped(object sender, GridViewGroupedEventArgs e)
    {
      ViewModel.TableLayoutChanged = true;
    }
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SearchResultGridView_Sorted(object sender, GridViewSortedEventArgs e)
    {
      ViewModel.TableLayoutChanged = true;
    }
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SearchResultGridView_LoadingRowDetails(object sender, GridViewRowDetailsEventArgs e)
    {
      // Shows the busy cursor while row details load; the override stays until the details
      // collapse.
      Mouse.OverrideCursor = Cursors.AppStarting;
    }
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SearchResultGridView_RowDetailsVisiblityChanged(object sender, GridViewRowDetailsEventArgs e)
    {
      // The override is cleared only on a change to Collapsed; a null or Visible value leaves the
      // busy cursor in place.
      if (e.Visibility.HasValue)
      {
        if (e.Visibility.Value == Visibility.Collapsed)
        {
          Mouse.OverrideCursor = null;
        }
      }
    }

    private void SearchResultGridView_OnCellDoubleClick(object sender, RadRoutedEventArgs args)
    {
      var _Cell = args.OriginalSource as GridViewCell;
      if (_Cell != null)
      {
        // Same navigation as the pane's handler but checked in a different order. Only read-only
        // or editing cells act. FoundIn, matched case-insensitively against the localized place
        // names, picks OpenDocument for file hits and FindAndSelect for title or annotation hits;
        // other places do nothing.
        if (_Cell.Column.IsReadOnly || _Cell.IsInEditMode)
        {
          if (ViewModel.SelectedSearchResultRow != null)
          {
            if (ViewModel.SelectedSearchResultRow.FoundIn.Equals(ViewModel.Localizer.GetString("Manager.Module.Search", "SearchResultPlaceFile"), StringComparison.InvariantCultureIgnoreCase))
            {
              if (ViewModel.CanOpenDocument())
                ViewModel.OnOpenDocument();
            }
            else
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
              }
            }
          }
        }
      }
    }
    #endregion //  «Event Handling»

    private void DetailRowRichTextBox_OnHyperlinkClicked(object Sender, HyperlinkClickedEventArgs e)
    {
      // A link such as Page=3;Word=12 is split on semicolons, giving _Page 3 and _Word 12. Each
      // part loses its five-character prefix before parsing. A part that fails to parse leaves 0,
      // a repeated key lets the last one win, and unknown parts are ignored.
      if (e.URL.StartsWith("Page=", StringComparison.InvariantCultureIgnoreCase))
      {
        e.Handled = true;
        int _Page = 0;
        int _Word = 0;
        var _Urls = e.URL.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var _Url in _Urls)
        {
          if (_Url.StartsWith("Page=", StringComparison.InvariantCultureIgnoreCase))
            int.TryParse(_Url.Substring(5), out _Page);
          if (_Url.StartsWith("Word=", StringComparison.InvariantCultureIgnoreCase))
            int.TryParse(_Url.Substring(5), out _Word);
        }
        if (ViewModel != null)
        {
          if (ViewModel.SelectedSearchResultRow != null)
          {
            // Page and word only matter for file hits, which pass them to OnOpenDocument; title
            // and annotation hits just select the match.
            if (!ViewModel.SelectedSearchResultRow.FoundIn.Equals(ViewModel.Localizer.GetString("Manager.Module.Search", "SearchResultPlaceFile"), StringComparison.InvariantCultureIgnoreCase))
            {
              if (ViewModel.CanFindAndSelect())
              {
                ViewModel.OnFindAndSelect();
              }
            }
            else
            {
              if (ViewModel.CanOpenDocument())
              {
                ViewModel.OnOpenDocument(_Page, _Word);
              }
            }
          }
        }
      }
      else if (e.URL.StartsWith("Command=To", StringComparison.InvariantCultureIgnoreCase))
      {
        // The whole link text, prefix included, is passed to AttachHit; links with any other
        // prefix are not marked handled here.
        e.Handled = true;
        ViewModel.AttachHit(e.URL);
      }
    }
  }
}
