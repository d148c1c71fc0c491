/*
 * Expands a mail file into a temporary .msg copy, optionally saving its attachments and embedded
 * messages into a sibling temp folder, and reports the mail's title, body, date and source type
 * through ref parameters. It also does late startup work: it resolves services, fills the
 * structure-node and list-item category collections, and checks the default tag definition project
 * setting. Two small lookups answer a repository's out-of-band mode and find a structure item view
 * model by project id. The mail expansion reads settings through SystemService, which
 * ApplicationReady resolves if it is still unset.
 */
using System;
using System.Linq;
using System.Threading;
using Elvobex.Presentation.WPF.Infrastructure;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using System.IO;
using Elvobex.Tools;
using System.Windows;
using Elvobex.Common;

using Microsoft.Practices.ServiceLocation;
using MailBee.Mime;
using ZetaLongPaths;
using MailBee.Outlook;


namespace Elvobex.Presentation.WPF.Module.Services
{
  #region NFInfrastructureClientService
  public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
  {
    /// <summary>
    /// Returns "" when the file is missing, is not a .msg, holds no mail fields, or no valid temp
    /// name can be built; otherwise it returns the path of the temp copy. A "~~~" prefix on Title
    /// marks a title built from a mail.
    /// </summary>
    public string ExpandMailMessageFile(string Filename, ref string SourceType, ref DateTime? ReferenceDate, ref string Title, ref string MailTextRtf)
    {
      string ExpandedFilename = "";
      if (!ZlpIOHelper.FileExists(Filename))
        return ExpandedFilename;

      var fi = new ZlpFileInfo(Filename);
      fi.Refresh();
      // The extension is lower-cased, so ".MSG" also counts as a mail; other files only take their
      // file name as Title if Title is not already mail-derived.
      if (fi.Extension.ToLower() != ".msg")
      {
        // Falls es sich nicht um eine Mail handelt, wird der Titel überschrieben
        if (!Title.StartsWith("~~~"))
          Title = fi.Name;
        return ExpandedFilename;
      }

      // Alle Möglichkeiten, die den expandierten Inhalt betreffen prüfen
      NFOutlookStorage.Message mac = new NFOutlookStorage.Message(Filename);
      // The message counts as a mail if any one of these fields is present; otherwise no ref value
      // changes and "" is returned after disposal.
      if (mac.BodyRTF != null || mac.BodyText != null || mac.From != null || mac.Subject != null || mac.Recipients.Any())
      {
        SourceType = ".msg";
        if (!string.IsNullOrWhiteSpace(mac.Subject))
        {
          // Example: subject "Offer", sender a@x and recipients b@y and c@z give "~~~Offer [a@x"
          // plus the localized connector text plus "b@y, c@z]".
          Title = "~~~" + mac.Subject;
          if (!string.IsNullOrWhiteSpace(mac.From) || mac.Recipients.Any())
          {
            Title += " [";
            Title += string.IsNullOrWhiteSpace(mac.From) ? "" : mac.From;
            Title += mac.Recipients.Any() ? Elvobex.Tools.Strings.NFInfrastructureClientService_ExpandMailMessageFile__an_ : "";
            bool first = true;
            foreach (var recipient in mac.Recipients)
            {
              if (!first)
                Title += ", ";
              // A recipient's email address is preferred, and the display name is used only when
              // the address is blank.
              Title += !string.IsNullOrWhiteSpace(recipient.Email) ? recipient.Email : recipient.DisplayName;
              first = false;
            }
            Title += "]";
          }
        }
        // Ermitteln des Text- bzw. RTF-Bodys
        if (!mac.Recipients.Any())
          MailTextRtf = mac.BodyText;
        else
          MailTextRtf = mac.BodyRTF;

        // If reading the time throws, ReferenceDate keeps its old value and the source type
        // becomes ".vcf".
        try
        {
          ReferenceDate = mac.ReceivedOrSentTime;
        }
        catch
        {
          SourceType = ".vcf";
        }

        string Name = ZlpPathHelper.GetFileNameWithoutExtension(Filename);
        // The base name is cut to its first 40 characters and trimmed, and the appended GUID keeps
        // copies of the same mail apart in the temp directory.
        if (Name.Length > 40)
          Name = Name.Substring(0, 40).Trim();
        ExpandedFilename = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), Name + "_" + Guid.NewGuid().ToString() + ".msg");
        // If the name is invalid, the generic "Mail_<guid>.msg" is tried, and if that also fails
        // the method returns "".
        if (!NFSystemTools.IsValidFilename(ExpandedFilename, true, true))
        {
          ExpandedFilename = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "Mail_" + Guid.NewGuid().ToString() + ".msg");
          if (!NFSystemTools.IsValidFilename(ExpandedFilename, true, true))
            return "";
        }
        // The copy is saved first because MsgConvert reads it from disk to produce the MailBee
        // message whose attachments are enumerated below.
        mac.Save(ExpandedFilename);
        MailMessage mailMessage = new MsgConvert().MsgToMailMessage(ExpandedFilename);
        if (SystemService.GetBoolSetting("AttachMailsWithAttachmentsAsChildren", false))
        {
          // The folder for extracted parts has the same GUID-bearing name as the temp copy,
          // without its extension.
          var MailBasePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), ZlpPathHelper.GetFileNameWithoutExtension(ExpandedFilename));
          ZlpIOHelper.CreateDirectory(MailBasePath);

          // ... zuerst die Attachments ...
          foreach (MailBee.Mime.Attachment attachment in mailMessage.Attachments)
          {
            string FilenameTemp = "";
            try
            {
              // Speicherung in Unterverzeichnis des Temppfads
              var fileInfo = new ZlpFileInfo(attachment.Filename);
              FilenameTemp = ZlpPathHelper.Combine
                (MailBasePath, ZlpPathHelper.GetFileNameWithoutExtension(attachment.Filename) + "_" + Guid.NewGuid().ToString() + fileInfo.Extension);

              if (NFSystemTools.IsValidFilename(FilenameTemp, true, true))
              {
                attachment.Save(FilenameTemp, true);
              }
              else
              {
                // Trimming is limited to 248 minus the length of a GUID string (36), which is 212,
                // leaving room for the GUID appended afterwards.
                string result = null;
                string uncPathPrefix = FilenameTemp;
                bool isFolderPath = true;
                int maxLengthWanted = 248;
                Guid myNewGuid;
                if (NFSystemTools.TryTrimNameOfFile(uncPathPrefix, out result, isFolderPath, maxLengthWanted - (myNewGuid = Guid.Empty).ToString().Length, true))
                {
                  FilenameTemp = ZlpPathHelper.Combine
                    (MailBasePath, ZlpPathHelper.GetFileNameWithoutExtension(result) + "_" + Guid.NewGuid().ToString() + fileInfo.Extension);
                  attachment.Save(FilenameTemp, true);
                }
                else
                {
                  // Name kann nicht gekürzt werden -> verkürzt den Namen auf maximal 40 Zeichen
                  Name = ZlpPathHelper.GetFileNameWithoutExtension(attachment.Filename);
                  if (Name.Length > 40)
                    Name = Name.Substring(0, 40).Trim();
                  FilenameTemp = ZlpPathHelper.Combine
                    (MailBasePath, Name + "_" + Guid.NewGuid().ToString() + fileInfo.Extension);
                  // If even the 40-character name is invalid, this attachment is skipped without
                  // any message.
                  if (NFSystemTools.IsValidFilename(FilenameTemp, true, true))
                  {
                    attachment.Save(FilenameTemp, true);
                  }
                }
              }
            }
            catch (Exception ex)
            {
              // A failure is reported as two protocol events, the target path and the exception
              // text, and the loop goes on with the next attachment.
              EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Strings.NFItemsViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___, FilenameTemp));
              EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ex.Message);
            }
          }
          // ... anschließend die Unternachrichten
          foreach (NFOutlookStorage.Message subMessage in mac.Messages)
          {
            string FilenameTemp = "";
            try
            {
              // The subject is made file-system compatible and then cut to 40 characters before
              // the GUID and ".msg" are added.
              string subject = NFSystemTools.MakeStringFileSystemCompatible(subMessage.Subject, false, 0);
              if (subject.Length > 40)
                subject = subject.Substring(0, 40);
              FilenameTemp = ZlpPathHelper.Combine(MailBasePath, subject + "_" + Guid.NewGuid().ToString() + ".msg");
              subMessage.Save(FilenameTemp);
            }
            catch (Exception ex)
            {
              EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Strings.NFInfrastructureClientService_ExpandMailMessageFile_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___, FilenameTemp));
              EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ex.Message);
            }
          }
        }

        // Entfernung der Attachments nach Setting
        if (SystemService.GetBoolSetting("RemoveAttachmentsFromMails", false))
        {
          // This runs after extraction, so the parts are already on disk; only the temp copy is
          // overwritten without them.
          mac.ClearSubMessagesAndAttachments();
          mac.Save(ExpandedFilename);
        }
      }
      mac.Dispose();

      return ExpandedFilename;
    }

    /// <summary>
    /// Called once the application is ready, because the services resolved here are not available
    /// at construction time. Categories come from the first accessible engine.
    /// </summary>
    public void ApplicationReady()
    {
      // Wegen Initialisierungsreihenfolge nicht im Constructor
      if (SystemService == null)
        SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();

      // Wegen Initialisierungsreihenfolge nicht im Constructor
      RepositoryService = ServiceLocator.Current.GetInstance<INFRepositoryClientService>();

      // Initialisierung der Collections
      foreach (var userCats in SystemService.GetCategories(AccessibleEngines.First().EndpointNamePostfix))
      {
        // Names ending in "_SyncCopy" or "_Link" and names starting with "_" are left out of both
        // collections.
        if (userCats.NodeType == (int)NFDomainObjectType.StructureNode && !userCats.CategoryName.EndsWith("_SyncCopy") && !userCats.CategoryName.EndsWith("_Link") && !userCats.CategoryName.StartsWith("_"))
          StructureNodeCategories.Add(new NFNameCategoryItem(userCats.CategoryName, userCats));
        if (userCats.NodeType == (int)NFDomainObjectType.ListItem && !userCats.CategoryName.EndsWith("_SyncCopy") && !userCats.CategoryName.EndsWith("_Link") && !userCats.CategoryName.StartsWith("_"))
          ListItemCategories.Add(new NFNameCategoryItem(userCats.CategoryName, userCats));
      }

      // If the setting is empty, a localized default path under CommonDocuments is probed and
      // stored only if that file exists. If the setting is set but its file is gone, the setting
      // is cleared.
      var defaultTagDefinitionFilename = SystemService.GetStringSetting("DefaultFileTagDefinitionsProjectFilename", "");
      if (string.IsNullOrWhiteSpace(defaultTagDefinitionFilename))
      {
        // A German UI culture gives Elvobex\Projekte\SchlagwörterAkte\SchlagwörterAkte.nfdat; any
        // other culture gives Elvobex\Projects\TagsFile\TagsFile.nfdat.
        var PossibleTagDefinitionFilename = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Elvobex", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "Projekte" : "Projects",
          Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "SchlagwörterAkte" : "TagsFile", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "SchlagwörterAkte.nfdat" : "TagsFile.nfdat");
        if (ZlpIOHelper.FileExists(PossibleTagDefinitionFilename))
        {
          SystemService.SaveSetting("DefaultFileTagDefinitionsProjectFilename", PossibleTagDefinitionFilename);
        }
      }
      else
      {
        if (!ZlpIOHelper.FileExists(defaultTagDefinitionFilename))
        {
          SystemService.SaveSetting("DefaultFileTagDefinitionsProjectFilename", string.Empty);
        }
      }
    }

    /// <summary>
    /// Prüft, ob für das angegebene Repository der OutOfBand-Modus aktiv ist
    /// </summary>
    /// <returns>Prüfungsergebnis</returns>
    public bool OutOfBandModeIsActive(Guid RepositoryGuid)
    {
      // In this integration context, out-of-band mode is always reported as off.
      if (NFIntegrationContext.ESTA_ANY)
        return false;

      bool result = false;
      NFRepository Repository = AccessibleRepositorys.FirstOrDefault(i => i.Id == RepositoryGuid);
      if (Repository != null)
      {
        // Single-project-file repositories take the mode from the active open structure item's
        // project, and the result is false when no item is active; an unknown repository id also
        // gives false.
        if (Repository.SingleProjectFile)
        {
          if (ActiveOpenStructureItemViewModel != null)
            result = ActiveOpenStructureItemViewModel.Project.OutOfBandMode;
        }
        else
          result = Repository.OutOfBandMode;
      }

      return result;
    }

    /// <summary>
    /// Open structure items are searched before accessible ones, and null is returned when neither
    /// holds the project.
    /// </summary>
    public NFStructureItemViewModel GetStructureItemViewModelByProjectGuid(Guid ProjectGuid)
    {
      NFStructureItemViewModel result = OpenStructureItems.FirstOrDefault(si => si.Project.Id == ProjectGuid);
      if (result != null)
        return result;
      result = AccessibleStructureItems.FirstOrDefault(si => si.Project.Id == ProjectGuid);
      return result;
    }
  }
  #endregion NFInfrastructureClientService
}
