/*
 * Builds a rich-text or plain-text document from a tree of nodes, using TX Text Control's
 * ServerTextControl. Execute first resets the traversal state and copies paragraph styles from an
 * optional DOCX template into the output document. It then subscribes Parser_DomainObjectParsed to
 * the parser and parses the root nodes. The handler appends headings, remarks and annotations for
 * each object type, collects note list items, and gathers relation columns into _TableData, which
 * InsertRelationTable turns into a table. Styles for linked headings are recorded as
 * SelectionTupel entries and applied once parsing, note rewriting and the bibliography are done.
 * The document is then saved to a string, which is written to a file or returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using TXTextControl;
using Table = TXTextControl.Table;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
  /// <summary>
  /// Holds the export state in instance fields, whose traversal flags and collections Execute
  /// resets at its start, and owns the two ServerTextControl instances it creates, which Dispose
  /// releases.
  /// </summary>
  [Serializable]
  public class NFTextDocumentExportProvider : NFExportProvider
    , INFExportProvider
    , IDisposable
  {
    /// <summary>
    /// A deferred formatting record: a character range in _TextControlDocument plus the style and
    /// font flags to put on it. InsertRelationTable and the table-cell helpers fill one list of
    /// these and apply it before the table call returns; InsertHyperlinkTextAsHeading fills another
    /// that Execute applies after the whole parse.
    /// </summary>
    private class SelectionTupel
    {
      /// <summary>
      /// Character position where the range begins; table-cell entries store the cell's Start minus
      /// one.
      /// </summary>
      public int Start { get; set; }
      public int Length { get; set; }
      public string Stylename { get; set; }
      public bool Italic { get; set; }
      /// <summary>
      /// Only the hyperlink pass in Execute reads Italic and Underline; a true Underline becomes a
      /// single underline there.
      /// </summary>
      public bool Underline { get; set; }
    }

    /// <summary>
    /// Set by every Dispose(bool) call; once it is set, later calls release nothing.
    /// </summary>
    private bool _Disposed;
    /// <summary>
    /// Cleared at the start of each InsertRelationTable call, filled while that table's cells are
    /// written, and applied before the call returns.
    /// </summary>
    private readonly List<SelectionTupel> _SelectionsForTableContents;
    /// <summary>
    /// Filled by InsertHyperlinkTextAsHeading during the parse and applied by Execute at the end;
    /// Execute clears it before each run.
    /// </summary>
    private readonly List<SelectionTupel> _SelectionsForHyperlinkHeadings;
    /// <summary>
    /// Set by Execute before parsing; every insert method reads its flags, so none of them may run
    /// before Execute.
    /// </summary>
    private NFExportDefinition _ExportDefinition;

    /// <summary>
    /// Loaded from the DOCX template named in the export definition; only its paragraph styles are
    /// used, by copying them into _TextControlDocument.
    /// </summary>
    private readonly ServerTextControl _TextControlDocumentTemplate;
    /// <summary>
    /// True until the first main-chapter heading is written; each later main chapter gets
    /// _EmptyDocumentTemplatePayload appended before it, and its text is appended as a new text
    /// frame.
    /// </summary>
    private bool _FirstMainChapter = true;
    private bool _FirstParagraph = true;
    /// <summary>
    /// The output document; every insertion appends to its end, and Execute saves it.
    /// </summary>
    private readonly ServerTextControl _TextControlDocument;
    /// <summary>
    /// Names of the paragraph styles copied from the template. Most style assignments check this
    /// list first, so without a template those paragraphs keep the destination format.
    /// </summary>
    private readonly List<string> _StyleNames;
    private TXTextControl.Table _TableTemplate;
    /// <summary>
    /// InsertRelationTable copies these cell formats onto the corner, row-name, column-title and
    /// content cells, but only when _CellFormatCorner is not null.
    /// </summary>
    private TXTextControl.TableCellFormat _CellFormatCorner;
    private TXTextControl.TableCellFormat _CellFormatRowName;
    private TXTextControl.TableCellFormat _CellFormatColumnTitle;
    private TXTextControl.TableCellFormat _CellFormatContent;
    private bool _WithCoverSheet;
    /// <summary>
    /// The last project, structure node, relation column or list item seen by the parse handler.
    /// Annotations that follow are placed or dropped according to its type, and it decides whether
    /// a separating blank paragraph comes before a structure node.
    /// </summary>
    private NFNode _PreviousNodeObject;
    /// <summary>
    /// While true, list items are collected into _TableData instead of being written, and
    /// annotations are not written.
    /// </summary>
    private bool _RelationTableAnalyzation;
    /// <summary>
    /// Lets structure nodes at the start depth add their own entries or columns to the table being
    /// collected, instead of ending it.
    /// </summary>
    private bool _RelationSubTableAnalyzation;
    /// <summary>
    /// For each context structure node, the relation columns to show and the list items under each.
    /// The first entry's column keys make the header row and the column count of the table; entries
    /// are enumerated in turn to fill the rows.
    /// </summary>
    private readonly Dictionary<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>> _TableData;
    private int _ExternalHyperlinkIdCounter;
    private readonly Dictionary<string, string> _ExternalHyperlinks;
    /// <summary>
    /// Footnote and endnote list items met during the parse; PrepareTxTextControlNotes looks them
    /// up by id, and AddBibliography reads their tags.
    /// </summary>
    private readonly List<NFListItem> _NoteListItems;
    /// <summary>
    /// Reset for each structure node; the first list item after a relation column clears it after
    /// writing the -4 sub-heading, so that sub-heading appears once per structure node.
    /// </summary>
    private bool _FirstListItem = true;
    /// <summary>
    /// One list per structure node at depth 1, each holding the note list items met after it; a
    /// list's position is the number put into the ||n|| prefix of footnote targets.
    /// </summary>
    private readonly List<List<NFListItem>> _NoteListItemsPerChildNode;
    /// <summary>
    /// The structure node that owns the relation columns being collected; it becomes the key of
    /// their _TableData entry.
    /// </summary>
    private NFStructureNode _CurrentContextStructureNode;
    /// <summary>
    /// -1 while no table is being collected; otherwise the depth of the relation column that
    /// started the collection.
    /// </summary>
    private int _RelationTableAnalyzationStartAtLevel=-1;

    /// <summary>
    /// Id passed to Tables.Add and then used to fetch the new table; it grows by one per table, so
    /// each lookup finds the table just created.
    /// </summary>
    private int _RelationTableId = 10;
    private string _ExternalHyperlinkIdPrefix="";
    /// <summary>
    /// Appended as RTF before every main chapter after the first, and after the bibliography.
    /// </summary>
    private string _EmptyDocumentTemplatePayload=string.Empty;

    /// <summary>
    /// Both text controls are created right away; the document reads its page sizes in twips, the
    /// unit of TX table column widths, as the table width arithmetic in InsertRelationTable needs.
    /// </summary>
    public NFTextDocumentExportProvider(INFExportManager ExportManager)
      : base(ExportManager)
    {
      ObjectGraphParser = ServiceLocator.Current.GetInstance<INFClientObjectGraphParser>();

      _TextControlDocumentTemplate = new ServerTextControl();
      // Create must run before a ServerTextControl can load, append or save, so both controls are
      // created here, before Execute uses them.
      _TextControlDocumentTemplate.Create();
      _TextControlDocumentTemplate.PageUnit = MeasuringUnit.Millimeter;

      _TextControlDocument = new ServerTextControl();
      _TextControlDocument.Create();
      _TextControlDocument.PageUnit = MeasuringUnit.Twips;

      _StyleNames = new List<string>();
      _SelectionsForTableContents = new List<SelectionTupel>();
      _SelectionsForHyperlinkHeadings=new List<SelectionTupel>();

      _TableData = new Dictionary<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>>();

      _ExternalHyperlinks = new Dictionary<string, string>();

      _NoteListItems = new List<NFListItem>();
      _NoteListItemsPerChildNode=new List<List<NFListItem>>();
    }

    /// <summary>
    /// Lets the base class release its resources first, then the two text controls; suppressing
    /// finalization means the finalizer's Dispose(false) no longer runs.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// With disposing false, as from the finalizer, no managed object is touched and only the flag
    /// is set. With true, both text controls are disposed unless an earlier call already set
    /// _Disposed.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if(!this._Disposed)
      {
        if(disposing)
        {
          this._TextControlDocument.Dispose();
          this._TextControlDocumentTemplate.Dispose();
        }
      }
      _Disposed=true;
    }

    /// <summary>
    /// Runs only if Dispose was never called; it passes false, so the text controls are left alone
    /// during finalization.
    /// </summary>
    ~NFTextDocumentExportProvider()
    {
      Dispose(false);
    }

    #region Properties

    public INFClientObjectGraphParser ObjectGraphParser { get; set; }

    #endregion Properties

    #region Insertion methods

    /// <summary>
    /// Builds a heading text in three parts. First the title, when Title is true. Then a suffix
    /// formatted from the first attachment's TargetValue1, when that attachment's Sheet is above
    /// zero. Then " - " and the short date of ReferencedOnDateOnly, when DateAsPostfix is set and
    /// the date exists. With Title false and no attachment or date, the result is an empty string.
    /// </summary>
    private string GetTitleText(NFNode Node
      , bool Title=true
      , bool DateAsPostfix=false)
    {
      string ReturnValue = string.Empty;
      if(Title)
      {
        ReturnValue=ReturnValue+Node.Title;
      }
      // Only the first attachment is consulted, and only when its Sheet is positive; Sheet 0 adds
      // nothing.
      if(Node.GetAttachmentCount()>0 && Node.GetAttachmentAtIndex(0).Sheet>0)
      {
        ReturnValue +=
          string.Format(Strings.NFDocxExportProvider_GetTitleText___Bl___0__d_A__,
            Node.GetAttachmentAtIndex(0).TargetValue1);
      }
      if(DateAsPostfix)
      {
        if(Node.ReferencedOnDateOnly.HasValue)
        {
          ReturnValue += string.Format(" - {0:d}", Node.ReferencedOnDateOnly.Value);
        }
      }
      return ReturnValue;
    }

    /// <summary>
    /// Appends plain text and styles the paragraph it ends in. Headings at levels 1 to 9 take the
    /// level-numbered heading style, e.g. level 3 takes the heading prefix plus "3". Levels -2 and
    /// -3 share one sub-heading style, and other headings take a fallback style. Plain text takes
    /// the body style. A style is set only when _StyleNames contains it; otherwise the text keeps
    /// the destination format.
    /// </summary>
    private void InsertText(string Text, bool Heading=false, int StructureLevel=-1)
    {
      _TextControlDocument.Append(Text, StringStreamType.PlainText
        , AppendSettings.UseDestinationFormat);
      // Paragraphs is indexed from 1, so Count addresses the last paragraph, the one the append
      // just wrote into.
      var ParagraphItem = _TextControlDocument.Paragraphs[_TextControlDocument.Paragraphs.Count];
      if(Heading)
      {
        if(StructureLevel>0 && StructureLevel<10
          && _StyleNames.Contains(Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+StructureLevel))
        {
          ParagraphItem.FormattingStyle=Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+StructureLevel;
        }
        else if(StructureLevel==-2 
          && _StyleNames.Contains(Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
        {
          ParagraphItem.FormattingStyle=Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6;
        }
        else if(StructureLevel==-3
          && _StyleNames.Contains(Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
        {
          ParagraphItem.FormattingStyle=Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6;
        }
        else if(_StyleNames.Contains(Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
        {
          ParagraphItem.FormattingStyle=Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6;
        }
      }
      else
      {
        if(_StyleNames.Contains(Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6))
        {
          ParagraphItem.FormattingStyle=Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6;
        }
      }
    }

    /// <summary>
    /// Appends a heading and styles it by level. The main-chapter level is 2 when WithContext is
    /// set and 1 otherwise. With context and CreateStructuredList, level-numbered styles shift down
    /// by one: level 1 takes the title style, level 2 heading style 1, level 3 heading style 2. At
    /// the end, negative levels are restyled: -2 and -3 take the sub-heading style, and -4 takes it
    /// with italic and a heavy underline.
    /// </summary>
    private void InsertTextAsHeading(string Text, int StructureLevel=-1)
    {
      if(_ExportDefinition.WithContext)
      {
        // Every main chapter after the first starts with the payload appended as RTF, and its text
        // is appended as a new text frame; the first main chapter is only appended with
        // destination format.
        if(StructureLevel==2 && !_FirstMainChapter)
        {
          _TextControlDocument.Append(_EmptyDocumentTemplatePayload
            , StringStreamType.RichTextFormat
            , AppendSettings.None);
        }
        _TextControlDocument.Append(Text, StringStreamType.PlainText
          , StructureLevel==2 && !_FirstMainChapter?AppendSettings.InsertAsNewTextFrame:AppendSettings.UseDestinationFormat);
        if(StructureLevel==2)
        {
          _FirstMainChapter=false;
        }
      }
      else
      {
        if(StructureLevel==1 && !_FirstMainChapter)
        {
          _TextControlDocument.Append(_EmptyDocumentTemplatePayload
            , StringStreamType.RichTextFormat
            , AppendSettings.None);
        }
        _TextControlDocument.Append(Text, StringStreamType.PlainText
          , StructureLevel==1 && !_FirstMainChapter?AppendSettings.InsertAsNewTextFrame:AppendSettings.UseDestinationFormat);
        if(StructureLevel==1)
        {
          _FirstMainChapter=false;
        }
      }

      var ParagraphItem = _TextControlDocument.Paragraphs[_TextControlDocument.Paragraphs.Count];
      if(_ExportDefinition.WithContext)
      {
        if(_ExportDefinition.CreateStructuredList)
        {
          if(StructureLevel==1
            && _StyleNames.Contains(Strings._14ECA569_33B1_4F1D_9AE8_FD93A322E4C6))
          {
            ParagraphItem.FormattingStyle=Strings._14ECA569_33B1_4F1D_9AE8_FD93A322E4C6;
          }
          else if(StructureLevel>1 && StructureLevel<11
            && _StyleNames.Contains(Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+Convert.ToString(StructureLevel-1)))
          {
            ParagraphItem.FormattingStyle=Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+Convert.ToString(StructureLevel-1);
          }
          else if(_StyleNames.Contains(Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
          {
            ParagraphItem.FormattingStyle=Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6;
          }
        }
        else
        {
          // Without CreateStructuredList every heading takes the title style, and this assignment
          // does not check _StyleNames.
          ParagraphItem.FormattingStyle=Strings._14ECA569_33B1_4F1D_9AE8_FD93A322E4C6;
        }
      }
      else
      {
        if(_ExportDefinition.CreateStructuredList)
        {
          if(StructureLevel>0 && StructureLevel<10
            && _StyleNames.Contains(Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+Convert.ToString(StructureLevel)))
          {
            ParagraphItem.FormattingStyle=Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+Convert.ToString(StructureLevel);
          }
          else if(_StyleNames.Contains(Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
          {
            ParagraphItem.FormattingStyle=Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6;
          }
        }
        else
        {
          ParagraphItem.FormattingStyle=Strings._14ECA569_33B1_4F1D_9AE8_FD93A322E4C6;
        }
      }

      // These negative levels override whatever the level branch above chose, provided the
      // sub-heading style exists.
      if(StructureLevel==-2 && _StyleNames.Contains(Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        ParagraphItem.FormattingStyle=Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6;
      }
      else if(StructureLevel==-4 && _StyleNames.Contains(Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        ParagraphItem.FormattingStyle=Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6;
        // The paragraph is selected so that italic and underline go onto its whole text, not just
        // onto the input position.
        ParagraphItem.Select();
        _TextControlDocument.Selection.Italic=true;
        _TextControlDocument.Selection.Underline=FontUnderlineStyle.DottedLineHeavy 
          | FontUnderlineStyle.HeavyLineUnderline;
        if(_ExportDefinition.WithAttachments)
        {
          // With attachments, a blank paragraph follows the -4 sub-heading and gets the body style
          // if that style exists.
          _TextControlDocument.Append(" ", StringStreamType.PlainText
            , AppendSettings.None);
          if(_StyleNames.Contains(Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6))
          {
            ParagraphItem = _TextControlDocument.Paragraphs[_TextControlDocument.Paragraphs.Count];
            ParagraphItem.FormattingStyle=Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6;
          }
        }
      }
      else if(StructureLevel==-3 && _StyleNames.Contains(Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        ParagraphItem.FormattingStyle=Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6;
      }
    }

    /// <summary>
    /// Appends the comment as plain text in the body style, then a blank paragraph in the same
    /// style to separate it from what follows; both style assignments are skipped when the body
    /// style is absent.
    /// </summary>
    private void InsertTextAsCommentPlainText(string Text, int StructureLevel=-1)
    {
      var _TextPosition=_TextControlDocument.InputPosition.TextPosition;
      _TextControlDocument.Append(Text, StringStreamType.PlainText
        , AppendSettings.UseDestinationFormat);

      var ParagraphItem = _TextControlDocument.Paragraphs[_TextControlDocument.Paragraphs.Count];
      if(_StyleNames.Contains(Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        ParagraphItem.FormattingStyle=Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6;
      }
      _TextControlDocument.Append(" ", StringStreamType.PlainText
        , AppendSettings.None);
      if(_StyleNames.Contains(Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        ParagraphItem = _TextControlDocument.Paragraphs[_TextControlDocument.Paragraphs.Count];
        ParagraphItem.FormattingStyle=Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6;
      }
    }

    /// <summary>
    /// Tries to append Text as RTF. It returns false when the body style is required but missing,
    /// or when the append throws; the caller then falls back to InsertTextAsCommentPlainText.
    /// Otherwise it adds a blank separator paragraph and returns true.
    /// </summary>
    private bool InsertTextAsCommentRtf(string Text, bool UseStandardStyle=false, int StructureLevel=-1)
    {
      if(UseStandardStyle && !_StyleNames.Contains(Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        return false;
      }
      // Counted before the append so the loop below restyles exactly the paragraphs past this
      // count; e.g. with 5 before and 8 after, it sets paragraphs 6, 7 and 8.
      var ParagraphCountBeforeInsert = _TextControlDocument.Paragraphs.Count;
      try
      {
        // With UseStandardStyle false, the appended paragraphs keep whatever formatting the append
        // gives them; Parser_DomainObjectParsed passes false only when PreserveTextformat is set.
        _TextControlDocument.Append(Text, StringStreamType.RichTextFormat
          , AppendSettings.UseDestinationFormat);
      }
      catch
      {
        return false;
      }
      if(UseStandardStyle)
      {
        for(int i = ParagraphCountBeforeInsert+1; i <= _TextControlDocument.Paragraphs.Count; i++)
        {
          _TextControlDocument.Paragraphs[i].FormattingStyle=Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6;
        }
      }
      _TextControlDocument.Append(" ", StringStreamType.PlainText
        , AppendSettings.None);
      if(_StyleNames.Contains(Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        _TextControlDocument.Paragraphs[_TextControlDocument.Paragraphs.Count].FormattingStyle=Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6;
      }
      return true;
    }



    private void InsertHyperlinkText(string Uri, string Text, bool Heading=false, int StructureLevel=-1)
    {
    }

    /// <summary>
    /// Adds a hyperlink at the input position without styling it. Instead it records the link's
    /// start and length with the heading style to use, and Execute applies all these records after
    /// the parse. The style choice follows InsertTextAsHeading, except that levels -2, -3 and -4
    /// are tested first, and -4 records italic and underline flags.
    /// </summary>
    private void InsertHyperlinkTextAsHeading(string Uri, string Text, int StructureLevel=-1)
    {
      // Read before the link is added, so the recorded range starts at the link's first character.
      int Position = _TextControlDocument.InputPosition.TextPosition;
      HypertextLink HyperLink = new HypertextLink(Text, Uri);
      _TextControlDocument.HypertextLinks.Add(HyperLink);

      if(StructureLevel==-2 && _StyleNames.Contains(Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
        {
          Start=Position,
          Length=HyperLink.Length,
          Stylename=Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6,
          Italic=false,
          Underline=false,
        });

      }
      else if(StructureLevel==-4 && _StyleNames.Contains(Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
        {
          Start=Position,
          Length=HyperLink.Length,
          Stylename=Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6,
          Italic=true,
          Underline=true,
        });
      }
      else if(StructureLevel==-3 && _StyleNames.Contains(Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
        {
          Start=Position,
          Length=HyperLink.Length,
          Stylename=Strings._24ECA569_23B1_4F1D_9AE8_FD93A322E4C6,
          Italic=false,
          Underline=false,
        });
      }
      else if(_ExportDefinition.WithContext)
      {
        if(_ExportDefinition.CreateStructuredList)
        {
          if(StructureLevel==1
            && _StyleNames.Contains(Strings._14ECA569_33B1_4F1D_9AE8_FD93A322E4C6))
          {
            _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
            {
              Start=Position,
              Length=HyperLink.Length,
              Stylename=Strings._14ECA569_33B1_4F1D_9AE8_FD93A322E4C6,
            });
          }
          else if(StructureLevel>1 && StructureLevel<11
            && _StyleNames.Contains(Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+Convert.ToString(StructureLevel-1)))
          {
            _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
            {
              Start=Position,
              Length=HyperLink.Length,
              Stylename=Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+Convert.ToString(StructureLevel-1),
            });
          }
          else if(_StyleNames.Contains(Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
          {
            _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
            {
              Start=Position,
              Length=HyperLink.Length,
              Stylename=Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6,
            });
          }
        }
        else
        {
          _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
          {
            Start=Position,
            Length=HyperLink.Length,
            Stylename=Strings._14ECA569_33B1_4F1D_9AE8_FD93A322E4C6,
          });
        }
      }
      else if(_ExportDefinition.CreateStructuredList)
      {
        if(StructureLevel>0 && StructureLevel<10
          && _StyleNames.Contains(Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+Convert.ToString(StructureLevel)))
        {
          _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
          {
            Start=Position,
            Length=HyperLink.Length,
            Stylename=Strings._14ECA569_23B1_4F1D_9AE8_FD93A322E4C6+Convert.ToString(StructureLevel),
          });
        }
        else if(_StyleNames.Contains(Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
        {
          _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
          {
            Start=Position,
            Length=HyperLink.Length,
            Stylename=Strings._34ECA569_23B1_4F1D_9AE8_FD93A322E4C6,
          });
        }
      }
      else
      {
        _SelectionsForHyperlinkHeadings.Add(new SelectionTupel
        {
          Start=Position,
          Length=HyperLink.Length,
          Stylename=Strings._14ECA569_33B1_4F1D_9AE8_FD93A322E4C6,
        });
      }
      // A blank paragraph in the body style follows each linked heading, as it does after
      // comments.
      _TextControlDocument.Append(" ", StringStreamType.PlainText
        , AppendSettings.None);
      if(_StyleNames.Contains(Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        _TextControlDocument.Paragraphs[_TextControlDocument.Paragraphs.Count].FormattingStyle=Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6;
      }
    }

    /// <summary>
    /// Turns the collected _TableData into a TX table at the end of the document, then fills,
    /// styles, sizes and formats its cells. Rows are the header, an optional annotation row and the
    /// relation rows. Columns are one per relation column of the first entry, plus a row-name
    /// column when WithRelationRowNamesForTable is set. _TableData must hold at least one entry,
    /// since First is called on it.
    /// </summary>
    private void InsertRelationTable()
    {
      int RowCount = 0;
      int ColumnCount = 1;
      _SelectionsForTableContents.Clear();

      #region Calculate Sum of rows
      // RowCount ends up as the number of table columns: one per relation column of the first
      // entry, plus one for the row names.
      if(_ExportDefinition.WithRelationRowNamesForTable)
      {
        RowCount = _TableData.First().Value.Keys.Count+1;
      }
      else
      {
        RowCount = _TableData.First().Value.Keys.Count;
      }
      #endregion
      #region Calculate Sum of columns

      // ColumnCount ends up as the number of table rows: 1 for the header, 1 more for annotations,
      // then one per relation row index counted below.
      if(_ExportDefinition.WithRelationColumnAnnotationsForTable)
      {
        ColumnCount++;
      }

      #endregion

      #region Calculate Sum of columns

      // For each entry, counts relation row indexes 0, 1, 2 and so on while at least one column
      // holds an item with that index, stopping at the first index with none; items at indexes 0
      // and 2 but not 1 count as one row.
      foreach(KeyValuePair<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>> TableDataInstance in _TableData)
      {
        int RelationRowIndex = 0;
        do
        {
          bool Found = false;
          foreach(List<NFListItem> ListItemList in TableDataInstance.Value.Values)
          {
            if(ListItemList.Where(n => n.RelationRowIndex==RelationRowIndex).ToList().Count>0)
            {
              Found=true;
              break;
            }
          }
          if(!Found)
          { break; }
          Found=false;
          ColumnCount+=1;
          RelationRowIndex++;
        } while(true);
      }
      #endregion

      // Tables.Add takes rows first and columns second, so ColumnCount is passed as the row count
      // and RowCount as the column count. Example: three relation columns with row names and
      // annotations, and items at indexes 0 and 1, give 4 rows of 4 columns.
      _TextControlDocument.Tables.Add(ColumnCount
        , RowCount
        , _RelationTableId);
      TXTextControl.TableBaseCollection tableBaseCollection=_TextControlDocument.Tables;
      TXTextControl.Table textTable = tableBaseCollection
        .GetItem(_RelationTableId);
      _RelationTableId++;

      int RowIndex = 1;
      int ColumnIndex = 1;
      if(_ExportDefinition.WithRelationRowNamesForTable)
      {
        ColumnIndex++;
      }

      // Column 1 gets a fixed 300-twip width for the row titles, and the corner cell is filled as
      // an empty annotation cell.
      if(_ExportDefinition.WithRelationRowNamesForTable)
      {
        textTable.Columns.GetItem(1).Width=300;
        InsertAnnotationInTableCell(textTable, 1, 1, null, true);
      }

      // Header titles come from the first entry only; later entries fill their cells by column
      // position, so they must list the same columns in the same order.
      KeyValuePair<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>> TableDataInstanceForHeader=_TableData.First();
      foreach(NFRelationColumn RelationColumn in TableDataInstanceForHeader.Value.Keys)
      {
        textTable.Cells.GetItem(RowIndex, ColumnIndex).Text = RelationColumn.Title;
        var Category = _ExportManager.GetCategory(RelationColumn);
        // A category whose colour channels are all zero is given LightGray's red, green and blue,
        // written into the category object itself; its alpha stays as it is.
        if(Category.ColorR==0 && Category.ColorG==0 && Category.ColorB==0)
        {
          Category.ColorR = System.Windows.Media.Colors.LightGray.R;
          Category.ColorG = System.Windows.Media.Colors.LightGray.G;
          Category.ColorB = System.Windows.Media.Colors.LightGray.B;
        }
        textTable.Cells.GetItem(RowIndex, ColumnIndex).CellFormat.BackColor =
          System.Drawing.Color.FromArgb
            ((int)(byte)Category.ColorA
            , (int)(byte)Category.ColorR
            , (int)(byte)Category.ColorG
            , (int)(byte)Category.ColorB);
        if(_StyleNames.Contains(Strings._64ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
        {
          // The header cell's whole text is recorded for the column-title style.
          _SelectionsForTableContents.Add(new SelectionTupel
            {
              Start =textTable.Cells.GetItem(RowIndex, ColumnIndex).Start -1
              , Length=textTable.Cells.GetItem(RowIndex, ColumnIndex).Length
              , Stylename = Strings._64ECA569_23B1_4F1D_9AE8_FD93A322E4C6
            });
        }
        ColumnIndex++;
      }

      // Data starts below the header; with ColumnCount at 1 there are no rows to fill.
      RowIndex = 2;
      if(ColumnCount>1)
      {
        foreach (KeyValuePair<NFStructureNode, Dictionary<NFRelationColumn,List<NFListItem>>> TableDataInstance in _TableData)
        {
          // With annotations on, each entry first writes a row holding the first annotation of
          // each relation column that has one, starting at column 2 when row names take column 1.
          if(_ExportDefinition.WithRelationColumnAnnotationsForTable)
          {
            var ColumnIndexAnnotation = _ExportDefinition.WithRelationRowNamesForTable?2:1;
            foreach(NFRelationColumn RelationColumn in TableDataInstance.Value.Keys)
            {
              if(RelationColumn.Annotations.Count>0)
              {
                InsertAnnotationInTableCell(textTable, RowIndex, ColumnIndexAnnotation
                  , RelationColumn.Annotations[0], true);
              }
              ColumnIndexAnnotation++;
            }
            RowIndex++;
          }

          int RelationRowIndex=0;
          // Fills one row per relation row index until the row count is reached or an index has no
          // items in any column; RowIndex carries over to the next entry, so entries stack
          // downwards.
          while(RowIndex<=ColumnCount)
          {
            bool Found=false;
            if(_ExportDefinition.WithRelationRowNamesForTable)
            {
              // A row's title comes from the entry's structure-node tag of that name whose
              // SortIndex equals the relation row index.
              var Tag = TableDataInstance.Key.Tags.FirstOrDefault(n => n.SortIndex==RelationRowIndex && n.Name=="$NF_RelationRowTitle");
              if(Tag!=null)
              {
                string Text = string.Empty;
                // Each character is followed by a line break so the title reads downwards in the
                // narrow first column; "ABC" becomes A, B and C on three lines.
                foreach(char CharacterItem in Tag.ValueString)
                {
                  Text+=CharacterItem + Environment.NewLine;
                }
                textTable.Cells.GetItem(RowIndex, 1).Text = Text;
                textTable.Cells.GetItem(RowIndex, 1).CellFormat.VerticalAlignment=TXTextControl.VerticalAlignment.Top;
                if(_StyleNames.Contains(Strings._74ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
                {
                  _SelectionsForTableContents.Add(new SelectionTupel
                  {
                    Start =textTable.Cells.GetItem(RowIndex, 1).Start -1
                    , Length=textTable.Cells.GetItem(RowIndex, 1).Length+1
                    , Stylename = Strings._74ECA569_23B1_4F1D_9AE8_FD93A322E4C6
                  });
                }
               }
            }
            ColumnIndex=_ExportDefinition.WithRelationRowNamesForTable?2:1;
            // Within a row, each relation column gets its items with this index stacked in the
            // cell, each followed by its first annotation; a column without items gets the
            // empty-cell placeholder.
            foreach(List<NFListItem> ListItemList in TableDataInstance.Value.Values)
            {
              var ListItemListFiltered=ListItemList.Where(n=>n.RelationRowIndex==RelationRowIndex).ToList();
              if(ListItemListFiltered.Count>0)
              {
                Found=true;
                bool NewFound=true;
                foreach(NFListItem ListItem in ListItemListFiltered)
                {
                  // NewFound is true only for the first item, so only later items get a line break
                  // before them.
                  InsertDateTitleRemarksIntoTableCell(textTable, RowIndex, ColumnIndex, ListItem, NewFound);
                  if(ListItem.Annotations.Count>0)
                  {
                    InsertAnnotationInTableCell(textTable, RowIndex, ColumnIndex, ListItem.Annotations[0], false);
                  }
                  NewFound=false;
                }
              }
              else
              {
                InsertAnnotationInTableCell(textTable, RowIndex, ColumnIndex, null, true);
              }
              ColumnIndex++;
            }
            if(!Found)
            {
              break;
            }
            Found=false;
            RowIndex++;
            RelationRowIndex++;
          }
        }
      }

      // Applies the recorded cell styles by assigning each range, with its style, as the
      // document's selection, then sets the selection length to 0 so nothing stays selected.
      foreach(SelectionTupel Item in _SelectionsForTableContents)
      {
        Selection Selection = new Selection(Item.Start, Item.Length);
        Selection.FormattingStyle=Item.Stylename;
        _TextControlDocument.Selection=Selection;
        var x = _TextControlDocument.Selection.Text;
        _TextControlDocument.Selection.Length=0;
      }

      int ColumnWidth = 0;
      int WidthColumnCount=textTable.Columns.Count;
      ColumnIndex=1;
      if(_ExportDefinition.WithRelationRowNamesForTable)
      {
        ColumnIndex=2;
        WidthColumnCount--;
        // When row names are shown, column 1 keeps its fixed width of 300 twips and the remaining
        // printable page width is split evenly. For example, an A4 page of 11906 twips with
        // margins of 1417 each leaves (11906-300-2834)/n for each of the other n columns.
        ColumnWidth = (int)((_TextControlDocument.Sections.GetItem().Format.PageSize.Width 
          - 300
          - _TextControlDocument.Sections.GetItem().Format.PageMargins.Left
          - _TextControlDocument.Sections.GetItem().Format.PageMargins.Right) 
          / WidthColumnCount);
      }
      else
      {
        // Without row names, all columns share the printable width; e.g. 9000 twips over 4 columns
        // gives 2250 each, and the cast to int drops any fraction.
        ColumnWidth = (int)((_TextControlDocument.Sections.GetItem().Format.PageSize.Width 
          - _TextControlDocument.Sections.GetItem().Format.PageMargins.Left
          - _TextControlDocument.Sections.GetItem().Format.PageMargins.Right) 
          / WidthColumnCount);
      }
      // Only the columns from ColumnIndex onwards are resized, so a row-name column keeps its 300
      // twips.
      for(int i = ColumnIndex; i <= textTable.Columns.Count; i++)
      {
        textTable.Columns.GetItem(i).Width = ColumnWidth;
      }

      // Cell formats are applied only when the corner format exists, and the other three formats
      // are then used without a null check; each cell gets its own copy.
      if(_CellFormatCorner!=null)
      {
        textTable.Cells.GetItem(1, 1).CellFormat = GetCellFormatFromTemplate(_CellFormatCorner);
        if(_ExportDefinition.WithRelationRowNamesForTable)
        {
          if(ColumnCount>1)
          {
            RowIndex = 2;
            for(; RowIndex <= textTable.Rows.Count; RowIndex++)
            {
              textTable.Cells.GetItem(RowIndex, 1).CellFormat = GetCellFormatFromTemplate(_CellFormatRowName);
            }
          }
          ColumnIndex = 2;
          for(; ColumnIndex <= textTable.Columns.Count; ColumnIndex++)
          {
            textTable.Cells.GetItem(1, ColumnIndex).CellFormat = GetCellFormatFromTemplate(_CellFormatColumnTitle);
            if(ColumnCount>1)
            {
              RowIndex = 2;
              for(; RowIndex <= textTable.Rows.Count; RowIndex++)
              {
                textTable.Cells.GetItem(RowIndex, ColumnIndex).CellFormat = GetCellFormatFromTemplate(_CellFormatContent);
              }
            }
          }
        }
        else
        {
          ColumnIndex = 1;
          for(; ColumnIndex <= textTable.Columns.Count; ColumnIndex++)
          {
            textTable.Cells.GetItem(1, ColumnIndex).CellFormat = GetCellFormatFromTemplate(_CellFormatColumnTitle);
            if(ColumnCount>1)
            {
              RowIndex = 2;
              for(; RowIndex <= textTable.Rows.Count; RowIndex++)
              {
                textTable.Cells.GetItem(RowIndex, ColumnIndex).CellFormat = GetCellFormatFromTemplate(_CellFormatContent);
              }
            }
          }
        }
      }
      // The last paragraph after the table gets this style without the _StyleNames check used
      // elsewhere.
      if(_TextControlDocument.Paragraphs.Count>0)
      {
        try
        {
          _TextControlDocument.Paragraphs[_TextControlDocument.Paragraphs.Count].FormattingStyle=Strings._84ECA569_23B1_4F1D_9AE8_FD93A322E4C6;
        }
        catch
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Builds a new TableCellFormat holding only the template's border colours and widths, text
    /// distances and vertical alignment; every call returns a separate instance.
    /// </summary>
    private TableCellFormat GetCellFormatFromTemplate(TableCellFormat CellFormat)
    {
      return new TableCellFormat
      {
        BottomBorderColor = CellFormat.BottomBorderColor,
        BottomBorderWidth = CellFormat.BottomBorderWidth,
        BottomTextDistance = CellFormat.BottomTextDistance,
        LeftBorderColor = CellFormat.LeftBorderColor,
        LeftBorderWidth = CellFormat.LeftBorderWidth,
        LeftTextDistance = CellFormat.LeftTextDistance,
        RightBorderColor = CellFormat.RightBorderColor,
        RightBorderWidth = CellFormat.RightBorderWidth,
        RightTextDistance = CellFormat.RightTextDistance,
        TopBorderColor = CellFormat.TopBorderColor,
        TopBorderWidth = CellFormat.TopBorderWidth,
        TopTextDistance = CellFormat.TopTextDistance,
        VerticalAlignment = CellFormat.VerticalAlignment,
      };
    }

    /// <summary>
    /// Appends a node's heading line, and optionally its remarks, to a table cell, and records each
    /// part for styling. The heading line is the short date, " - " and the title when ReferencedOn
    /// is set and the RelationTableReferencedOnVisible setting is on (default true); otherwise it
    /// is just the title.
    /// </summary>
    private void InsertDateTitleRemarksIntoTableCell(TXTextControl.Table Table
      , int RowIndex, int ColumnIndex
      , NFNode Node, bool First)
    {
      var HeaderText = "";
      if(Node.ReferencedOn.HasValue
        && _ExportManager.SystemService.GetBoolSetting("RelationTableReferencedOnVisible", true))
      {
        HeaderText = string.Format("{0} - {1}", Node.ReferencedOn.Value.ToString("d"), Node.Title);
      }
      else
      {
        HeaderText = Node.Title;
      }
      // CharStart is the cell's length before this append, and the new text's range is derived
      // from it. Example: for the first text in an empty cell whose Start is 101, "Minutes" gives
      // Start 100 and Length 7. For later items the range starts one character further on and is
      // one shorter, which keeps the line break out of it.
      int CharStart = Table.Cells.GetItem(RowIndex, ColumnIndex).Length;
      if(!First)
      {
        Table.Cells.GetItem(RowIndex, ColumnIndex).Text += Environment.NewLine;
      }
      Table.Cells.GetItem(RowIndex, ColumnIndex).Text += HeaderText;

      int Start = 0; int Length = 0;
      if(!First)
        Start =(Table.Cells.GetItem(RowIndex, ColumnIndex).Start + CharStart);
      else
        Start =  (Table.Cells.GetItem(RowIndex, ColumnIndex).Start + CharStart) - 1;
      if (!First)
        Length = (Table.Cells.GetItem(RowIndex, ColumnIndex).Length - CharStart) - 1;
      else
        Length = (Table.Cells.GetItem(RowIndex, ColumnIndex).Length - CharStart);

      if(_StyleNames.Contains(Strings._94ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
      {
        _SelectionsForTableContents.Add(new SelectionTupel
            {
              Start = Start,
              Length = Length,
              Stylename = Strings._94ECA569_23B1_4F1D_9AE8_FD93A322E4C6
            });
      }
      // Remarks go on their own line after a fixed label when RelationTableRemarksVisible is on
      // (default true) and the remarks are not blank; they are recorded with the same style as
      // annotation text.
      if(_ExportManager.SystemService.GetBoolSetting("RelationTableRemarksVisible", true)
        && !string.IsNullOrWhiteSpace(Node.Remarks))
      {
        CharStart = Table.Cells.GetItem(RowIndex, ColumnIndex).Length;
        Table.Cells.GetItem(RowIndex, ColumnIndex).Text += Environment.NewLine;
        Table.Cells.GetItem(RowIndex, ColumnIndex).Text += Strings._E7CB88F4_53D8_446A_8DEE_000000000152 + " " + Node.Remarks;
        Start = (Table.Cells.GetItem(RowIndex, ColumnIndex).Start + CharStart);
        Length = (Table.Cells.GetItem(RowIndex, ColumnIndex).Length - CharStart) - 1;
        if(_StyleNames.Contains(Strings._A4ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
        {
          _SelectionsForTableContents.Add(new SelectionTupel
              {
                Start = Start,
                Length = Length ,
                Stylename = Strings._A4ECA569_23B1_4F1D_9AE8_FD93A322E4C6
              });
        }
      }
    }

    /// <summary>
    /// Appends one annotation's plain text to a table cell, or a single space for a null
    /// annotation, and records its range for styling. Cells outside the table are ignored,
    /// annotations whose text is blank add nothing, and with PreserveTextformat set nothing is
    /// written at all.
    /// </summary>
    private void InsertAnnotationInTableCell(Table Table, int RowIndex, int ColumnIndex, NFAnnotation Annotation, bool First)
    {
      if(RowIndex>Table.Rows.Count || ColumnIndex>Table.Columns.Count)
      {
        return;
      }

      var AnnotationText=" ";
      if(Annotation!=null)
      {
        // The content is converted to plain text before it goes into the cell.
        AnnotationText=NFTextConverter.ConvertToTxt("application/nfrtf"
          , Annotation.ContentText
          , null);
      }

      if(!string.IsNullOrWhiteSpace(AnnotationText) || Annotation==null)
      {
        if(!_ExportDefinition.PreserveTextformat)
        {
          // The range arithmetic matches InsertDateTitleRemarksIntoTableCell: the first text
          // starts one before cell Start plus CharStart, and later text skips the line break.
          int CharStart = Table.Cells.GetItem(RowIndex, ColumnIndex).Length;
          try
          {
            if(!First)
            {
              Table.Cells.GetItem(RowIndex, ColumnIndex).Text += Environment.NewLine;
            }
            Table.Cells.GetItem(RowIndex, ColumnIndex).Text += AnnotationText;
          }
          catch(Exception e)
          {
            // A failing cell write is reported through the protocol event twice, once with the
            // text and once with the exception message, and a marker text is tried in its place;
            // if that fails too, the cell is left as it is and the export continues.
            _ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("Problem with this text in table cell: "+AnnotationText);
            _ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(NFDebugTools.GetExceptionMessage(e,false,false,false,1));
            try
            {
              Table.Cells.GetItem(RowIndex, ColumnIndex).Text+="*** Error while inserting text ***";
            }
            catch
            { }
          }
          int Start = 0; int Length = 0;
          if (!First)
            Start = (Table.Cells.GetItem(RowIndex, ColumnIndex).Start + CharStart);
          else
            Start = (Table.Cells.GetItem(RowIndex, ColumnIndex).Start + CharStart)-1;
          if (!First)
            Length = (Table.Cells.GetItem(RowIndex, ColumnIndex).Length - CharStart) - 1;
          else
            Length = (Table.Cells.GetItem(RowIndex, ColumnIndex).Length - CharStart);
          if(_StyleNames.Contains(Strings._A4ECA569_23B1_4F1D_9AE8_FD93A322E4C6))
          {
            _SelectionsForTableContents.Add(new SelectionTupel
            {
              Start = Start
              , Length = Length
              , Stylename = Strings._A4ECA569_23B1_4F1D_9AE8_FD93A322E4C6
            });
          }
        }
      }
    }

    #endregion Insertion methods

    #region TXText control methods
    /// <summary>
    /// Rewrites the document's note hyperlinks once the parse is done. A link qualifies when its
    /// target starts with the application scheme, its text is in square brackets, and the parsed
    /// target ends in a list item collected as a note. The note's comment, flattened to one line,
    /// or a fixed text per note type, then either replaces the link text as " (text)" for footnotes
    /// under AmericanQuotation, or is packed into the target as
    /// text~~type~~id~~childLinkId~~comment.
    /// </summary>
    private void PrepareTxTextControlNotes(ServerTextControl TextControl)
    {
      List<NFDomainObjectType> LogicalTypeList=new List<NFDomainObjectType>();
      List<Guid> NodeGuidList = new List<Guid>();
      // These ref buffers are reused for every link; only the two lists are cleared before each
      // parse.
      string GuidHotspot = string.Empty, Sheet = string.Empty, Page = string.Empty;
      foreach(var HyperlinkItem in TextControl.HypertextLinks)
      {
        if(HyperlinkItem is HypertextLink)
        {
          HypertextLink Hyperlink = HyperlinkItem as HypertextLink;
          if(Hyperlink.Target.StartsWith("elvobex://")
            && Hyperlink.Text.StartsWith("[") && Hyperlink.Text.EndsWith("]"))
          {
            LogicalTypeList.Clear();
            NodeGuidList.Clear();
            if(NFHyperlinkTools.ParseHyperlink(Hyperlink.Target, LogicalTypeList, NodeGuidList, ref GuidHotspot, ref Sheet, ref Page)
              && LogicalTypeList.Any() && LogicalTypeList.Last()==NFDomainObjectType.ListItem)
            {
              // The last Guid in the target is the note's own id.
              NFListItem ListItemNote = _NoteListItems.FirstOrDefault(n => n.Id==NodeGuidList.Last());

              if(ListItemNote!=null)
              {
                var AnnotationText = string.Empty;
                var NFAnnotation = ListItemNote.Annotations.FirstOrDefault(n => n.LogicalType==(int)NFAnnotationType.NodeCommentRtf);
                if(NFAnnotation!=null)
                {
                  AnnotationText=_ExportManager.RichTextManager.ConvertTextFormatAsText("application/nfrtf"
                    , "text/plain"
                    , NFAnnotation.ContentText
                    , null
                    , true).Trim();
                  // Line breaks become spaces, so the comment fits on one line in the link text or
                  // target.
                  AnnotationText=AnnotationText.Replace(Environment.NewLine, " ");
                }
                if(string.IsNullOrWhiteSpace(AnnotationText))
                {
                  // Fallback text when the note has no comment: one text for FootnoteTypeA, one
                  // for EndnoteTypeA, and one for every other note type.
                  switch((NFListItemType)ListItemNote.LogicalType)
                  {
                    case NFListItemType.FootnoteTypeA:
                      AnnotationText = Strings._D7CB18F4_5318_4466_8DEE_B12386F3EE39;
                      break;
                    case NFListItemType.EndnoteTypeA:
                      AnnotationText = Strings._D7CB18F4_5318_4468_8DEE_B12386F3EE39;
                      break;
                    default:
                      AnnotationText = Strings._D7CB18F4_5318_4469_8DEE_B12386F3EE39;
                      break;
                  }
                }
                // The footnote types are taken as the contiguous enum range FootnoteTypeA to
                // FootnoteTypeF.
                if(_ExportDefinition.AmericanQuotation
                  && ListItemNote.LogicalType>=(int)NFListItemType.FootnoteTypeA
                    && ListItemNote.LogicalType<=(int)NFListItemType.FootnoteTypeF
                  )
                {
                  Hyperlink.Text=string.Format(" ({0})", AnnotationText);
                }
                else
                {
                  Guid ChildLinkId=Guid.Empty;
                  if(_ExportDefinition.FootNotesPerChildNode)
                  {
                    if(ListItemNote.LogicalType>=(int)NFListItemType.FootnoteTypeA
                      && ListItemNote.LogicalType<=(int)NFListItemType.FootnoteTypeF)
                    {
                      // The index counts the chapter lists up to the one that holds the note; a
                      // note in the third chapter gets "||2||" before its text.
                      int ListItemIndexPerChildNode=0;
                      foreach(List<NFListItem> ListItemList in _NoteListItemsPerChildNode)
                      {
                        if(ListItemList.Contains(ListItemNote) && ListItemNote.LogicalType>=(int)NFListItemType.FootnoteTypeA
                          && ListItemNote.LogicalType<=(int)NFListItemType.FootnoteTypeF)
                        {
                          AnnotationText=string.Format("||{0}||{1}"
                            , ListItemIndexPerChildNode
                            , AnnotationText);
                          // When the note's first child is a link, that child's target id goes
                          // into the packed target; otherwise Guid.Empty does.
                          if(ListItemNote.Children.Any() && ListItemNote.Children.First().IsLink)
                          {
                            ChildLinkId=ListItemNote.Children.First().LinkedToId;
                          }
                          break;
                        }
                        ListItemIndexPerChildNode++;
                      }
                    }
                  }
                  else
                  {
                    if(ListItemNote.Children.Any() && ListItemNote.Children.First().IsLink)
                    {
                      ChildLinkId=ListItemNote.Children.First().LinkedToId;
                    }
                  }
                  // Double quotes in the comment are replaced with this marker before the comment
                  // is packed into the target.
                  AnnotationText=AnnotationText.Replace("\"", "QQQXXX");
                  Hyperlink.Target=string.Format("{0}~~{1}~~{2}~~{3}~~{4}"
                    , Hyperlink.Text
                    , ListItemNote.LogicalType, ListItemNote.Id
                    , ChildLinkId
                    , AnnotationText);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Appends a bibliography built from the literature entries the notes point to. Each note's
    /// $NF_Property1 tag value (name matched ignoring case) is looked up in the first group of
    /// FirstLevelTags, and the matching tag's remarks become the entry. The SortedList orders
    /// entries by plain text with the default string comparer. Nothing is appended when there is no
    /// tag configuration or no matching entry.
    /// </summary>
    private void AddBibliography(ServerTextControl TextControl, IEnumerable<NFListItem> LiteratureLinkListItems)
    {
      if(_ExportManager.InfrastructureClientService.CurrentTagConfiguration!=null
        && _ExportManager.InfrastructureClientService.CurrentTagConfiguration.FirstLevelTags.Any())
      {
        SortedList<string,string> LiteratureLinkTags=new SortedList<string, string>();
        var FirstLevelTags=_ExportManager.InfrastructureClientService.CurrentTagConfiguration.FirstLevelTags.First();
        foreach(NFListItem ListItem in LiteratureLinkListItems)
        {
          var UsedTag = ListItem.Tags.FirstOrDefault(n => n.Name.Equals("$NF_Property1", StringComparison.InvariantCultureIgnoreCase));
          if(UsedTag!=null)
          {
            // The tag value must match exactly, case included.
            var TagItem=FirstLevelTags.Value.FirstOrDefault(n => n.ValueString.Equals(UsedTag.ValueString, StringComparison.InvariantCulture));
            if(TagItem!=null)
            {
              if(TagItem.Remarks.StartsWith("{\\rtf"))
              {
                string SortString = _ExportManager.RichTextManager.ConvertTextFormatAsText("application/rtf"
                  , "text/plain", TagItem.Remarks, null, true);
                SortString=SortString.Trim();
                // Entries with the same plain text share one key, so a source cited twice is
                // listed once.
                LiteratureLinkTags[SortString] = TagItem.Remarks;
              }
              else
              {
                // Plain remarks are trimmed in the tag item itself before being used as key and
                // entry, so the trimmed value stays in the configuration object.
                TagItem.Remarks=TagItem.Remarks.Trim();
                LiteratureLinkTags[TagItem.Remarks] = TagItem.Remarks;
              }
            }
          }
        }
        if(LiteratureLinkTags.Any())
        {
          // The heading starts a new text frame and takes the bibliography title style when the
          // template defines it.
          TextControl.Append("Literaturverzeichnis", StringStreamType.PlainText,
              AppendSettings.InsertAsNewTextFrame);
          var ParagraphItem = TextControl.Paragraphs[TextControl.Paragraphs.Count];
          if(_StyleNames.Contains("NFLiteraturverzeichnisTitel"))
          {
            ParagraphItem.FormattingStyle = "NFLiteraturverzeichnisTitel";
          }

          foreach(string LiteratureLinkTagItem in LiteratureLinkTags.Values)
          {
            // RTF entries are followed by a line break and the body style; plain entries take the
            // bibliography entry style when the template defines it.
            if(LiteratureLinkTagItem.StartsWith("{\\rtf"))
            {
              TextControl.Append(LiteratureLinkTagItem, StringStreamType.RichTextFormat,
                AppendSettings.UseDestinationFormat);
              TextControl.Append(Environment.NewLine, StringStreamType.PlainText,
                AppendSettings.UseDestinationFormat);

              ParagraphItem = TextControl.Paragraphs[TextControl.Paragraphs.Count];
              if(_StyleNames.Contains(Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6))
              {
                ParagraphItem.FormattingStyle=Strings._84FCA569_23B1_4F1D_9AE8_FD93A322E4C6;
              }
            }
            else
            {
              TextControl.Append(LiteratureLinkTagItem, StringStreamType.PlainText,
                AppendSettings.UseDestinationFormat);

              ParagraphItem = TextControl.Paragraphs[TextControl.Paragraphs.Count];
              if(_StyleNames.Contains("NFLiteraturverzeichnisEintrag"))
              {
                ParagraphItem.FormattingStyle = "NFLiteraturverzeichnisEintrag";
              }
            }
          }
          // As before a later main chapter, the payload is appended after the bibliography.
          _TextControlDocument.Append(_EmptyDocumentTemplatePayload
            , StringStreamType.RichTextFormat
            , AppendSettings.None);

        }
      }
    }
    #endregion

    public override string ToString()
    {
      return base.ToString();
    }

    private void Parser_DomainObjectParsedToDebugOutput(object sender, NFDomainObjectParsedEventArgs e)
    {
      for(int i = 0; i < e.LogicalDepth; i++)
      {
      }
    }

    /// <summary>
    /// Handles each object the parser reports, along with its LogicalDepth. Projects, structure
    /// nodes, relation columns and list items write or collect their content in the switch;
    /// annotations fall through to the code after it, which attaches them according to
    /// _PreviousNodeObject. A cancelled token throws here, which stops the parse; Execute still
    /// unsubscribes in its finally block.
    /// </summary>
    private void Parser_DomainObjectParsed(object sender, NFDomainObjectParsedEventArgs e)
    {
      CancellationToken CancelToken=this.CancelToken;
      CancelToken.ThrowIfCancellationRequested();

      var DomainObjectType=(NFDomainObjectType)e.DomainObject.DomainObjectType;

      switch(DomainObjectType)
      {
        case NFDomainObjectType.Root:
          // A root object only adds a blank paragraph.
          InsertText(" ");
          break;

        case NFDomainObjectType.Project:
          if(_ExportDefinition.WithAttachments)
          {
            // Heading levels are the object's depth plus one, so a project at depth 0 gets level
            // 1.
            InsertHyperlinkTextAsHeading(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, e.DomainObject, false, "")
              , (e.DomainObject as NFProject).Title
              , e.LogicalDepth+1);
          }
          else
          {
            InsertTextAsHeading((e.DomainObject as NFProject).Title, e.LogicalDepth+1);
          }
          _PreviousNodeObject = e.DomainObject as NFProject;
          break;

        case NFDomainObjectType.StructureNode:
          {
            var StructureNode = e.DomainObject as NFStructureNode;
            if(StructureNode!=null)
            {
                // Every structure node restarts the relation sub-heading logic for list items.
                _FirstListItem = true;
              // Skipped nodes break out before _PreviousNodeObject is updated, so later
              // annotations are placed according to the object seen before them.
              if((_ExportDefinition.ExportTarget==NFExportTarget.AwLibraryDatabase
                  && StructureNode.LogicalType==(int)NFStructureNodeType.PsdFileEntry)
                  || StructureNode.Annotations.FirstOrDefault(n => n.LogicalType==(int)NFAnnotationType.PreElement)!=null)
              {
                break;
              }
              // Each depth-1 structure node opens a new note list for FootNotesPerChildNode
              // numbering.
              if(e.LogicalDepth==1)
              {
                _NoteListItemsPerChildNode.Add(new List<NFListItem>());
              }
              // A blank paragraph separates this heading from a preceding structure node or
              // relation column.
              if(_PreviousNodeObject is NFStructureNode || _PreviousNodeObject is NFRelationColumn)
              {
               InsertText(" ", false, -1);
              }
              // Linked and hyperlink nodes write nothing but still become _PreviousNodeObject.
              if(!StructureNode.IsLink && !StructureNode.IsHyperlink)
              {
                if(_RelationTableAnalyzation)
                {
                  // Collection continues only for a node at exactly the start depth with
                  // WithDescStructureNodesForTable set. With start depth 3, a node at depth 3
                  // passes both tests, while depth 2 fails the first and depth 4 the second; a
                  // failing node has the table written before its heading.
                  if(!_ExportDefinition.WithDescStructureNodesForTable
                    || e.LogicalDepth+1<=_RelationTableAnalyzationStartAtLevel
                    || e.LogicalDepth>_RelationTableAnalyzationStartAtLevel)
                  {
                    _RelationTableAnalyzation=false;
                    _RelationSubTableAnalyzation=false;
                    _RelationTableAnalyzationStartAtLevel = -1;
                    InsertRelationTable();
                    _TableData.Clear();
                    // The node that ends a table gets its heading through InsertText, without the
                    // main-chapter handling of InsertTextAsHeading.
                    InsertText(StructureNode.Title, true, e.LogicalDepth + 1);
                  }
                  else
                  {
                    if(_ExportDefinition.WithDescStructureNodesForTable)
                    {
                      _RelationSubTableAnalyzation=true;
                    }
                  }
                }
                else
                {
                  // Outside collection, any table data left over is discarded before the heading.
                  _TableData.Clear();
                  if(_ExportDefinition.WithAttachments)
                  {
                    InsertHyperlinkTextAsHeading(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, StructureNode, false, "")
                      , GetTitleText(StructureNode)
                      , e.LogicalDepth + 1);
                  }
                  else
                  {
                    InsertTextAsHeading(GetTitleText(StructureNode), e.LogicalDepth + 1);
                  }
                }
              }
              _PreviousNodeObject = StructureNode;
            }
          }
          break;

        case NFDomainObjectType.ListItem:
          {
            var ListItem = e.DomainObject as NFListItem;
            if(ListItem!=null)
            {
              // Unlike skipped structure nodes, skipped list items do become _PreviousNodeObject.
              if((_ExportDefinition.ExportTarget==NFExportTarget.AwLibraryDatabase
                  && ListItem.LogicalType==(int)NFListItemType.PsdFileEntry)
                  || ListItem.Annotations.FirstOrDefault(n => n.LogicalType==(int)NFAnnotationType.PreElement)!=null)
              {
                _PreviousNodeObject = ListItem;
                break;
              }
              if(!ListItem.IsLink && !ListItem.IsHyperlink)
              {
                // Footnotes and endnotes, the type range FootnoteTypeA to EndnoteTypeF, are only
                // collected here; PrepareTxTextControlNotes and AddBibliography use them after the
                // parse.
                if(ListItem.LogicalType>=(int)NFListItemType.FootnoteTypeA
                    && ListItem.LogicalType<=(int)NFListItemType.EndnoteTypeF)
                {
                  _NoteListItems.Add(ListItem);
                  if(_NoteListItemsPerChildNode.Any())
                  {
                    _NoteListItemsPerChildNode.Last().Add(ListItem);
                  }
                  _PreviousNodeObject = ListItem;
                  break;
                }
                if(_RelationTableAnalyzation)
                {
                  // While collecting, the item joins the list of the column in the newest table
                  // entry whose title equals its parent column's title, ignoring case; with no
                  // such column, it is dropped.
                  var ParentTitle = ListItem.GetParentRelationColumn().Title;
                  var TableDataNodeItem = _TableData.Last();
                  foreach(KeyValuePair<NFRelationColumn, List<NFListItem>> TableData in TableDataNodeItem.Value)
                  {
                    if(TableData.Key.Title.Equals(ParentTitle, StringComparison.InvariantCultureIgnoreCase))
                    {
                      TableData.Value.Add(ListItem);
                      break;
                    }
                  }
                }
                else
                {
                  // Items are written only when relations are not exported as tables and list
                  // items are wanted; headings need dates or titles, and remarks need WithRemarks.
                  if(!_ExportDefinition.RelationsAsTable && _ExportDefinition.WithListItems)
                  {
                    if(_ExportDefinition.WithDates || _ExportDefinition.WithTitles)
                    {
                      // The first item after a relation column gets a fixed -4 sub-heading, linked
                      // to the column's structure node when attachments are on.
                      if(_PreviousNodeObject is NFRelationColumn && _FirstListItem)
                      {
                        if(_ExportDefinition.WithAttachments)
                        {
                          InsertHyperlinkTextAsHeading(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, (_PreviousNodeObject as NFRelationColumn).StructureNode, false, "")
                            , Strings._90d033e1_27h6_483f_bb64_d93db0535d8b
                            , -4);
                        }
                        else
                        {
                          InsertTextAsHeading(Strings._90d033e1_27h6_483f_bb64_d93db0535d8b
                            , -4);
                        }
                        _FirstListItem=false;
                      }

                      if(_ExportDefinition.WithAttachments)
                      {
                        InsertHyperlinkTextAsHeading(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, ListItem, false, "")
                          , GetTitleText(ListItem, _ExportDefinition.WithTitles, _ExportDefinition.WithDates)
                          , -2);
                      }
                      else
                      {
                        InsertTextAsHeading(GetTitleText(ListItem, _ExportDefinition.WithTitles, _ExportDefinition.WithDates)
                          , -2);
                      }
                    }
                    if(_ExportDefinition.WithRemarks && !string.IsNullOrWhiteSpace(ListItem.Remarks))
                    {
                      // Remarks are written as a label paragraph, the remarks and a blank
                      // paragraph, all in the body style.
                      InsertText("Bemerkungen:", false, -1);
                      InsertText(ListItem.Remarks, false, -1);
                      InsertText(" ", false, -1);
                    }
                  }
                }
              }
              _PreviousNodeObject = ListItem;
            }
          }

          break;

        case NFDomainObjectType.RelationColumn:
          // Relation columns are either collected for a table or, with WithRelationColumns only,
          // written as -3 headings.
          if(_ExportDefinition.WithRelationColumns || _ExportDefinition.RelationsAsTable)
          {
            if(_ExportDefinition.RelationsAsTable)
            {
              // The structure node seen just before the column becomes the table context; further
              // columns that come after list items keep the same context.
              if(_PreviousNodeObject is NFStructureNode)
              {
                _CurrentContextStructureNode = _PreviousNodeObject as NFStructureNode;
              }
              // Only columns whose titles are listed in RelationColumnTitles go into a table, and
              // only once a context node exists.
              if(_ExportDefinition.RelationColumnTitles.Contains((e.DomainObject as NFRelationColumn).Title)
                && _CurrentContextStructureNode!=null)
              {
                // The first matching column starts collection at its depth, with a new entry for
                // the context node.
                if(!_TableData.Any())
                {
                  if(!_RelationTableAnalyzation)
                  {
                    _RelationTableAnalyzation=true;
                    _RelationTableAnalyzationStartAtLevel = e.LogicalDepth;
                    _TableData.Add(_CurrentContextStructureNode
                        , new Dictionary<NFRelationColumn, List<NFListItem>>
                          {
                            {e.DomainObject as NFRelationColumn, new List<NFListItem>()}
                          });
                  }
                }
                else
                {
                  // Under sub-table collection, a new context node gets its own entry only if the
                  // first entry has exactly one column with the same title; a known context adds
                  // the column to the newest entry when it is missing. Without sub-tables, every
                  // further column goes into the first entry.
                  if(_RelationSubTableAnalyzation)
                  {
                    if(!_TableData.ContainsKey(_CurrentContextStructureNode))
                    {
                      var TableDataNodeItemAny = _TableData.First();
                      if(TableDataNodeItemAny.Value.Keys.Where(n => n.Title==(e.DomainObject as NFRelationColumn).Title).ToList().Count==1)
                      {
                        _TableData.Add(_CurrentContextStructureNode
                          , new Dictionary<NFRelationColumn, List<NFListItem>>
                            {
                              {e.DomainObject as NFRelationColumn, new List<NFListItem>()}
                            });
                      }
                    }
                    else
                    {
                      var TableDataNodeItem = _TableData.Last();
                      if(!TableDataNodeItem.Value.ContainsKey(e.DomainObject as NFRelationColumn))
                      {
                        TableDataNodeItem = _TableData.Last();
                        TableDataNodeItem.Value.Add(e.DomainObject as NFRelationColumn, new List<NFListItem>());
                      }
                    }
                  }
                  else
                  {
                    var TableDataNodeItem = _TableData.First();
                    if(!TableDataNodeItem.Value.ContainsKey(e.DomainObject as NFRelationColumn))
                    {
                      TableDataNodeItem = _TableData.First();
                      TableDataNodeItem.Value.Add(e.DomainObject as NFRelationColumn, new List<NFListItem>());
                    }
                  }
                }
              }
            }
            else
            {
              if(_ExportDefinition.WithAttachments)
              {
                InsertHyperlinkTextAsHeading(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, (e.DomainObject as NFRelationColumn).StructureNode, false, "")
                  , GetTitleText(e.DomainObject as NFRelationColumn)
                  , -3);
              }
              else
              {
                InsertTextAsHeading(GetTitleText(e.DomainObject as NFRelationColumn), -3);
              }
            }
          }
          // Every relation column becomes _PreviousNodeObject, whether or not it was exported.
          _PreviousNodeObject = e.DomainObject as NFRelationColumn;
          break;
      }

      // Only annotations that are not PreElement go on to be written.
      if(DomainObjectType!=NFDomainObjectType.Annotation
        || e.DomainObject.LogicalType==(int)NFAnnotationType.PreElement)
      {
        return;
      }

      var Annotation = e.DomainObject as NFAnnotation;
      if(Annotation != null)
      {
        // Annotations of notes are never written here, and list-item annotations need
        // WithListItems.
        if(_PreviousNodeObject is NFListItem)
        {
          if((_PreviousNodeObject as NFListItem).LogicalType>=(int)NFListItemType.FootnoteTypeA
            && (_PreviousNodeObject as NFListItem).LogicalType<=(int)NFListItemType.EndnoteTypeF)
          {
            return;
          }
          if(!_ExportDefinition.WithListItems)
          {
            return;
          }
        }
        string Text = _ExportManager.RichTextManager.ConvertTextFormatAsText("application/nfrtf"
          , "text/plain"
          , Annotation.ContentText
          , null
          , true);
        // Text is written only when the plain conversion is not blank, annotations are wanted and
        // no table is involved; annotations of relation columns also need WithRelationColumns.
        // Only annotations that follow a structure node or a list item are written.
        if(!string.IsNullOrWhiteSpace(Text)
          && _ExportDefinition.WithAnnotations && !_ExportDefinition.RelationsAsTable && !_RelationTableAnalyzation)
        {
          if(!(_PreviousNodeObject is NFRelationColumn) || _ExportDefinition.WithRelationColumns)
          {
            // PreserveTextformat keeps the RTF's own formatting; otherwise the body style is
            // forced, and when that style is missing or the RTF fails, the plain text is used.
            if(_ExportDefinition.PreserveTextformat)
            {
              if(_PreviousNodeObject is NFStructureNode)
              {
                if(!InsertTextAsCommentRtf(Annotation.ContentText, false, e.LogicalDepth + 1))
                {
                  InsertTextAsCommentPlainText(Text, e.LogicalDepth + 1);
                }
              }
              else if(_PreviousNodeObject is NFListItem)
              {
                if(!InsertTextAsCommentRtf(Annotation.ContentText, false))
                {
                  InsertTextAsCommentPlainText(Text);
                }
              }
            }
            else
            {
              if(_PreviousNodeObject is NFStructureNode)
              {
                if(!InsertTextAsCommentRtf(Annotation.ContentText, true, e.LogicalDepth + 1))
                {
                  InsertTextAsCommentPlainText(Text, e.LogicalDepth + 1);
                }
              }
              else if(_PreviousNodeObject is NFListItem)
              {
                if(!InsertTextAsCommentRtf(Annotation.ContentText, true))
                {
                  InsertTextAsCommentPlainText(Text);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs the export: the template's paragraph styles are taken over, the root nodes are parsed
    /// into the document as the DOCX export parses them, the notes and the bibliography are
    /// prepared, the recorded heading styles applied, and the document is written to the target
    /// file, or handed back as TextPayload when it goes into the project.
    /// </summary>
    public NFExportResult Execute(IList<NFNode> RootNodes, NFExportDefinition ExportDefinition)
    {
      // Resets the traversal state so a new run starts with no pending table, notes or recorded
      // heading ranges; the document's own content is not cleared here.
      _ExportDefinition = ExportDefinition;
      _FirstMainChapter = true;
      _FirstParagraph = true;
      _FirstListItem = true;
      _PreviousNodeObject = null;
      _RelationTableAnalyzation = false;
      _RelationSubTableAnalyzation = false;
      _RelationTableAnalyzationStartAtLevel = -1;
      _TableData.Clear();
      _NoteListItems.Clear();
      _NoteListItemsPerChildNode.Clear();
      _SelectionsForHyperlinkHeadings.Clear();
      _StyleNames.Clear();
      // The result starts as Ok; failures surface as exceptions, not as a result code.
      var Result = new NFExportResult { ResultCode = NFExportResultCode.Ok, TargetUri = ExportDefinition.TargetUri, ExportDefinition = ExportDefinition };

      // For an existing target file, its RTF is loaded, so the export is appended to it and the
      // whole document is written back.
      if(ExportDefinition.ExportTextDocumentTarget==NFExportTextDocumentTarget.ExistingFile && File.Exists(ExportDefinition.TargetUri))
      {
        _TextControlDocument.Load(ExportDefinition.TargetUri, StreamType.RichTextFormat);
      }
      if(!string.IsNullOrWhiteSpace(ExportDefinition.DocxTemplateFilename) && File.Exists(ExportDefinition.DocxTemplateFilename))
      {
        _TextControlDocumentTemplate.Load(ExportDefinition.DocxTemplateFilename, StreamType.WordprocessingML);
        // Each template style is recorded by name and copied into the output document, so the
        // style checks elsewhere see exactly the template's styles.
        foreach(ParagraphStyle Style in _TextControlDocumentTemplate.ParagraphStyles)
        {
          _StyleNames.Add(Style.Name);
          _TextControlDocument.ParagraphStyles.Add(new ParagraphStyle(Style));
        }
      }
      CancelToken.ThrowIfCancellationRequested();

      // Sorting options go to the parser before the handler is subscribed and parsing starts.
      _Parser.SortBySortIndex = ExportDefinition.SortBySortIndex;
      _Parser.SortByTitle = ExportDefinition.SortByTitle;
      _Parser.SortByReferencedOn = ExportDefinition.SortByReferencedOn;
      _Parser.SortAscending = !ExportDefinition.SortDescending;
      // The handler is removed in finally, so a failed or cancelled run leaves no subscription
      // behind for a later run to duplicate.
      _Parser.DomainObjectParsed += Parser_DomainObjectParsed;
      try
      {
        // With a project root and WithContext, only RootNodes[0] is parsed; otherwise each root is
        // parsed as a structure node.
        if(ExportDefinition.SourceRootType==NFDomainObjectType.Project && ExportDefinition.WithContext)
        {
          _Parser.Parse(RootNodes[0] as NFProject);
        }
        else if(ExportDefinition.SourceRootType==NFDomainObjectType.StructureNode || !ExportDefinition.WithContext)
        {
          foreach(NFNode RootNode in RootNodes)
          {
            // A table still being collected from the previous root is written before the next root
            // starts, so a table never spans roots.
            if(_RelationTableAnalyzation)
            {
              _RelationTableAnalyzation = false;
              _RelationSubTableAnalyzation = false;
              _RelationTableAnalyzationStartAtLevel = -1;
              InsertRelationTable();
              _TableData.Clear();
            }
            _Parser.Parse(RootNode as NFStructureNode);
          }
        }
        // The last pending table is written after the final root.
        if(_RelationTableAnalyzation)
        {
          _RelationTableAnalyzation = false;
          InsertRelationTable();
        }
      }
      finally
      {
        _Parser.DomainObjectParsed -= Parser_DomainObjectParsed;
      }

      if(_NoteListItems.Any())
      {
        // The bibliography is built from the literature links among the collected notes.
        PrepareTxTextControlNotes(_TextControlDocument);
        AddBibliography(_TextControlDocument, _NoteListItems);
      }
      // Linked-heading ranges are styled now, after the whole document exists; a true Underline
      // maps to a single underline here.
      foreach(SelectionTupel Item in _SelectionsForHyperlinkHeadings)
      {
        _TextControlDocument.Selection = new Selection(Item.Start, Item.Length)
        {
          FormattingStyle = Item.Stylename, Italic = Item.Italic
          , Underline = Item.Underline ? FontUnderlineStyle.Single : FontUnderlineStyle.None
        };
      }

      string Payload;
      // A .txt target, matched ignoring case, is saved as plain text; any other target, or a null
      // one, is saved as RTF.
      _TextControlDocument.Save(out Payload, ExportDefinition.TargetUri!=null && ExportDefinition.TargetUri.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)
        ? StringStreamType.PlainText : StringStreamType.RichTextFormat);
      // A Project target returns the payload in the result and writes no file.
      if(ExportDefinition.ExportTextDocumentTarget==NFExportTextDocumentTarget.Project)
      {
        Result.TextPayload = Payload;
      }
      else
      {
        // File.WriteAllText overwrites the target and writes UTF-8 without a byte-order mark.
        File.WriteAllText(ExportDefinition.TargetUri, Payload);
      }
      return Result;
    }
  }
}
