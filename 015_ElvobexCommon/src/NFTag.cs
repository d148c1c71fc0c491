using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using MELTETIX.Common.Infrastructure;


namespace Elvobex.Common
{
	/// <summary>
	/// Represents the Tag of a Project or StructureItem.
	/// </summary>
	[Serializable()]
	[DataContract(IsReference = true)]
	public class NFTag: NFNode, IEquatable<NFTag>, IValidatableObject
	{
		private string _Name = "";
		private string _Context = "";
		private string _ContextValue = "";
		private string _Type = "";
		private string _ValueString = "";
		private Guid _ValueGuid = System.Guid.Empty;
		private long _ValueLong = 0;
		private double _ValueDouble = 0.0;
		private bool _ValueBool = false;
		private DateTime? _ValueDateTime = null;
		private byte[] _ValueBlob = null;

		private Boolean _Disposed = false;

		// Construction of a new NFTag for internal purposes, e.g. evaluation of
		// search string elements.
		public static NFTag GetInstance(System.Guid ProjectId)
		{
			// Initialize assigns a new Id, and ReferencedOn is set to local time, not UTC.
			NFTag Result = new NFTag();
			Result.Initialize();
			Result.ReferencedOn = DateTime.Now;
			Result.MyProjectId = ProjectId;

			return Result;
		}


		#region Initialisation & Cleanup
		public NFTag()
			: base()
		{
			// Identification: Record type.
			DomainObjectType = (int)NFDomainObjectType.Tag;

			// Created here so Initialize, CreateNewIds and AddAuthorizationContext can iterate
			// without a null check.
			AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
		}


		protected override void Dispose(bool Disposing)
		{
			if (!this._Disposed)
			{
			}

			this._Disposed = true;

			base.Dispose(Disposing);
		}
		#endregion Initialisation & Cleanup


		#region public properties
		[DataMember]
		public string Name
		{
			get { return this._Name ?? string.Empty; }
			set
			{
				// A null backing field is normalized before the comparison; assigning null still
				// stores null, and the getter returns an empty string for it.
				if (this._Name == null) this._Name = "";

				if (value != this._Name)
				{
					// The before and after notifications fire only when the value really changes.
					NotifyBeforePropertyChanged("Name");
					this._Name = value;
					NotifyPropertyChanged("Name");
				}
			} // set
		}


		[DataMember]
		public string Context
		{
			get { return this._Context ?? string.Empty; }
			set
			{
				if (this._Context == null) this._Context = "";

				if (value != this._Context)
				{
					NotifyBeforePropertyChanged("Context");
					this._Context = value;
					NotifyPropertyChanged("Context");
				}
			} // set
		}


		[DataMember]
		public string ContextValue
		{
			get { return this._ContextValue ?? string.Empty; }
			set
			{
				if (this._ContextValue == null) this._ContextValue = "";

				if (value != this._ContextValue)
				{
					NotifyBeforePropertyChanged("ContextValue");
					this._ContextValue = value;
					NotifyPropertyChanged("ContextValue");
				}
			} // set
		}


		[DataMember]
		public string Type
		{
			get { return this._Type ?? string.Empty; }
			set
			{
				if (this._Type == null) this._Type = "";

				if (value != this._Type)
				{
					NotifyBeforePropertyChanged("Type");
					this._Type = value;
					NotifyPropertyChanged("Type");
				}
			} // set
		}


		[DataMember]
		public string ValueString
		{
			get { return this._ValueString ?? string.Empty; }
			set
			{
				if (this._ValueString == null) this._ValueString = "";

				if (value != this._ValueString)
				{
					NotifyBeforePropertyChanged("ValueString");
					this._ValueString = value;
					NotifyPropertyChanged("ValueString");
				}
			} // set
		}


		[DataMember]
		public Guid ValueGuid
		{
			get { return _ValueGuid; }
			set
			{
				if (value != _ValueGuid)
				{
					NotifyBeforePropertyChanged("ValueGuid");
					_ValueGuid = value;
					NotifyPropertyChanged("ValueGuid");
				}
			} // set
		}


		[DataMember]
		public long ValueLong
		{
			get { return _ValueLong; }
			set
			{
				if (value != _ValueLong)
				{
					NotifyBeforePropertyChanged("ValueLong");
					_ValueLong = value;
					NotifyPropertyChanged("ValueLong");
				}
			} // set
		}


		[DataMember]
		public double ValueDouble
		{
			get { return _ValueDouble; }
			set
			{
				// Compare double with epsilon.
				if (Math.Abs(value - _ValueDouble) > double.Epsilon)
				{
					NotifyBeforePropertyChanged("ValueDouble");
					_ValueDouble = value;
					NotifyPropertyChanged("ValueDouble");
				}
			} // set
		}


