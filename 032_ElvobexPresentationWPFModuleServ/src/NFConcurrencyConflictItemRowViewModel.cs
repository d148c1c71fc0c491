/*
 * Represents one row in a tree of concurrency conflicts. The constructor takes the conflicts view
 * model, an optional parent row and the conflicting domain object. It copies the structure item
 * view model from the conflicts view model, looks up a category for node objects and picks a
 * display text for the object's type. Rows link through Parent and Children, and a row without a
 * parent is a root. Each change-notifying property raises PropertyChanged only when its value
 * actually changes.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using Elvobex.Common;
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Services
{
   /// <summary>
   /// view model of a concurrency conflict row
   /// wraps the conflicting domain object
   /// </summary>
   public sealed class NFConcurrencyConflictItemRowViewModel : NFViewModel, IDisposable
   {
      #region constructors
      /// <summary>
      /// parent may be null, which makes this row a root (see IsRoot). ItemsViewModel must not be
      /// null, because its MyStructureItemViewModel is read directly here.
      /// </summary>
      public NFConcurrencyConflictItemRowViewModel(INFConcurrencyConflictsViewModel ItemsViewModel, NFConcurrencyConflictItemRowViewModel parent, NFDomainObject domainObject)
         : base(true)
      {
         ParentViewModel = ItemsViewModel;
         DomainObject = domainObject;
         MyStructureItemViewModel = ItemsViewModel.MyStructureItemViewModel;
         this.Parent = parent;
         // The category lookup runs only for node objects, so this constructor leaves Category
         // untouched for every other kind of domain object.
         if (DomainObject is NFNode)
         {
            Category = SystemService.GetCategory(DomainObject.DomainObjectType, Node.GetFullCategoryName());
         }

         //translate object type of node

         ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel__Unbekannt_;
         // The fallback text assigned just above stays in place for any type value without a case
         // here. Each listed case replaces it with its own resource text. The stored type value is
         // cast to NFDomainObjectType before the switch.
         switch ((NFDomainObjectType)DomainObject.DomainObjectType)
         {
            case NFDomainObjectType.Annotation:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Kommentar;
               break;
            case NFDomainObjectType.Attachment:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Anbindung;
               break;
            case NFDomainObjectType.AuthContext:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Zugriffsrechte;
               break;
            case NFDomainObjectType.Document:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Dokument;
               break;
            case NFDomainObjectType.File:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Datei_objekt_;
               break;
            case NFDomainObjectType.NFStructureNodeLink:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Verweis;
               break;
            case NFDomainObjectType.Project:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Projekt;
               break;
            case NFDomainObjectType.RelationColumn:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Relationsspalte;
               break;
            case NFDomainObjectType.Repository:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Projektspeicher;
               break;
            case NFDomainObjectType.SearchResult:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Suchergebnis;
               break;
            case NFDomainObjectType.StructureNode:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Strukturpunkt;
               break;
            case NFDomainObjectType.Tag:
               ObjectType = Elvobex.Tools.Strings.NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Tag_Schlagwort;
               break;
         }

         // Children starts empty and the constructor adds no rows. Child rows are attached by
         // whoever builds the tree, and they pass this row as their parent.
         Children = new ObservableCollection<NFConcurrencyConflictItemRowViewModel>();

      }

      #endregion constructor

      /// <summary>
      /// _Disposed makes the event unsubscription happen at most once, however often Dispose is
      /// called. base.Dispose still runs on every call.
      /// </summary>
      bool _Disposed = false;
      protected 
      override void Dispose(bool disposing)
      {
         if (!_Disposed)
         {
            if (disposing)
            {
               UnsubscribeFromEvents();
            }
         }
         _Disposed = true;

         base.Dispose(disposing);
      }

      #region properties

      INFConcurrencyConflictsViewModel _ParentViewModel = null;
      public INFConcurrencyConflictsViewModel ParentViewModel
      {
         get { return _ParentViewModel; }
         set 
         {
            if (value != _ParentViewModel)
            {
               _ParentViewModel = value;
               RaisePropertyChanged("ParentViewModel");
            }
         }
      }

      NFNode _ConflictNode = null;
      public NFNode ConflictNode
      {
         get { return _ConflictNode; }
         set
         {
            if (value != _ConflictNode)
            {
               _ConflictNode = value;
               RaisePropertyChanged("ConflictNode");
            }
         }
      }

      /// <summary>
      /// The id is read through Node, so Node must be non-null when this is read.
      /// </summary>
      public System.Guid Id
      {
         get { return Node.Id; }
      }

      bool _IsSelected = false;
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
               // SelectionChanged runs only after a real change and after PropertyChanged has been
               // raised. Its body is empty, so selecting a row has no further effect in this
               // class.
               SelectionChanged(_IsSelected);
            }
         }
      }

      bool _IsChecked = false;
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

      bool _IsClipboardCut = false;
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

      string _ObjectType = "";
      public string ObjectType
      {
         get
         {
            return _ObjectType;
         }
         set
         {
            if (value != _ObjectType)
            {
               _ObjectType = value;
               RaisePropertyChanged("ObjectType");
            }
         }
      }

      /// <summary>
      /// Returns false when Node is null instead of throwing.
      /// </summary>
      public bool IsListItem
      {
         get
         {
            return (Node != null) && (Node is NFListItem);
         }
      }

      /// <summary>
      /// Depends only on the parent passed to the constructor or assigned later, not on where the
      /// row sits in any collection.
      /// </summary>
      public bool IsRoot
      {
         get
         {
            return (Parent == null);
         }
      }

      public NFConcurrencyConflictItemRowViewModel Parent { get; set; }

      public ObservableCollection<NFConcurrencyConflictItemRowViewModel> Children { get; set; }

      #endregion properties

      #region private methods
      private void SelectionChanged(bool Selected)
      {
      }
      #endregion private methods

      #region public methods

      /// <summary>
      /// reload category for a node
      /// </summary>
      public void Refresh()
      {
         // Recomputes Category with the same lookup the constructor uses, so calling it picks up a
         // changed type or category name. It reads Node without a null check.
         Category = SystemService.GetCategory(Node.DomainObjectType, Node.GetFullCategoryName());
      }

      /// <summary>
      /// define an item as string
      /// </summary>
      public override string ToString()
      {
         // Example: a node titled Plan yields the text 'Plan' wrapped in single quotes. Without a
         // node the text is a single question mark.
         if (Node != null)
            return "'" + Node.Title + "'";
         else
            return "?";
      }
      #endregion public methods

   }// class

}// namespace
