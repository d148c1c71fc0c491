/*
 * Code-behind for a window that checks a project structure view model for orphaned nodes and
 * sort-order problems, can then run the checker's fix, and shows the checker's log as one text.
 * The window is its own binding source through INotifyPropertyChanged, and CanStart and CanFix
 * gate the two buttons. Each click handler disables both, runs the checker on a thread-pool task,
 * then restores the cursor and re-enables starting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace Elvobex.Presentation.WPF.Infrastructure.View {
	/// <summary>
	/// Interaction logic for NFFixProjectConsistency.xaml
	/// </summary>
	public partial class NFFixProjectConsistency : Window, INotifyPropertyChanged {

		private readonly NFProjectStructureViewModel _nfProjectStructureViewModel;
		private readonly ProjectConsistencyChecker _checker;
		private IReadOnlyList<string> _log;
		private bool _canStart;
		private bool _canFix;
		
		public NFFixProjectConsistency(NFProjectStructureViewModel nfProjectStructureViewModel) {
			_nfProjectStructureViewModel = nfProjectStructureViewModel;

			InitializeComponent();

			_checker = new ProjectConsistencyChecker(_nfProjectStructureViewModel);
			// Re-raises Log on every new entry, so bindings re-read the whole joined text as the
			// log grows.
			_checker.LogEntryAdded += (sender, args) => OnPropertyChanged(nameof(Log));
			_log = _checker.Log;

			CanStart = true;
			CanFix = false;
		}

		public string Log
			=> string.Join(Environment.NewLine, _log);

		public bool CanStart {
			get => _canStart;
			set {
				_canStart = value;
				OnPropertyChanged(nameof(CanStart));
			}
		}

		public bool CanFix {
			get => _canFix;
			set {
				_canFix = value;
				OnPropertyChanged(nameof(CanFix));
			}
		}

		private async void btnFixProject_Click(object sender, RoutedEventArgs e) {
			var cursor = System.Windows.Forms.Cursor.Current;
			try {
				CanStart = false;
				CanFix = false;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				await Task.Run(() => {
					// The repository service comes from the view model passed to the constructor.
					_checker.Fix(_nfProjectStructureViewModel.RepositoryService);
				});
				OnPropertyChanged(nameof(Log));

			}
			finally {
				System.Windows.Forms.Cursor.Current = cursor;
				// The finally block also runs when the task throws, so starting is re-enabled and
				// Fix stays off either way.
				CanFix = false;
				CanStart = true;
			}
		}

		private async void btnCheckProject_Click(object sender, RoutedEventArgs e) {
			var cursor = System.Windows.Forms.Cursor.Current;
			try {
				CanStart = false;
				CanFix = false;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				await Task.Run(() => {
					_checker.Check(ConsistencyCheckOptons.DbOrphanedNodes | ConsistencyCheckOptons.DbSortOrder);
				});
				// Fix is enabled only when the log holds more than two entries after the check:
				// three entries enable it, two leave it off.
				if (_log.Count > 2) {
					CanFix = true;
				}
				OnPropertyChanged(nameof(Log));
			}
			finally {
				System.Windows.Forms.Cursor.Current = cursor;
				CanStart = true;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
			=> PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
