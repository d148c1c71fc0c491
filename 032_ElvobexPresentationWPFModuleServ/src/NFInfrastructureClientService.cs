using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.Prism.ViewModel;
using WatiN.Core;
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Elvobex.Presentation.WPF.Module.Services
{
	/// <summary>
	/// The Infrastucture Client Service
	/// </summary>
	public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
	{
		#region INFInfrastructureClientService members

		/// <summary>
		/// Flag selecting show the note detail view for selected found item
		/// </summary>
		public bool SelectListItemAndShowView
		{
			get
			{
				lock (_LockObject)
				{
					return _SelectListItemAndShowView;
				}
			}
			set
			{
				lock (_LockObject)
				{
					_SelectListItemAndShowView = value;
				}
			}
		}

		/// <summary>
		/// The id of the project a list of found words (in _WordsAndIndices) is for
		/// </summary>
		public Guid FoundWordsAndIndicesForGuid
		{
			get
			{
				lock (_LockObject)
				{
					return _FoundWordsAndIndicesForGuid;
				}
			}
			set
			{
				lock (_LockObject)
				{
					_FoundWordsAndIndicesForGuid = value;
				}
			}
		}

		/// <summary>
		/// The word and index strings that are found while searching for a note
		/// </summary>
		public List<string> FoundWordsAndIndices
		{
			get
			{
				lock (_LockObject)
				{
					// The lock only covers handing out the reference. Callers get the shared list
					// itself, so any later reads or changes to it happen outside _LockObject.
					return _WordsAndIndices;
				}
			}
			set
			{
				lock (_LockObject)
				{
					_WordsAndIndices = value;
				}
			}
		}

		/// <summary>
		/// The word and index detail strings that are found while searching for a note
		/// </summary>
		public List<string> FoundWordsAndIndicesDetails
		{
			get
			{
				lock (_LockObject)
				{
					return _WordsAndIndicesDetails;
				}
			}
			set
			{
				lock (_LockObject)
				{
					_WordsAndIndicesDetails = value;
				}
			}
		}

		/// <summary>
		/// The id of the project a note with a hyperlink to be shown is located in
		/// </summary>
		public Guid ShowNoteHyperlinkForGuid
		{
			get
			{
				lock (_LockObject)
				{
					return _ShowNoteHyperlinkForGuid;
				}
			}
			set
			{
				lock (_LockObject)
				{
					_ShowNoteHyperlinkForGuid = value;
				}
			}
		}

		/// <summary>
		/// The id of the note with a hyperlink to be shown
		/// </summary>
		public Guid ShowNoteHyperlinkGuid
		{
			get
			{
				lock (_LockObject)
				{
					return _ShowNoteHyperlinkGuid;
				}
			}
			set
			{
				lock (_LockObject)
				{
					_ShowNoteHyperlinkGuid = value;
				}
			}
		}

		/// <summary>
		/// EventWaitHandle controlling the thread waiting/firing process for the asynchron project requests after a new or open event
		/// </summary>
		public EventWaitHandle ProjectNewOpenWaitHandle { get; set; }

		/// <summary>
		/// EventWaitHandle controlling the thread waiting/firing process for the non-gui threads in the infrastructure module
		/// </summary>
		public EventWaitHandle NonGuiThreadWaitHandle { get; set; }

		/// <summary>
		/// EventWaitHandle controlling the thread waiting/firing process for the managers 
		/// </summary>
		public EventWaitHandle ManagerReadyWaitHandle { get; set; }

		/// <summary>
		/// Indicates if some long running background operation (taking more than a second) is currently executed
		/// </summary>
		public bool BackgroundOperationIsRunning
		{
			get
			{
				lock (_LockObject)
				{
					return _BackgroundOperationIsRunning;
				}
			}
			set
			{
				lock (_LockObject)
				{
					// The events are published only when the value really changes, so setting the
					// same value twice publishes nothing. Both events carry the current
					// BackgroundOperationText, so set the text before flipping this flag.
					if (_BackgroundOperationIsRunning != value)
					{
						_BackgroundOperationIsRunning = value;
						RaisePropertyChanged("BackgroundOperationIsRunning");
						if (_BackgroundOperationIsRunning)
						{
							EventAggregator.GetEvent<NFBackgroundOperationStartedEvent>().Publish(
								BackgroundOperationText);
						}
						else
						{
							EventAggregator.GetEvent<NFBackgroundOperationEndedEvent>().Publish(
								BackgroundOperationText);
						}
					}
				}
				// This runs after the lock is released and reads the field again. Starting an
				// operation re-enables the abort button, and ending one resets the indeterminate
				// flag, so the next operation starts as determinate.
				if (_BackgroundOperationIsRunning)
				{
					BackgroundOperationAbortButtonIsEnabled = true;
				}
				else
				{
					BackgroundOperationIsInDeterminate = false;
				}
			}
		}

		/// <summary>
		/// Indicates if some long running background operation (taking more than a second) is Indeterminate
		/// </summary>
		public bool BackgroundOperationIsInDeterminate
		{
			get
			{
				lock (_LockObject)
				{
					return _BackgroundOperationIsInDeterminate;
				}
			}
			set
			{
				lock (_LockObject)
				{
					if (_BackgroundOperationIsInDeterminate != value)
					{
						_BackgroundOperationIsInDeterminate = value;
						RaisePropertyChanged("BackgroundOperationIsInDeterminate");
					}
				}
			}
		}

		/// <summary>
		/// Indicates if the abort button of a long running background operation is enabled
		/// </summary>
		public bool BackgroundOperationAbortButtonIsEnabled
		{
			get
			{
				lock (_LockObject)
				{
					return _BackgroundOperationAbortButtonIsEnabled;
				}
			}
			set
			{
				lock (_LockObject)
				{
					if (_BackgroundOperationAbortButtonIsEnabled != value)
					{
						_BackgroundOperationAbortButtonIsEnabled = value;
						RaisePropertyChanged("BackgroundOperationAbortButtonIsEnabled");
					}
				}
			}
		}

		/// <summary>
		/// Keeps the text of a long running background operation (taking more than a second) is currently executed
		/// </summary>
		public string BackgroundOperationText
		{
			get
			{
				lock (_LockObject)
				{
					return _BackgroundOperationText;
				}
			}
			set
			{
				lock (_LockObject)
				{
					if (_BackgroundOperationText != value)
					{
						_BackgroundOperationText = value;
						RaisePropertyChanged("BackgroundOperationText");
					}
				}
			}
		}

		/// <summary>
		/// Keeps the progress of a long running background operation (taking more than a second) is currently executed
		/// </summary>
		public double BackgroundOperationProgress
		{
			get
			{
				lock (_LockObject)
				{
					return _BackgroundOperationProgress;
				}
			}
			set
			{
				lock (_LockObject)
				{
					if (_BackgroundOperationProgress != value)
					{
						_BackgroundOperationProgress = value;
						RaisePropertyChanged("BackgroundOperationProgress");
					}
				}
			}
		}

		/// <summary>
		/// Indicates that opening tags proejects is possible
		/// </summary>
		public bool OpenTagsProjectPossible
		{
			// Unlike the background-operation properties, this one is not guarded by _LockObject.
			get { return _OpenTagsProjectPossible; }
			set
			{
				if (_OpenTagsProjectPossible != value)
				{
					_OpenTagsProjectPossible = value;
					RaisePropertyChanged("OpenTagsProjectPossible");
				}
			}
		}

		/// <summary>
		/// Attachments are opened, if the document selection in the note detail view changes
		/// </summary>
		public bool OpenAttachmentAtSelection { get; set; }

		/// <summary>
		/// Keeps the String with the note text just before it is changed the first time in edit mode
		/// </summary>
		public string AnnotationTextBeforeFirstChange { get; set; }

		/// <summary>
		/// Foldername for import
		/// </summary>
		public string ImportPath { get; set; }

		/// <summary>
		/// Foldername for export
		/// </summary>
		public string ExportPath { get; set; }

		/// <summary>
		/// The browser when jurisprudence is shown
		/// </summary>
		public Browser BrowserForJuris { get; set; }

		/// <summary>
		/// The flag if VALVARIA konvert in navigation area should delete the attachment
		/// </summary>
		public bool PreventValvariaDeleteAttachmentMessage { get; set; }

		/// <summary>
		/// The nodes being dragged from start
		/// </summary>
		public List<NFNode> DragStartNodes { get; set; } = new List<NFNode>();

		/// <summary>
		/// This flag describes if the software updates are allowed
		/// </summary>
		public bool SoftwareUpdatesAllowed
		{
			get
			{
				// A missing key, a missing value or a value that is not a DWORD all count as
				// allowed. Any non-zero DWORD means true and only 0 means false.
				RegistryKey BaseRegKey = Registry.LocalMachine;
				RegistryKey RegKey = BaseRegKey.OpenSubKey(@"SOFTWARE\Elvobex\Updates");
				if (RegKey != null)
				{
					var ValueObj = RegKey.GetValue("UpdatesAllowed");
					if (ValueObj != null && ValueObj is int)
					{
						return (int) ValueObj == 0 ? false : true;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// This flag describes if the license install is allowed
		/// </summary>
		public bool LicenseInstallAllowed
		{
			get
			{
				RegistryKey BaseRegKey = Registry.LocalMachine;
				RegistryKey RegKey = BaseRegKey.OpenSubKey(@"SOFTWARE\Elvobex\License");
				if (RegKey != null)
				{
					var ValueObj = RegKey.GetValue("LicenseInstallAllowed");
					if (ValueObj != null && ValueObj is int)
					{
						return (int) ValueObj == 0 ? false : true;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// The file name of the license update file
		/// </summary>
		public string LicenseFilename
		{
			// An empty string is returned when the key or value is missing, or when the value is
			// not stored as a string.
			get
			{
				RegistryKey BaseRegKey = Registry.LocalMachine;
				RegistryKey RegKey = BaseRegKey.OpenSubKey(@"SOFTWARE\Elvobex\License");
				if (RegKey != null)
				{
					var ValueObj = RegKey.GetValue("LicenseFilename");
					if (ValueObj != null && ValueObj is string)
					{
						return ValueObj.ToString();
					}
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Flag if the MissingLicenseMessage should be shown
		/// </summary>
		public bool ShowMissingLicenseMessage
		{
			get
			{
				// This setting is per user (HKCU), while the update and license-install flags are
				// machine-wide (HKLM). Missing or non-DWORD data counts as true.
				RegistryKey BaseRegKey = Registry.CurrentUser;
				RegistryKey RegKey = BaseRegKey.OpenSubKey(@"SOFTWARE\Elvobex\License");
				if (RegKey != null)
				{
					var ValueObj = RegKey.GetValue("ShowMissingLicenseMessage");
					if (ValueObj != null && ValueObj is int)
					{
						return (int) ValueObj == 0 ? false : true;
					}
				}
				return true;
			}
			set
			{
				// CreateSubKey opens the key or creates it if needed. The value is written as a
				// 1/0 DWORD so that the getter's int check reads it back.
				RegistryKey BaseRegKey = Registry.CurrentUser;
				RegistryKey RegKey = BaseRegKey.CreateSubKey(@"SOFTWARE\Elvobex\License");
				if (RegKey != null)
				{
					RegKey.SetValue("ShowMissingLicenseMessage", value ? 1 : 0, RegistryValueKind.DWord);
				}
			}
		}

		/// <summary>
		/// The port being used for external communication
		/// </summary>
		public int ExternalCommunicationPort { get; set; }

		/// <summary>
		/// The tags being configured on client side
		/// </summary>
		public Dictionary<Guid, NFTagConfiguration> TagConfigurationMap { get; set; } = new Dictionary<Guid, NFTagConfiguration>();

		/// <summary>
		/// The tag being configured on client side
		/// </summary>
		public NFTagConfiguration CurrentTagConfiguration { get; set; }

		/// <summary>
		/// The tag being configured on client side
		/// </summary>
		public NFTagConfiguration EmptyTagConfiguration { get; set; } = new NFTagConfiguration();

		#endregion //INFInfrastructureClientService members

		#region private methods

		private void PrepareTagConfiguration(NFTagConfiguration TagConfiguration)
		{
			// Every column is reset first so that headers and visibility from an earlier
			// configuration do not carry over. Only the odd columns (1, 3, 5) own item lists, so
			// only those lists are cleared.
			TagConfiguration.ShowTag1Column = false;
			TagConfiguration.ShowTag2Column = false;
			TagConfiguration.ShowTag3Column = false;
			TagConfiguration.ShowTag4Column = false;
			TagConfiguration.ShowTag5Column = false;
			TagConfiguration.ShowTag6Column = false;
			TagConfiguration.Tag1ColumnHeader = "";
			TagConfiguration.Tag2ColumnHeader = "";
			TagConfiguration.Tag3ColumnHeader = "";
			TagConfiguration.Tag4ColumnHeader = "";
			TagConfiguration.Tag5ColumnHeader = "";
			TagConfiguration.Tag6ColumnHeader = "";
			TagConfiguration.Tag1Items.Clear();
			TagConfiguration.Tag3Items.Clear();
			TagConfiguration.Tag5Items.Clear();

			// The first three entries of FirstLevelTags fill columns 1, 3 and 5 in enumeration
			// order, and any further entries are ignored. Each tag list must be non-empty, because
			// First() throws on an empty list.
			if (TagConfiguration.FirstLevelTags != null)
			{
				int FirstLevelCount = 0;
				foreach (IList<NFTag> TagList in TagConfiguration.FirstLevelTags.Values)
				{
					if (FirstLevelCount == 0)
					{
						TagConfiguration.Tag1ColumnHeader = TagList.First().Title;
						// Each filled column starts with an empty item (Guid.Empty, text "") and a
						// "new" item with a fixed id that is shared by all three columns. After
						// that come the tags of the group.
						TagConfiguration.Tag1Items.Add(new NFTagItem
						{
							Id = Guid.Empty, Text = "", ColumnIndex = 1
						});
						TagConfiguration.Tag1Items.Add(new NFTagItem
						{
							Id = new Guid("B5F0D0FB-BC88-405D-A254-D0600B182764"),
							Text = Strings.NFInfrastructureClientService_TagConfigurationChanged__Neu____,
							ColumnIndex = 1
						});
						foreach (NFTag Tag in TagList)
						{
							TagConfiguration.Tag1Items.Add(new NFTagItem(Tag, 1));
						}
						TagConfiguration.ShowTag1Column = true;
					}
					else if (FirstLevelCount == 1)
					{
						TagConfiguration.Tag3ColumnHeader = TagList.First().Title;
						TagConfiguration.Tag3Items.Add(new NFTagItem
						{
							Id = Guid.Empty, Text = "", ColumnIndex = 3
						});
						TagConfiguration.Tag3Items.Add(new NFTagItem
						{
							Id = new Guid("B5F0D0FB-BC88-405D-A254-D0600B182764"),
							Text = Strings.NFInfrastructureClientService_TagConfigurationChanged__Neu____,
							ColumnIndex = 3
						});
						foreach (NFTag Tag in TagList)
						{
							TagConfiguration.Tag3Items.Add(new NFTagItem(Tag, 3));
						}
						TagConfiguration.ShowTag3Column = true;
					}
					else if (FirstLevelCount == 2)
					{
						TagConfiguration.Tag5ColumnHeader = TagList.First().Title;
						TagConfiguration.Tag5Items.Add(new NFTagItem
						{
							Id = Guid.Empty, Text = "", ColumnIndex = 5
						});
						TagConfiguration.Tag5Items.Add(new NFTagItem
						{
							Id = new Guid("B5F0D0FB-BC88-405D-A254-D0600B182764"),
							Text = Strings.NFInfrastructureClientService_TagConfigurationChanged__Neu____,
							ColumnIndex = 5
						});
						foreach (NFTag Tag in TagList)
						{
							TagConfiguration.Tag5Items.Add(new NFTagItem(Tag, 5));
						}
						TagConfiguration.ShowTag5Column = true;
					}
					else
					{
						// Only three first-level groups can be shown, so the loop stops at the
						// fourth.
						break;
					}
					FirstLevelCount++;
				}
			}

			// This must run after the odd columns are filled, because it matches keys against
			// their item ids. A key found in column 1, 3 or 5 turns on column 2, 4 or 6
			// respectively. If several keys match the same column, the last one sets the header.
			// Each matching value list must be non-empty.
			if (TagConfiguration.SecondLevelTags != null)
			{
				foreach (KeyValuePair<Guid, IList<NFTag>> Kvp in TagConfiguration.SecondLevelTags)
				{
					if (TagConfiguration.Tag1Items.FirstOrDefault(T => T.Id == Kvp.Key) != null)
					{
						TagConfiguration.Tag2ColumnHeader = Kvp.Value.First().Title;
						TagConfiguration.ShowTag2Column = true;
					}
					if (TagConfiguration.Tag3Items.FirstOrDefault(T => T.Id == Kvp.Key) != null)
					{
						TagConfiguration.Tag4ColumnHeader = Kvp.Value.First().Title;
						TagConfiguration.ShowTag4Column = true;
					}
					if (TagConfiguration.Tag5Items.FirstOrDefault(T => T.Id == Kvp.Key) != null)
					{
						TagConfiguration.Tag6ColumnHeader = Kvp.Value.First().Title;
						TagConfiguration.ShowTag6Column = true;
					}
				}
			}

			// The sort happens after the id matching, so it does not affect which even columns are
			// shown. The empty item's text "" sorts ahead of any non-empty text.
			TagConfiguration.Tag1Items.Sort(x => x.Text, ListSortDirection.Ascending);
			TagConfiguration.Tag3Items.Sort(x => x.Text, ListSortDirection.Ascending);
			TagConfiguration.Tag5Items.Sort(x => x.Text, ListSortDirection.Ascending);		
		}

		/// <summary>
		/// Columns map to root nodes: 1 to RootNodes[0], 3 to RootNodes[1] and 5 to RootNodes[2].
		/// False is returned only when the project cannot be loaded or has too few root nodes. True
		/// is also returned when saving fails or when the index is not 1, 3 or 5.
		/// </summary>
		private bool AddNewTag(NFTagConfiguration TagConfiguration, int NewTagColumnIndex, string NewTagText)
		{
			NFProject NewProject = RepositoryService.GetProject(TagConfiguration.TagsEnginePrefix,
				TagConfiguration.TagsRepositoryGuid, TagConfiguration.TagsProjectGuid);
			if (NewProject == null)
			{
				return false;
			}

			switch (NewTagColumnIndex)
			{
				case 1:
					{
						// Column 1 needs at least one root node. For example, a project with no
						// roots returns false before anything is changed.
						if (NewProject.RootNodes.Count < 1)
						{
							return false;
						}
						NFStructureNode TemplateNode = null;
						// Find template node - first child of first child of property root node
						if ((NewProject.RootNodes[0].Children.Any()) &&
						    (NewProject.RootNodes[0].Children[0].Children.Any()))
						{
							TemplateNode = NewProject.RootNodes[0].Children[0].Children[0];
						}
						NFStructureNode NewTag = NFStructureNode.GetInstance(TagConfiguration.TagsProjectGuid);
						NewTag.Category = "_StructureNode_Property";
						NewTag.Title = NewTagText;
						NewTag.LogicalType = 15;
						if (TemplateNode != null)
						{
							// The clone gives the new tag the same child structure as the existing
							// tags. Without a template node, the tag is created with no children.
							NewTag.AddChild(TemplateNode.CreateClone() as NFStructureNode);
						}
						// The tag is attached to the in-memory tree before it is saved, and it
						// stays attached even if the save does not succeed.
						NewProject.RootNodes[0].AddChild(NewTag);
						if (RepositoryService.SaveStructureNode(TagConfiguration.TagsEnginePrefix,
								TagConfiguration.TagsRepositoryGuid, NewTag) == NFSaveResult.Success)
						{
							NFTag NewPropertyDefinition = NFTag.GetInstance(TagConfiguration.TagsProjectGuid);
							NewPropertyDefinition.Type = "String";
							NewPropertyDefinition.Name = "$NF_PropertyDefinition";
							NewPropertyDefinition.SortIndex = NewTag.SortIndex;
							NewPropertyDefinition.Title = NewProject.RootNodes[0].Title;
							// Tag text
							NewPropertyDefinition.ValueString = NewTag.Title;
							// Tag guid
							NewPropertyDefinition.ContextValue = NewTag.Id.ToString();
							// Column index
							NewPropertyDefinition.Context = "$NF_Property1";
							// The column's item list is extended only after a successful save. The
							// Context value "$NF_Property1" ties the definition to column 1.
							TagConfiguration.Tag1Items.Add(new NFTagItem(NewPropertyDefinition, 1));
							TagConfiguration.Tag1Items.Sort(x => x.Text, ListSortDirection.Ascending);
						}
						break;
					}
				case 3:
					{
						// Column 3 needs at least two root nodes, because it uses RootNodes[1].
						if (NewProject.RootNodes.Count < 2)
						{
							return false;
						}
						NFStructureNode TemplateNode = null;
						// Find template node - first child of first child of property root node
						if ((NewProject.RootNodes[1].Children.Any()) &&
						    (NewProject.RootNodes[1].Children[0].Children.Any()))
						{
							TemplateNode = NewProject.RootNodes[1].Children[0].Children[0];
						}
						NFStructureNode NewTag = NFStructureNode.GetInstance(TagConfiguration.TagsProjectGuid);
						NewTag.Category = "_StructureNode_Property";
						NewTag.Title = NewTagText;
						NewTag.LogicalType = 15;
						if (TemplateNode != null)
						{
							NewTag.AddChild(TemplateNode.CreateClone() as NFStructureNode);
						}
						NewProject.RootNodes[1].AddChild(NewTag);
						if (RepositoryService.SaveStructureNode(TagConfiguration.TagsEnginePrefix,
								TagConfiguration.TagsRepositoryGuid, NewTag) == NFSaveResult.Success)
						{
							NFTag NewPropertyDefinition = NFTag.GetInstance(TagConfiguration.TagsProjectGuid);
							NewPropertyDefinition.Type = "String";
							NewPropertyDefinition.Name = "$NF_PropertyDefinition";
							NewPropertyDefinition.SortIndex = NewTag.SortIndex;
							NewPropertyDefinition.Title = NewProject.RootNodes[1].Title;
							// Tag text
							NewPropertyDefinition.ValueString = NewTag.Title;
							// Tag guid
							NewPropertyDefinition.ContextValue = NewTag.Id.ToString();
							// Column index
							NewPropertyDefinition.Context = "$NF_Property3";
							TagConfiguration.Tag3Items.Add(new NFTagItem(NewPropertyDefinition, 3));
							TagConfiguration.Tag3Items.Sort(x => x.Text, ListSortDirection.Ascending);
						}
						break;
					}
				case 5:
					{
						// Column 5 needs at least three root nodes, because it uses RootNodes[2].
						if (NewProject.RootNodes.Count < 3)
						{
							return false;
						}
						NFStructureNode TemplateNode = null;
						// Find template node - first child of first child of property root node
						if ((NewProject.RootNodes[2].Children.Any()) &&
						    (NewProject.RootNodes[2].Children[0].Children.Any()))
						{
							TemplateNode = NewProject.RootNodes[2].Children[0].Children[0];
						}
						NFStructureNode NewTag = NFStructureNode.GetInstance(TagConfiguration.TagsProjectGuid);
						NewTag.Category = "_StructureNode_Property";
						NewTag.Title = NewTagText;
						NewTag.LogicalType = 15;
						if (TemplateNode != null)
						{
							NewTag.AddChild(TemplateNode.CreateClone() as NFStructureNode);
						}
						NewProject.RootNodes[2].AddChild(NewTag);
						if (RepositoryService.SaveStructureNode(TagConfiguration.TagsEnginePrefix,
								TagConfiguration.TagsRepositoryGuid, NewTag) == NFSaveResult.Success)
						{
							NFTag NewPropertyDefinition = NFTag.GetInstance(TagConfiguration.TagsProjectGuid);
							NewPropertyDefinition.Type = "String";
							NewPropertyDefinition.Name = "$NF_PropertyDefinition";
							NewPropertyDefinition.SortIndex = NewTag.SortIndex;
							NewPropertyDefinition.Title = NewProject.RootNodes[2].Title;
							// Tag text
							NewPropertyDefinition.ValueString = NewTag.Title;
							// Tag guid
							NewPropertyDefinition.ContextValue = NewTag.Id.ToString();
							// Column index
							NewPropertyDefinition.Context = "$NF_Property5";
							TagConfiguration.Tag5Items.Add(new NFTagItem(NewPropertyDefinition, 5));
							TagConfiguration.Tag5Items.Sort(x => x.Text, ListSortDirection.Ascending);
						}
						break;
					}
			}
			return true;
		}

		#endregion //private methods

		/// <summary>
		/// Raises PropertyChanged event.
		/// </summary>
		/// <param name="PropertyName"></param>
		public void RaisePropertyChangedPublic(string PropertyName)
		{
			RaisePropertyChanged(PropertyName);
		}

		/// <summary>
		/// Called if an async handler is started
		/// </summary>
		public void AsyncHandlerStarted()
		{
			// Each call must be paired with AsyncHandlerFinished. WaitUntilAsyncHandlersFinished
			// relies on this count.
			AsyncAction = true;
			AsyncActionCount++;
		}

		/// <summary>
		/// Called if an async handler stops
		/// </summary>
		public void AsyncHandlerFinished()
		{
			AsyncActionCount--;
		}

		/// <summary>
		/// Waits until all async handlers finished or timeout elapsed
		/// </summary>
		/// <param name="TimeoutMilliseconds">A value of 0 leads to a timeout of 10 seconds</param>
		public void WaitUntilAsyncHandlersFinished(int TimeoutMilliseconds = 0)
		{
			// The handle is reset before the count is checked. The wait ends when the handle is
			// signalled or the timeout passes, whichever comes first.
			WaitForAsyncHandlers.Reset();
			if (AsyncActionCount > 0)
			{
				// A timeout of 0 means 10 seconds, and any other value is taken in milliseconds;
				// for example, 2500 waits at most 2.5 s. -1 waits without limit, and other
				// negative values make WaitOne throw ArgumentOutOfRangeException.
				if (TimeoutMilliseconds == 0)
				{
					WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
				}
				else
				{
					WaitForAsyncHandlers.WaitOne(TimeSpan.FromMilliseconds(TimeoutMilliseconds));
				}
			}
			// Both counters are cleared even if the wait timed out with handlers still running.
			AsyncAction = false;
			AsyncActionCount = 0;
		}

		/// <summary>
		/// Store dispatcher for execution of operations in UI thread
		/// </summary>
		/// <param name="dispatcher"></param>
		public void SetUiDispatcher(Dispatcher dispatcher)
		{
			_Dispatcher = dispatcher;
		}

		/// <summary>
		/// Get dispatcher for execution of operations in UI thread
		/// </summary>
		/// <returns></returns>
		public Dispatcher GetUiDispatcher()
		{
			return _Dispatcher;
		}

		/// <summary>
		/// Sets the flags for edition and mode according to the license
		/// </summary>
		/// <param name="EditionText"></param>
		/// <param name="ModeText"></param>
		public void SetLicenseFlags(string EditionText, string ModeText)
		{
			// EditionText must not be null. An unknown edition leaves all edition flags as they
			// were.
			switch (EditionText.ToLower())
			{
				case "efilelight":
					LicenseEFileLight = true;
					LicenseEFileFull = false;
					LicenseViewer = true;
					LicenseManagerStandard = false;
					LicenseManagerProfessional = false;
					LicenseManagerEnterprise = false;
					break;
				case "efilefull":
					LicenseEFileLight = true;
					LicenseEFileFull = true;
					LicenseViewer = true;
					LicenseManagerStandard = false;
					LicenseManagerProfessional = false;
					LicenseManagerEnterprise = false;
					break;
				case "managerstandard":
					LicenseEFileLight = false;
					LicenseEFileFull = false;
					LicenseViewer = true;
					LicenseManagerStandard = true;
					LicenseManagerProfessional = false;
					LicenseManagerEnterprise = false;
					break;
				case "managerprofessional":
					LicenseEFileLight = false;
					LicenseEFileFull = false;
					LicenseViewer = true;
					LicenseManagerStandard = true;
					LicenseManagerProfessional = true;
					LicenseManagerEnterprise = false;
					break;
				case "managerenterprise":
				case "desktop":
					LicenseEFileLight = true;
					LicenseEFileFull = true;
					LicenseViewer = true;
					LicenseManagerStandard = true;
					LicenseManagerProfessional = true;
					LicenseManagerEnterprise = true;
					break;
			}
			// LicenseManager6 is cleared on every call and set only by mode "nf6". A recognised
			// mode overrides the flags from the edition, while an empty or unknown mode keeps
			// them.
			LicenseManager6 = false;
			if (!string.IsNullOrWhiteSpace(ModeText))
			{
				switch (ModeText.ToLower())
				{
					case "nf6":
						LicenseEFileLight = false;
						LicenseEFileFull = false;
						LicenseViewer = false;
						LicenseManager6 = true;
						LicenseManagerStandard = true;
						LicenseManagerProfessional = true;
						LicenseManagerEnterprise = false;
						break;
					case "1":
						LicenseEFileLight = false;
						LicenseEFileFull = false;
						LicenseViewer = false;
						LicenseManagerStandard = true;
						LicenseManagerProfessional = false;
						LicenseManagerEnterprise = false;
						break;
					case "2":
						LicenseEFileLight = true;
						LicenseEFileFull = false;
						LicenseViewer = true;
						LicenseManagerStandard = true;
						LicenseManagerProfessional = true;
						LicenseManagerEnterprise = false;
						break;
					case "3":
						LicenseEFileLight = true;
						LicenseEFileFull = true;
						LicenseViewer = true;
						LicenseManagerStandard = true;
						LicenseManagerProfessional = true;
						LicenseManagerEnterprise = true;
						break;
				}
			}
		}

		/// <summary>
		/// Nofifies the proeprties of the app at exit
		/// </summary>
		/// <param name="Left"></param>
		/// <param name="Top"></param>
		/// <param name="Width"></param>
		/// <param name="Height"></param>
		public void NotifyMainWindowPositionAndSize(int Left, int Top, int Width, int Height)
		{
			using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
			{
				MainWindowLeft = Left;
				MainWindowTop = Top;
				MainWindowWidth = Width;
				MainWindowHeight = Height;
			}
		}

		/// <summary>
		/// Returns true if the given module is in the map of active modules and shown
		/// </summary>
		/// <param name="Name"></param>
		public bool ModuleIsActive(string Name)
		{
			// A module that is loaded but hidden counts as inactive, and so does an unknown name.
			return LoadedModulesAndVisibility.ContainsKey(Name) && LoadedModulesAndVisibility[Name];
		}

		/// <summary>
		/// Shows an OpenFileDialog box and returns the path
		/// </summary>
		/// <param name="messageBoxTitle">A string that specifies the title bar caption of the dialog box. If nothing or "" is provded the caption is "open" in the language of the application</param>
		/// <param name="initalDirectory">A string that specifies the initial directory displayed by the file dialog box.</param>
		/// <param name="filter">A string that specifies the filter currently selected in the file dialog box.</param>
		/// <returns>The path to the selected file</returns>
		public string ShowFileDialogBox(string messageBoxTitle, string initalDirectory, string filter)
		{
			// FilterIndex is 1-based, so 1 selects the first filter. RestoreDirectory puts the
			// process's current directory back after the dialog closes.
			System.Windows.Forms.OpenFileDialog OpenFileDialogBox = new System.Windows.Forms.OpenFileDialog
			{
				Title = messageBoxTitle,
				InitialDirectory = initalDirectory,
				Filter = filter,
				FilterIndex = 1,
				RestoreDirectory = true
			};
		   
			//Shows Dailog
			if (OpenFileDialogBox.ShowDialog() == DialogResult.OK)
			{
				// Cancelling or closing the dialog returns an empty string rather than null.
				return OpenFileDialogBox.FileName;
			}
			else
			{
				return string.Empty;
			}
		}
	}
}
