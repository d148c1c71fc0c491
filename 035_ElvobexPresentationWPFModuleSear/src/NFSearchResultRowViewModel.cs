/*
 * Wraps one search hit as a bindable row, so that a node, its file and the engine's match data can
 * be shown in a result list. The constructor copies the raw hit values, scales the score and
 * chooses a localized "found in" label. It builds a page summary from the hit-highlighting markup
 * and takes the repository and project either from the repository-wide search or from the
 * structure item the search ran in. The binding properties raise change notifications only when a
 * value actually changes. Category stays unset until Refresh asks the system service for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Search
{
    public sealed class NFSearchResultRowViewModel : NFViewModelLight, IDisposable
    {
        #region Infrastructure

        public NFSearchResultRowViewModel(NFSearchViewModel SearchViewModel, NFNode node, NFFile fileobject, int docid, int score,
                                          int hitCount, string[] hitIndices, string[] hitDetails, string hitxml = "",
                                          string synopsis = "", bool containsInexactHits = false, bool title = false,
                                          bool annotation = false, bool file = false, string remarks = "", bool AsLink = false, string internalfilename = "", NFNode linkNode = null)
        {
            DocId = docid;
            File = fileobject;
            // The engine score is scaled by one hundredth, so a raw 250 becomes 2.5.
            Score = 0.01 * score;
            HitCount = hitCount;
            Remarks = remarks;
            HitHighlightingXml = hitxml;
            Synopsis = synopsis;
            ContainsInexactHits = containsInexactHits;
            // The checks are nested, so title wins over annotation and annotation wins over file;
            // if none of the three flags is set, FoundIn stays null.
            if (title)
            {
                FoundIn = SearchViewModel.Localizer.GetString("Manager.Module.Search", "SearchResultPlaceTitle");
            }
            else
            {
                if (annotation)
                {
                    FoundIn = SearchViewModel.Localizer.GetString("Manager.Module.Search", "SearchResultPlaceAnnotation");
                }
                else
                {
                    if (file)
                    {
                        FoundIn = SearchViewModel.Localizer.GetString("Manager.Module.Search", "SearchResultPlaceFile");
                    }
                }
            }
            // Both lists are always created, so a null array only leaves an empty list and
            // bindings never see null.
            HitsByWords = new List<string>();
            if (hitIndices != null)
            {
                HitsByWords.AddRange(hitIndices);
            }
            HitDetails = new List<string>();
            if (hitDetails != null)
            {
                HitDetails.AddRange(hitDetails);
            }
            // This must come after HitHighlightingXml is assigned above, because the parser reads
            // that property; hitxml must not be null, since the parser calls Split on it.
            PageNumbers = GetPageNumbersTextFromHitHighlightingXml(HitHighlightingXml);
            if (!String.IsNullOrWhiteSpace(internalfilename))
            {
                // With an internal file name the text reads like "inner.pdf : 3 (2)"; without one
                // it is only the page list, which may be empty.
                PageNumbers = internalfilename + " : " + PageNumbers;
            }
            // Assigning through the property sets _SearchViewModel, which the repository and
            // project lookups below read, so this must precede them; Node must also be set before
            // its project id is checked.
            this.SearchViewModel = SearchViewModel;
            this.Node = node;
            this.MyStructureItemViewModel = SearchViewModel.StructureItemViewModel;
            _IsLink = AsLink;
            _LinkNode = linkNode;
            if (_SearchViewModel.SearchInRepository)
            {
                this.Repository = _SearchViewModel.Repository;
            }
            else
            {
                this.Repository = _SearchViewModel.StructureItemViewModel.Repository;
            }
            // A project is resolved only for nodes with a project id; in a repository search
            // FirstOrDefault leaves Project null when no loaded project matches.
            if (Node.MyProjectId != Guid.Empty)
            {
                if (_SearchViewModel.SearchInRepository)
                {
                    Project = _SearchViewModel.ProjectsInRepository.FirstOrDefault(n => n.Id == Node.MyProjectId);
                }
                else
                {
                    Project = _SearchViewModel.StructureItemViewModel.Project;
                }
            }
        }

        #region IDisposable Implementation

        private bool _Disposed = false;

        /// <summary>
        /// Override standard dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
            // The base class is always called so its own cleanup runs, whatever this class has
            // done.
            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region Public Members

        #region Binding Properties

        NFSearchViewModel _SearchViewModel;
        public NFSearchViewModel SearchViewModel
        {
            get { return _SearchViewModel; }
            set
            {
                // Reference comparison avoids a redundant notification when the same instance is
                // assigned again; the other setters follow the same pattern.
                if (value != _SearchViewModel)
                {
                    _SearchViewModel = value;
                    RaisePropertyChanged("SearchViewModel");
                }
            }
        }
        /// <summary>
        /// Reads straight through to Node, so it needs a node to have been passed to the
        /// constructor.
        /// </summary>
        public Guid Id
        {
            get
            {
                return Node.Id;
            }
        }

        bool _IsSelected;
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                if (value != _IsSelected)
                {
                    _IsSelected = value;
                    RaisePropertyChanged("IsSelected");
                    // Called only on a real change and after the notification, with the new value.
                    SelectionChanged(_IsSelected);
                }
            }
        }

        bool _IsChecked;
        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                if (value != _IsChecked)
                {
                    _IsChecked = value;
                    RaisePropertyChanged("IsChecked");
                }
            }
        }

        bool _IsClipboardCut;
        public bool IsClipboardCut
        {
            get
            {
                return _IsClipboardCut;
            }
            set
            {
                if (value != _IsClipboardCut)
                {
                    _IsClipboardCut = value;
                    RaisePropertyChanged("IsClipboardCut");
                }
            }
        }

        /// <summary>
        /// Determines whether the node is a link from somewhere else.
        /// </summary>
        bool _IsLink;
        public bool IsLink
        {
            get
            {
                return _IsLink;
            }
            set
            {
                if (value != _IsLink)
                {
                    _IsLink = value;
                    RaisePropertyChanged("IsLink");
                }
            }
        }

        NFNode _LinkNode;
        public NFNode LinkNode
        {
            get
            {
                return _LinkNode;
            }
            set
            {
                if (value != _LinkNode)
                {
                    _LinkNode = value;
                    RaisePropertyChanged("LinkNode");
                }
            }
        }

        /// <summary>
        /// Determines whether the node has syncronous copies too.
        /// </summary>
        public bool IsSyncCopy
        {
            get
            {
                // Computed on each read and never notified, so bindings only see a new value when
                // IsLink or the node's sync group change and something re-reads it.
                return Node.SyncGroup != Guid.Empty && IsLink == false;
            }
        }

        /// <summary>
        /// Category of the node.
        /// </summary>
        NFCategory _category;
        public NFCategory Category
        {
            get
            {
                return _category;
            }
            set
            {
                if (value != _category)
                {
                    _category = value;
                    RaisePropertyChanged("Category");
                }
            }
        }

        public NFFile File { get; set; }

        public int DocId { get; set; }

        public int HitCount { get; set; }

        public List<string> HitsByWords { get; set; }

        public List<string> HitDetails { get; set; }

        public bool ContainsInexactHits { get; set; }

        public NFRepository Repository {get; set; }
        public NFProject Project { get; set; }

        public string FoundIn { get; set; }
        public double Score { get; set; }
        public string Remarks { get; set; }
        public string PageNumbers { get; set; }
        public string Synopsis { get; set; }
        public string HitHighlightingXml { get; set; }

        #endregion

        #endregion

        #region Private Members

        private void SelectionChanged(bool Selected)
        {
        }

        /// <summary>
        /// Joins each page as "page (hits)" with ", " between entries, in the order the parser
        /// yields them; pages 0 and 4 in the markup, hit twice and once, give "1 (2), 5 (1)".
        /// </summary>
        private string GetPageNumbersTextFromHitHighlightingXml(string Xml)
        {
            string txt = "";
            bool first = true;
            foreach (KeyValuePair<int, int> page in GetPageNumbersFromHitHighlightingXml(Xml))
            {
                if (!first)
                {
                    txt += ", ";
                }
                txt += String.Format("{0} ({1})", page.Key, page.Value);
                first = false;
            }
            return txt;
        }

        /// <summary>
        /// Splits on "&lt;", so each piece holds one tag's text, finds "pg=" ignoring case and
        /// reads the value up to the next space. "hit pg=2 pos=5&gt;" yields 2. A value followed
        /// directly by "&gt;" or wrapped in quotes is skipped, because there is no space or
        /// TryParse fails.
        /// </summary>
        private IEnumerable<KeyValuePair<int, int>> GetPageNumbersFromHitHighlightingXml(string Xml)
        {
            Dictionary<int, int> pagenumbers = new Dictionary<int, int>();
            //First split the xml into its xml node occurences...
            string[] xmlnodes = Xml.Split(new string[] { "<" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string xmlnode in xmlnodes)
            {
                //...and get the pagenumber's index in result (if there is one):
                int pagenumberindex = xmlnode.IndexOf("pg=", StringComparison.InvariantCultureIgnoreCase);
                if (pagenumberindex >= 0) // found 
                {
                    int pagenumberlength = xmlnode.Substring(pagenumberindex + 3).IndexOf(" ", StringComparison.InvariantCultureIgnoreCase);
                    int pagenumber = 0;
                    if (pagenumberlength >= 0 && int.TryParse(xmlnode.Substring(pagenumberindex + 3, pagenumberlength), out pagenumber))
                    {
                        // Keys are the parsed page plus one and values count the hits on that
                        // page, so two tags with pg=2 give key 3 with count 2.
                        if (!pagenumbers.ContainsKey(pagenumber + 1))
                        {
                            pagenumbers.Add(pagenumber + 1, 1);
                        }
                        else
                        {
                            pagenumbers[pagenumber + 1]++;
                        }
                    }
                }
            }
            return pagenumbers;
        }

        /// <summary>
        /// Must be called explicitly to fill Category; links pass true to GetFullCategoryName so
        /// their category name is built differently from a plain node's.
        /// </summary>
        public void Refresh()
        {
            if (IsLink)
            {
                Category = _SearchViewModel.SystemService.GetCategory(Node.DomainObjectType, Node.GetFullCategoryName(true));
            }
            else
            {
                Category = _SearchViewModel.SystemService.GetCategory(Node.DomainObjectType, Node.GetFullCategoryName(false));
            }
        }

        /// <summary>
        /// Gives the quoted node title, or "?" when there is no node, which keeps debugger and log
        /// output usable.
        /// </summary>
        public override string ToString()
        {
            if (Node != null)
            {
                return "'" + Node.Title + "'";
            }
            else
            {
                return "?";
            }
        }
        #endregion
    }
}
