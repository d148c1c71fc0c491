using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Elvobex.Common;

namespace Elvobex.Common
{
	/// <summary>
	/// Class that represents a NFAuthorizationContext object
	/// </summary>
	[Serializable]
	[DataContract(IsReference = true)]
	public class NFAuthorizationContext : NFDomainObject, IValidatableObject
	{
		#region private fields
		private Boolean _Disposed = false;
		#endregion

		#region construction / destruction
		/// <summary> 
		/// Default constructor
		/// </summary>
		public NFAuthorizationContext() : base()
		{
			DomainObjectType = (int)NFDomainObjectType.AuthorizationContext;
		}


		/// <summary>
		/// Frees all resources occupied by this instance.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if (!_Disposed)
			{
			}
			_Disposed = true;

			base.Dispose(Disposing);
		}
		#endregion

		#region instance generation method

		/// <summary>
		/// Class method for generating an instance of the class.
		/// </summary>
		/// <param name="ProjectId">Project Id of the new instance</param>
		public static NFAuthorizationContext GetInstance(Guid ProjectId)
		{
			NFAuthorizationContext AuthorizationContext = new NFAuthorizationContext();
			AuthorizationContext.Initialize();
			AuthorizationContext.MyProjectId = ProjectId;
			return AuthorizationContext;
		}

		#endregion

		#region proeprties
		/// <summary>
		/// Role, Credential, Authorization and Subject all start as empty strings rather than null.
		/// </summary>
		private String _Role = "";
		[DataMember]
		public String Role
		{
			get { return _Role; }
			set
			{
				if (value != _Role)
				{
					NotifyBeforePropertyChanged("Role");
					_Role = value;
					NotifyPropertyChanged("Role");
				}
			}
		}
		private String _Credential = "";
		[DataMember]
		public String Credential
		{
			get { return _Credential; }
			set
			{
				if (value != _Credential)
				{
					NotifyBeforePropertyChanged("Credential");
					_Credential = value;
					NotifyPropertyChanged("Credential");
				}
			}
		}
		private String _Authorization = "";
		[DataMember]
		public String Authorization
		{
			get { return _Authorization; }
			set
			{
				if (value != _Authorization)
				{
					NotifyBeforePropertyChanged("Authorization");
					_Authorization = value;
					NotifyPropertyChanged("Authorization");
				}
			}
		}
		private String _Subject = "";
		[DataMember]
		public String Subject
		{
			get { return _Subject; }
			set
			{
				if (value != _Subject)
				{
					NotifyBeforePropertyChanged("Subject");
					_Subject = value;
					NotifyPropertyChanged("Subject");
				}
			}
		}
		/// <summary>
		/// AllowedOperations starts at 0.
		/// </summary>
		private Int32 _AllowedOperations;
		[DataMember]
		public Int32 AllowedOperations
		{
			get { return _AllowedOperations; }
			set
			{
				if (value != _AllowedOperations)
				{
					NotifyBeforePropertyChanged("AllowedOperations");
					_AllowedOperations = value;
					NotifyPropertyChanged("AllowedOperations");
				}
			}
		}

		#region look up / foreign keys

		/// <summary>
		/// Id of associated Engine.
		/// </summary>
		[DataMember]
		public Guid? EngineId { get; set; }

		/// <summary>
		/// look up property to associated Engine.
		/// </summary>
		[DataMember]
		public virtual NFEngine Engine { get; set; }

		/// <summary>
		/// Id of associated Repository.
		/// </summary>
		[DataMember]
		public Guid? RepositoryId { get; set; }

		/// <summary>
		/// look up property to associated Repository.
		/// </summary>
		[DataMember]
		public virtual NFRepository Repository { get; set; }
		/// <summary>
		/// Id of associated project.
		/// </summary>
		[DataMember]
		public Guid? ProjectId { get; set; }

		/// <summary>
		/// look up property to associated project.
		/// </summary>
		[DataMember]
		public virtual NFProject Project { get; set; }
		/// <summary>
		/// Id of associated RelationColumn.
		/// </summary>
		[DataMember]
		public Guid? RelationColumnId { get; set; }

		/// <summary>
		/// look up property to associated RelationColumn.
		/// </summary>
		[DataMember]
		public virtual NFRelationColumn RelationColumn { get; set; }

		/// <summary>
		/// Id of associated structure node.
		/// </summary>
		[DataMember]
		public Guid? StructureNodeId { get; set; }

		/// <summary>
		/// look up property to associated structure node.
		/// </summary>
		[DataMember]
		public virtual NFStructureNode StructureNode { get; set; }
		/// <summary>
		/// Id of associated list item.
		/// </summary>
		[DataMember]
		public Guid? ListItemId { get; set; }

		/// <summary>
		/// look up property to associated list item.
		/// </summary>
		[DataMember]
		public virtual NFListItem ListItem { get; set; }
		/// <summary>
		/// Id of associated document.
		/// </summary>
		[DataMember]
		public Guid? DocumentId { get; set; }

