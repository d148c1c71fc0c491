/*
 * Drives a rich-text editor pane that shows and edits the NF-format annotation of whichever
 * project node, structure node, relation column or list item is currently selected, and saves
 * edits through the infrastructure and repository services. Selection events from the event
 * aggregator reach NodeSelected. It picks or creates the annotation, then assigns Annotation,
 * which saves the previously shown text, loads the new text into the view and restores its scroll
 * position, and then assigns Node, which saves a modified previous node. A 60-second timer,
 * enabled only for a writable loaded annotation, pushes periodic saves of edited content onto the
 * UI thread. Selection subscriptions follow the pane's visibility, while the docking events stay
 * subscribed from construction until Dispose; commands create and link footnotes, endnotes and
 * literature entries, and CreateMsWordNotes turns marked fields in a Word file into real notes.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Documents.Model;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// VM Klasse für die NFTextEditorView.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(INFTextEditorViewModel))]
    public sealed class NFTextEditorViewModel : NFViewModel, INFTextEditorViewModel, INFShutDownSubscriber, INFAllProjectsClosedSubscriber, INFProjectClosedSubscriber
    {
        /// <summary>
        /// Guards the unsubscribe block in Dispose so that a second Dispose call does not
        /// unsubscribe again; it is set after the block whether or not the block ran.
        /// </summary>
        bool _Disposed;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public NFTextEditorViewModel()
            : base(true)
        {
            // Both services are resolved from the global service locator when the instance is
            // built, not injected, so a container must be configured before this view model is
            // constructed.
            this.ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            this.RichTextManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();

            // Content change notifications start enabled; Clear and NodeSelected switch them off
            // while they replace the editor content and switch them back on afterwards.
            this.ContentChangeEvents = true;

            // The scroll cache is keyed by annotation Id and holds the pair returned by
            // View.GetScrollPosition, so returning to an annotation restores where the user left
            // it.
            this.ScrollPositions = new Dictionary<Guid, Tuple<double, double>>();

            // GetSettings below reads the same key again, so this first read only matters if
            // GetSettings is overridden or throws before reaching it.
            this.IsVisible = this.SystemService.GetBoolSetting("TextEditorWindowVisible", false);

            // The timer fires every 60 000 ms but starts disabled; the Annotation setter turns it
            // on only after a writable annotation has loaded, and turns it off on every
            // assignment.
            _SaveTimer = new System.Timers.Timer(TimeSpan.FromSeconds(60D).TotalMilliseconds)
            {
                Enabled = false
            };
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
            // SaveTimer_Elapsed hands its work to the UI dispatcher instead of touching the view
            // directly.
            _SaveTimer.Elapsed += SaveTimer_Elapsed;

            // Settings are applied through the property setters, so setters that guard with View
            // != null simply store the value while no view is attached yet.
            GetSettings();

            // The three docking and visibility subscriptions are made here and released only in
            // Dispose, not in UnsubscribeFromEvents, because the docking handlers are the ones
            // that switch the other subscriptions on and off when the pane is shown or closed.
            this.EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);

            this.EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);

            this.EventAggregator.GetEvent<NFWinFormControlsVisibilityEvent>().Subscribe(WinFormControlsVisibility, ThreadOption.UIThread);

            // Subscribing runs Initialize through ResetSecondaryViews, which clears state and, if
            // a project is active, tries to load the current selection; NodeSelected returns at
            // once while View is still null.
            SubscribeToEvents();

            // Each command pairs an execute method with a CanExecute predicate;
            // UpdateCommandStates must be called whenever Node, DocumentMode, ContentEdited or
            // read-only state change so that bound buttons re-query them.
            this.OpenDocumentCommand = new DelegateCommand(OnOpenDocument, CanOpenDocument);
            this.ManageDocumentCommand = new DelegateCommand(OnManageDocument, CanManageDocument);
            this.AsDocumentCommand = new DelegateCommand(OnAsDocument, CanAsDocument);
            this.AsCommentCommand = new DelegateCommand(OnAsComment, CanAsComment);
            this.InsertFootnoteCommand = new DelegateCommand(OnInsertFootnote, CanInsertFootnote);
            this.InsertEndnoteCommand = new DelegateCommand(OnInsertEndnote, CanInsertEndnote);
            this.InsertLiteratureLinkCommand = new DelegateCommand(OnInsertLiteratureLink, CanInsertLiteratureLink);
            this.InsertReferenceFootnoteCommand = new DelegateCommand(OnInsertReferenceFootnote, CanInsertReferenceFootnote);
            this.InsertReferenceEndnoteCommand = new DelegateCommand(OnInsertReferenceEndnote, CanInsertReferenceEndnote);
            this.GotoNoteCommand = new DelegateCommand(OnGotoNote, CanGotoNote);
            this.HelpCommand = new DelegateCommand(OnHelp, CanHelp);
        }

        /// <summary>
        /// Dispose-Methode.
        /// </summary>
        /// <param name="disposing">Flag, das angibt ob die Ressourcen auch verwaltet freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the subscriptions are released here; the save timer is not touched by this
            // method.
            if (!_Disposed)
            {
                // Dieses ViewModel vom EventAggregator abmelden
                this.EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);

                this.EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);

                this.EventAggregator.GetEvent<NFWinFormControlsVisibilityEvent>().Unsubscribe(WinFormControlsVisibility);

                // Events abmelden.
                UnsubscribeFromEvents();
            }

            _Disposed = true;

            // The base Dispose runs on every call, even when this class's own cleanup was already
            // done.
            base.Dispose(disposing);
        }

        #region Properties / Felder

        /// <summary>
        /// View.
        /// </summary>
        public INFTextEditorView View
        {
            get;
            set;
        }

        /// <summary>
        /// Flag, das angibt ob die View gerade sichtbar ist, was nicht unbedingt IsVisible entspricht.
        /// ViewVisible bezieht sich nur auf eine Darstellung in irgend einem Bereich.
        /// Sie kann nach wie vor geschlossen sein. ViewVisible bezieht sich nur auf eine Darstellung beziehungsweise ein Layout.
        /// </summary>
        public bool ViewVisible
        {
            get
            {
                // Visibility is read live from the view each time, so the getter needs View to be
                // assigned.
                return !View.Hidden();
            }
            set
            {
                // Sichtbar ist die View, wenn sie nicht versteckt ist.
                if (!View.Hidden() != value)
                {
                    // Showing first clears any stale node and annotation, then subscribes to
                    // selection events and reloads the active project's current selection so the
                    // pane opens with content.
                    if (value)
                    {
                        Clear();

                        View.Show();

                        SubscribeToEvents();

                        if (this.InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
                        {
                            ProjectActivated(this.InfrastructureClientService.ActiveOpenStructureItemViewModel);
                        }
                    }
                    else
                    {
                        // Clear runs before the view is hidden so the node and annotation setters
                        // can still save pending edits while the editor holds the text; afterwards
                        // selection events stop reaching this view model.
                        Clear();

                        UnsubscribeFromEvents();

                        View.Hide();
                    }

                    // The notification fires only when the visibility really changed, because the
                    // whole block is skipped when the requested state equals the current one.
                    RaisePropertyChanged(nameof(ViewVisible));
                }
            }
        }

        /// <summary>
        /// Der Titel der View.
        /// </summary>
        public string Title
        {
            get
            {
                // The title comes from the localized resource table, so it follows the UI culture.
                return Strings._D4ECA569_23B1_4F8D_9AE8_FD93A322E4C6;
            }
        }

        private string _Uri = "";

        private bool _UriIsReadOnly = true;

        private bool _ViewVisible = true;

        private bool _HorizontalRulerVisible = true;

        private bool _VerticalRulerVisible = true;

        private bool _StatusBarVisible = true;

        private bool _TextEditorVisible = true;

        public INFProjectController ProjectController { get; private set; }

        /// <summary>
        /// Used to convert annotation text between MIME formats, both for comparing old and new
        /// content as plain text and for turning plain titles into NF rich text for new note
        /// annotations.
        /// </summary>
        public INFRichTextManager RichTextManager { get; set; }

        private NFNode _Node;
        public NFNode Node
        {
            get { return _Node; }
            set
            {
                // Assigning the same instance does nothing; a different one (including null) first
                // persists the outgoing node if needed.
                if (value != _Node)
                {
                    // Den Knoten speichern.
                    if (_Node != null)
                    {
                        // The outgoing node is saved when it is Modified or Added; otherwise it is
                        // still saved when the current Annotation is Modified or Added. In
                        // NodeSelected the Annotation has already been switched before Node is
                        // set, so the annotation checked there is the newly chosen one.
                        if (_Node.State == NFEntityState.Modified || _Node.State == NFEntityState.Added)
                        {
                            SaveNode();
                        }
                        else if (this.Annotation != null)
                        {
                            // SaveNode itself returns early for read-only projects, missing nodes
                            // and objects no longer present in the repository.
                            if (this.Annotation.State == NFEntityState.Modified || this.Annotation.State == NFEntityState.Added)
                            {
                                SaveNode();
                            }
                        }
                    }

                    // IsEnabled follows whether a node is present, so clearing the node disables
                    // the editor.
                    _Node = value;
                    this.RaisePropertyChanged(nameof(Node));

                    // Die View aktivieren/deaktivieren.
                    IsEnabled = (value != null);
                }
            }
        }

        private NFFile _File;

        private byte[] _FileSourceImage;

        private NFAttachmentTargetType _SelectedTargetType;

        private NFAttachment _Attachment;

        private NFRelationColumnViewModel _SelectedRelationColumn;

        private bool _AttachmentToFile;

        private NFAnnotation _Annotation;
        public NFAnnotation Annotation
        {
            get { return _Annotation; }
            set
            {
                // Der TimerTask wird angehalten, da ein neuer Inhalt gewählt wurde.
                _SaveTimer.Enabled = false;
                
                // The block runs for a different non-null annotation or for null replacing a
                // non-null one; assigning the same annotation again, or null over null, changes
                // nothing except that the save timer is now off.
                if ((value != null && !value.Equals(_Annotation)) ||
                    (value == null && _Annotation != null))
                {

                    // Den Anmerkungstext speichern.
                    // Ansonsten kann es sein, dass der Text überschrieben wird, weil der Text verwendet wird, wenn keine Annotation da ist.
                    if (_Annotation != null)
                    {
                        // A null text is replaced by an empty string and the annotation is marked
                        // modified, so the plain-text conversion and comparison below always
                        // receive a string.
                        if (_Annotation.ContentText == null)
                        {
                            _Annotation.ContentText = "";
                            _Annotation.Modified(true);
                        }

                        // Den ScrollViewer Wert speichern
                        if (ScrollPositions.ContainsKey(_Annotation.Id))
                        {
                            // The outgoing annotation's scroll position is stored before the view
                            // is reloaded, overwriting any older entry for the same Id.
                            ScrollPositions[_Annotation.Id] = View.GetScrollPosition();
                        }
                        else
                        {
                            ScrollPositions.Add(_Annotation.Id, View.GetScrollPosition());
                        }

                        string oldText;
                        // Both texts are compared as plain text; the old one is saved if it
                        // differs from the new one or if the editor content was edited.
                        // Stored formatting-only differences alone do not trigger a save.
                        oldText = this.RichTextManager.ConvertTextFormatAsText(_Annotation.ContentTextMimeFormat, "text/plain", _Annotation.ContentText, null, true);

                        // When switching to another annotation the old one is saved only if the
                        // plain texts differ or the editor was edited; for example a bold "Hello"
                        // replaced by a plain "Hello" with ContentEdited false is not saved. When
                        // switching to null it is saved unconditionally.
                        if (value != null)
                        {
                            string newText;
                            newText = this.RichTextManager.ConvertTextFormatAsText(value.ContentTextMimeFormat, "text/plain", value.ContentText, null, true);

                            // ContentEdited is reset after a save so the timer and the next switch
                            // do not save the same edit again.
                            if (!oldText.Equals(newText) || this.ContentEdited)
                            {
                                // Den RtfContent in der TextEditor View speichern und RefreshRtfContent von TextEditorView aufrufen.
                                // Der aktuelle Text wird in der VolltextEditor View in den Annotation-Text übertragen.
                                View.RefreshAnnotationText();

                                // Die Annotation wird gespeichert.
                                this.InfrastructureClientService.CurrentAnnotation = _Annotation;
                                // SaveCurrentAnnotation works on
                                // InfrastructureClientService.CurrentAnnotation, which is why the
                                // outgoing annotation is put there first; at this point
                                // _Annotation still holds the old value.
                                this.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);

                                this.ContentEdited = false;
                            }
                        }
                        else
                        {
                            // Den RtfContent in der TextEditor View speichern und RefreshRtfContent von TextEditorView aufrufen.
                            // Der aktuelle Text wird in der VolltextEditor View in den Annotation-Text übertragen.
                            View.RefreshAnnotationText();

                            // Die Annotation wird gespeichert.
                            this.InfrastructureClientService.CurrentAnnotation = _Annotation;
                            this.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);

                            this.ContentEdited = false;
                        }
                    }


                    // The field changes only after the old annotation has been saved, because the
                    // save code above relies on _Annotation still pointing to the outgoing one.
                    _Annotation = value;
                    // Property change for Annotation is raised only while the pane is shown, so a
                    // hidden pane's bindings are not refreshed.
                    if (ViewVisible)
                    {
                        RaisePropertyChanged(nameof(Annotation));
                    }

                    if (_Annotation != null)
                    {
                        // LogicalType 1 switches the editor into document mode; OnAsDocument and
                        // OnAsComment write 1 and 0 into the same field.
                        this.DocumentMode = (_Annotation.LogicalType == 1);

                        bool contentModified = false;
                        // The view returns false when the text cannot be loaded, and sets
                        // contentModified when loading changed the text, for example by converting
                        // an older format.
                        if (View.LoadStringInTextEditor(_Annotation.ContentText, _Annotation.Culture, ref contentModified, true))
                        {
                            if (DocumentMode)
                            {
                                // Die Fußnoten der Word-Datei auslesen und ins TextEditorView einfügen.
                                View.CreateUpdateNotes(contentModified, ref contentModified, true);
                            }

                            // Wenn der Text geändert wurde, muss es gespeichert werden, weil der Text im TextEditorView nicht mit dem
                            // in der DB übereinstimmen muss. Das trifft zum Beispiel beim laden von Dokumenten oder fachgebietsspezifischer
                            // Änderungen zu.
                            if (contentModified && !NFIntegrationContext.ESTA_ANY)
                            {
                                // Den RtfContent in der TextEditor View speichern und RefreshRtfContent von TextEditorView aufrufen.
                                // Der aktuelle Text wird in der VolltextEditor View in den Annotation-Text übertragen.
                                _Annotation.ContentText = View.GetRtfContentFromTextEditor(true);
                                // The text read back from the editor is stored in the NF rich-text
                                // format and the MIME type is updated with it, so later
                                // conversions treat it correctly.
                                _Annotation.ContentTextMimeFormat = "application/nfrtf";

                                // Annotation als geändert markieren.
                                if (_Annotation.State == NFEntityState.Unchanged)
                                {
                                    // Only Unchanged becomes Modified; an Added annotation keeps
                                    // its state so it is still inserted rather than updated.
                                    _Annotation.State = NFEntityState.Modified;
                                }

                                // Die Annotation wird gespeichert.
                                RepositoryService.SaveAnnotation(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, _Annotation, false, false);
                            }

                            // Die View aktivieren/deaktivieren.
                            IsEnabled = true;

                            // The editor is read-only if the annotation itself is read-only or the
                            // active project is read-only; with no active project only the
                            // annotation flag counts.
                            bool readOnly = _Annotation.ReadOnly || (this.InfrastructureClientService.ActiveOpenStructureItemViewModel != null && this.InfrastructureClientService.ActiveOpenStructureItemViewModel.IsReadOnly);
                            View.SetTextEditorReadOnly(readOnly);

                            // Den ScrollViewer Position wieder wiederherstellen
                            if (ScrollPositions.ContainsKey(_Annotation.Id))
                            {
                                // A scroll position exists only if this annotation was shown
                                // before in this session; otherwise the view keeps the position it
                                // loaded with.
                                View.SetScrollPosition(ScrollPositions[_Annotation.Id]);
                            }

                            // Autosave runs only for editable content, so read-only annotations
                            // never start the timer.
                            _SaveTimer.Enabled = !readOnly;
                        }
                        else
                        {
                            // When loading fails the annotation is dropped and the method returns
                            // early, skipping the undo baseline, the command-manager reset and the
                            // style refresh below.
                            _Annotation = null;
                            this.InfrastructureClientService.CurrentAnnotation = null;

                            // Die View aktivieren/deaktivieren.
                            IsEnabled = false;

                            View.SetTextEditorReadOnly(true);

                            return;
                        }
                    }
                    else
                    {
                        // Switching to null clears the editor content, disables the view and makes
                        // it read-only; the early return skips the trailing bookkeeping, which
                        // only applies to a loaded annotation.
                        _Annotation = null;
                        this.InfrastructureClientService.CurrentAnnotation = null;

                        // Den RtfContent löschen.
                        View.ClearTextEditor(true);

                        // Die View aktivieren/deaktivieren.
                        IsEnabled = false;

                        View.SetTextEditorReadOnly(true);

                        return;
                    }

                    // Reached only after a successful load, so the shared current annotation and
                    // the text baseline always refer to the annotation now in the editor.
                    this.InfrastructureClientService.CurrentAnnotation = _Annotation;
                    // This baseline is the "before" value passed to the command manager by
                    // ProcessDocumentOpened for undo of annotation text.
                    this.InfrastructureClientService.AnnotationTextBeforeFirstChange = (_Annotation != null) ? _Annotation.ContentText : "";

                    // Da der Anmerkungstext gewechselt wird, sollen Undo/Redo Funktionen dafür zurückgesetzt werden.
                    this.CommandManager.AnnotationTextChanged = false;

                    // Die View aktivieren/deaktivieren.
                    IsEnabled = (value != null);

                    // Setting the flag to false and back to true raises two property changes,
                    // making bound controls reapply the default style for the new content even
                    // though the final value is unchanged.
                    UseDefaultStyleSettings = false;
                    UseDefaultStyleSettings = true;
                }
            }
        }

        private bool _ContentEdited;
        public bool ContentEdited
        {
            get
            {
                return _ContentEdited;
            }
            set
            {
                // Each real change updates dependent command states, since the edited flag is part
                // of the editor's command state.
                if (value != _ContentEdited)
                {
                    _ContentEdited = value;
                    RaisePropertyChanged(nameof(ContentEdited));

                    UpdateCommandStates();
                }
            }
        }

        private bool _DocumentMode;
        public bool DocumentMode
        {
            get
            {
                return _DocumentMode;
            }
            set
            {
                // The view is told about the mode change and all CanExecute predicates are
                // re-evaluated, because DocumentMode disables every insert-note command and swaps
                // which of AsDocument and AsComment is available.
                if (value != _DocumentMode)
                {
                    _DocumentMode = value;
                    RaisePropertyChanged(nameof(DocumentMode));

                    // Die TextEditorView über den Status informieren
                    View.SetDocumentMode(_DocumentMode);

                    UpdateCommandStates();
                }
            }
        }

        public bool RtfReadOnly
        {
            get
            {
                // Without an active structure item or a loaded annotation this returns false;
                // otherwise either the project or the annotation being read-only makes the content
                // read-only.
                return MyStructureItemViewModel != null && Annotation != null && (MyStructureItemViewModel.IsReadOnly || Annotation.ReadOnly);
            }
        }

        /// <summary>
        /// Default style values used by the view; they are refreshed for each new annotation
        /// through the UseDefaultStyleSettings toggle in the Annotation setter.
        /// </summary>
        private FontFamily _DefaultFontFamily = new FontFamily("Arial");
        public FontFamily DefaultFontFamily
        {
            get
            {
                return _DefaultFontFamily;
            }
            set
            {
                if (value != _DefaultFontFamily)
                {
                    _DefaultFontFamily = value;

                    this.RaisePropertyChanged(nameof(DefaultFontFamily));
                }
            }
        }

        /// <summary>
        /// The field holds the size in points; the getter hands it out converted to
        /// device-independent pixels, so 11 pt becomes 11 × 96 / 72 ≈ 14.67 DIP, while the setter
        /// stores whatever it receives without converting back.
        /// </summary>
        private double _DefaultFontSize = 11;
        public double DefaultFontSize
        {
            get
            {
                return Unit.PointToDip(_DefaultFontSize);
            }
            set
            {
                _DefaultFontSize = value;

                this.RaisePropertyChanged(nameof(DefaultFontSize));
            }
        }

        private System.Windows.FontStyle _DefaultFontStyle = System.Windows.FontStyles.Normal;
        public System.Windows.FontStyle DefaultFontStyle
        {
            get
            {
                return _DefaultFontStyle;
            }
            set
            {
                if (value != _DefaultFontStyle)
                {
                    _DefaultFontStyle = value;

                    this.RaisePropertyChanged(nameof(DefaultFontStyle));
                }
            }
        }

        private System.Windows.FontWeight _DefaultFontWeight = System.Windows.FontWeights.Normal;
        public System.Windows.FontWeight DefaultFontWeight
        {
            get
            {
                return _DefaultFontWeight;
            }
            set
            {
                if (value != _DefaultFontWeight)
                {
                    _DefaultFontWeight = value;

                    this.RaisePropertyChanged(nameof(DefaultFontWeight));
                }
            }
        }

        /// <summary>
        /// Bound by the view; the Annotation setter flips it off and on to force a refresh of the
        /// default style.
        /// </summary>
        private bool _UseDefaultStyleSettings = true;
        public bool UseDefaultStyleSettings
        {
            get
            {
                return _UseDefaultStyleSettings;
            }
            set
            {
                if (value != _UseDefaultStyleSettings)
                {
                    _UseDefaultStyleSettings = value;

                    this.RaisePropertyChanged(nameof(UseDefaultStyleSettings));
                }
            }
        }

        private bool _ContextIsListItem;
        public bool ContextIsListItem
        {
            get
            {
                return _ContextIsListItem;
            }
            set
            {
                if (value != _ContextIsListItem)
                {
                    _ContextIsListItem = value;
                    RaisePropertyChanged(nameof(ContextIsListItem));
                }
            }
        }

        private bool _MenuMinimized;

        private bool _RibbonMinimized;

        /// <summary>
        /// Other code can check this flag to tell changes caused by loading or clearing content
        /// apart from user edits; it is false while Clear and NodeSelected replace the text.
        /// </summary>
        public bool ContentChangeEvents { get; set; }

        /// <summary>
        /// Persisted under TextEditorRibbonMinimized by SaveSettings and read back in GetSettings.
        /// </summary>
        public bool RibbonMinimized
        {
            get
            {
                return _RibbonMinimized;
            }
            set
            {
                if (value != _RibbonMinimized)
                {
                    _RibbonMinimized = value;

                    this.RaisePropertyChanged(nameof(RibbonMinimized));
                }
            }
        }

        private bool _RibbonKeyTipsEnabled;
        public bool RibbonKeyTipsEnabled
        {
            get
            {
                return _RibbonKeyTipsEnabled;
            }
            set
            {
                if (value != _RibbonKeyTipsEnabled)
                {
                    _RibbonKeyTipsEnabled = value;

                    this.RaisePropertyChanged(nameof(RibbonKeyTipsEnabled));
                }
            }
        }

        /// <summary>
        /// Bestimmt, ob das horizontale Lineal angezeigt werden soll/angezeigt wird.
        /// </summary>
        public bool HorizontalRulerVisible
        {
            get
            {
                return _HorizontalRulerVisible;
            }
            set
            {
                if (value != _HorizontalRulerVisible)
                {
                    _HorizontalRulerVisible = value;

                    this.RaisePropertyChanged(nameof(HorizontalRulerVisible));
                }
            }
        }

        /// <summary>
        /// Bestimmt, ob das vertikale Lineal angezeigt werden soll/angezeigt wird.
        /// </summary>
        public bool VerticalRulerVisible
        {
            get
            {
                return _VerticalRulerVisible;
            }
            set
            {
                if (value != _VerticalRulerVisible)
                {
                    _VerticalRulerVisible = value;

                    this.RaisePropertyChanged(nameof(VerticalRulerVisible));
                }
            }
        }

        /// <summary>
        /// Bestimmt, ob die StatusBar angezeigt werden soll/angezeigt wird.
        /// </summary>
        public bool StatusBarVisible
        {
            get
            {
                return _StatusBarVisible;
            }
            set
            {
                if (value != _StatusBarVisible)
                {
                    _StatusBarVisible = value;

                    this.RaisePropertyChanged(nameof(StatusBarVisible));
                }
            }
        }

        public bool TextEditorVisible
        {
            get
            {
                return _TextEditorVisible;
            }
            set
            {
                if (value != _TextEditorVisible)
                {
                    _TextEditorVisible = value;

                    this.RaisePropertyChanged(nameof(TextEditorVisible));
                }
            }
        }

        /// <summary>
        /// Defaults to 100; the setter keeps the value at 40 or above and persists each accepted
        /// change immediately.
        /// </summary>
        private int _ZoomFactor = 100;
        /// <summary>
        /// Enthält den Zoomfaktor.
        /// </summary>
        public int ZoomFactor
        {
            get
            {
                return _ZoomFactor;
            }
            set
            {
                // Values equal to the current zoom are ignored, so no refresh and no settings
                // write happen for them.
                if (value != _ZoomFactor)
                {
                    _ZoomFactor = value;
                    RaisePropertyChanged(nameof(ZoomFactor));

                    // Values below 40 are clamped: for 25 the property is first raised with 25,
                    // then the view is set to 40, the field becomes 40 and the property is raised
                    // again, so bindings end on 40 and 40 is what gets saved.
                    if (_ZoomFactor < 40)
                    {
                        View.SetZoomFactor(40);
                        _ZoomFactor = 40;
                        RaisePropertyChanged(nameof(ZoomFactor));
                    }

                    // Die Darstellung der TextEditorView der View neu berechnen lassen. Ansonsten kann es sein, dass der Text nicht der Breite des TextEditors
                    // angepasst, sondern der Text noch in der alten Breite aufgebaut wird.
                    if (View != null)
                    {
                        // Relayout is needed so the text wraps to the editor width at the new zoom
                        // instead of keeping the old layout width.
                        View.Refresh();
                    }

                    // The setting is written on every change, independent of SaveSettings, which
                    // writes it again on shutdown.
                    SystemService.SaveSetting("TextEditorZoomFactor", _ZoomFactor);
                }
            }
        }

        /// <summary>
        /// Rechtschreibprüfung nach falsch geschriebenem Wort einschalten.
        /// </summary>
        private bool _SpellCheckingEnabled;
        /// <summary>
        /// Pushed into the view when one is attached; NodeSelected toggles the view setting off and
        /// on again so checking is rerun for new content.
        /// </summary>
        public bool SpellCheckingEnabled
        {
            get
            {
                return _SpellCheckingEnabled;
            }
            set
            {
                if (value != _SpellCheckingEnabled)
                {
                    _SpellCheckingEnabled = value;
                    RaisePropertyChanged(nameof(SpellCheckingEnabled));

                    if (View != null)
                    {
                        View.SetEnableSpellChecking(_SpellCheckingEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Bestimmt ob das Hyphenation aktiviert ist.
        /// </summary>
        private bool _HyphenationEnabled;
        /// <summary>
        /// Like spell checking, the value is stored even without a view and re-applied by
        /// NodeSelected after a new node is loaded.
        /// </summary>
        public bool HyphenationEnabled
        {
            get
            {
                return _HyphenationEnabled;
            }
            set
            {
                if (value != _HyphenationEnabled)
                {
                    _HyphenationEnabled = value;
                    RaisePropertyChanged(nameof(HyphenationEnabled));

                    if (View != null)
                    {
                        // Die TextEditorView wird über den neuen Wert des Bindingelements informiert.
                        View.SetEnableHyphenation(_HyphenationEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Entries are added when an annotation is left and read when it is shown again; the cache
        /// lives as long as this shared instance.
        /// </summary>
        public Dictionary<Guid, Tuple<double, double>> ScrollPositions { get; set; }

        /// <summary>
        /// Created disabled in the constructor and switched only by the Annotation setter.
        /// </summary>
        private System.Timers.Timer _SaveTimer;

        /// <summary>
        /// Command, um das angehängte Dokument zu öffnen.
        /// </summary>
        public ICommand OpenDocumentCommand { get; private set; }

        /// <summary>
        /// Command, um das angehängte Dokument in der Dokumentverwaltung anzuzeigen.
        /// </summary>
        public ICommand ManageDocumentCommand { get; private set; }

        /// <summary>
        /// Command, um eine Anmerkung als Dokument zu deklarieren.
        /// </summary>
        public ICommand AsDocumentCommand { get; private set; }

        /// <summary>
        /// Command, um eine Anmerkung als Kommentar zu deklarieren.
        /// </summary>
        public ICommand AsCommentCommand { get; private set; }

        /// <summary>
        /// Command, um eine Fußnote einzufügen.
        /// </summary>
        public ICommand InsertFootnoteCommand { get; private set; }

        /// <summary>
        /// Command, um eine Endnote einzufügen.
        /// </summary>
        public ICommand InsertEndnoteCommand { get; private set; }

        /// <summary>
        /// Creates an empty literature entry list item and inserts an [LL] link to it at the
        /// cursor.
        /// </summary>
        public ICommand InsertLiteratureLinkCommand { get; private set; }

        /// <summary>
        /// Command, um eine Referenz-Fußnote einzufügen.
        /// </summary>
        public ICommand InsertReferenceFootnoteCommand { get; private set; }

        /// <summary>
        /// Command, um eine Referenz-Endnote einzufügen.
        /// </summary>
        public ICommand InsertReferenceEndnoteCommand { get; private set; }

        /// <summary>
        /// Command, um zu einer Anmerkung zu springen.
        /// </summary>
        public ICommand GotoNoteCommand { get; private set; }

        /// <summary>
        /// Command, um die Hilfe anzuzeigen.
        /// </summary>
        public ICommand HelpCommand { get; private set; }
        #endregion

        #region Methoden

        /// <summary>
        /// Handler for NFResetSecondaryViewsEvent and also called directly by SubscribeToEvents and
        /// UnsubscribeFromEvents; the argument is not used.
        /// </summary>
        private void ResetSecondaryViews(object Obj)
        {
            Initialize();
        }

        /// <summary>
        /// Löscht alle Informationen, legt neue Informationen an, JE NACHDEM, welches Bindingelement gerade benutzt wird.
        /// </summary>
        private void Clear()
        {
            // Notifications are off while the node and annotation are reset so that removing the
            // text is not seen as a content edit.
            ContentChangeEvents = false;

            // Node is cleared before Annotation, so a modified node is saved first and the
            // annotation text is saved by the Annotation setter afterwards.
            Node = null;
            Annotation = null;
            // Set explicitly because the Annotation setter leaves the shared current annotation
            // untouched when both the old and new annotation are already null.
            this.InfrastructureClientService.CurrentAnnotation = null;

            if (View != null)
            {
                // Only touched when a view is attached, because Clear also runs through Initialize
                // from the constructor before View is set.
                View.ClearTextEditor(true);
                View.Refresh();
            }

            ContentChangeEvents = true;
        }

        /// <summary>
        /// The docking layout may show or hide this pane without going through the ViewVisible
        /// setter, so the property change is raised and the subscriptions follow the current state;
        /// only the pane tagged TextEditorPane is handled.
        /// </summary>
        private void DockingConfigLoaded(string Tag)
        {
            if (Tag == "TextEditorPane")
            {
                RaisePropertyChanged(nameof(ViewVisible));

                if (ViewVisible)
                {
                    SubscribeToEvents();
                }
                else
                {
                    UnsubscribeFromEvents();
                }
            }
        }

        /// <summary>
        /// Same handling as DockingConfigLoaded: after the pane is closed, ViewVisible is re-read
        /// from the view and selection events are dropped if it is no longer shown.
        /// </summary>
        private void DockingPaneClosed(string Tag)
        {
            if (Tag == "TextEditorPane")
            {
                RaisePropertyChanged(nameof(ViewVisible));

                if (ViewVisible)
                {
                    SubscribeToEvents();
                }
                else
                {
                    UnsubscribeFromEvents();
                }
            }
        }

        /// <summary>
        /// Informiert das ViewModel, dass das gewählte Projekt aktiv gewechselt worden ist.
        /// </summary>
        /// <param name="StructureItemViewModel">Das neue, aktuell aktive Projekt.</param>
        private void ProjectSelected(NFStructureItemViewModel StructureItemViewModel)
        {
        }

        /// <summary>
        /// Informiert das ViewModel, dass das gewählte Projekt aktiv gewechselt worden ist.
        /// </summary>
        /// <param name="StructureItemViewModel">Das neue, aktuell aktive Projekt.</param>
        private void ProjectActivated(NFStructureItemViewModel StructureItemViewModel)
        {
            // An active list item takes priority over the selected tree node; with neither,
            // nothing is loaded. Only project and structure nodes are taken from the tree here,
            // other node types are ignored.
            if (this.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null)
            {
                if (this.InfrastructureClientService.ActiveListItem != null)
                {
                    ListItemSelected(this.InfrastructureClientService.ActiveListItem);
                }
                else if (this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null)
                {
                    NFNode node;
                    node = this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode();

                    if (node is NFProject)
                    {
                        ProjectNodeSelected(node as NFProject);
                    }
                    else if (node is NFStructureNode)
                    {
                        StructureNodeSelected(node as NFStructureNode);
                    }
                }
            }

            // The structure item is stored after loading; NodeSelected also assigns it from the
            // infrastructure service at its end.
            MyStructureItemViewModel = StructureItemViewModel;
        }

        /// <summary>
        /// Informiert das ViewModel, dass ein Projekt geschlossen wurde.
        /// </summary>
        private void UnSelectAllTreeNodes(Guid ProjectGuid)
        {
            // Only a node belonging to the given project is cleared, so closing another project
            // leaves the editor content alone.
            if (Node != null && Node.MyProjectId == ProjectGuid)
            {
                Clear();
            }
        }

        /// <summary>
        /// Informiert die TextEditorView zu aktualisieren.
        /// </summary>
        /// <param name="Obj"></param>
        private void RefreshTextEditorView(object Obj)
        {
            // Clearing the backing fields directly bypasses the setters, so nothing is saved and
            // NodeSelected no longer sees the node as already shown, which makes it load the node
            // and its annotation again.
            var node = Node;

            _Node = null;
            _Annotation = null;

            if (node != null)
            {
                NodeSelected(node);
            }

            // Command states are refreshed even when there was no node to reload.
            UpdateCommandStates();
        }

        /// <summary>
        /// Informiert das ViewModel, dass die Verarbeitung eines Anhangs abgeschlossen wurde.
        /// </summary>
        private void AttachmentProcessFinished(bool AsStructureNode)
        {
            // A finished attachment process can change the node's attachments and text, so the
            // current node is reloaded; the flag argument is not used.
            RefreshTextEditorView(null);
        }

        /// <summary>
        /// Informiert das ViewModel, dass ein Projektknoten ausgewählt wurde.
        /// </summary>
        /// <param name="Project">Der ausgewählte Projektknoten.</param>
        private void ProjectNodeSelected(NFProject Project)
        {
            NodeSelected(Project);
        }

        /// <summary>
        /// Informiert das ViewModel, dass ein StrukturKnoten ausgewählt wurde.
        /// </summary>
        /// <param name="StructureNode">Der ausgewählte StrukturKnoten.</param>
        private void StructureNodeSelected(NFStructureNode StructureNode)
        {
            NodeSelected(StructureNode);
        }

        /// <summary>
        /// Relation columns reach the editor only through this relation event; ProjectActivated
        /// does not restore them.
        /// </summary>
        private void RelationColumnSelected(NFRelationColumn RelationColumn)
        {
            NodeSelected(RelationColumn);
        }

        private void ListItemSelected(NFListItem ListItem)
        {
            NodeSelected(ListItem);
        }

        /// <summary>
        /// Methode, die in Abhängigkeit von einem ausgewählten Element informiert wird.
        /// </summary>
        /// <param name="SelectedNode"></param>
        private void NodeSelected(NFNode SelectedNode)
        {
            // Without a view there is nothing to load into; the subscriptions can be active before
            // the view is attached.
            if (View == null)
            {
                return;
            }

            ContentChangeEvents = false;

            // Wenn die View nicht sichtbar ist, ist es nicht notwendig, die Knoten zu laden.
            if (View.Hidden())
            {
                // For a hidden view the command manager is still told the handler finished, and
                // the node is not loaded; showing the view later reloads through ProjectActivated.
                ContentChangeEvents = true;

                // Dieser Service-Befehl wurde virtuell gestartet und muss am Ende beendet werden.
                this.CommandManager.AsyncHandlerFinished();

                return;
            }

            // The wait cursor and the disabled change notifications are both reset in the finally
            // block, even if loading throws.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                // Reselecting the node that is already shown skips loading, so unsaved editor
                // state is kept as is.
                if (SelectedNode != null && SelectedNode != Node)
                {
                    // Haben aktuell gelesene Node keine Anmerkungen, sollen die Anmerkungen aus dem Deskriptor geholt werden.
                    // Anmerkungen sind persistent und darf deshalb nur einmal aus der DB geholt werden.
                    if (!SelectedNode.GetAnnotations().Any())
                    {
                        // Annotations are fetched from the repository only when the node has none
                        // in memory yet; once one is attached via AddAnnotation, later selections
                        // of the same node use the cached list.
                        List<NFAnnotation> annotations = RepositoryService.GetAnnotations(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, SelectedNode.Id).ToList();
                        bool annotationFound = false;

                        if (annotations.Count > 0)
                        {
                            var count = annotations.Count;
                            // Newest first, with a null UpdatedOn sorted as oldest. Example: A
                            // updated yesterday (NF format), B updated today (not NF), C without
                            // date (NF) gives B, A, C; B is skipped, A becomes the annotation, and
                            // since there were three, C is deleted while B stays because it is not
                            // in NF format.
                            var a = annotations.OrderByDescending(an => an.UpdatedOn ?? DateTime.MinValue).ToList();

                            foreach (NFAnnotation an in a)
                            {
                                // Diese Anmerkung im Format NfRtf/NfXml ist die aktuelle Annotation.
                                if (an.ContentTextIsNfFormat)
                                {
                                    // Assigning Annotation here triggers the setter, which saves
                                    // the previously shown annotation and loads this one into the
                                    // editor.
                                    Annotation = an;

                                    annotationFound = true;
                                    SelectedNode.AddAnnotation(an);

                                    break;
                                }
                            }

                            // Wenn Node mehrere Annotations hat, werden alle außer Annotation gelöscht.
                            if (annotationFound && (Annotation != null && count > 1))
                            {
                                // The loop walks the unsorted list but skips the chosen annotation
                                // by Id, so only the other NF-format annotations of this node are
                                // removed from the repository.
                                foreach (NFAnnotation ann in annotations)
                                {
                                    if (ann.ContentTextIsNfFormat && ann.Id != Annotation.Id)
                                    {
                                        // Die Annotation wird gelöscht.
                                        RepositoryService.DeleteAnnotation(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, ann.Id);
                                    }
                                }
                            }
                        }

                        // A node with no NF-format annotation gets a new, writable one created for
                        // the active project; it is attached to the node and loaded, but stored
                        // only when saved later.
                        if (!annotationFound)
                        {
                            NFAnnotation ann;
                            ann = NFAnnotation.GetInstance(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id);
                            ann.ReadOnly = false;
                            SelectedNode.AddAnnotation(ann);
                            Annotation = ann;
                        }
                    }
                    else
                    {
                        // With annotations already in memory the first NF-format one in list order
                        // is used; if none qualifies Annotation keeps its previous value.
                        foreach (NFAnnotation ann in SelectedNode.GetAnnotations())
                        {
                            // Diese Anmerkung im Format NfRtf/NfXml ist die aktuelle Annotation.
                            if (ann.ContentTextIsNfFormat)
                            {
                                Annotation = ann;
                                break;
                            }
                        }
                    }

                    if (Annotation != null)
                    {
                        // Refreshes the undo baseline with the text now shown; the Annotation
                        // setter already set it after a successful load.
                        this.InfrastructureClientService.AnnotationTextBeforeFirstChange = Annotation.ContentText;
                    }

                    // Node is set after Annotation, so the node setter's save check looks at the
                    // outgoing node together with the new annotation.
                    Node = SelectedNode;

                    if (Annotation != null && Node != null)
                    {
                        // Search hits are highlighted only for the node they were collected for;
                        // the id check prevents marking words in an unrelated node.
                        if (this.InfrastructureClientService.FoundWordsAndIndicesDetails.Count > 0 &&
                            this.InfrastructureClientService.FoundWordsAndIndicesForGuid == Node.Id)
                        {
                            View.ClearSelectionsInTextEditor();

                            List<string> alreadyProcessed = new List<string>();

                            foreach (string s in this.InfrastructureClientService.FoundWordsAndIndicesDetails)
                            {
                                // Each detail string is a space-separated list of tokens, and only
                                // the first token starting with "word=" is used.
                                var splittedStrings = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                                string oneDetail = splittedStrings.FirstOrDefault(n => n.StartsWith("word="));

                                if (oneDetail != null)
                                {
                                    // Skips the five characters of "word=" plus one more and drops
                                    // the last character, so a token such as word="Hello" yields
                                    // Hello.
                                    string word = oneDetail.Substring(6, oneDetail.Length - 6 - 1);

                                    // Empty words are ignored and each word is searched only once,
                                    // even if several detail entries name it.
                                    if (word.Length > 0 && !alreadyProcessed.Contains(word))
                                    {
                                        // Selektiere im TextEditorView das Wort.
                                        View.FindAndSelectWordInTextEditor(word);

                                        alreadyProcessed.Add(word);
                                    }
                                }
                            }

                            // The search state is cleared after use so the highlights are applied
                            // only on this first display of the node.
                            this.InfrastructureClientService.FoundWordsAndIndicesForGuid = Guid.Empty;
                            this.InfrastructureClientService.FoundWordsAndIndices.Clear();
                            this.InfrastructureClientService.FoundWordsAndIndicesDetails.Clear();
                        }

                        // Wenn der Knoten eine Anmerkung hat und wenn der Knoten gerade eine neue Anmerkung angezeigt bekommen soll,
                        // dann muss die Anmerkung im Text markiert werden.
                        if (this.InfrastructureClientService.ShowNoteHyperlinkGuid != Guid.Empty &&
                            this.InfrastructureClientService.ShowNoteHyperlinkForGuid == Node.Id)
                        {
                            // Set by OnGotoNote before it selects the owning node; the marker is
                            // applied once for the matching node and then both ids are reset.
                            View.ClearSelectionsInTextEditor();

                            // Selektiere die Anmerkung im TextEditorView.
                            View.FindAndSelectNoteInTextEditor(this.InfrastructureClientService.ShowNoteHyperlinkGuid);

                            this.InfrastructureClientService.ShowNoteHyperlinkForGuid = Guid.Empty;
                            this.InfrastructureClientService.ShowNoteHyperlinkGuid = Guid.Empty;
                        }
                    }


                    // These notifications refresh bindings that depend on the new node and
                    // annotation; ShowRelationColumnSelection is raised by name.
                    RaisePropertyChanged(nameof(MyStructureItemViewModel));
                    RaisePropertyChanged(nameof(RtfReadOnly));
                    RaisePropertyChanged("ShowRelationColumnSelection");

                    // Turning the option off and on again in the view makes it check the newly
                    // loaded text; nothing happens when the option is off.
                    if (SpellCheckingEnabled)
                    {
                        View.SetEnableSpellChecking(false);
                        View.SetEnableSpellChecking(true);
                    }

                    if (HyphenationEnabled)
                    {
                        View.SetEnableHyphenation(false);
                        View.SetEnableHyphenation(true);
                    }

                    UpdateCommandStates();
                }

                // Updated for every call that gets past the hidden check, including reselection of
                // the current node.
                MyStructureItemViewModel = this.InfrastructureClientService.ActiveOpenStructureItemViewModel;

                // Tells the command manager that the asynchronous selection handler has completed,
                // matching the call on the hidden-view path.
                this.CommandManager.AsyncHandlerFinished();
            }
            finally
            {
                ContentChangeEvents = true;
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Mirrors the visibility broadcast by NFWinFormControlsVisibilityEvent into the bound
        /// TextEditorVisible flag.
        /// </summary>
        private void WinFormControlsVisibility(bool Visible)
        {
            TextEditorVisible = Visible;
        }

        /// <summary>
        /// Fügt Text in den aktiven TextEditor ein.
        /// </summary>
        /// <param name="Text"></param>
        private void AddTextInTextEditor(string Text)
        {
            // Inserts the published text as plain text; -1 is passed as the position argument.
            View.InsertText(Text, "text/plain", -1);
        }

        private void OnOpenDocument()
        {

            // Only structure nodes and list items can open an attached document; the repository id
            // is set on the node before publishing so the receiver knows which repository to read
            // from.
            switch ((NFDomainObjectType)Node.DomainObjectType)
            {
                case NFDomainObjectType.StructureNode:
                    NFStructureNode sn;
                    sn = Node as NFStructureNode;
                    
                    if (sn != null)
                    {
                        sn.MyRepositoryId = MyStructureItemViewModel.Repository.Id;
                        
                        this.EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(sn);
                    }
                    break;

                case NFDomainObjectType.ListItem:
                    NFListItem li;
                    li = Node as NFListItem;

                    if (li != null)
                    {
                        li.MyRepositoryId = MyStructureItemViewModel.Repository.Id;

                        this.EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(li);
                    }
                    break;
            }
        }

        /// <summary>
        /// Also used as CanManageDocument's rule: both commands need a node with attachments.
        /// </summary>
        private bool CanOpenDocument()
        {
            return (Node != null && Node.HasAttachments);
        }

        /// <summary>
        /// Selects the first attachment's document in the document management; a structure node is
        /// tried first, then a list item, and an empty document id publishes nothing.
        /// </summary>
        private void OnManageDocument()
        {
            NFStructureNode sn;
            sn = Node as NFStructureNode;

            if (sn != null && sn.Attachments.Count > 0 && sn.Attachments[0].DocumentId != Guid.Empty)
            {
                this.EventAggregator.GetEvent<NFSelectAndShowDocumentEvent>().Publish(sn.Attachments[0].DocumentId);
            }
            else
            {
                if (Node is NFListItem li && li.Attachments.Count > 0 && li.Attachments[0].DocumentId != Guid.Empty)
                {
                    this.EventAggregator.GetEvent<NFSelectAndShowDocumentEvent>().Publish(li.Attachments[0].DocumentId);
                }
            }
        }

        private bool CanManageDocument()
        {
            return (Node != null && Node.HasAttachments);
        }

        /// <summary>
        /// LogicalType 1 marks document mode; the annotation is flagged modified and saved right
        /// away, and SaveAnnotation saves only while the editor is enabled.
        /// </summary>
        private void OnAsDocument()
        {
            DocumentMode = true;
            Annotation.LogicalType = 1;
            Annotation.Modified(true);
            SaveAnnotation();
            UpdateCommandStates();
        }

        /// <summary>
        /// AsDocument and AsComment are mutually exclusive: exactly one is executable depending on
        /// DocumentMode.
        /// </summary>
        private bool CanAsDocument()
        {
            return !DocumentMode;
        }

        /// <summary>
        /// Reverses OnAsDocument by writing LogicalType 0 and saving.
        /// </summary>
        private void OnAsComment()
        {
            DocumentMode = false;
            Annotation.LogicalType = 0;
            Annotation.Modified(true);
            SaveAnnotation();
            UpdateCommandStates();
        }

        private bool CanAsComment()
        {
            return DocumentMode;
        }

        /// <summary>
        /// Creates a footnote list item of type 10 with category _ListItem_FootnoteTypeA, gives it
        /// an empty writable annotation, publishes it for creation and inserts an [FN] hyperlink to
        /// it at the cursor.
        /// </summary>
        private void OnInsertFootnote()
        {
            // Fußnote anlegen
            NFListItem li;
            li = NFListItem.GetInstance(MyStructureItemViewModel.Project.Id);

            li.Title = Strings._D7CB18F4_5318_4465_8DEE_B12386F3EE39;
            // With AutoDateTimeForCommentItems off the reference date from GetInstance is removed;
            // the setting defaults to on.
            if (!this.SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
            {
                li.ReferencedOn = null;
            }
            li.LogicalType = 10;
            li.Category = "_ListItem_FootnoteTypeA";

            NFAnnotation ann;
            ann = NFAnnotation.GetInstance(MyStructureItemViewModel.Project.Id);
            ann.ReadOnly = false;

            li.AddAnnotation(ann);

            // When a list item is active the new note becomes its child, so notes written inside a
            // list item stay grouped under it.
            if (this.InfrastructureClientService.ActiveListItem != null)
            {
                li.ListItemParentId = this.InfrastructureClientService.ActiveListItem.Id;
            }

            // Anlegen
            this.EventAggregator.GetEvent<NFAddListItemEvent>().Publish(li);

            // The [FN], [EN] and [LL] link texts are the same markers CreateMsWordNotes looks for
            // at the start of Word field values.
            View.InsertHyperlink(
                "[FN]",
                NFHyperlinkTools
                    .GetHyperlink(this.MyStructureItemViewModel.Repository, li, false, "", null));
        }

        /// <summary>
        /// Inserting notes needs comment mode, writable content and a non-project node whose
        /// LogicalType is outside 10–25; that range, also used by GotoNote, covers the types 10,
        /// 11, 12, 13, 20 and 21 this class assigns to notes, so a node with LogicalType 10 gets
        /// false while 9 or 26 pass.
        /// </summary>
        private bool CanInsertFootnote()
        {
            return (!DocumentMode &&
                !RtfReadOnly &&
                !(Node is NFProject) &&
                Node != null &&
                (Node.LogicalType < 10 || Node.LogicalType > 25));
        }

        /// <summary>
        /// Same steps as OnInsertFootnote, but with LogicalType 20, category _ListItem_EndnoteTypeA
        /// and an [EN] link.
        /// </summary>
        private void OnInsertEndnote()
        {
            // Endnote anlegen
            NFListItem li;
            li = NFListItem.GetInstance(MyStructureItemViewModel.Project.Id);

            li.Title = Strings._D7CB18F4_5318_4467_8DEE_B12386F3EE39;
            if (!this.SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
            {
                li.ReferencedOn = null;
            }
            li.LogicalType = 20;
            li.Category = "_ListItem_EndnoteTypeA";

            NFAnnotation ann;
            ann = NFAnnotation.GetInstance(MyStructureItemViewModel.Project.Id);
            ann.ReadOnly = false;

            li.AddAnnotation(ann);

            if (this.InfrastructureClientService.ActiveListItem != null)
            {
                li.ListItemParentId = this.InfrastructureClientService.ActiveListItem.Id;
            }

            // Anlegen
            this.EventAggregator.GetEvent<NFAddListItemEvent>().Publish(li);

            View.InsertHyperlink(
                "[EN]",
                NFHyperlinkTools
                    .GetHyperlink(this.MyStructureItemViewModel.Repository, li, false, "", null));
        }

        private bool CanInsertEndnote()
        {
            return (!DocumentMode &&
                !RtfReadOnly &&
                !(Node is NFProject) &&
                Node != null &&
                (Node.LogicalType < 10 || Node.LogicalType > 25));
        }

        /// <summary>
        /// Same steps as OnInsertFootnote with a fixed title, LogicalType 13, category
        /// _ListItem_FootnoteTypeD and an [LL] link.
        /// </summary>
        private void OnInsertLiteratureLink()
        {
            // Literatur-Link anlegen
            NFListItem li;
            li = NFListItem.GetInstance(MyStructureItemViewModel.Project.Id);

            li.Title = "Literaturangabe (leer)";
            if (!this.SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
            {
                li.ReferencedOn = null;
            }
            li.LogicalType = 13;
            li.Category = "_ListItem_FootnoteTypeD";

            NFAnnotation ann;
            ann = NFAnnotation.GetInstance(MyStructureItemViewModel.Project.Id);
            ann.ReadOnly = false;

            li.AddAnnotation(ann);

            if (this.InfrastructureClientService.ActiveListItem != null)
            {
                li.ListItemParentId = this.InfrastructureClientService.ActiveListItem.Id;
            }

            // Anlegen
            this.EventAggregator.GetEvent<NFAddListItemEvent>().Publish(li);

            View.InsertHyperlink(
                "[LL]",
                NFHyperlinkTools
                    .GetHyperlink(this.MyStructureItemViewModel.Repository, li, false, "", null));
        }

        private bool CanInsertLiteratureLink()
        {
            return (!DocumentMode &&
                !RtfReadOnly &&
                !(Node is NFProject) &&
                Node != null &&
                (Node.LogicalType < 10 || Node.LogicalType > 25));
        }

        /// <summary>
        /// Lets the user pick an existing footnote (type 10) or literature entry (type 13) and
        /// inserts a new reference note that deep-copies it, linked at the cursor position saved
        /// before the dialog opened.
        /// </summary>
        private void OnInsertReferenceFootnote()
        {
            int cursorPosition;
            // The insertion point is captured before the dialog opens and restored before the link
            // is inserted.
            cursorPosition = View.GetInputPosition();

            // Den Auswahldialog für Fußnoten und Literaturangaben vorbereiten.
            this.InfrastructureController.SelectObjectInfoForDialog = new NFSelectObjectInfo
            {
                WindowTitle = Strings._E7CB88F4_53D8_446A_8DEE_000000000081,
                GuiProfile = "SelectFootnode",
                EnginePostfix = this.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                RepositoryGuid = this.MyStructureItemViewModel.Repository.Id,
                ProjectGuid = this.MyStructureItemViewModel.Project.Id,
                ContextProjectGuid = this.MyStructureItemViewModel.Project.Id,
                ShowObjectsFromClipboard = true,
                ShowListItems = true,
                ShowParentObject = true,
                ListItemWhereExpression = Li => (Li.LogicalType == 10 || Li.LogicalType == 13),
            };

            // The wait cursor is set here and not reset in this method.
            Mouse.OverrideCursor = Cursors.Wait;

            // The dialog result is read right after navigation returns, from
            // SelectedObjectsNodeInfos and SelectObjectDialogOk on the infrastructure controller.
            RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFSelectObjectView", UriKind.Relative));

            // Es muss genau ein Eintrag ausgewählt und der Dialog bestätigt worden sein.
            if (this.InfrastructureController.SelectedObjectsNodeInfos.Count != 1 || !this.InfrastructureController.SelectObjectDialogOk)
            {
                return;
            }

            // Die ausgewählte Fußnote aus der Datenbank laden.
            var li = this.RepositoryService.GetListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.InfrastructureController.SelectedObjectsNodeInfos[0].Id, false, false, false, false, false, false);
            // The selected id is reloaded from the repository; if it no longer exists nothing is
            // inserted.
            if (li == null)
            {
                return;
            }

            // A type 10 footnote yields a type 11 reference with category _ListItem_FootnoteTypeB
            // and an [FN] link; a type 13 literature entry yields a type 12 reference with
            // _ListItem_FootnoteTypeC and an [LL] link; any other type does nothing.
            if (li.LogicalType == 10)
            {
                var line = li.Title;

                // Die Referenz-Fußnote wird im Programm unter Fußnoten angelegt.
                NFListItem li2;
                li2 = NFListItem.GetInstance(MyStructureItemViewModel.Project.Id);

                li2.Title = line;
                if (!this.SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
                {
                    li2.ReferencedOn = null;
                }
                li2.LogicalType = 11;
                li2.Category = "_ListItem_FootnoteTypeB";

                NFAnnotation ann;
                ann = NFAnnotation.GetInstance(MyStructureItemViewModel.Project.Id);
                ann.ReadOnly = false;
                // The annotation text is the selected item's title converted from plain text to NF
                // rich text, so the reference shows the same wording.
                ann.ContentText = this.RichTextManager.ConvertTextFormatAsText(
                    "text/plain",
                    "application/nfrtf",
                    line,
                    null,
                    true);

                li2.AddAnnotation(ann);

                if (this.InfrastructureClientService.ActiveListItem != null)
                {
                    li2.ListItemParentId = this.InfrastructureClientService.ActiveListItem.Id;
                }

                // Anlegen
                if (RepositoryService.SaveListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, li2, true, null, true, true) == NFSaveResult.Ok)
                {
                    // The new reference is saved before the deep copy of the selected item is
                    // inserted under it; a failed save or a null copy result ends without
                    // publishing or inserting a link.
                    var result = this.CutCopyPasteManager.InsertAsListItem(NFCutCopyPasteOperation.DeepCopy, this.InfrastructureController.SelectedObjectsNodeInfos[0].Id, this.MyStructureItemViewModel.Repository.Id, this.MyStructureItemViewModel.Project.Id, this.MyStructureItemViewModel.Repository.Id, this.MyStructureItemViewModel.Project.Id, li2, -1, false);
                    if (result != null)
                    {
                        this.EventAggregator.GetEvent<NFAddListItemEvent>().Publish(li2);

                        // Restoring the saved position puts the link where the cursor was when the
                        // command started, not where the dialog left it.
                        View.SetInputPosition(cursorPosition);

                        View.InsertHyperlink(
                            "[FN]",
                            NFHyperlinkTools
                                .GetHyperlink(this.MyStructureItemViewModel.Repository, li2, false, "", null));
                    }
                }

            }
            else if (li.LogicalType == 13)
            {
                var line = li.Title;

                // Die Referenz-Fußnote wird im Programm unter Fußnoten angelegt.
                NFListItem li2;
                li2 = NFListItem.GetInstance(MyStructureItemViewModel.Project.Id);

                li2.Title = line;
                if (!this.SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
                {
                    li2.ReferencedOn = null;
                }
                // Same structure as the type 10 branch, differing only in the resulting type,
                // category and link marker.
                li2.LogicalType = 12;
                li2.Category = "_ListItem_FootnoteTypeC";

                NFAnnotation ann;
                ann = NFAnnotation.GetInstance(MyStructureItemViewModel.Project.Id);
                ann.ReadOnly = false;
                ann.ContentText = this.RichTextManager.ConvertTextFormatAsText(
                    "text/plain",
                    "application/nfrtf",
                    line,
                    null,
                    true);

                li2.AddAnnotation(ann);

                if (this.InfrastructureClientService.ActiveListItem != null)
                {
                    li2.ListItemParentId = this.InfrastructureClientService.ActiveListItem.Id;
                }

                // Anlegen
                if (RepositoryService.SaveListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, li2, true, null, true, true) == NFSaveResult.Ok)
                {
                    var result = this.CutCopyPasteManager.InsertAsListItem(NFCutCopyPasteOperation.DeepCopy, this.InfrastructureController.SelectedObjectsNodeInfos[0].Id, this.MyStructureItemViewModel.Repository.Id, this.MyStructureItemViewModel.Project.Id, this.MyStructureItemViewModel.Repository.Id, this.MyStructureItemViewModel.Project.Id, li2, -1, false);
                    if (result != null)
                    {
                        this.EventAggregator.GetEvent<NFAddListItemEvent>().Publish(li2);

                        View.SetInputPosition(cursorPosition);

                        View.InsertHyperlink(
                            "[LL]",
                            NFHyperlinkTools
                                .GetHyperlink(this.MyStructureItemViewModel.Repository, li2, false, "", null));
                    }
                }
            }
        }

        /// <summary>
        /// Same availability rule as the other insert-note commands.
        /// </summary>
        private bool CanInsertReferenceFootnote()
        {
            return (!DocumentMode &&
                !RtfReadOnly &&
                !(Node is NFProject) &&
                Node != null &&
                (Node.LogicalType < 10 || Node.LogicalType > 25));
        }

        /// <summary>
        /// The endnote counterpart of OnInsertReferenceFootnote: the dialog lists only type 20
        /// items and the result is a type 21 reference with category _ListItem_EndnoteTypeB and an
        /// [EN] link.
        /// </summary>
        private void OnInsertReferenceEndnote()
        {
            int cursorPosition;
            cursorPosition = View.GetInputPosition();

            // Den Auswahldialog für Endnoten vorbereiten.
            this.InfrastructureController.SelectObjectInfoForDialog = new NFSelectObjectInfo
            {
                WindowTitle = Strings._E7CB88F4_53D8_446A_8DEE_000000000082,
                GuiProfile = "SelectFootnode",
                EnginePostfix = this.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                RepositoryGuid = this.MyStructureItemViewModel.Repository.Id,
                ProjectGuid = this.MyStructureItemViewModel.Project.Id,
                ContextProjectGuid = this.MyStructureItemViewModel.Project.Id,
                ShowObjectsFromClipboard = true,
                ShowListItems = true,
                ShowParentObject = true,
                ListItemWhereExpression = Li => Li.LogicalType == 20,
            };

            Mouse.OverrideCursor = Cursors.Wait;

            RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFSelectObjectView", UriKind.Relative));

            // Es muss genau ein Eintrag ausgewählt und der Dialog bestätigt worden sein.
            if (this.InfrastructureController.SelectedObjectsNodeInfos.Count != 1 || !this.InfrastructureController.SelectObjectDialogOk)
            {
                return;
            }

            // Die ausgewählte Endnote aus der Datenbank laden.
            var li = this.RepositoryService.GetListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.InfrastructureController.SelectedObjectsNodeInfos[0].Id, false, false, false, false, false, false);
            if (li == null)
            {
                return;
            }

            // Reference endnotes are only created from type 20 endnotes; any other selected type
            // is ignored.
            if (li.LogicalType == 20)
            {
                var line = li.Title;

                // Die Referenz-Endnote wird im Programm unter Endnoten angelegt.
                NFListItem li2;
                li2 = NFListItem.GetInstance(MyStructureItemViewModel.Project.Id);

                li2.Title = line;
                if (!this.SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
                {
                    li2.ReferencedOn = null;
                }
                li2.LogicalType = 21;
                li2.Category = "_ListItem_EndnoteTypeB";

                NFAnnotation ann;
                ann = NFAnnotation.GetInstance(MyStructureItemViewModel.Project.Id);
                ann.ReadOnly = false;
                ann.ContentText = this.RichTextManager.ConvertTextFormatAsText(
                    "text/plain",
                    "application/nfrtf",
                    line,
                    null,
                    true);

                li2.AddAnnotation(ann);

                if (this.InfrastructureClientService.ActiveListItem != null)
                {
                    li2.ListItemParentId = this.InfrastructureClientService.ActiveListItem.Id;
                }

                // Anlegen
                if (RepositoryService.SaveListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, li2, true, null, true, true) == NFSaveResult.Ok)
                {
                    var result = this.CutCopyPasteManager.InsertAsListItem(NFCutCopyPasteOperation.DeepCopy, this.InfrastructureController.SelectedObjectsNodeInfos[0].Id, this.MyStructureItemViewModel.Repository.Id, this.MyStructureItemViewModel.Project.Id, this.MyStructureItemViewModel.Repository.Id, this.MyStructureItemViewModel.Project.Id, li2, -1, false);
                    if (result != null)
                    {
                        this.EventAggregator.GetEvent<NFAddListItemEvent>().Publish(li2);

                        View.SetInputPosition(cursorPosition);

                        View.InsertHyperlink(
                            "[EN]",
                            NFHyperlinkTools
                                .GetHyperlink(this.MyStructureItemViewModel.Repository, li2, false, "", null));
                    }
                }
            }
        }

        private bool CanInsertReferenceEndnote()
        {
            return (!DocumentMode &&
                !RtfReadOnly &&
                !(Node is NFProject) &&
                Node != null &&
                (Node.LogicalType < 10 || Node.LogicalType > 25));
        }

        /// <summary>
        /// Lets the user pick any note item with LogicalType 10 to 25 and then selects the object
        /// that owns it, so the editor opens there with the note marked.
        /// </summary>
        private void OnGotoNote()
        {
            // Den Auswahldialog für Fuß- und Endnoten vorbereiten.
            this.InfrastructureController.SelectObjectInfoForDialog = new NFSelectObjectInfo
            {
                WindowTitle = Strings._E7CB88F4_53D8_446A_8DEE_000000000083,
                GuiProfile = "SelectFootnode",
                EnginePostfix = this.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                RepositoryGuid = this.MyStructureItemViewModel.Repository.Id,
                ProjectGuid = this.MyStructureItemViewModel.Project.Id,
                ContextProjectGuid = this.MyStructureItemViewModel.Project.Id,
                ShowObjectsFromClipboard = true,
                ShowListItems = true,
                ShowParentObject = true,
                ListItemWhereExpression = Li => Li.LogicalType >= 10 && Li.LogicalType <= 25,
            };

            // The same wait cursor is set before the dialog as in the insert commands and is not
            // reset here.
            Mouse.OverrideCursor = Cursors.Wait;

            RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFSelectObjectView", UriKind.Relative));

            // Es muss genau ein Eintrag ausgewählt und der Dialog bestätigt worden sein.
            if (this.InfrastructureController.SelectedObjectsNodeInfos.Count != 1 || !this.InfrastructureController.SelectObjectDialogOk)
            {
                return;
            }

            // Die ausgewählte Fußnote aus der Datenbank laden.
            var li = this.RepositoryService.GetListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.InfrastructureController.SelectedObjectsNodeInfos[0].Id, false, false, false, false, false, false);
            // A note that no longer exists in the repository ends the command without any
            // navigation.
            if (li == null)
            {
                return;
            }

            // Ist die Anmerkung einer Relationsspalte zugeordnet, wird der übergeordnete Strukturknoten gesucht.
            if (li.RelationColumnId != null)
            {
                // A relation column id that is set and not empty wins: the owning structure node
                // is found and the method returns. An empty id falls through to the parent list
                // item check.
                if (li.RelationColumnId != Guid.Empty)
                {
                    // Knoten suchen, der die ausgewählte Anmerkung hat.
                    var key = RepositoryService.GetParentStructureNodeId(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, li.Id);

                    // Der Knoten, der die Anmerkung hat.
                    var node = this.RepositoryService.GetStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, key, false, false, false, false, false, false, false, false, true);

                    if (node != null)
                    {
                        // KnotenGuid und AnmerkungGuid merken, damit der Text von node und mit der ausgewählten Markierung in der Vollansicht rot unterstrichen ist.
                        this.InfrastructureClientService.ShowNoteHyperlinkForGuid = key;
                        this.InfrastructureClientService.ShowNoteHyperlinkGuid = li.Id;

                        // Den Knoten selektieren, der die Anmerkung hat.
                        node.MyRepositoryId = MyStructureItemViewModel.Repository.Id;
                        // The two ShowNoteHyperlink ids are set before the node is selected, so
                        // NodeSelected can find them when it shows that node and mark the note in
                        // the text.
                        this.InfrastructureClientService.FindAndSelectNode(node, false);
                    }

                    return;
                }
            }

            // Notes without a relation column are resolved through their parent list item; with
            // neither link set nothing is selected.
            if (li.ListItemParentId != null)
            {
                if (li.ListItemParentId != Guid.Empty)
                {
                    // Den Knoten suchen, der die ausgewählte Anmerkung hat.
                    var parentList = this.RepositoryService.GetListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, li.ListItemParentId.Value, false, false, false, false, false, false);

                    if (parentList != null)
                    {
                        // KnotenGuid und AnmerkungGuid merken, damit der Text von node und mit der ausgewählten Markierung in der Vollansicht rot unterstrichen ist.
                        this.InfrastructureClientService.ShowNoteHyperlinkForGuid = li.ListItemParentId.Value;
                        this.InfrastructureClientService.ShowNoteHyperlinkGuid = li.Id;

                        // Den Knoten selektieren, der die Anmerkung hat.
                        parentList.MyRepositoryId = this.MyStructureItemViewModel.Repository.Id;
                        // The parent list item is marked and selected in the same way as the
                        // structure node above.
                        this.InfrastructureClientService.FindAndSelectNode(parentList, false);
                    }
                }
            }
        }

        /// <summary>
        /// Only needs an active structure item, since every branch of OnGotoNote reads its engine,
        /// repository and project.
        /// </summary>
        private bool CanGotoNote()
        {
            return (this.InfrastructureClientService.ActiveOpenStructureItemViewModel != null);
        }

        /// <summary>
        /// Opens the help topic with the id "504" through NFHelpProvider.
        /// </summary>
        public void OnHelp()
        {
            NFHelpProvider.ShowHelp("504", true);
        }

        /// <summary>
        /// Always executable, which is why UpdateCommandStates does not refresh HelpCommand.
        /// </summary>
        public bool CanHelp()
        {
            return true;
        }

        /// <summary>
        /// Überschreibt den Wert im Datenmodell.
        /// </summary>
        public void SaveNode()
        {
            // Schreibgeschützte Projekte werden nicht gespeichert.
            if (MyStructureItemViewModel == null || MyStructureItemViewModel.IsReadOnly)
            {
                // Nothing is written for read-only projects or when no structure item is active.
                return;
            }

            // Ohne Knoten gibt es nichts zu speichern.
            if (Node == null)
            {
                return;
            }

            // The wait cursor is reset at the end of the method, after the save finished or was
            // skipped because the object is gone.
            Mouse.OverrideCursor = Cursors.Wait;

            // Nur speichern, wenn das Objekt im Repository noch existiert.
            if (this.RepositoryService.DomainObjectExists(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Node.Id, (NFDomainObjectType)Node.DomainObjectType))
            {
                // Each node type has its own repository save call; the cast follows the
                // DomainObjectType code, so the matching type is assumed.
                switch ((NFDomainObjectType)Node.DomainObjectType)
                {
                    case NFDomainObjectType.Project:
                        NFProject project;
                        project = Node as NFProject;

                        // Only a successful project save refreshes the structure item's bindings
                        // and announces the saved project to other modules.
                        if (this.RepositoryService.SaveProject(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, project, false, true, true, false) == NFSaveResult.Ok)
                        {
                            MyStructureItemViewModel.RaisePropertyChangedEvents();

                            this.EventAggregator.GetEvent<NFProjectNodeSavedEvent>().Publish(project);
                        }
                        break;

                    case NFDomainObjectType.StructureNode:
                        NFStructureNode sn;
                        sn = Node as NFStructureNode;

                        // Loaded sync copies of this node are refreshed first, and their result is
                        // passed on to SaveStructureNode.
                        var nodesChanged = this.ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, Node);
                        this.RepositoryService.SaveStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, sn, false, nodesChanged, true, true);
                        break;

                    case NFDomainObjectType.RelationColumn:
                        NFRelationColumn rc;
                        rc = Node as NFRelationColumn;

                        // Relation columns are saved without refreshing sync copies.
                        this.RepositoryService.SaveRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, rc, true, true, true);
                        break;

                    case NFDomainObjectType.ListItem:
                        NFListItem li;
                        li = Node as NFListItem;

                        // List items get the same sync-copy refresh as structure nodes before they
                        // are saved.
                        nodesChanged = this.ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, Node);
                        this.RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, li, false, nodesChanged, true, true);
                        break;
                }
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Registriert die Änderung des Anmerkungstextes beim CommandManager.
        /// </summary>
        public void ProcessDocumentOpened()
        {
            // Records an undo step for the annotation's ContentText from the baseline stored when
            // the annotation was loaded to its current text; this needs both the structure item
            // and the annotation to be set.
            this.CommandManager.AddEditAnnotationAction(this.MyStructureItemViewModel, this.Annotation, "ContentText", "System.String", this.InfrastructureClientService.AnnotationTextBeforeFirstChange, Annotation.ContentText);
        }

        /// <summary>
        /// Command Zustände updaten.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)this.OpenDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.ManageDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.AsDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.AsCommentCommand).RaiseCanExecuteChanged();

            ((DelegateCommand)this.InsertFootnoteCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.InsertEndnoteCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.InsertLiteratureLinkCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.InsertReferenceFootnoteCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.InsertReferenceEndnoteCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.GotoNoteCommand).RaiseCanExecuteChanged();
        }
        #endregion

        #region Implements NFViewModel
        /// <summary>
        /// Subscribert die notwendigen Event.
        /// </summary>
        public override void SubscribeToEvents()
        {
            // The module's visibility entry is written before the guard, so it is updated even
            // when the subscriptions already exist.
            this.InfrastructureClientService.LoadedModulesAndVisibility["NFTextEditorModule"] = View != null && !View.Hidden();

            // The flag prevents double subscription, which would make every selection handler run
            // twice per event.
            if (_SubscribedToEvents)
            {
                return;
            }

            base.SubscribeToEvents();

            // Every selection path is subscribed on the UI thread because all handlers touch the
            // view; structure nodes and list items are received both from tree or list selection
            // and from relation selection.
            this.EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Subscribe(ResetSecondaryViews, ThreadOption.UIThread);

            this.EventAggregator.GetEvent<NFProjectSelectedEvent>().Subscribe(ProjectSelected, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe(ProjectActivated, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Subscribe(UnSelectAllTreeNodes, ThreadOption.UIThread);

            this.EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Subscribe(ProjectNodeSelected, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Subscribe(StructureNodeSelected, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFListItemSelectedInListEvent>().Subscribe(ListItemSelected, ThreadOption.UIThread);

            this.EventAggregator.GetEvent<NFStructureNodeSelectedInRelationEvent>().Subscribe(StructureNodeSelected, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFListItemSelectedInRelationEvent>().Subscribe(ListItemSelected, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFRelationColumnSelectedInRelationEvent>().Subscribe(RelationColumnSelected, ThreadOption.UIThread);

            this.EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Subscribe(RefreshTextEditorView, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFAttachmentProcessFinishedEvent>().Subscribe(AttachmentProcessFinished, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFAddTextInTextEditorEvent>().Subscribe(AddTextInTextEditor, ThreadOption.UIThread);

            // The flag is set before ResetSecondaryViews, so the loading started by Initialize
            // runs with the subscriptions already marked active.
            _SubscribedToEvents = true;

            // Subscribing immediately reloads the active project's current selection through
            // Initialize.
            ResetSecondaryViews(null);

            // Registering as a subscriber of project-closed, all-projects-closed and shutdown
            // notifications happens only once, thanks to the Contains checks.
            if (!this.InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
            {
                this.InfrastructureClientService.AllProjectsClosedSubscribers.Add(this);
            }

            if (!this.InfrastructureClientService.ProjectClosedSubscribers.Contains(this))
            {
                this.InfrastructureClientService.ProjectClosedSubscribers.Add(this);
            }

            if (!this.InfrastructureClientService.ShutDownSubscribers.Contains(this))
            {
                this.InfrastructureClientService.ShutDownSubscribers.Add(this);
            }
        }

        /// <summary>
        /// Meldet das ViewModel von allen Event ab.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            // The module is reported as not visible before the guard, even if it was not
            // subscribed.
            this.InfrastructureClientService.LoadedModulesAndVisibility["NFTextEditorModule"] = false;

            if (!_SubscribedToEvents)
            {
                return;
            }

            // Every subscription made in SubscribeToEvents is released here with the same handler,
            // so each pair must be kept in step when events are added.
            base.UnsubscribeFromEvents();

            this.EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Unsubscribe(ResetSecondaryViews);

            this.EventAggregator.GetEvent<NFProjectSelectedEvent>().Unsubscribe(ProjectSelected);
            this.EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);
            this.EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Unsubscribe(UnSelectAllTreeNodes);

            this.EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Unsubscribe(ProjectNodeSelected);
            this.EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Unsubscribe(StructureNodeSelected);
            this.EventAggregator.GetEvent<NFListItemSelectedInListEvent>().Unsubscribe(ListItemSelected);

            this.EventAggregator.GetEvent<NFStructureNodeSelectedInRelationEvent>().Unsubscribe(StructureNodeSelected);
            this.EventAggregator.GetEvent<NFListItemSelectedInRelationEvent>().Unsubscribe(ListItemSelected);
            this.EventAggregator.GetEvent<NFRelationColumnSelectedInRelationEvent>().Unsubscribe(RelationColumnSelected);

            this.EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Unsubscribe(RefreshTextEditorView);
            this.EventAggregator.GetEvent<NFAttachmentProcessFinishedEvent>().Unsubscribe(AttachmentProcessFinished);
            this.EventAggregator.GetEvent<NFAddTextInTextEditorEvent>().Unsubscribe(AddTextInTextEditor);

            _SubscribedToEvents = false;

            // Initialize runs here too, which clears the editor and saves pending content through
            // the node and annotation setters.
            ResetSecondaryViews(null);

            // Leaving the subscriber lists means this view model no longer gets ProjectClosed or
            // ShutDown calls from the infrastructure service while unsubscribed.
            if (this.InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
            {
                this.InfrastructureClientService.AllProjectsClosedSubscribers.Remove(this);
            }

            if (this.InfrastructureClientService.ProjectClosedSubscribers.Contains(this))
            {
                this.InfrastructureClientService.ProjectClosedSubscribers.Remove(this);
            }

            if (this.InfrastructureClientService.ShutDownSubscribers.Contains(this))
            {
                this.InfrastructureClientService.ShutDownSubscribers.Remove(this);
            }
        }

        /// <summary>
        /// Liest die gespeicherten Einstellungen.
        /// </summary>
        public override void GetSettings()
        {
            try
            {
                // Each value passes through its property setter, so zoom values below 40 are
                // clamped and spell checking and hyphenation are pushed to an attached view.
                this.IsVisible = this.SystemService.GetBoolSetting("TextEditorWindowVisible", false);

                RibbonMinimized = this.SystemService.GetBoolSetting("TextEditorRibbonMinimized", false);
                HorizontalRulerVisible = this.SystemService.GetBoolSetting("TextEditorHorizontalRulerVisible", true);
                VerticalRulerVisible = this.SystemService.GetBoolSetting("TextEditorVerticalRulerVisible", true);
                StatusBarVisible = this.SystemService.GetBoolSetting("TextEditorStatusBarVisible", true);
                ZoomFactor = this.SystemService.GetIntSetting("TextEditorZoomFactor", 100);
                SpellCheckingEnabled = this.SystemService.GetBoolSetting("TextEditorSpellCheckingEnabled", true);
                HyphenationEnabled = this.SystemService.GetBoolSetting("TextEditorHyphenationEnabled", true);
            }
            catch
            {
                // If reading any setting throws, all values fall back to fixed ones; both rulers
                // then become hidden, unlike the read defaults, which show them.
                this.IsVisible = false;

                RibbonMinimized = false;
                HorizontalRulerVisible = false;
                VerticalRulerVisible = false;
                StatusBarVisible = true;
                ZoomFactor = 100;
                SpellCheckingEnabled = true;
                HyphenationEnabled = true;
            }
        }

        /// <summary>
        /// Speichert die Einstellungen
        /// </summary>
        public override void SaveSettings()
        {
            // Writes under the same keys GetSettings reads, so a saved state is restored on the
            // next start.
            this.SystemService.SaveSetting("TextEditorWindowVisible", this.IsVisible);

            this.SystemService.SaveSetting("TextEditorRibbonMinimized", RibbonMinimized);
            this.SystemService.SaveSetting("TextEditorHorizontalRulerVisible", HorizontalRulerVisible);
            this.SystemService.SaveSetting("TextEditorVerticalRulerVisible", VerticalRulerVisible);
            this.SystemService.SaveSetting("TextEditorStatusBarVisible", StatusBarVisible);
            this.SystemService.SaveSetting("TextEditorZoomFactor", ZoomFactor);
            this.SystemService.SaveSetting("TextEditorSpellCheckingEnabled", SpellCheckingEnabled);
            this.SystemService.SaveSetting("TextEditorHyphenationEnabled", HyphenationEnabled);
        }

        /// <summary>
        /// Adds no behavior of its own and returns the base representation.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Event Handler des Anmerkungs-Timer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Den aktuellen Inhalt speichern.
            if (ContentEdited)
            {
                // Runs only while ContentEdited is set; the save itself is queued on the UI
                // dispatcher because the view and the shared current annotation must not be
                // touched from the timer thread.
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(
                    (Action)delegate ()
                {
                    // Den RtfContent in der TextEditor View speichern und RefreshRtfContent von TextEditorView aufrufen.
                    // Der aktuelle Text wird in der VolltextEditor View in den Annotation-Text übertragen.
                    View.RefreshAnnotationText();

                    // Die Annotation wird gespeichert.
                    this.InfrastructureClientService.CurrentAnnotation = _Annotation;
                    this.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);

                    // Clearing the flag on the UI thread after the save keeps the next timer tick
                    // from saving the same content again.
                    this.ContentEdited = false;
                });
            }
        }
        #endregion
        #region Interfaces < = > Helpers

        /// <summary>
        /// Initialize.
        /// </summary>
        public void Initialize()
        {
            // Clear saves and removes the current node and annotation before the active project's
            // selection is loaded again, so no content from the old selection remains.
            Clear();

            if (this.InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
            {
                ProjectActivated(this.InfrastructureClientService.ActiveOpenStructureItemViewModel);
            }
        }

        /// <summary>
        /// Shutdown.
        /// </summary>
        public void ShutDown()
        {
            // Settings are written before the view shuts down; the view is assumed to be assigned
            // here.
            SaveSettings();

            View.ShutDown();
        }

        /// <summary>
        /// Saves through the infrastructure service's current annotation, and only while the editor
        /// is enabled, which the Annotation setter turns off whenever no annotation is loaded.
        /// </summary>
        public void SaveAnnotation()
        {
            if (IsEnabled)
            {
                this.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);
            }
        }

        /// <summary>
        /// Copies the editor's current content into the annotation text without saving; it is
        /// skipped while no view is attached.
        /// </summary>
        public void RefreshAnnotationText()
        {
            if (View != null)
            {
                View.RefreshAnnotationText();
            }
        }

        /// <summary>
        /// The current annotation is saved first, then the references are cleared through the
        /// backing fields, so the setters do not save again or touch the closing view.
        /// </summary>
        public void PrepareCloseView()
        {
            this.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);
            this.InfrastructureClientService.CurrentAnnotation = null;
            _Annotation = null;
            _Node = null;
        }

        /// <summary>
        /// Reads a .doc or .docx file, replaces fields whose value marks an NF footnote, literature
        /// entry or endnote with real Word footnotes or endnotes, and writes the file back in the
        /// same format.
        /// </summary>
        public void CreateMsWordNotes(string Filename)
        {
            // A missing file ends the method before the thread culture is changed, so nothing
            // needs restoring.
            if (!ZlpIOHelper.FileExists(Filename))
            {
                return;
            }

            var currentCulture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture is used while Spire.Doc loads and saves; the previous culture
            // is restored before each return that follows.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            bool foundNfFootnote = true;

            ZlpFileInfo fi;
            fi = new ZlpFileInfo(Filename);
            Spire.Doc.Document doc;
            doc = new Spire.Doc.Document();

            // The extension check ignores case, so .DOCX and .Doc are accepted; any other
            // extension restores the culture and returns without changes.
            if (fi.Extension.Equals(".docx", StringComparison.InvariantCultureIgnoreCase))
            {
                doc.LoadFromFile(Filename, Spire.Doc.FileFormat.Docx);
            }
            else if (fi.Extension.Equals(".doc", StringComparison.InvariantCultureIgnoreCase))
            {
                doc.LoadFromFile(Filename, Spire.Doc.FileFormat.Doc);
            }
            else
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;

                return;
            }

            foreach (var obj in doc.Sections)
            {
                Spire.Doc.Section section = (Spire.Doc.Section)obj;

                foreach (var par in section.Paragraphs)
                {
                    Spire.Doc.Documents.Paragraph p = par as Spire.Doc.Documents.Paragraph;

                    if (p != null)
                    {
                        Spire.Doc.DocumentObject o = null;

                        // The loop reads Count each time, so removing a field at i and inserting
                        // the note at the same index keeps the count unchanged, and i + 1
                        // continues with the next original child.
                        for (int i = 0; i < p.ChildObjects.Count; i++)
                        {
                            o = p.ChildObjects[i];

                            // Only field objects are examined; runs of plain text, images and
                            // other objects are left unchanged.
                            if (o.DocumentObjectType == Spire.Doc.Documents.DocumentObjectType.Field)
                            {

                                Spire.Doc.Fields.Field field = o as Spire.Doc.Fields.Field;

                                if (field != null)
                                {
                                    // One leading and one trailing double quote are removed, so
                                    // "[FN]~~a~~b~~c~~Text" becomes [FN]~~a~~b~~c~~Text before it
                                    // is split.
                                    string fieldValue = field.Value;
                                    if (fieldValue.StartsWith("\""))
                                    {
                                        fieldValue = fieldValue.Substring(1);
                                    }
                                    if (fieldValue.EndsWith("\""))
                                    {
                                        fieldValue = fieldValue.Substring(0, fieldValue.Length - 1);
                                    }

                                    // Only values that split into exactly five parts on "~~" are
                                    // treated as notes; the first part holds the marker and the
                                    // fifth the note text.
                                    var parts = fieldValue.Split(new[] { "~~" }, StringSplitOptions.None);

                                    if (parts.Length == 5)
                                    {
                                        // [FN] and [LL] values both become footnotes, while [EN]
                                        // values become endnotes in the branch below; the marker
                                        // comparison ignores case.
                                        if (parts[0].StartsWith("[FN]", StringComparison.InvariantCultureIgnoreCase) ||
                                            parts[0].StartsWith("[LL]", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            foundNfFootnote = true;

                                            // Die alten Eintragungen in MS-Word löschen.
                                            p.ChildObjects.RemoveAt(i);

                                            // Enthält der Text zwei Trennzeichen "||", steht der Fußnotentext hinter dem zweiten.
                                            string line = string.Empty;
                                            bool textFound = false;

                                            // For a fifth part like ||*||See above the first
                                            // separator is at 0 and the second at 3; since 3 > 2
                                            // the text is "See above". For ||||x the second is at
                                            // 2, not greater than 2, so the whole part is used as
                                            // text.
                                            int firstSeparator = parts[4].IndexOf("||", StringComparison.InvariantCultureIgnoreCase);
                                            if (firstSeparator >= 0)
                                            {
                                                int secondSeparator = parts[4].IndexOf("||", firstSeparator + 2, StringComparison.InvariantCultureIgnoreCase);
                                                if (secondSeparator > firstSeparator + 2)
                                                {
                                                    line = parts[4].Substring(secondSeparator + 2);
                                                    textFound = true;
                                                }
                                            }

                                            if (!textFound)
                                            {
                                                line = parts[4];
                                            }

                                            // Blank note text is replaced by a localized
                                            // placeholder so the footnote is never empty.
                                            if (string.IsNullOrWhiteSpace(line))
                                            {
                                                line = Strings._D7CB18F4_5318_4466_8DEE_B12386F3EE39;
                                            }

                                            // Maskierte Anführungszeichen wiederherstellen.
                                            line = line.Replace("QQQXXX", "\"");

                                            Spire.Doc.Fields.Footnote footnote;
                                            // The footnote is created by the paragraph and then
                                            // inserted at index i, the position the removed field
                                            // occupied.
                                            footnote = p.AppendFootnote(Spire.Doc.FootnoteType.Footnote);

                                            // Der Text zwischen den beiden Trennzeichen ist das eigene Fußnotenzeichen.
                                            firstSeparator = parts[4].IndexOf("||", StringComparison.InvariantCultureIgnoreCase);
                                            // The separator search is repeated for the marker:
                                            // with ||*||See above the characters between the
                                            // separators, here "*", become the custom marker and
                                            // automatic numbering is switched off.
                                            if (firstSeparator >= 0)
                                            {
                                                int secondSeparator = parts[4].IndexOf("||", firstSeparator + 2, StringComparison.InvariantCultureIgnoreCase);
                                                if (secondSeparator > firstSeparator + 2)
                                                {
                                                    footnote.IsAutoNumbered = false;
                                                    footnote.CustomMarker = parts[4].Substring(firstSeparator + 2, secondSeparator - firstSeparator - 2);
                                                }
                                            }

                                            // Textfelder anlegen und Schriftart in der Fußnote festlegen.
                                            Spire.Doc.Fields.TextRange range;
                                            // The note text gets Arial 10 in black and the marker
                                            // Arial 12, not bold, in black, independent of the
                                            // document's own styles.
                                            range = footnote.TextBody.AddParagraph().AppendText(line);

                                            range.CharacterFormat.FontName = "Arial";
                                            range.CharacterFormat.FontSize = 10;
                                            range.CharacterFormat.TextColor = System.Drawing.Color.Black;

                                            footnote.MarkerCharacterFormat.FontName = "Arial";
                                            footnote.MarkerCharacterFormat.FontSize = 12;
                                            footnote.MarkerCharacterFormat.Bold = false;
                                            footnote.MarkerCharacterFormat.TextColor = System.Drawing.Color.Black;

                                            // Die neue Eintragung in MS-Word einfügen.
                                            p.ChildObjects.Insert(i, footnote);
                                        }
                                        else if (parts[0].StartsWith("[EN]", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // Endnotes use the whole fifth part as text; the ||
                                            // separator format is not read here, so no custom
                                            // marker is set.
                                            foundNfFootnote = true;

                                            // Die alten Eintragungen in MS-Word löschen.
                                            p.ChildObjects.RemoveAt(i);

                                            // Blank endnote text is replaced by its own localized
                                            // placeholder.
                                            string line = parts[4];
                                            if (string.IsNullOrWhiteSpace(line))
                                            {
                                                line = Strings._D7CB18F4_5318_4468_8DEE_B12386F3EE39;
                                            }

                                            // Maskierte Anführungszeichen wiederherstellen.
                                            line = line.Replace("QQQXXX", "\"");

                                            Spire.Doc.Fields.Footnote endnote;
                                            // Same replacement scheme as for footnotes: the
                                            // endnote is created, given its formatted text and
                                            // inserted where the field was.
                                            endnote = p.AppendFootnote(Spire.Doc.FootnoteType.Endnote);

                                            // Textfelder anlegen und Schriftart in der Endnote festlegen.
                                            Spire.Doc.Fields.TextRange range;
                                            range = endnote.TextBody.AddParagraph().AppendText(line);

                                            range.CharacterFormat.FontName = "Arial";
                                            range.CharacterFormat.FontSize = 10;
                                            range.CharacterFormat.TextColor = System.Drawing.Color.Black;

                                            endnote.MarkerCharacterFormat.FontName = "Arial";
                                            endnote.MarkerCharacterFormat.FontSize = 12;
                                            endnote.MarkerCharacterFormat.Bold = false;
                                            endnote.MarkerCharacterFormat.TextColor = System.Drawing.Color.Black;

                                            // Die neue Eintragung in MS-Word einfügen.
                                            p.ChildObjects.Insert(i, endnote);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (foundNfFootnote)
            {
                // The file is written back in the format it was read in: .doc stays Doc, and
                // anything else that got this far was .docx.
                if (fi.Extension.Equals(".doc", StringComparison.InvariantCultureIgnoreCase))
                {
                    doc.SaveToFile(Filename, Spire.Doc.FileFormat.Doc);
                }
                else
                {
                    doc.SaveToFile(Filename, Spire.Doc.FileFormat.Docx);
                }
            }

            Thread.CurrentThread.CurrentCulture = currentCulture;
        }
        #endregion
        #region INFAllProjectsClosedSubscriber

        /// <summary>
        /// Informiert den Subscriber darüber, dass alle Projekte geschlossen wurden.
        /// </summary>
        public void AllProjectsClosed()
        {
        }
        #endregion

        #region INFProjectClosedSubscriber

        /// <summary>
        /// Informiert den Subscriber darüber, dass ein Projekt geschlossen wurde.
        /// </summary>
        /// <param name="StructureItemViewModel"></param>
        public void ProjectClosed(NFStructureItemViewModel StructureItemViewModel)
        {
            // Blocks until the shared static wait handle of NFViewModel is signalled before the
            // editor is cleared.
            NFViewModel.WaitHandleBusy.WaitOne();

            // The editor is cleared regardless of which project was closed, unlike
            // UnSelectAllTreeNodes, which compares project ids; Clear saves pending node and
            // annotation changes first.
            Clear();

            UpdateCommandStates();

            // The editor stays disabled after a project closes until a new selection loads an
            // annotation and the setters enable it again.
            IsEnabled = false;
        }
        #endregion
    }
}