		[DataMember]
		public bool ValueBool
		{
			get { return _ValueBool; }
			set
			{
				if (value != _ValueBool)
				{
					NotifyBeforePropertyChanged("ValueBool");
					_ValueBool = value;
					NotifyPropertyChanged("ValueBool");
				}
			} // set
		}


		[DataMember]
		public DateTime? ValueDateTime
		{
			get { return _ValueDateTime; }
			set
			{
				if (value != _ValueDateTime)
				{
					NotifyBeforePropertyChanged("ValueDateTime");
					_ValueDateTime = value;
					NotifyPropertyChanged("ValueDateTime");
				}
			} // set
		}


		[DataMember]
		public byte[] ValueBlob
		{
			get { return _ValueBlob; }
			set
			{
				// While the field is null, every assignment stores the value and notifies;
				// otherwise the arrays are compared byte by byte.
				if ((_ValueBlob == null)
				|| !((System.Collections.IStructuralEquatable)_ValueBlob).Equals(value, System.Collections.StructuralComparisons.StructuralEqualityComparer))
				{
					NotifyBeforePropertyChanged("ValueBlob");
					_ValueBlob = value;
					NotifyPropertyChanged("ValueBlob");
				}
			} // set
		}


		[DataMember]
		public virtual ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }


		// The tag can be attached to a wide range of data objects.

		[DataMember]
		public Nullable<Guid> ProjectId { get; set; }

		[DataMember]
		public virtual NFProject Project { get; set; }


		[DataMember]
		public Nullable<Guid> StructureNodeId { get; set; }

		[DataMember]
		public virtual NFStructureNode StructureNode { get; set; }


		[DataMember]
		public Nullable<Guid> RelationColumnId { get; set; }

		[DataMember]
		public virtual NFRelationColumn RelationColumn { get; set; }


		[DataMember]
		public Nullable<Guid> ListItemId { get; set; }

		[DataMember]
		public virtual NFListItem ListItem { get; set; }


		[DataMember]
		public Nullable<Guid> DocumentId { get; set; }

		[DataMember]
		public virtual NFDocument Document { get; set; }
		

		[DataMember]
		public Nullable<Guid> FileId { get; set; }

		[DataMember]
		public virtual NFFile File { get; set; }
		#endregion public properties


		/// <summary>
		/// Fills the new object with the values from the DataRow.
		/// All relationships to other data tables must be set afterwards via the related properties.
		/// </summary>
		/// <param name="Tag"></param>
		public void CopyFrom(NFTag Tag)
		{
			if (Tag == null) return;

			// Call base class.
			base.CopyFrom(Tag);

			// Set properties.
			this.Name = Tag.Name;
			this.Context = Tag.Context;
			this.ContextValue = Tag.ContextValue;
			this.Type = Tag.Type;
			this.ValueString = Tag.ValueString;
			this.ValueGuid = Tag.ValueGuid;
			this.ValueLong = Tag.ValueLong;
			this.ValueDouble = Tag.ValueDouble;
			this.ValueBool = Tag.ValueBool;
			this.ValueDateTime = Tag.ValueDateTime;
			// A null source blob leaves this blob as it is, whereas CopyAllFrom overwrites it with
			// null.
			if (Tag.ValueBlob != null)
			{
				// The array is cloned so the two tags never share one buffer.
				this.ValueBlob = Tag.ValueBlob.Clone() as byte[];
			}
		}


		public void CopyAllFrom(NFTag Tag)
		{
			if (Tag == null) return;

			// Call base class.
			base.CopyAllFrom(Tag);

			// Set properties.
			this.Name = Tag.Name;
			this.Context = Tag.Context;
			this.ContextValue = Tag.ContextValue;
			this.Type = Tag.Type;
			this.ValueString = Tag.ValueString;
			this.ValueGuid = Tag.ValueGuid;
			this.ValueLong = Tag.ValueLong;
			this.ValueDouble = Tag.ValueDouble;
			this.ValueBool = Tag.ValueBool;
			this.ValueDateTime = Tag.ValueDateTime;
			// The array is cloned, and a null source sets this blob to null.
			this.ValueBlob = Tag.ValueBlob?.Clone() as byte[];
		}


		/// <summary>
		/// Adds the object to the list of authorization context with appropriate connection to this object.
		/// </summary>
		/// <param name="AuthorizationContext">Tne object to be appended.</param>
		/// <returns>The new size of the list of authorization contexts.</returns>
		public override int AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
		{
			// Duplicates are ignored, and the count is returned either way.
			if (!AuthorizationContexts.Contains(AuthorizationContext))
			{
				AuthorizationContexts.Add(AuthorizationContext);

				// Connect the reverse side of the relation.
				AuthorizationContext.Tag = this;
				// TagId takes the current Id; Initialize and CreateNewIds rewrite it when the Id
				// changes.
				AuthorizationContext.TagId = this.Id;
			}

			return AuthorizationContexts.Count;
		}


