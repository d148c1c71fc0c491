/*
 * Holds the tag column setup for a view: the tag source (repository, engine prefix, project), six
 * numbered tag columns, item lists for columns 1, 3 and 5, and per-Guid tag lists at two levels.
 * Each column has a visibility flag, a header text and a read-only flag. Every column property
 * raises PropertyChanged only when its value changes, so bound WPF views update once per real
 * change. RefreshTagColumnsinUi makes the bindings re-read headers and visibility even when no
 * setter fired.
 */
using System;
using System.Collections.Generic;
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Common;


namespace Elvobex.Presentation.WPF.Infrastructure
{
	[Serializable]
	public class NFTagConfiguration : NotificationObject
	{
		/// <summary>
		/// Only columns 1, 3 and 5 get item collections; setting the six ShowTag flags to false
		/// here raises no notifications, because the backing fields already start as false.
		/// </summary>
		public NFTagConfiguration()
		{
			Tag1Items = new NFObservableCollection<NFTagItem>();
			Tag3Items = new NFObservableCollection<NFTagItem>();
			Tag5Items = new NFObservableCollection<NFTagItem>();
			FirstLevelTags = new Dictionary<Guid, IList<NFTag>>();
			SecondLevelTags = new Dictionary<Guid, IList<NFTag>>();
			ShowTag1Column = false;
			ShowTag2Column = false;
			ShowTag3Column = false;
			ShowTag4Column = false;
			ShowTag5Column = false;
			ShowTag6Column = false;
		}

		/// <summary>
		/// These source settings are plain auto-properties that raise no PropertyChanged, so a view
		/// bound to them does not see later changes.
		/// </summary>
		public bool TagsFromRepository { get; set; }
		public string TagsEnginePrefix { get; set; }
		public Guid TagsRepositoryGuid { get; set; }
		public Guid TagsProjectGuid { get; set; }
		public string TagsProjectFilename { get; set; }
		public string TagsProjectName { get; set; }

		private bool _ShowTag1Column;

		/// <summary>
		/// Each visibility, header and read-only property below follows the same pattern: compare
		/// with the backing field, store the value, then raise PropertyChanged with the property
		/// name as a literal string, so renaming a property means updating its string too.
		/// </summary>
		public bool ShowTag1Column
		{
			get { return this._ShowTag1Column; }
			set
			{
				if (value != this._ShowTag1Column)
				{
					this._ShowTag1Column = value;
					this.RaisePropertyChanged("ShowTag1Column");
				}
			}
		}


		private bool _ShowTag2Column;

		public bool ShowTag2Column
		{
			get { return this._ShowTag2Column; }
			set
			{
				if (value != this._ShowTag2Column)
				{
					this._ShowTag2Column = value;
					this.RaisePropertyChanged("ShowTag2Column");
				}
			}
		}


		private bool _ShowTag3Column;

		public bool ShowTag3Column
		{
			get { return this._ShowTag3Column; }
			set
			{
				if (value != this._ShowTag3Column)
				{
					this._ShowTag3Column = value;
					this.RaisePropertyChanged("ShowTag3Column");
				}
			}
		}


		private bool _ShowTag4Column;

		public bool ShowTag4Column
		{
			get { return this._ShowTag4Column; }
			set
			{
				if (value != this._ShowTag4Column)
				{
					this._ShowTag4Column = value;
					this.RaisePropertyChanged("ShowTag4Column");
				}
			}
		}


		private bool _ShowTag5Column;

		public bool ShowTag5Column
		{
			get { return this._ShowTag5Column; }
			set
			{
				if (value != this._ShowTag5Column)
				{
					this._ShowTag5Column = value;
					this.RaisePropertyChanged("ShowTag5Column");
				}
			}
		}


		private bool _ShowTag6Column;

		public bool ShowTag6Column
		{
			get { return this._ShowTag6Column; }
			set
			{
				if (value != this._ShowTag6Column)
				{
					this._ShowTag6Column = value;
					this.RaisePropertyChanged("ShowTag6Column");
				}
			}
		}


		/// <summary>
		/// Headers start as empty strings, not null; != compares string contents, so assigning an
		/// equal string raises nothing, while assigning null to an empty header does raise a
		/// change.
		/// </summary>
		private string _Tag1ColumnHeader = string.Empty;

		public string Tag1ColumnHeader
		{
			get { return this._Tag1ColumnHeader; }
			set
			{
				if (value != this._Tag1ColumnHeader)
				{
					this._Tag1ColumnHeader = value;
					this.RaisePropertyChanged("Tag1ColumnHeader");
				}
			}
		}


		private string _Tag2ColumnHeader = string.Empty;

		public string Tag2ColumnHeader
		{
			get { return this._Tag2ColumnHeader; }
			set
			{
				if (value != this._Tag2ColumnHeader)
				{
					this._Tag2ColumnHeader = value;
					this.RaisePropertyChanged("Tag2ColumnHeader");
				}
			}
		}

		private string _Tag3ColumnHeader = string.Empty;

		public string Tag3ColumnHeader
		{
			get { return this._Tag3ColumnHeader; }
			set
			{
				if (value != this._Tag3ColumnHeader)
				{
					this._Tag3ColumnHeader = value;
					this.RaisePropertyChanged("Tag3ColumnHeader");
				}
			}
		}

