/*
 * Models an annotation: rich-text content with an optional binary blob, MIME format strings and a
 * read-only flag, linked to one parent through nullable id and navigation property pairs.
 * GetInstance builds a ready-to-use annotation by initializing it, setting both text and source
 * formats to the nfrtf format and filling in an empty RTF document. The scalar setters only act on
 * a real change, and they wrap that change in NotifyBeforePropertyChanged and
 * NotifyPropertyChanged. Text or blob changes also flag a full-text index update. CreateClone,
 * CopyFrom and CopyAllFrom copy values without the parent links, and equality rests on Id alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Elvobex.Common
{
	#region Class NFAnnotation

	[Serializable]
	[DataContract(IsReference = true)]
	public class NFAnnotation :
		NFDomainObject,
		IEquatable<NFAnnotation>,
		IValidatableObject
	{
		#region Constructor

		// ----------------------------------------------------------------------------
		/// <summary>
		/// Konstruktor
		/// </summary>
		// ----------------------------------------------------------------------------
		public static NFAnnotation GetInstance( Guid ProjectId )
		{
			NFAnnotation Annotation = new NFAnnotation();
			// Initialize is overridden below: it runs the base initialization with a new id and
			// then sets the default Category, before the formats and content are filled in.
			Annotation.Initialize();
			Annotation.ContentTextMimeFormat = "application/nfrtf";
			Annotation.SourceMimeFormat = "application/nfrtf";
			Annotation.LogicalType = (int)NFLogicalType.Annotation;
			Annotation.MyProjectId = ProjectId;
			// The content format set above is nfrtf, so a fresh instance reports
			// ContentTextIsNfFormat as true and starts with an empty RTF body instead of an empty
			// string.
			Annotation.ContentText = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}";
			return Annotation;
		}

		public NFAnnotation()
			: base()
		{
			// The constructor only sets the domain object type; formats, content and Category stay
			// at their defaults unless GetInstance or Initialize is used.
			DomainObjectType = (int)NFDomainObjectType.Annotation;
		}

		#endregion

		#region disponsing

		// ----------------------------------------------------------------------------
		/// <summary>
		/// Speicherbereinigung der Ressourcen in der Klasse
		/// </summary>
		/// <param name="Disposing">true: es wird von NFDispose.Dispose() aufgerufen</param>
		// ----------------------------------------------------------------------------
		protected override void Dispose( bool Disposing )
		{
			if( !_Disposed ) {
			}

			_Disposed = true;
			base.Dispose( Disposing );
		}

		private bool _Disposed = false;

		#endregion

		#region Properties

		private string _Name = "";

		[DataMember]
		public string Name {
			// A null backing value reads as an empty string.
			get => _Name ?? string.Empty;
			set {
				// A null backing field is first turned into "", so the comparison below never
				// compares against null. Setting null on "" still counts as a change and stores
				// null, while the getter keeps returning "".
				if( _Name == null )
					_Name = "";

				if( value != _Name ) {
					NotifyBeforePropertyChanged( "Name" );
					_Name = value;
					NotifyPropertyChanged( "Name" );
				}
			}
		}

		private string _ContentText = "";

		[DataMember]
		public string ContentText {
			get => _ContentText ?? string.Empty;
			set {
				// When nothing is stored and null arrives, the field becomes "" silently. No
				// notification is raised and no index update is flagged.
				if( string.IsNullOrEmpty( _ContentText ) && value == null ) {
					_ContentText = "";
					return;
				}

				if( value != _ContentText ) {
					// Every real text change marks the full-text index as stale, including
					// clearing "abc" to null.
					SetNeedsFulltextIndexUpdate( true );

					NotifyBeforePropertyChanged( "ContentText" );
					// Null is stored as "", so after clearing text the field and the getter agree.
					_ContentText = value ?? ""; // TreatNullAsEmpty
					NotifyPropertyChanged( "ContentText" );
				}
			}
		}

		private byte[] _ContentBlob;

		[DataMember]
		public byte[] ContentBlob {
			get => _ContentBlob;
			set {
				// A null current blob always counts as a change, so assigning null to null still
				// raises both notifications. Otherwise the bytes are compared structurally, so
				// assigning an equal copy such as {1,2} over {1,2} does nothing. Assigning null
				// over a blob is a change.
				if( _ContentBlob == null || !((IStructuralEquatable)_ContentBlob).Equals( value, StructuralComparisons.StructuralEqualityComparer ) ) {
					// Only a non-null blob flags an index update; clearing the blob does not.
					if( value != null )
						SetNeedsFulltextIndexUpdate( true );

					NotifyBeforePropertyChanged( "ContentBlob" );
					_ContentBlob = value;
					NotifyPropertyChanged( "ContentBlob" );
				}
			}
		}

		private string _ContentTextMimeFormat = "";

		[DataMember]
		public string ContentTextMimeFormat {
			get => _ContentTextMimeFormat ?? string.Empty;
			set {
				if( _ContentTextMimeFormat == null )
					_ContentTextMimeFormat = "";

				if( value != _ContentTextMimeFormat ) {
					NotifyBeforePropertyChanged( "ContentTextMimeFormat" );
					_ContentTextMimeFormat = value;
					NotifyPropertyChanged( "ContentTextMimeFormat" );
				}
			}
		}

		private string _ContentBlobMimeFormat = "";

		[DataMember]
		public string ContentBlobMimeFormat {
			get => _ContentBlobMimeFormat ?? string.Empty;
			set {
				if( _ContentBlobMimeFormat == null )
					_ContentBlobMimeFormat = "";

				if( value != _ContentBlobMimeFormat ) {
					NotifyBeforePropertyChanged( "ContentBlobMimeFormat" );
					_ContentBlobMimeFormat = value;
					NotifyPropertyChanged( "ContentBlobMimeFormat" );
				}
			}
		}

		private string _SourceMimeFormat = "";

		[DataMember]
		public string SourceMimeFormat {
			get => _SourceMimeFormat ?? string.Empty;
			set {
				if( _SourceMimeFormat == null )
					_SourceMimeFormat = "";

				if( value != _SourceMimeFormat ) {
					NotifyBeforePropertyChanged( "SourceMimeFormat" );
					_SourceMimeFormat = value;
					NotifyPropertyChanged( "SourceMimeFormat" );
				}
			}
		}

		/// <summary>
		/// Brückenschlag für Mime-Format
		/// </summary>
		[IgnoreDataMember]
		public bool ContentTextIsNfFormat {
			// Reads true only for the exact string "application/nfrtf".
			get => ContentTextMimeFormat == "application/nfrtf";
			set {
				// Assigning false leaves the format unchanged; only true has an effect.
				if( value )
					ContentTextMimeFormat = "application/nfrtf";
			}
		}

		private bool _ReadOnly;

		[DataMember]
		public bool ReadOnly {
			get => _ReadOnly;
			set {
				if( value != _ReadOnly ) {
					NotifyBeforePropertyChanged( "ReadOnly" );
					_ReadOnly = value;
					NotifyPropertyChanged( "ReadOnly" );
				}
			}
		}

		#endregion

		#region Navigtion-Properties

		/// <summary>
		/// Aus Private
		/// </summary>
		[DataMember]
		public Guid? ProjectId { get; set; }

		/// <summary>
		/// Eltern-Links N : 1
		/// </summary>
		[DataMember]
		public virtual NFProject Project { get; set; }


		/// <summary>
		/// Aus Private
		/// </summary>
		[DataMember]
		public Guid? RelationColumnId { get; set; }

		/// <summary>
		/// Eltern-Links N : 1
		/// </summary>
		[DataMember]
		public virtual NFRelationColumn RelationColumn { get; set; }


		/// <summary>
		/// Aus Private
		/// </summary>
		[DataMember]
		public Guid? StructureNodeId { get; set; }

		/// <summary>
		/// Eltern-Links N : 1
		/// </summary>
		[DataMember]
		public virtual NFStructureNode StructureNode { get; set; }


		/// <summary>
		/// Aus Private
		/// </summary>
		[DataMember]
		public Guid? ListItemId { get; set; }

		/// <summary>
		/// Eltern-Links N : 1
		/// </summary>
		[DataMember]
		public virtual NFListItem ListItem { get; set; }


		/// <summary>
		/// Aus Private
		/// </summary>
		[DataMember]
		public Guid? DocumentId { get; set; }

		/// <summary>
		/// Eltern-Links N : 1
		/// </summary>
		[DataMember]
		public virtual NFDocument Document { get; set; }


		/// <summary>
		/// Aus Private
		/// </summary>
		[DataMember]
		public Guid? FileId { get; set; }

		/// <summary>
		/// Eltern-Links N : 1
		/// </summary>
		[DataMember]
		public virtual NFFile File { get; set; }

		#endregion

		#region Methods

		// ----------------------------------------------------------------------------
		/// <summary>
		/// Einen Klon dieser Instanz erstellen.
		/// </summary>
		/// <returns></returns>
		// ----------------------------------------------------------------------------
		public NFAnnotation CreateClone( bool Initialize = true, bool NewId = true )
		{
			// MemberwiseClone copies field references, so the clone shares the ContentBlob array
			// with this instance.
			var Clone = MemberwiseClone() as NFAnnotation;

			// All parent links and their ids are cleared, so the clone is attached to no parent
			// and GetParent returns null for it.
			Clone.Project = null;
			Clone.ProjectId = null;
			Clone.StructureNode = null;
			Clone.StructureNodeId = null;
			Clone.RelationColumn = null;
			Clone.RelationColumnId = null;
			Clone.ListItem = null;
			Clone.ListItemId = null;
			Clone.Document = null;
			Clone.DocumentId = null;
			Clone.File = null;
			Clone.FileId = null;

			// With Initialize true, Category is reset to the default and NewId is passed to the
			// base initialization.
			if( Initialize )
				Clone.Initialize( NewId );

			return Clone;
		}

		// ----------------------------------------------------------------------------
		/// <summary>
		/// Try Copy Saveable Properties from another instance of this type
		/// </summary>
		/// <param name="Annotation"></param>
		// ----------------------------------------------------------------------------
		public void CopyFrom( NFAnnotation Annotation )
		{
			// Copies the saveable values. Unlike CopyAllFrom, it leaves ContentTextMimeFormat and
			// ContentBlobMimeFormat unchanged.
			if( Annotation == null )
				return;

			// The base values are copied first, then the annotation's own properties through their
			// setters, so the usual change notifications and index flags fire.
			base.CopyFrom( Annotation );

			this.Name = Annotation.Name;
			this.ContentText = Annotation.ContentText;
			this.SourceMimeFormat = Annotation.SourceMimeFormat;
			// A null source blob leaves this instance's blob as it is, so a blob is never cleared
			// by copying.
			this.ReadOnly = Annotation.ReadOnly;

			// The blob is copied into an array of its own and assigned through the ContentBlob setter.
			if( Annotation.ContentBlob != null )
				this.ContentBlob = (byte[])Annotation.ContentBlob.Clone();
		}

		/// <summary>
		/// Kopiert alle Felder, ohne Navigationseigenschaften, Id, projektId
		/// </summary>
		/// <param name="Annotation"></param>
		public void CopyAllFrom( NFAnnotation Annotation )
		{
			if( Annotation == null )
				return;

			// Runs the base copy, then every scalar property including both content formats.
			// Navigation properties and their ids are not touched here.
			base.CopyAllFrom( Annotation );

			this.Name = Annotation.Name;
			this.ContentText = Annotation.ContentText;
			this.ContentTextMimeFormat = Annotation.ContentTextMimeFormat;
			this.ContentBlobMimeFormat = Annotation.ContentBlobMimeFormat;
			this.SourceMimeFormat = Annotation.SourceMimeFormat;
			this.ReadOnly = Annotation.ReadOnly;

			// Same blob copy as in CopyFrom.
			if( Annotation.ContentBlob != null )
				this.ContentBlob = (byte[])Annotation.ContentBlob.Clone();
		}

		public override void Initialize( bool NewId = true )
		{
			base.Initialize( NewId );
			// Runs after the base initialization, so it overwrites any Category set there.
			this.Category = "Annotation_Standard"; // default Category
		}

		/// <summary>
		/// Checks the loaded navigation objects in a fixed order, and the first non-null one wins.
		/// With both Project and Document set, Project is returned. The id properties are not
		/// consulted, so an annotation with only ProjectId set returns null.
		/// </summary>
		public override NFDomainObject GetParent()
		{
			if( this.Project != null )
				return this.Project;
			if( this.StructureNode != null )
				return this.StructureNode;
			if( this.RelationColumn != null )
				return this.RelationColumn;
			if( this.ListItem != null )
				return this.ListItem;
			if( this.Document != null )
				return this.Document;
			if( this.File != null )
				return this.File;

			return null;
		}

		// ----------------------------------------------------------------------------
		/// <summary>
		/// Validationsmethode
		/// </summary>
		/// <param name="Context"></param>
		/// <returns></returns>
		// ----------------------------------------------------------------------------
		public IEnumerable<ValidationResult> Validate( ValidationContext Context )
		{
			// Yields no results, so validation of the annotation's own rules always passes.
			yield break;
		}

		#endregion

		#region System.Object

		public override string ToString() => base.ToString();

		#endregion

		#region IEquatable<Annotation>

		/// <summary>
		/// Zwei Instanzen durch ihre IDs vergleichen
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals( NFAnnotation other )
		{
			// Two distinct instances with the same Id are equal, for example an annotation and a
			// clone made with NewId false.
			if( other == null )
				return false;

			return (Id == other.Id);
		}

		#endregion
	}

	#endregion
}
