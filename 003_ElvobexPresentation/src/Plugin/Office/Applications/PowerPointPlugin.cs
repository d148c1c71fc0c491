/*
 * Connects the running PowerPoint application to an Elvobex project by handing the active
 * presentation's file path to base-class methods. Both commands use the application object passed
 * to the constructor. They stop, after a German message box, when no active window can be read or
 * the presentation is not yet on disk. Attach saves pending edits and sends slide and
 * selected-text details to AttachToElvobexProject. AddToFilePool only passes the path on.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MELTETIX.Common.Tools.Interfaces;
using MELTETIX.Common.Infrastructure;
using System;
using System.IO.Abstractions;
using System.Windows.Forms;

namespace Elvobex.Presentation.Plugin.Office.Applications
{
  public class PowerPointPlugin : PluginBase
  {
    private Microsoft.Office.Interop.PowerPoint._Application _PowerPointApp;
    private bool _Disposed = false;
    private readonly object _LockObject = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="PowerPointPlugin"/> class
		/// </summary>
		/// <param name="guidProvider">Provider of new Guids</param>
		/// <param name="timeProvider">Provider of the time</param>
		/// <param name="fileSystem">Wrapper for accessing the filesystem</param>
		/// <param name="powerPointApp">The PowerPoint Application instance</param>
		/// <param name="loggingFilename">The name of the logging file</param>
		public PowerPointPlugin(IGuidProvider guidProvider, ITimeProvider timeProvider, IFileSystem fileSystem, Microsoft.Office.Interop.PowerPoint._Application powerPointApp, string loggingFilename) :
      base(guidProvider, timeProvider, fileSystem, loggingFilename)
    {
      _PowerPointApp = powerPointApp;
    }

    /// <summary>
    /// Picks the target from the current selection. A positive SlideID gives SlideById, otherwise a
    /// positive SlideIndex gives SlideByIndex, otherwise the whole Document is used. For example, a
    /// selected slide with ID 256 sends TargetValue1 "256", and its index is then ignored because
    /// the ID is checked first.
    /// </summary>
    public void Attach(AttachAction attachAction)
    {
      DocumentWindow activeWindow;
      try
      {
        // Any exception from reading ActiveWindow is treated as having no open window.
        activeWindow = _PowerPointApp.ActiveWindow;
      }
      catch
      {
        MessageBox.Show("Kein aktives Fenster.", "Microsoft Office Add-In für Elvobex Manager");
        return;
      }
      var activePresentation = _PowerPointApp.ActivePresentation;
      if (activePresentation == null)
      {
        return;
      }
      // The path is sent as the source, so it must name an existing file. A new presentation has
      // no FullName file on disk and is refused here.
      if (string.IsNullOrWhiteSpace(activePresentation.FullName) || !FileSystem.File.Exists(activePresentation.FullName))
      {
        var result = MessageBox.Show("Die PowerPoint Präsentation wurde noch nicht gespeichert. Bitte speichern Sie die Präsentation und wenden Sie den Befehl anschließend erneut an.",
          "Microsoft Office Add-In für Elvobex Manager");
        return;
      }

      // save any unsaved changes of the presentation
      if (activePresentation.Saved == MsoTriState.msoFalse)
        activePresentation.Save();

      AttachmentTargetType attachmentTargetType = AttachmentTargetType.Document;
      var targetValue1 = string.Empty;
      var excerptPayload = string.Empty;
      if (activeWindow.Selection != null && activeWindow.Selection.SlideRange != null)
      {
        if (activeWindow.Selection.SlideRange.SlideID > 0)
        {
          attachmentTargetType = AttachmentTargetType.SlideById;
          targetValue1 = activeWindow.Selection.SlideRange.SlideID.ToString();
        }
        else if (activeWindow.Selection.SlideRange.SlideIndex > 0)
        {
          attachmentTargetType = AttachmentTargetType.SlideByIndex;
          targetValue1 = activeWindow.Selection.SlideRange.SlideIndex.ToString();
        }
        // Any failure while reading the selected text is swallowed, so excerptPayload stays empty
        // and the attach still goes ahead.
        try
        {
          excerptPayload = activeWindow.Selection.TextRange.Text;
        }
        catch
        {
        }
      }
      // The current local time, as a string, is sent as the reference time, the presentation name
      // as the title and the excerpt as text/plain.
      AttachToElvobexProject(AttachmentType.FileSystem, attachAction, activePresentation.FullName, false, DateTime.Now.ToString(),
        activePresentation.Name, attachmentTargetType, targetValue1, string.Empty,
        0, string.Empty, 0, excerptPayload, false, "text/plain",
        string.Empty, true, true);
    }

    /// <summary>
    /// Unlike Attach, this checks only that Path is non-empty, not that the file exists, and it
    /// does not save pending changes before passing FullName on.
    /// </summary>
    public void AddToFilePool()
    {
      try
      {
        var activeWindow = _PowerPointApp.ActiveWindow;
      }
      catch
      {
        MessageBox.Show("Kein aktives Fenster.", "Microsoft Office Add-In für Elvobex Manager");
        return;
      }
      var activePresentation = _PowerPointApp.ActivePresentation;
      if (activePresentation == null)
      {
        return;
      }
      if (string.IsNullOrWhiteSpace(activePresentation.Path))
      {
        var result = MessageBox.Show("Die PowerPoint Präsentation wurde noch nicht gespeichert. Bitte speichern Sie die Präsentation und wenden Sie den Befehl anschließend erneut an.",
          "Microsoft Office Add-In für Elvobex Manager");
        return;
      }

      AddToFilePool(activePresentation.FullName);
    }
    public override bool Initialize()
    {
      return base.Initialize();
    }

    public override string ToString()
    {
      return base.ToString();
    }
  }
}
