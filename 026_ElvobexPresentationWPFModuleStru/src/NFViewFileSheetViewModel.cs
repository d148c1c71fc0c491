/*
 * Lets the user enter a sheet number across the PDF documents attached to the selected node's list
 * items, then opens the matching page. Initialize keeps each item's first attachment that has a
 * document and TargetType 30, then loads each document. For every PDF it adds the sheet count to a
 * running total, stored as a key in _DoubleSidedMap, and appends the attachment to _Attachments at
 * the same position. Setting SheetNumber picks the first entry whose total reaches that sheet,
 * which sets _AttachmentListIndex and SideSelection. Both page commands convert the sheet into a
 * page of that document, publish a clone through NFViewDocumentByAttachmentEvent and close View.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Globalization;
using System.Windows.Input;
using Elvobex.Common;
using Elvobex.Tools;
using System.Collections.Generic;
using System.Linq;

namespace Elvobex.Presentation.WPF.Module.Structures
{
    [Export(typeof(NFViewFileSheetViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFViewFileSheetViewModel : NFViewModel
    {
        // private members
        private bool _Disposed;
        private string _SheetText = "";
        /// <summary>
        /// Placeholder upper bound until Initialize sets it to the total number of sheets.
        /// </summary>
        private double _MaxSheetNumber = 10;
        private double _SheetNumber = 0;
        private bool _SideSelection = false;
        private bool _FrontPage = true;
        private bool _BackPage = false;

        /// <summary>
        /// The key is the running sheet total after a document; the value is whether that document
        /// is double-sided. A document that adds no sheets, such as one with PageCount 0, would
        /// repeat the previous key, so it is skipped together with its attachment.
        /// </summary>
        private readonly Dictionary<int, bool> _DoubleSidedMap;
        private readonly IList<NFAttachment> _Attachments;
        /// <summary>
        /// -1 means no document is selected, which disables both commands through CanFrontPage.
        /// </summary>
        private int _AttachmentListIndex = -1;

        public NFViewFileSheetViewModel()
            : base(true)
        {
            _DoubleSidedMap = new Dictionary<int, bool>();
            _Attachments = new List<NFAttachment>();

            FrontPageCommand = new DelegateCommand(OnFrontPage, CanFrontPage);
            BackPageCommand = new DelegateCommand(OnBackPage, CanBackPage);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;
        }


        public INFViewFileSheetView View { get; set; }

        public string SheetText
        {
            get
            {
                return _SheetText;
            }
            set
            {
                if (_SheetText != value)
                {
                    _SheetText = value;
                    RaisePropertyChanged("SheetText");
                }
            }
        }

        public double SheetNumber
        {
            get
            {
                return _SheetNumber;
            }
            set
            {
                if (value != _SheetNumber)
                {
                    _SheetNumber = value;
                    RaisePropertyChanged("SheetNumber");
                    int i = 0;
                    // Fractional sheet numbers are truncated, so 4.7 looks up sheet 4.
                    int pageNumber = (int)_SheetNumber;

                    // Example with entries 3→true and 8→false: sheet 5 fails 5 ≤ 3, then matches 8
                    // at i = 1, selecting the second attachment as single-sided. A sheet above
                    // every key leaves the index and SideSelection as they were.
                    foreach (KeyValuePair<int, bool> keyValuePair in _DoubleSidedMap)
                    {
                        if (pageNumber <= keyValuePair.Key)
                        {
                            this.SideSelection = keyValuePair.Value;
                            RaisePropertyChanged("SideSelection");
                            // Only attachments that produced a map entry are kept in the list, so
                            // the map index equals the list index.
                            _AttachmentListIndex = i;
                            break;
                        }
                        i++;
                    }

                    ((DelegateCommand)this.FrontPageCommand).RaiseCanExecuteChanged();
                    ((DelegateCommand)this.BackPageCommand).RaiseCanExecuteChanged();

                }
            }
        }


        public double MaxSheetNumber
        {
            get
            {
                return _MaxSheetNumber;
            }
            set
            {
                if (value != _MaxSheetNumber)
                {
                    _MaxSheetNumber = value;
                    RaisePropertyChanged("MaxSheetNumber");
                }
            }
        }


        public bool SideSelection
        {
            get
            {
                return _SideSelection;
            }
            set
            {
                if (value != _SideSelection)
                {
                    _SideSelection = value;
                    RaisePropertyChanged("SideSelection");
                }
            }
        }
        
        public bool FrontPage
        {
            get
            {
                return _FrontPage;
            }
            set
            {
                if(value != _FrontPage)
                {
                    _FrontPage = value;
                    RaisePropertyChanged("FrontPage");
                }
            }
        }

        public bool BackPage
        {
            get
            {
                return _BackPage;
            }
            set
            {
                if (value != _BackPage)
                {
                    _BackPage = value;
                    RaisePropertyChanged("BackPage");
                }
            }
        }
        
        public ICommand FrontPageCommand { get; private set; }

        public ICommand BackPageCommand { get; private set; }

        private void OnFrontPage()
        {
            // Works on a clone so the stored attachment keeps its original TargetValue1 for later
            // sheet computations.
            NFAttachment attachment = this._Attachments[this._AttachmentListIndex].CreateClone(true);
            // The clone is tied to the repository of the active open structure item.
            attachment.MyRepositoryId = base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;

            int pageNumber;
            // The stored TargetValue1 is parsed as an integer and subtracted from the sheet;
            // int.Parse throws on non-numeric text. Example with TargetValue1 "5" and sheet 7:
            // double-sided gives (7 − 5) × 2 + 1 = 5, and single-sided gives 7 − 5 + 1 = 3.
            if (this.SideSelection)
            {
                pageNumber = ((int)this.SheetNumber - int.Parse(attachment.TargetValue1)) * 2 + 1;
            }
            else
            {
                pageNumber = (int)this.SheetNumber - int.Parse(attachment.TargetValue1) + 1;
            }

            // The clone's target is rewritten to the computed page, in both TargetValue1 and Page.
            attachment.TargetType = 1;
            attachment.TargetValue1 = pageNumber.ToString(CultureInfo.InvariantCulture);
            attachment.Page = pageNumber;

            // Subscribers of NFViewDocumentByAttachmentEvent receive the clone, and the dialog
            // then closes.
            base.EventAggregator.GetEvent<NFViewDocumentByAttachmentEvent>().Publish(attachment);

            this.View.Close();
        }

        private bool CanFrontPage()
        {
            // Guards the list lookup in both handlers.
            return _AttachmentListIndex >= 0 && _AttachmentListIndex < _Attachments.Count;
        }

        private void OnBackPage()
        {
            NFAttachment attachment = this._Attachments[this._AttachmentListIndex].CreateClone(true);
            attachment.MyRepositoryId = base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;

            // The back side is the page after the front: with TargetValue1 "5" and sheet 7, (7 −
            // 5) × 2 + 2 = 6.
            int pageNumber = ((int)this.SheetNumber - int.Parse(attachment.TargetValue1)) * 2 + 2;

            attachment.TargetType = 1;
            attachment.TargetValue1 = pageNumber.ToString(CultureInfo.InvariantCulture); 
            attachment.Page = pageNumber;

            base.EventAggregator.GetEvent<NFViewDocumentByAttachmentEvent>().Publish(attachment);

            this.View.Close();
        }

        private bool CanBackPage()
        {
            // The back side is offered only for double-sided documents.
            return SideSelection && CanFrontPage();
        }

        public void Initialize()
        {
            // Shows the wait cursor while documents are loaded; it is cleared at the end of the
            // method.
            Mouse.OverrideCursor = Cursors.Wait;

            int alreadyPassedPages = 0;
            this._DoubleSidedMap.Clear();
            this._Attachments.Clear();

            // The as cast yields null for any other node type. In that case nothing is collected
            // and the maximum becomes 0.
            NFStructureNode node = base.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode() as NFStructureNode;

            if (node != null && node.LogicalType == 11)
            {
                // Items are taken in SortIndex order, which fixes the order of the documents and
                // thus their sheet ranges.
                var results = node.RelationColumns[0].ListItems.OrderBy(n => n.SortIndex);

                foreach (NFListItem item in results)
                {
                    if (item.Attachments.Any() && item.Attachments[0].DocumentId != Guid.Empty && item.Attachments[0].TargetType == 30)
                    {
                        _Attachments.Add(item.Attachments[0]);
                    }                        
                }
            }

            // _Attachments serves as a staging list: it is copied out, cleared, and refilled below
            // only with attachments whose PDF produced a new map entry. This keeps it aligned with
            // _DoubleSidedMap.
            List<NFAttachment> allAttachments = _Attachments.ToList();
            this._Attachments.Clear();

            foreach (NFAttachment nfAttachment in allAttachments)
            {
                if (nfAttachment.DocumentId != Guid.Empty)
                {
                    // One repository call per attachment, against the active structure item's
                    // engine and repository.
                    NFDocument document = base.RepositoryService.GetDocument(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, nfAttachment.DocumentId, true, true, true);

                    // Only the document's first file counts, and only when its extension is .pdf
                    // in any letter case; other documents add no sheets.
                    if (document != null && document.Files.Any() && document.Files[0].Extension.ToLower() == ".pdf")
                    {
                        if (document.Files[0].DoubleSided)
                        {
                            // Double-sided sheets are pages divided by two, rounded up: PageCount
                            // 5 gives 5 / 2 + 5 % 2 = 2 + 1 = 3.
                            alreadyPassedPages = alreadyPassedPages + (document.Files[0].PageCount / 2 + document.Files[0].PageCount % 2);

                            if (!_DoubleSidedMap.ContainsKey(alreadyPassedPages))
                            {
                                _DoubleSidedMap.Add(alreadyPassedPages, true);
                                _Attachments.Add(nfAttachment);
                            }

                        }
                        else
                        {
                            // Single-sided documents use one sheet per page.
                            alreadyPassedPages = alreadyPassedPages + document.Files[0].PageCount;

                            if (!_DoubleSidedMap.ContainsKey(alreadyPassedPages))
                            {
                                _DoubleSidedMap.Add(alreadyPassedPages, false);
                                _Attachments.Add(nfAttachment);
                            }
                        }
                    }
                }
            }

            // Set before MaxSheetNumber so sheet 1 is looked up against the freshly built map; the
            // old index and sheet are reset first so the lookup always runs.
            this._AttachmentListIndex = -1;
            this._SheetNumber = 0;
            this.SheetNumber = 1;
            // Total sheets across all kept PDFs, or 0 when none were found.
            this.MaxSheetNumber = alreadyPassedPages;
            // The sheet text shows the maximum as a whole number, formatted with the invariant
            // culture.
            this.SheetText = string.Format(Strings.NFViewFileSheetViewModel_Initialize_Blattnummer__1____0___, this.MaxSheetNumber.ToString("F0", CultureInfo.InvariantCulture));

            Mouse.OverrideCursor = null;        
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