		private string _Tag4ColumnHeader = string.Empty;

		public string Tag4ColumnHeader
		{
			get { return this._Tag4ColumnHeader; }
			set
			{
				if (value != this._Tag4ColumnHeader)
				{
					this._Tag4ColumnHeader = value;
					this.RaisePropertyChanged("Tag4ColumnHeader");
				}
			}
		}

		private string _Tag5ColumnHeader = string.Empty;

		public string Tag5ColumnHeader
		{
			get { return this._Tag5ColumnHeader; }
			set
			{
				if (value != this._Tag5ColumnHeader)
				{
					this._Tag5ColumnHeader = value;
					this.RaisePropertyChanged("Tag5ColumnHeader");
				}
			}
		}

		private string _Tag6ColumnHeader = string.Empty;

		public string Tag6ColumnHeader
		{
			get { return this._Tag6ColumnHeader; }
			set
			{
				if (value != this._Tag6ColumnHeader)
				{
					this._Tag6ColumnHeader = value;
					this.RaisePropertyChanged("Tag6ColumnHeader");
				}
			}
		}

		/// <summary>
		/// The read-only flags are not part of RefreshTagColumnsinUi, so only their own setters
		/// notify the UI.
		/// </summary>
		private bool _Tag1ReadOnly;

		/// <summary>
		/// Definiert ob die im XML-Dokument gesetzte Tagspalte modifizierbar ist.
		/// </summary>
		public bool Tag1ReadOnly
		{
			get { return this._Tag1ReadOnly; }
			set
			{
				if (value != this._Tag1ReadOnly)
				{
					this._Tag1ReadOnly = value;
					this.RaisePropertyChanged("Tag1ReadOnly");
				}
			}
		}


		private bool _Tag2ReadOnly;

		public bool Tag2ReadOnly
		{
			get { return this._Tag2ReadOnly; }
			set
			{
				if (value != this._Tag2ReadOnly)
				{
					this._Tag2ReadOnly = value;
					this.RaisePropertyChanged("Tag2ReadOnly");
				}
			}
		}

		private bool _Tag3ReadOnly;

		public bool Tag3ReadOnly
		{
			get { return this._Tag3ReadOnly; }
			set
			{
				if (value != this._Tag3ReadOnly)
				{
					this._Tag3ReadOnly = value;
					this.RaisePropertyChanged("Tag3ReadOnly");
				}
			}
		}

		private bool _Tag4ReadOnly;

		public bool Tag4ReadOnly
		{
			get { return this._Tag4ReadOnly; }
			set
			{
				if (value != this._Tag4ReadOnly)
				{
					this._Tag4ReadOnly = value;
					this.RaisePropertyChanged("Tag4ReadOnly");
				}
			}
		}

		private bool _Tag5ReadOnly;

		public bool Tag5ReadOnly
		{
			get { return this._Tag5ReadOnly; }
			set
			{
				if (value != this._Tag5ReadOnly)
				{
					this._Tag5ReadOnly = value;
					this.RaisePropertyChanged("Tag5ReadOnly");
				}
			}
		}

		private bool _Tag6ReadOnly;

		public bool Tag6ReadOnly
		{
			get { return this._Tag6ReadOnly; }
			set
			{
				if (value != this._Tag6ReadOnly)
				{
					this._Tag6ReadOnly = value;
					this.RaisePropertyChanged("Tag6ReadOnly");
				}
			}
		}


		/// <summary>
		/// These setters raise no PropertyChanged, so a view bound to one of these properties keeps
		/// showing the old collection instance when a new one is assigned.
		/// </summary>
		public NFObservableCollection<NFTagItem> Tag1Items { get; set; }
		public NFObservableCollection<NFTagItem> Tag3Items { get; set; }
		public NFObservableCollection<NFTagItem> Tag5Items { get; set; }


		/// <summary>
		/// Each is keyed by Guid with a list of NFTag per key; the constructor fills both with
		/// empty Dictionary instances.
		/// </summary>
		public IDictionary<Guid, IList<NFTag>> FirstLevelTags { get; set; }
		public IDictionary<Guid, IList<NFTag>> SecondLevelTags { get; set; }


		/// <summary>
		/// Raises PropertyChanged for all six headers and then all six visibility flags without
		/// comparing values, so bindings re-read them even when nothing changed, a notification the
		/// setters' change checks would otherwise suppress.
		/// </summary>
		public void RefreshTagColumnsinUi()
		{
			this.RaisePropertyChanged("Tag1ColumnHeader");
			this.RaisePropertyChanged("Tag2ColumnHeader");
			this.RaisePropertyChanged("Tag3ColumnHeader");
			this.RaisePropertyChanged("Tag4ColumnHeader");
			this.RaisePropertyChanged("Tag5ColumnHeader");
			this.RaisePropertyChanged("Tag6ColumnHeader");
			this.RaisePropertyChanged("ShowTag1Column");
			this.RaisePropertyChanged("ShowTag2Column");
			this.RaisePropertyChanged("ShowTag3Column");
			this.RaisePropertyChanged("ShowTag4Column");
			this.RaisePropertyChanged("ShowTag5Column");
			this.RaisePropertyChanged("ShowTag6Column");
		}
	}
}