		/// <summary>
		/// look up property to associated document.
		/// </summary>
		[DataMember]
		public virtual NFDocument Document { get; set; }
		/// <summary>
		/// Id of associated file.
		/// </summary>
		[DataMember]
		public Guid? FileId { get; set; }

		/// <summary>
		/// look up property to associated file.
		/// </summary>
		[DataMember]
		public virtual NFFile File { get; set; }
		/// <summary>
		/// Id of associated tag.
		/// </summary>
		[DataMember]
		public Guid? TagId { get; set; }

		/// <summary>
		/// look up property to associated tag.
		/// </summary>
		[DataMember]
		public virtual NFTag Tag { get; set; }
		/// <summary>
		/// Id of associated Record.
		/// </summary>
		[DataMember]
		public Guid? RecordId { get; set; }

		/// <summary>
		/// look up property to associated Record.
		/// </summary>
		[DataMember]
		public virtual NFRecord Record { get; set; }

		#endregion

		#endregion


		#region public methods
		/// <summary>
		/// Create a shallow copy of this object.
		/// </summary>
		/// <param name="NewId"></param>
		/// <returns></returns>
		public NFAuthorizationContext CreateClone(Boolean NewId = true)
		{
			// MemberwiseClone copies the field values. Every owner link and its Id is then
			// cleared, so the copy belongs to no one until it is added to an owner.
			NFAuthorizationContext Copy = MemberwiseClone() as NFAuthorizationContext;
			Copy.Engine = null;
			Copy.EngineId = null;
			Copy.Repository = null;
			Copy.RepositoryId = null;
			Copy.Project = null;
			Copy.ProjectId = null;
			Copy.StructureNode = null;
			Copy.StructureNodeId = null;
			Copy.RelationColumn = null;
			Copy.RelationColumnId = null;
			Copy.ListItem = null;
			Copy.ListItemId = null;
			Copy.Document = null;
			Copy.DocumentId = null;
			Copy.File = null;
			Copy.FileId = null;
			Copy.Tag = null;
			Copy.TagId = null;
			Copy.Record = null;
			Copy.RecordId = null;
			// Initialize always resets Category to the standard value, so the copy never keeps the
			// source's Category.
			Copy.Initialize(NewId);
			return Copy;
		}
		/// <summary>
		/// Copies all data from a AuthorizationContext object except Id
		/// </summary>
		/// <param name="AuthorizationContext"></param>
		public void CopyFrom(NFAuthorizationContext AuthorizationContext)
		{
			// The base copy runs first, then the five values specific to this class, each through
			// its setter so change notifications fire.
			base.CopyFrom(AuthorizationContext);
			this.Role = AuthorizationContext.Role;
			this.Credential = AuthorizationContext.Credential;
			this.Authorization = AuthorizationContext.Authorization;
			this.Subject = AuthorizationContext.Subject;
			this.AllowedOperations = AuthorizationContext.AllowedOperations;
		}
		/// <summary>
		/// Copies all data from a AuthorizationContext object including Id
		/// </summary>
		/// <param name="AuthorizationContext"></param>
		public void CopyAllFrom(NFAuthorizationContext AuthorizationContext)
		{
			// This does the same as CopyFrom, except that the base call also takes over the Id.
			base.CopyAllFrom(AuthorizationContext);
			this.Role = AuthorizationContext.Role;
			this.Credential = AuthorizationContext.Credential;
			this.Authorization = AuthorizationContext.Authorization;
			this.Subject = AuthorizationContext.Subject;
			this.AllowedOperations = AuthorizationContext.AllowedOperations;
		}


		/// <summary>
		/// Set new id of object
		/// </summary>
		public override void Initialize(Boolean NewId = true)
		{
			base.Initialize(NewId);
			// Any Category set before Initialize is overwritten, including by GetInstance and
			// CreateClone.
			this.Category = "AuthorizationContext_Standard";
		}

		/// <summary>
		/// Gets the parent object of this object.
		/// </summary>
		/// <returns></returns>
		public override NFDomainObject GetParent()
		{
			// Links are checked in a fixed order from project down to tag, and the first one that
			// is set is returned as the parent.
			if (Project != null) return Project;
			else if (StructureNode != null) return StructureNode;
			else if (RelationColumn != null) return RelationColumn;
			else if (ListItem != null) return ListItem;
			else if (Document != null) return Document;
			else if (File != null) return File;
			else if (Tag != null) return Tag;
			else return null;
		}
		/// <summary>
		/// Gets a string representation of this object for debugging purposes.
		/// </summary>
		/// <returns>a string representation of this object for debugging purposes.</returns>
		public override string ToString()
		{
			return base.ToString();
		}
		#endregion

		#region IValidateableObject Member
		/// <summary>
		/// Method implements IValidatableObject interface
		/// </summary>
		/// <param name="Context"></param>
		/// <returns></returns>
		public IEnumerable<ValidationResult> Validate(ValidationContext Context)
		{
			yield break;
		}
		#endregion
	}
}