		public override void RemoveAuthorizationContext(NFAuthorizationContext AuthorizationContext)
		{
			if (AuthorizationContexts.Contains(AuthorizationContext))
			{
				AuthorizationContexts.Remove(AuthorizationContext);
			}
		}


		/// <summary>
		/// Generates a new Id value for the record and all subordinated data records.
		/// </summary>
		public override void Initialize(bool NewId = true)
		{
			base.Initialize(NewId);

			// Every call resets Category to the standard tag category.
			this.Category = "Tag_Standard";

			// Children get their own Ids and are re-linked to this tag's new Id.
			foreach (NFAuthorizationContext AuthorizationContext in AuthorizationContexts)
			{
				AuthorizationContext.Initialize(NewId);
				AuthorizationContext.TagId = this.Id;
				AuthorizationContext.Tag = this;
			}
		}
		#region Cloning
		/// <summary>
		/// Creates a clone only with the primitive properties,
		/// all relationships to be cloned deep additionally.
		/// </summary>
		/// <returns></returns>
		// The parameter "WithDependencies" ensures that all dependent objects are cloned
		// correctly (enforcing duplicates for unique indexes may cause exceptions).
		public override NFNode CreateClone(bool DeepClone = false, bool WithDependencies = true,
			bool Initialize = true, bool NewIds = true)
		{
			// The deep clone path ignores WithDependencies.
			if (DeepClone)
			{
				// Establish deep clone with selected new Ids - except this is the inital object to be cloned.
				NFTag TempTag = (this as NFTag).DeepClone();

				if (Initialize)
				{
					TempTag.Initialize(NewIds);
				}

				return TempTag;
			}

			// Creates a shallow copy - note that the TupelId relationship must be set separately to the parent object.
			NFTag Result = this.MemberwiseClone() as NFTag;

			// Do not clone parent relations.
			Result.Project = null;
			Result.ProjectId = null;
			Result.StructureNode = null;
			Result.StructureNodeId = null;
			Result.RelationColumn = null;
			Result.RelationColumnId = null;
			Result.ListItem = null;
			Result.ListItemId = null;
			Result.Document = null;
			Result.DocumentId = null;
			Result.File = null;
			Result.FileId = null;

			// Clone new collections to ensure correct connections on both edges are being set at the end of this method.
			Result.AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
			if (WithDependencies)
			{
				foreach (NFAuthorizationContext AuthorizationContext in this.AuthorizationContexts)
				{
					Result.AuthorizationContexts.Add(AuthorizationContext.CreateClone(true));
				}
			}

			// Ensure to set Category description field - otherwise it is always the same weird category
			// that had been set during construction of an NFTag.
			Result.Category = this.Category;
			
			if (Initialize)
			{
				Result.Initialize(NewIds);
				Result.Category = this.Category;
			}

			return Result;
		}
		#endregion Cloning


		/// <summary>
		/// Standard method to determine parent objects in a hierarchical datamodel.
		/// </summary>
		/// <returns>The parent object.</returns>
		public override NFDomainObject GetParent()
		{
			// If several parents are set, the first non-null one in this order wins.
			if (this.Project != null) return this.Project;
			if (this.StructureNode != null) return this.StructureNode;
			if (this.RelationColumn != null) return this.RelationColumn;
			if (this.ListItem != null) return this.ListItem;
			if (this.Document != null) return this.Document;
			if (this.File != null) return this.File;
			return null;
		}


		public override void CreateNewIds(Guid ProjectGuid, Dictionary<Guid, Guid> OldNewGuidMap)
		{
			this.CreateNewId();

			this.MyProjectId = ProjectGuid;

			// All childs.
			foreach (NFAuthorizationContext AuthorizationContext in this.AuthorizationContexts.ToList())
			{
				AuthorizationContext.CreateNewId();
				AuthorizationContext.MyProjectId = ProjectGuid;

				AuthorizationContext.TagId = this.Id;
			}
		}


		public override string ToString()
		{
			return (base.ToString());
		}


		public bool Equals(NFTag other)
		{
			// Can't be equal: One object does not exist.
			if (other == null) return (false);

			// Equality depends only on Id; two tags with the same Id are equal whatever their
			// values.
			return Id == other.Id;
		}


		public System.Collections.Generic.IEnumerable<ValidationResult> Validate(ValidationContext Context)
		{
			// No validation rules are applied, so validation always succeeds.
			yield break;
		}
	}
}
