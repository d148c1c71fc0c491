namespace SyneRen.Edge.DesktopBridge
{
	/// <summary>
	/// AttachAction enumeration used to perform a particular task.
	/// </summary>
	public enum AttachActionEnum
	{
		/// <summary>
		/// Zero is the default of an uninitialized field, so an action never set reads as Unknown
		/// rather than as a real action.
		/// </summary>
		Unknown = 0x0000,

		/// <summary>
		/// Values are distinct single bits (1, 2, 4, 8), so they can be tested or combined as
		/// flags; a new action should take the next free bit, 0x0010.
		/// </summary>
		AttachBox = 0x0001,

		/// <summary>
		/// Link a ReferenceSource to all currently selected List Items,
		/// with appropriate permissions, in File Manager most recent window.
		/// </summary>
		ToList = 0x0002,

		/// <summary>
		/// Link a ReferenceSource to the current Structure, using the
		/// LinkReferenceSource ProcName, with appropriate permissions,
		/// in File Manager most recent window.
		/// </summary>
		ToStructure = 0x0004,

		/// <summary>
		/// Link a ReferenceSource to current Matter or Subject, if appropriate
		/// permissions, active Matter or Subject selected in most recent File Manager window.
		/// </summary>
		ToProject = 0x0008,
	}

	/// <summary>
	/// Zero = None, since no EPF file could have an attachment type of 0.
	/// </summary>
	public enum AttachmentTypeEnum
	{
		#region Cyvemex Attachment Types
		/// <summary>
		/// The numbering is not in declaration order: JurisOffline is 8 while NfTrainer is 5, and
		/// HttpAndPdf is 15 while Ftp is 12. Match on the number, never on position.
		/// </summary>
		None = 0,
		FileSystem = 1,
		Http = 2, // online
		Mapi = 3,
		JurisOnline = 4,
		JurisOffline = 8,
		NfTrainer = 5,
		WebDav = 6,
		ZendeRel = 7,
		FileSystemAbsolute = 9,
		Elvobex = 10,
		Https = 11,
		HttpAndPdf = 15,
		Ftp = 12,
		Cmis = 17, // CMIS implementation.
		E2A = 18,
		LegalViewer = 19,
		ExternalFileOnline = 20,
		ExternalFileOffline = 21,
		EFile = 25,
		ExternalEFileOnline = 26,
		ExternalEFileOffline = 27,
		/// <summary>
		/// Unknown here is 32, not zero, unlike AttachActionEnum.Unknown; a zeroed value reads as
		/// None.
		/// </summary>
		Unknown = 32,
		Eip = 40, // EIP Bridge
		#endregion
		#region Outlook Attachment Types
		/// <summary>
		/// Mail item types start at 129 (0x81), above every value in the region before, so the two
		/// ranges cannot collide.
		/// </summary>
		MapiActivity = 129, //0x00000081, // Activity
		MapiAppointment = 130, //0x00000082, // Appointment
		MapiContact = 131, //0x00000083, // Contact
		MapiDistList = 132, //0x00000084, // Contact Groups
		MapiNote = 133, //0x00000085, // Notes
		MapiPost = 134, //0x00000086, // Post
		MapiMeetingRequest = 135, //0x00000087, // MeetingRequest
		MapiStickyNote = 136, //0x00000088, // StickyNote
		MapiTask = 137, //0x00000089, // Task
		MapiTaskRequest = 138, //0x0000008A, // TaskRequest
		MapiReport = 139, //0x0000008B, // Report
		#endregion
	}

	/// <summary>
	/// External File fragment identifier target type enumeration.
	/// </summary>
	public enum TargetTypeEnum
	{
		/// <summary>
		/// Target values are not contiguous (0, 1, 2, 4, 5, 9, 10, 15 to 20, 22), so a new value
		/// must not reuse a gap that was left open.
		/// </summary>
		TargetTypeNone = 0,

		/// <summary>
		/// If type is page, id value will contain page index expressed as
		/// decimal with one-based page count, first page is 1.
		/// TargetTypePage --> page
		/// ttPage --> page
		/// adobepdf.FrgUse_Page
		/// </summary>
		TargetTypePage = 1,

		/// <summary>
		/// If type is bookmark, id value will contain bookmark ID number, MS Word.
		/// TargetTypeBookmark --> bookmark
		/// ttBookmark --> bookmark
		/// adobepdf.FrgUse_Bookmark
		/// </summary>
		TargetTypeBookmark = 2,

		/// <summary>
		/// If type is dest, id contains URL encoded name of named
		/// destination (also called named view) within PDF document.
		/// TargetTypeNameDest --> dest (maps to nameddest in Adobe.FragKind)
		/// ttNameDest --> dest
		/// SyneRen.Edge.Attachment.Frg_Dest in AdobePDF.Wrapper
		/// </summary>
		TargetTypeNameDest = 4,

		/// <summary>
		/// If type is anchor, id contains URL encoded anchor name
		/// attribute value. Applicable to HTML documents.
		/// TargetTypeAnchor --> anchor
		/// ttAnchor --> anchor
		/// adobepdf.FrgUse_Anchor
		/// </summary>
		TargetTypeAnchor = 5,

		/// <summary>
		/// This TargetTypeCase is our numeric value only -- for the
		/// ability to set this target in an MS Build when a case ID
		/// is selected from linked LegalViewer.
		/// </summary>
		TargetTypeCase = 9,

		/// <summary>
		/// If type is annot, id contains Microsoft SPXPPAGENO (XPS
		/// page number), underscore, and Microsoft named annotation.
		/// TargetTypeAnnot --> annot
		/// ttAnnot --> annot
		/// no adobepdf mapping -- NamedAnnot exists
		/// </summary>
		TargetTypeAnnot = 10,

		/// <summary>
		/// If type is cell, id contains a single cell or cell range.
		/// TargetTypeCellRange --> cell
		/// ttCell --> cell
		/// adobepdf.FrgUse_CellRange, excludes Worksheet and Named Range
		/// </summary>
		TargetTypeCellRange = 15,

		/// <summary>
		/// If type is sheet, id contains MS Excel worksheet name.
		/// TargetTypeWorksheet --> sheet
		/// ttWorksheet --> sheet
		/// </summary>
		TargetTypeWorksheet = 16,

		/// <summary>
		/// If type is name, id contains MS Excel named range name.
		/// Will always target the Named Range in the book globally,
		/// even if a local Named Range in a sheet.
		/// TargetTypeNamedRange --> name
		/// ttNamedRange --> name (global)
		/// ttLocalNamedRange --> name (local)
		/// </summary>
		TargetTypeNamedRange = 17,

		/// <summary>
		/// If type is lname, id contains MS Excel sheet index (1-based), colon,
		/// then named range name.  Will always target a Local Sheet Level Named
		/// Range, NOT the Book global named range.
		/// TargetTypeNamedRangeLocal --> lname (local)
		/// ttLocalNamedRange --> name (local)
		/// </summary>
		TargetTypeNamedRangeLocal = 18,

		/// <summary>
		/// If type is slide, id contains PowerPoint ppt file slide index,
		/// interpreted as 1-based (first slide = 1).
		/// TargetTypeSlideByIndex --> slide
		/// ttSlide --> slide
		/// </summary>
		TargetTypeSlideByIndex = 19,

		/// <summary>
		/// If type is sid, id contains slide primary key value (not ordinal).
		/// </summary>
		TargetTypeSlideById = 20,

		/// <summary>
		/// Pages is 22, while the single Page target is 1.
		/// </summary>
		TargetTypePages = 22,
	}
}
