/*
 * Shows the protocol log in a docking pane and lets the shared protocol view model toggle the pane
 * through Show, Hide and Hidden. The constructor composes the MEF imports into this instance,
 * which wires the view model to this view. When NFIntegrationContext.E2A is set, the pane is shown
 * and the user cannot close it. The focus handlers publish module focus events and record this
 * pane's Tag as the client service's RecentPaneWithFocus.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Events;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Services.ViewModel;

namespace Elvobex.Presentation.WPF.Module.Services.View
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]

    public partial class NFProtocolView : INFProtocolView
    {
        private readonly CompositionContainer _Container;

        private bool _GotFocus;

        [ImportingConstructor]
        public NFProtocolView(CompositionContainer container)
        {
            InitializeComponent();
            _Container = container;
            // Filling the imports here sets ViewModel and EventAggregator before the constructor
            // returns.
            AttributedModelServices.ComposeParts(_Container, this);

            if (NFIntegrationContext.E2A)
            {
                IsHidden = false;
                CanUserClose = false;
            }
        }

        [Import]
        public IEventAggregator EventAggregator { get; set; }

        [Import]
        private NFProtocolViewModel ViewModel
        {
            get => (NFProtocolViewModel)DataContext;
            set
            {
                DataContext = value;
                value.View = this;
            }
        }

        public bool IsFloatingPane => IsFloating;

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Scrolls to the end after every text change, so the newest protocol lines stay
            // visible.
            TextBox.ScrollToEnd();
        }

        #region ----------   INFProtocolView   ----------

        public void Show()
        {
            IsHidden = false;
        }

        public void Hide()
        {
            IsHidden = true;
        }

        public bool Hidden()
        {
            return IsHidden;
        }

        public string GetString(string ResourceKey)
        {
            return FindResource(ResourceKey).ToString();
        }

        #endregion

        private void RadPane_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender as NFProtocolView == this)
            {
                ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Services");
                // The Tag is stored when no pane is recorded or a different one is, compared
                // case-insensitively. Tag must be non-null for ToString to succeed.
                if (string.IsNullOrWhiteSpace(ViewModel.InfrastructureClientService.RecentPaneWithFocus) || !ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    ViewModel.InfrastructureClientService.RecentPaneWithFocus = Tag.ToString();
                    if (!_GotFocus)
                    {
                        _GotFocus = true;
                    }
                }
            }
        }

        private void RadPane_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender as NFProtocolView == this)
            {
                ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Services");
                // The record is cleared only if it still names this pane, so a pane that already
                // took focus keeps its entry.
                if (ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";
                }
                _GotFocus = false;
            }
        }
    }
}
