/*
 * Wraps one opened project for the WPF UI, holding its engine, repository, project manager and
 * project model, and raising change notifications so bindings refresh. Assigning ProjectManager
 * also replaces the project model, and the read-only state, caption and icons are computed on each
 * read from the repository, the project and its authorization contexts. Private/shared status is
 * read from and written to the "guest" authorization context, and writing it saves the project
 * through the repository manager held in the injection container. Computed properties do not
 * notify on their own, so callers use RaisePropertyChangedEvents to refresh them.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Client.Core.Configurations;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	/// <summary>
	/// One Project-Item with all related Instances, e.g. Engine, ProjectManager, etc.
	/// </summary>
	[Serializable]
	public sealed class NFStructureItemViewModel : NFViewModel
	{
		#region Construction

		/// <summary>
		/// Starts with nothing attached, marks the item as opened now by its owner, and selects no
		/// tree node (Guid.Empty).
		/// </summary>
		public NFStructureItemViewModel()
			: base(false)
		{
			Engine = null;
			Repository = null;
			ProjectManager = null;
			IsOpen = false;
			ForceDocumentListLoad = false;
			SelectTreeNodeGuid = Guid.Empty;
			OpenedOn = DateTime.Now;
			OpenedByOwner = true;
		}

		#endregion

		#region Properties

		#region Engine

		private NFEngine _Engine;
		public NFEngine Engine
		{
			get { return _Engine; }
			set
			{
				// Uses reference equality, so assigning the same instance again raises no
				// notification even if its contents changed.
				if (!object.ReferenceEquals(value, _Engine))
				{
					_Engine = value;
					// ReSharper disable EmptyGeneralCatchClause
					try
					{
						RaisePropertyChanged("Engine");
					}
					catch { }
					// ReSharper restore EmptyGeneralCatchClause

				}
			}
		}


		#endregion

		#region Repository

		private NFRepository _Repository;
		public NFRepository Repository
		{
			get { return _Repository; }
			set
			{
				if (!object.ReferenceEquals(value, _Repository))
				{
					_Repository = value;
					// ReSharper disable EmptyGeneralCatchClause
					try
					{
						RaisePropertyChanged("Repository");
					}
					catch { }
					// ReSharper restore EmptyGeneralCatchClause

				}
			}
		}


		#endregion

		#region Project

		private NFProject _Project;
		public NFProject Project
		{
			get { return _Project; }
			set
			{
				if (!object.ReferenceEquals(value, _Project))
				{
					_Project = value;
					// ReSharper disable EmptyGeneralCatchClause
					try
					{
						RaisePropertyChanged("Project");
					}
					catch { }
					// ReSharper restore EmptyGeneralCatchClause
				}
			}
		}


		#endregion

		#region ProjectManager

		private ProjectManager _ProjectManager;
		public ProjectManager ProjectManager
		{
			get { return _ProjectManager; }
			set
			{
				// Setting the manager also replaces the project model through its backing field,
				// without going through the Project setter. Only "Project" is raised; for example,
				// assigning null clears both the manager and Project.
				if (!object.ReferenceEquals(value, _ProjectManager))
				{
					_ProjectManager = value;
					_Project = value == null ? null : value.ProjectModel;

					// ReSharper disable EmptyGeneralCatchClause
					try
					{
						RaisePropertyChanged("Project");
					}
					catch { }
					// ReSharper restore EmptyGeneralCatchClause
				}
			}
		}


		#endregion

		#region ProjectDbFilename

		private String _ProjectDbFilename = "";
		public String ProjectDbFilename
		{
			get { return _ProjectDbFilename; }
			set
			{
				// Turns a null backing field into an empty string before comparing with the new
				// value.
				if (_ProjectDbFilename == null)
					_ProjectDbFilename = "";
				if (value != _ProjectDbFilename)
				{
					_ProjectDbFilename = value;
					RaisePropertyChanged("ProjectDbFilename");
				}
			}
		}

		#endregion

		#region IsOpen

		public bool IsOpen { get; set; }

		#endregion

		#region OpenedOn

		public DateTime OpenedOn { get; set; }

		#endregion

		#region OpenedByOwner

		public bool OpenedByOwner { get; set; }

		#endregion

		#region GroupCredential

		public string GroupCredential { get; set; }

		#endregion

		#region ForceDocumentListLoad
		public bool ForceDocumentListLoad { get; set; }

		#endregion

		#region IsReadOnly

		public bool IsReadOnly
		{
			get
			{
				// The client service is resolved lazily from the service locator on first read and
				// cached for later reads.
				if (InfrastructureClientService == null)
					InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();

				// Checks run in order and the first match wins: reader mode, then a checked-out
				// project, then a repository without write access. If none applies, the item is
				// editable.
				if (InfrastructureClientService.ReaderMode) return true;
				
				if(Project != null && Project.CheckedOut) return true;				
				
				if(Repository != null && !Repository.WriteAccess) return true;
				

				return false;				
			}
		}


		#endregion

		#region IsEditable

		public bool IsEditable
		{
			get { return !IsReadOnly; }
		}


		#endregion

		#region IsModified

		private bool _IsModified;
		public bool IsModified
		{
			get { return _IsModified; }
			set
			{
				if (value != _IsModified)
				{
					_IsModified = value;
					RaisePropertyChanged("IsModified");
				}
			}
		}


		#endregion

		#region Caption

		public string Caption
		{

			get
			{
				// In integration mode the title gets a status tag and the owner's name, e.g. a
				// project titled "Plan" shared by its owner shows "Plan [FREIGEGEBEN, owner]". A
				// null project gives an empty string in both modes.
				if (NFIntegrationContext.EIP)
				{
					if (Project != null)
					{
						if (ProjectIsPrivate())
						{
							return Project.Title + " [PERSÖNLICH, " + GetOwnerName() + "]";
						}
						else
						{
							return Project.Title + " [FREIGEGEBEN, " + GetOwnerName() + "]";
						}
					}
					else
						return String.Empty;
				}
				else
				{
					return Project == null ? "" : Project.Title;
				}
			}
		}


		#endregion

		#region SelectTreeNodeGuid

		public Guid SelectTreeNodeGuid { get; set; }

		#endregion

		#endregion

		#region Methods


		/// <summary>
		/// Raises change events for the computed IsReadOnly, IsEditable and Caption as well as the
		/// stored references. Call it after changing state that these depend on, such as check-out
		/// or write access. The image properties are not included.
		/// </summary>
		public void RaisePropertyChangedEvents()
		{
			RaisePropertyChanged("Engine");
			RaisePropertyChanged("Repository");
			RaisePropertyChanged("Project");
			RaisePropertyChanged("IsReadOnly");
			RaisePropertyChanged("IsEditable");
			RaisePropertyChanged("Caption");
		}

		#endregion

		#region Properties: Project-Type-Designation-Icon (Small, Medium, Large)

		/// <summary>
		/// Project Icon 
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public System.Windows.Media.ImageSource ImageSmall
		{
			get
			{
				// A null Repository throws inside the try, and like any failure while loading the
				// image it yields an empty BitmapImage rather than an exception.
				try
				{
					switch (Repository.RepositoryType)
					{
						// The three server database types share one server icon. Unmatched
						// repository types fall back to a question-mark icon.
						case "SqlServer":
						case "Oracle":
						case "MySql":
							return NFInfrastructureImage.GetImageSource("Images/16x16/server-16x16.png");
						case "SqlCe":
							return NFInfrastructureImage.GetImageSource("Images/16x16/Meine-Projekte-16x16.png");
						case "SqLite":
							return NFInfrastructureImage.GetImageSource("Images/16x16/Meine-Projekte-16x16.png");
						case "Offline":
							return NFInfrastructureImage.GetImageSource("Images/16x16/Offline-Projekte-16x16.png");
						case "OfflineSqLite":
							return NFInfrastructureImage.GetImageSource("Images/16x16/Offline-Projekte-16x16.png");
						case "SingleProjectFileSqlCe":
							return NFInfrastructureImage.GetImageSource("Images/16x16/ProjectFile-16x16.png");
						case "SingleProjectFileSqLite":
							return NFInfrastructureImage.GetImageSource("Images/16x16/ProjectFile-16x16.png");
						default:
							return NFInfrastructureImage.GetImageSource("Images/questionmark_green_16x16.png");
					}
				}
				catch (Exception)
				{
					return new System.Windows.Media.Imaging.BitmapImage();
				}
			}
		}


		/// <summary>
		/// Project Icon 
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public System.Windows.Media.ImageSource ImageMedium
		{
			get
			{
				try
				{
					switch (Repository.RepositoryType)
					{
						case "SqlServer":
						case "Oracle":
						case "MySql":
							return NFInfrastructureImage.GetImageSource("Images/24x24/server-24x24.png");
						case "SqlCe":
							return NFInfrastructureImage.GetImageSource("Images/24x24/meine-projekte.png");
						case "SqLite":
							return NFInfrastructureImage.GetImageSource("Images/24x24/meine-projekte.png");
						case "Offline":
							return NFInfrastructureImage.GetImageSource("Images/24x24/Offline-Projekte-24x24.png");
						case "OfflineSqLite":
							return NFInfrastructureImage.GetImageSource("Images/24x24/Offline-Projekte-24x24.png");
						case "SingleProjectFileSqlCe":
							return NFInfrastructureImage.GetImageSource("Images/24x24/ProjectFile-24x24.png");
						case "SingleProjectFileSqLite":
							return NFInfrastructureImage.GetImageSource("Images/24x24/ProjectFile-24x24.png");
						default:
							return NFInfrastructureImage.GetImageSource("Images/questionmark_green_24x24.png");
					}
				}
				catch (Exception)
				{
					return new System.Windows.Media.Imaging.BitmapImage();
				}
			}
		}

		/// <summary>
		/// Project Icon 
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public System.Windows.Media.ImageSource ImageLarge
		{
			get
			{
				try
				{
					switch (Repository.RepositoryType)
					{
						case "SqlServer":
						case "Oracle":
						case "MySql":
							return NFInfrastructureImage.GetImageSource("Images/32x32/server-32x32.png");
						case "SqlCe":
							return NFInfrastructureImage.GetImageSource("Images/32x32/Meine-Projekte-32x32.png");
						case "SqLite":
							return NFInfrastructureImage.GetImageSource("Images/32x32/Meine-Projekte-32x32.png");
						case "Offline":
							return NFInfrastructureImage.GetImageSource("Images/32x32/Offline-Projekte-32x32.png");
						case "OfflineSqLite":
							return NFInfrastructureImage.GetImageSource("Images/32x32/Offline-Projekte-32x32.png");
						case "SingleProjectFileSqlCe":
							return NFInfrastructureImage.GetImageSource("Images/32x32/ProjectFile-32x32.png");
						case "SingleProjectFileSqLite":
							return NFInfrastructureImage.GetImageSource("Images/32x32/ProjectFile-32x32.png");
						default:
							return NFInfrastructureImage.GetImageSource("Images/questionmark_green_32x32.png");
					}

				}
				catch (Exception)
				{
					return new System.Windows.Media.Imaging.BitmapImage();
				}
			}
		}


		/// <summary>
		/// Only an item opened by its owner can count as private. It is private unless a "guest"
		/// context, matched case-insensitively, has bit 1 set in AllowedOperations; e.g. guest
		/// value 3 gives 3 &amp; 1 = 1, so the project is shared. Project must not be null; Caption
		/// checks this before calling.
		/// </summary>
		public bool ProjectIsPrivate()
		{
			if (this.OpenedByOwner)
			{
				if (Project.AuthorizationContexts.FirstOrDefault(n => (n.Role.Equals("guest", StringComparison.InvariantCultureIgnoreCase) &&
					((n.AllowedOperations & 1) != 0))) != null)
					return false;
				else
					return true;

			}
			return false;
		}

		/// <summary>
		/// Does nothing unless the item was opened by its owner and a "guest" context exists.
		/// </summary>
		public void SetProjectPrivate(INFRepositoryClientService RepositoryService, bool Private)
		{
			if (OpenedByOwner)
			{
				var guestInfo = Project.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("guest", StringComparison.InvariantCultureIgnoreCase));
				if (guestInfo != null)
				{
					// Overwrites the whole guest value with 0 (private) or 1 (shared), so any
					// other bits are cleared.
					guestInfo.AllowedOperations = Private ? 0 : 1;
					guestInfo.Modified(true);

					// Loads the project again through the repository manager, using the project
					// id, repository id and engine endpoint postfix, and saves it. Raising Caption
					// afterwards shows the new status tag.
					var projectService = SimpleInjectorContainerHelper.Container.GetInstance<Client.Core.DomainManagers.IRepositoryManager>().GetProject(Project.Id, Repository.Id, Engine.EndpointNamePostfix, default(LoadConfiguration), new System.Threading.CancellationToken());
					projectService.SaveProject(default(SaveConfiguration),
						new System.Threading.CancellationToken());

					// Ansicht aktualisieren.
					RaisePropertyChanged("Caption");



				}
			}
		}


		/// <summary>
		/// Returns the Subject of the first "owner" context with bit 1 set, or an empty string if
		/// there is none. It throws if Project is null.
		/// </summary>
		public String GetOwnerName()
		{
			var project = this.Project;
			var guestInfo = project.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase) &&
							 ((n.AllowedOperations & 1) != 0));
			if (guestInfo != null)
			{
				return guestInfo.Subject;
			}

			return string.Empty;
		}

		#endregion

		#region ToString()
		/// <summary>
		/// Gibt den Caption zurück
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Caption;
		}

		#endregion
	}
}
