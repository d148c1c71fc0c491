/*
 * Serves as the first page of a delete-repository wizard, reading all of its state from the parent
 * wizard view model. The title is a localized format string filled with the repository's name. The
 * page counts as valid only when at least one delete option is chosen and the typed name matches
 * the repository name exactly.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.Windows;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services
{
  public sealed class NFDeleteRepositoryFirstPageViewModel : NFWizardPageViewModelBase
  {
    #region Fields (1)

    bool _Disposed;

    #endregion Fields

    #region Constructors (1)

    public NFDeleteRepositoryFirstPageViewModel(NFViewModel WizardViewModel)
      : base(WizardViewModel)
    {

    }

    #endregion Constructors

    #region Properties (2)

    public override string DisplayName
    {
      get
      {
        return string.Format(Strings.NFDeleteRepositoryFirstPageViewModel_DisplayName_Projektspeicher___0___löschen, ParentWizardViewModel.Repository.Name);
      }
    }

    /// <summary>
    /// Yields null when the wizard passed to the constructor is of another type, and DisplayName
    /// and IsValid dereference it unchecked, so this page needs a NFDeleteRepositoryWizardViewModel
    /// parent.
    /// </summary>
    public NFDeleteRepositoryWizardViewModel ParentWizardViewModel
    {
      get
      {
        return base.WizardViewModel as NFDeleteRepositoryWizardViewModel;
      }
    }
    #endregion Properties

    #region Methods (4)

    // Protected Methods (1) 

    protected override void Dispose(bool disposing)
    {
      // Unsubscribing happens only on the first call and only for managed disposal; the base class
      // is called every time.
      if (!this._Disposed)
      {
        if (disposing)
        {
          this.UnsubscribeFromEvents();
        }
      }
      this._Disposed = true;
      base.Dispose(disposing);
    }

    // Public Methods (3) 

    public override bool IsValid()
    {
      // The name check is case-sensitive, so a typed "alpha" does not confirm a repository named
      // "Alpha", even with every delete option chosen.
      return (ParentWizardViewModel.DeleteDatastore || ParentWizardViewModel.DeleteFilestore || ParentWizardViewModel.DeleteEntry) &&
              ParentWizardViewModel.Name.Equals(ParentWizardViewModel.Repository.Name, StringComparison.InvariantCulture);
    }

    public override void UpdateCommandStates()
    {
    }

    public override string ToString()
    {
      return base.ToString();
    }
    #endregion Methods
  }
}
