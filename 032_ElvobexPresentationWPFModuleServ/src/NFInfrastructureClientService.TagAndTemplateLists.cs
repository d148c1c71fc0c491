/*
 * Keeps per-project tag lists and the text template lists of a WPF client service up to date, and
 * turns service exceptions into display text. Tag and template data come either from a configured
 * server repository or from a project file. That file is opened for a short time as a virtual
 * repository on the first accessible engine, read, and then removed together with its repository
 * instances. GetTextTemplateLists resolves settings and a default file location, fills
 * TextEditorTemplateNodes and TextExportTemplateSetNodes through RefreshTextTemplateLists, and
 * then repairs the stored template selection. UpdateTagLists, RefreshTextTemplateLists and
 * GetTextTemplateLists return true at once when LicenseManager6 is set.
 */
namespace Elvobex.Presentation.WPF.Module.Services
{
   using Microsoft.Practices.Prism.ViewModel;
   using Microsoft.Practices.ServiceLocation;
   using Elvobex.Common;
   using Elvobex.Presentation.WPF.Infrastructure;
   using Elvobex.Tools;
   using System;
   using System.Linq;

   public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
   {
      /// <summary>
      /// Aktualisierung der Schlagwort-Listen des eingestellten Projekts.
      /// </summary>
      /// <param name="ProjectGuid">Guid des Projekts für das die Listen aktualisiert werden sollen</param>
      /// <param name="NewTagColumnIndex">Index der zu aktualisierenden Liste</param>
      /// <param name="NewTagText">Schlagworttext</param>
      /// <param name="FoundTagItem">Item zum gefundenen Guid</param>
      public bool UpdateTagLists(Guid ProjectGuid, Int32 NewTagColumnIndex, String NewTagText, ref NFTagItem FoundTagItem)
      {
         // When LicenseManager6 is set, nothing is checked or loaded and the call reports success;
         // FoundTagItem is left as passed in.
         if (this.LicenseManager6)
            return true;

         // All later steps index TagConfigurationMap by ProjectGuid, so this guard keeps them from
         // throwing KeyNotFoundException.
         if (!this.TagConfigurationMap.ContainsKey(ProjectGuid))
            return true;  // Bei nicht vorhandener Tag-Konfiguration gibts nichts zu tun

         var result = true;
         // The duplicate check runs only for columns 1, 3 and 5; any other index goes straight to
         // loading. Matching is case-insensitive with invariant culture, so an existing "Invoice"
         // stops a new "invoice". For these columns FoundTagItem receives the match or null; for
         // other indices it keeps the caller's value.
         switch (NewTagColumnIndex)
         {
            case 1:
               if ((FoundTagItem = this.TagConfigurationMap[ProjectGuid].Tag1Items.FirstOrDefault(n => n.Text.Equals(NewTagText, StringComparison.InvariantCultureIgnoreCase))) != null)
               {
                  // Mauszeiger sofort auf Standard zurücksetzen
                  System.Windows.Input.Mouse.OverrideCursor = null;
                  // The message names the column by its configured header, so the user sees which
                  // list already holds the tag; the method then returns false without touching any
                  // repository.
                  this.ShowMessageBox(string.Format(Elvobex.Tools.Strings.NFInfrastructureClientService_UpdateTagLists_Das_Schlagwort___0___existiert_bereits_in_der_Schlagwortliste_für___1___, NewTagText, this.TagConfigurationMap[ProjectGuid].Tag1ColumnHeader), Elvobex.Tools.Strings.NFInfrastructureClientService_NFInfrastructureClientService_Elvobex, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                  return false;  // Bei bereits existierender Neuanlage gibts nichts zu tun
               }
               break;
            case 3:
               if ((FoundTagItem = this.TagConfigurationMap[ProjectGuid].Tag3Items.FirstOrDefault(n => n.Text.Equals(NewTagText, StringComparison.InvariantCultureIgnoreCase))) != null)
               {
                  // Mauszeiger sofort auf Standard zurücksetzen
                  System.Windows.Input.Mouse.OverrideCursor = null;
                  this.ShowMessageBox(string.Format(Elvobex.Tools.Strings.NFInfrastructureClientService_UpdateTagLists_Das_Schlagwort___0___existiert_bereits_in_der_Schlagwortliste_für___1___, NewTagText, this.TagConfigurationMap[ProjectGuid].Tag3ColumnHeader), Elvobex.Tools.Strings.NFInfrastructureClientService_NFInfrastructureClientService_Elvobex, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                  return false;  // Bei bereits existierender Neuanlage gibts nichts zu tun
               }
               break;
            case 5:
               if ((FoundTagItem = this.TagConfigurationMap[ProjectGuid].Tag5Items.FirstOrDefault(n => n.Text.Equals(NewTagText, StringComparison.InvariantCultureIgnoreCase))) != null)
               {
                  // Mauszeiger sofort auf Standard zurücksetzen
                  System.Windows.Input.Mouse.OverrideCursor = null;
                  this.ShowMessageBox(string.Format(Elvobex.Tools.Strings.NFInfrastructureClientService_UpdateTagLists_Das_Schlagwort___0___existiert_bereits_in_der_Schlagwortliste_für___1___, NewTagText, this.TagConfigurationMap[ProjectGuid].Tag5ColumnHeader), Elvobex.Tools.Strings.NFInfrastructureClientService_NFInfrastructureClientService_Elvobex, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                  return false;  // Bei bereits existierender Neuanlage gibts nichts zu tun
               }
               break;
         }

         // Both services are resolved up front; DocumentClientService is used only to drop the
         // temporary file repository's instance at the end.
         var ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
         var DocumentClientService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();
         // The repository-backed and file-backed paths exclude each other; if neither applies
         // (flag off and filename blank or file missing), result stays true and nothing is loaded.
         if (this.TagConfigurationMap[ProjectGuid].TagsFromRepository)
         {
            // Bei TagsFromRepository nur auf die Auswahl neuer Schlagwörter reagieren!
            if ((NewTagColumnIndex > 0) && !string.IsNullOrWhiteSpace(NewTagText))
               result = this.AddNewTag(this.TagConfigurationMap[ProjectGuid], NewTagColumnIndex, NewTagText);
            else
               result = this.RefreshTagConfiguration(ProjectGuid, false);
         }
         else if (!string.IsNullOrWhiteSpace(this.TagConfigurationMap[ProjectGuid].TagsProjectFilename) && ZetaLongPaths.ZlpIOHelper.FileExists(this.TagConfigurationMap[ProjectGuid].TagsProjectFilename))
         {
            // The tag project file is opened as a repository on the first accessible engine; a
            // null return ends the method with result still true.
            var fileRepository = ProjectController.PrepareProjectAsFile(this.AccessibleEngines[0].EndpointNamePostfix, this.TagConfigurationMap[ProjectGuid].TagsProjectFilename);
            if (fileRepository != null)
            {
               // The configuration records the engine, the opened repository's Id and, below, its
               // first project's Id before AddNewTag or RefreshTagConfiguration is called with it.
               this.TagConfigurationMap[ProjectGuid].TagsEnginePrefix = this.AccessibleEngines[0].EndpointNamePostfix;
               this.TagConfigurationMap[ProjectGuid].TagsRepositoryGuid = fileRepository.Id;
               var projects = RepositoryService.GetProjects(this.AccessibleEngines[0].EndpointNamePostfix, fileRepository.Id);
               if (projects.Any())
               {
                  // Only the first project in the file is used; a file with no projects is still
                  // cleaned up but leaves result true.
                  this.TagConfigurationMap[ProjectGuid].TagsProjectGuid = projects.First().Id;
                  if ((NewTagColumnIndex > 0) && !string.IsNullOrWhiteSpace(NewTagText))
                     result = this.AddNewTag(this.TagConfigurationMap[ProjectGuid], NewTagColumnIndex, NewTagText);
                  else
                     result = this.RefreshTagConfiguration(ProjectGuid, false);
               }
               // Cleanup runs whether or not loading succeeded, and repository instances are
               // dropped from both services only when the virtual repository was removed.
               if (SystemService.RemoveVirtualRepository(this.AccessibleEngines[0].EndpointNamePostfix, fileRepository))
               {
                  // Die Repository-Instanz muß entfernt werden, ansonsten bleibt der Zugriff, inkl. der Exklusiv-Sperre, bestehen.
                  RepositoryService.RemoveRepositoryInstance(this.AccessibleEngines[0].EndpointNamePostfix, fileRepository.Id);
                  DocumentClientService.RemoveRepositoryInstance(this.AccessibleEngines[0].EndpointNamePostfix, fileRepository.Id);
               }
               // The temporary repository is taken out of AccessibleRepositorys even when the
               // virtual repository could not be removed.
               if (this.AccessibleRepositorys.Contains(fileRepository))
                  this.AccessibleRepositorys.Remove(fileRepository);
            }
         }

         return result;
      }
      
      /// <summary>
      /// Erzwingt, dass die TagColumns der aktuellen TagConfiguration im UI neu geladen werden.
      /// </summary>
      public void RefreshTagColumnsinUi()
      {
         // No-op when no tag configuration is current.
         if (this.CurrentTagConfiguration != null)
            this.CurrentTagConfiguration.RefreshTagColumnsinUi();
      }

      /// <summary>
      /// Aktualisierung der Text-Vorlagen-Liste des eingestellten Repositories und Projekts.
      /// </summary>
      /// <param name="EnginePostfix">Postfix der zuständigen Engine</param>
      /// <param name="RepositoryGuid">Guid des Repositories</param>
      /// <param name="ProjectGuid">Guid des Projekts für das die Listen aktualisiert werden sollen</param>
      public bool RefreshTextTemplateLists(String EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
      {
         // Returns true without touching either list.
         if (this.LicenseManager6)
            return true;

         // Both lists are rebuilt from scratch on every call, so results from an earlier call,
         // such as the repository load in GetTextTemplateLists, are replaced.
         this.TextEditorTemplateNodes.Clear();
         this.TextExportTemplateSetNodes.Clear();

         // Index 0 of each list is the no-selection placeholder with a fixed Guid;
         // GetTextTemplateLists relies on this, treating index 1 as the first real template and a
         // count below 2 as no templates.
         this.TextEditorTemplateNodes.Add(new NFStructureNode() { Id = new Guid("00000000-0000-0000-0000-000000000001"), Title = Elvobex.Tools.Strings.NFQueryFilterItemViewModel_FillTagValues__Ohne_Auswahl_ });
         this.TextExportTemplateSetNodes.Add(new NFStructureNode() { Id = new Guid("00000000-0000-0000-0000-000000000001"), Title = Elvobex.Tools.Strings.NFQueryFilterItemViewModel_FillTagValues__Ohne_Auswahl_ });

         // With an empty repository or project Guid the lists hold only the placeholders and no
         // change notification is raised.
         if ((RepositoryGuid != Guid.Empty) && (ProjectGuid != Guid.Empty))
         {
            var Project = RepositoryService.GetProjectQuick(EnginePostfix, RepositoryGuid, ProjectGuid, false, false, true, true, false, false);
            if ((Project != null) && Project.RootNodes.Any())
            {
               // Root nodes are split by LogicalType: 50 goes to the editor template list and 51
               // to the export template set list, each ordered by SortIndex; nodes of other types
               // are ignored.
               foreach (var node in Project.RootNodes.Where(n => n.LogicalType == 50).OrderBy(n => n.SortIndex))
                  this.TextEditorTemplateNodes.Add(node);
               foreach (var node in Project.RootNodes.Where(n => n.LogicalType == 51).OrderBy(n => n.SortIndex))
                  this.TextExportTemplateSetNodes.Add(node);
            }

            this.RaisePropertyChanged("TextEditorTemplateNodes");
            this.RaisePropertyChanged("TextExportTemplateSetNodes");
         }

         // Always returns true; a missing project yields placeholder-only lists, not a failure.
         return true;
      }

      /// <summary>
      /// Liest aktuelle Listen der Text-Editor-Templates, und als flankierende Massnahme die Text-Export Template-Sets.
      /// </summary>
      public bool GetTextTemplateLists()
      {
         if (this.LicenseManager6)
            return true;

         var result = true;
         var ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
         var DocumentClientService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();

         // Einstellungen laden
         var TemplatesFromRepository = false;
         var TemplatesFromFile = true;

         // The defaults passed here (repository off, file system on) decide the behavior when the
         // settings are absent; the initial values above are overwritten.
         TemplatesFromRepository = SystemService.GetBoolSetting("TextEditorTemplatesFromRepository", false);
         TemplatesFromFile = SystemService.GetBoolSetting("TextEditorTemplatesFromFilesystem", true);
         var TemplatesProjectFilename = SystemService.GetStringSetting("TextEditorTemplatesProjectFilename", "");

         // With no stored filename a default location is probed, first under the common
         // application data folder, then under common documents. Folder and file names follow the
         // UI language: for the two-letter code "de" the German names are used, for any other
         // language the English ones. A path that is found is saved, so later calls skip the
         // probe.
         if (string.IsNullOrWhiteSpace(TemplatesProjectFilename))
         {
            // Evtl. vordefinierten Projektpfad prüfen und ersetzen!
            var testName = ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elvobex", "Projects", (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "Text-Vorlagen" : "Text-Templates"), (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "Text-Vorlagen.nfdat" : "Text-Templates.nfdat"));
            if (ZetaLongPaths.ZlpIOHelper.FileExists(testName))
            {
               TemplatesProjectFilename = testName;
               SystemService.SaveSetting("TextEditorTemplatesProjectFilename", TemplatesProjectFilename);
            }
            else
            {
               testName = ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Elvobex", (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "Projekte" : "Projects"), (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "Text-Vorlagen" : "Text-Templates"), (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "Text-Vorlagen.nfdat" : "Text-Templates.nfdat"));
               if (ZetaLongPaths.ZlpIOHelper.FileExists(testName))
               {
                  TemplatesProjectFilename = testName;
                  SystemService.SaveSetting("TextEditorTemplatesProjectFilename", TemplatesProjectFilename);
               }
            }
         }

         // Lade die Vorlagen-Liste vom eingestellten Repository des Servers bzw. von der eingestellten Projekt-Datei
         if (TemplatesFromRepository)
         {
            // The repository load runs only when the engine prefix and both Guids are set;
            // otherwise result keeps its prior value.
            var TemplatesEnginePrefix = SystemService.GetStringSetting("TextEditorTemplatesEnginePrefix", "$Localhost");
            var TemplatesRepositoryGuid = SystemService.GetGuidSetting("TextEditorTemplatesRepositoryGuid");
            var TemplatesProjectGuid = SystemService.GetGuidSetting("TextEditorTemplatesProjectGuid");
            if (!string.IsNullOrWhiteSpace(TemplatesEnginePrefix) && (TemplatesRepositoryGuid != Guid.Empty) && (TemplatesProjectGuid != Guid.Empty))
               result = this.RefreshTextTemplateLists(TemplatesEnginePrefix, TemplatesRepositoryGuid, TemplatesProjectGuid);
         }

         // Lade die Vorlagen-Liste vom eingestellten Dateisystem
         if (TemplatesFromFile && !string.IsNullOrWhiteSpace(TemplatesProjectFilename) && ZetaLongPaths.ZlpIOHelper.FileExists(TemplatesProjectFilename))
         {
            // Both sources may be enabled. The file load runs second, and when the file holds a
            // project its RefreshTextTemplateLists call clears and replaces the lists loaded from
            // the repository and overwrites result.
            var fileRepository = ProjectController.PrepareProjectAsFile(this.AccessibleEngines[0].EndpointNamePostfix, TemplatesProjectFilename);
            if (fileRepository != null)
            {
               var projects = RepositoryService.GetProjects(this.AccessibleEngines[0].EndpointNamePostfix, fileRepository.Id);
               if (projects.Any())
               {
                  result = this.RefreshTextTemplateLists(this.AccessibleEngines[0].EndpointNamePostfix, fileRepository.Id, projects.First().Id);
               }
               // As in UpdateTagLists, the virtual repository is removed and its instances
               // dropped, and it leaves AccessibleRepositorys even if removal failed.
               if (SystemService.RemoveVirtualRepository(this.AccessibleEngines[0].EndpointNamePostfix, fileRepository))
               {
                  // Die Repository-Instanz muß entfernt werden, ansonsten bleibt der Zugriff, inkl. der Exklusiv-Sperre, bestehen.
                  RepositoryService.RemoveRepositoryInstance(this.AccessibleEngines[0].EndpointNamePostfix, fileRepository.Id);
                  DocumentClientService.RemoveRepositoryInstance(this.AccessibleEngines[0].EndpointNamePostfix, fileRepository.Id);
               }
               if (this.AccessibleRepositorys.Contains(fileRepository))
                  this.AccessibleRepositorys.Remove(fileRepository);
            }
         }

         // SelectedTemplateId prüfen
         var SelectedTemplateId = SystemService.GetGuidSetting("TextEditorSelectedTextEditorTemplateId");
         // An empty stored id with real templates present selects index 1, the first real
         // template. Otherwise, if the stored id matches no node, index 1 is chosen when
         // available, else the placeholder id. Example: stored id empty and only the placeholder
         // loaded; the first test fails on the count, the lookup for Guid.Empty finds no node, and
         // the placeholder id is saved.
         if ((SelectedTemplateId == Guid.Empty) && (this.TextEditorTemplateNodes.Count > 1))
            SystemService.SaveSetting("TextEditorSelectedTextEditorTemplateId", this.TextEditorTemplateNodes[1].Id);
         else if (this.TextEditorTemplateNodes.FirstOrDefault(n => n.Id == SelectedTemplateId) == null)
         {
            // Falls gewählte Vorlage nicht gefunden wird gibt es mehrere Möglichkeiten
            if (this.TextEditorTemplateNodes.Count > 1)
               // 1: es gibt andere Vorlagen: nehme den ersten verfügbaren Eintrag!
               SystemService.SaveSetting("TextEditorSelectedTextEditorTemplateId", this.TextEditorTemplateNodes[1].Id);
            else
               // 2: es gibt KEINE anderen Vorlagen: setze auf den Null-Eintrag zurück!
               SystemService.SaveSetting("TextEditorSelectedTextEditorTemplateId", new Guid("00000000-0000-0000-0000-000000000001"));
         }

         // Immer dann wenn die Vorlagen nicht gefunden werden wird eine Warnung angezeigt
         if (this.TextEditorTemplateNodes.Count < 2)
            this.ShowMessageBox(Elvobex.Tools.Strings.__c0c691ed_c7e7_47aa_9b3b_e0e6c85174f8_2, Elvobex.Tools.Strings.NFViewerViewModel_OnAttachViaDialog_Elvobex_Manager, NFMessageBoxButton.OK, NFMessageBoxImage.Error);

         // result reflects only the last load that ran; the selection repair and the warning do
         // not change it.
         return result;
      }

      /// <summary>
      /// Static, so one event is shared by all instances; it starts non-signaled and, being
      /// auto-reset, releases a single waiting thread per Set before resetting.
      /// </summary>
      private static readonly System.Threading.AutoResetEvent WaitForAsyncHandlers = new System.Threading.AutoResetEvent(false);

      /// <summary>
      /// Umwandlung einer Exception in einen formatierten Body-Text, inklusiv evtl. vorhandenen Exception-Details des Http-Fehlers, hier die FaultMessage des Services! 
      /// </summary>
      /// <param name="ex">Exception</param>
      /// <returns>formatierter Exception-Text</returns>
      public String GetCompleteExceptionText(Exception ex)
      {
         // The body opens with two blank lines and the manager title, then the exception formatted
         // by NFDebugTools. An engine section follows only in three shapes: a
         // TargetInvocationException wrapping an NFApplicationServiceFault FaultException, such a
         // FaultException itself, or any other exception whose direct inner exception is one. Only
         // one level of nesting is inspected.
         String body = "";
         body += Environment.NewLine;
         body += Environment.NewLine;
         body += Elvobex.Tools.Strings.ExceptionTitleManager;
         body += Environment.NewLine;
         body += Environment.NewLine;
         body += NFDebugTools.GetExceptionMessage(ex, true, true, true, -1);
         body += Environment.NewLine;
         // A TargetInvocationException whose inner exception is not a service fault gets no engine
         // section, because the else-if branches below are not reached.
         if (ex is System.Reflection.TargetInvocationException)
         {
            if ((ex.InnerException != null) && (ex.InnerException is System.ServiceModel.FaultException<Elvobex.BusinessLayer.ApplicationServices.NFApplicationServiceFault>))
            {
               body += Elvobex.Tools.Strings.ExceptionTitleEngine;
               body += Environment.NewLine;
               body += Environment.NewLine;
               // The fault's message and stack trace come from the typed Detail, each inserted
               // into its localized format string together with line breaks.
               body += string.Format(Elvobex.Tools.Strings.ExceptionMessage, Environment.NewLine, Environment.NewLine, (ex.InnerException as System.ServiceModel.FaultException<Elvobex.BusinessLayer.ApplicationServices.NFApplicationServiceFault>).Detail.FaultMessage, Environment.NewLine, Environment.NewLine);
               body += string.Format(Elvobex.Tools.Strings.ExceptionStackTrace, Environment.NewLine, Environment.NewLine, (ex.InnerException as System.ServiceModel.FaultException<Elvobex.BusinessLayer.ApplicationServices.NFApplicationServiceFault>).Detail.FaultStackTrace, Environment.NewLine, Environment.NewLine);
            }
         }
         else if (ex is System.ServiceModel.FaultException<Elvobex.BusinessLayer.ApplicationServices.NFApplicationServiceFault>)
         {
            body += Elvobex.Tools.Strings.ExceptionTitleEngine;
            body += Environment.NewLine;
            body += Environment.NewLine;
            body += string.Format(Elvobex.Tools.Strings.ExceptionMessage, Environment.NewLine, Environment.NewLine, (ex as System.ServiceModel.FaultException<Elvobex.BusinessLayer.ApplicationServices.NFApplicationServiceFault>).Detail.FaultMessage, Environment.NewLine, Environment.NewLine);
            body += string.Format(Elvobex.Tools.Strings.ExceptionStackTrace, Environment.NewLine, Environment.NewLine, (ex as System.ServiceModel.FaultException<Elvobex.BusinessLayer.ApplicationServices.NFApplicationServiceFault>).Detail.FaultStackTrace, Environment.NewLine, Environment.NewLine);
         }
         else if (ex.InnerException is System.ServiceModel.FaultException<Elvobex.BusinessLayer.ApplicationServices.NFApplicationServiceFault>)
         {
            body += Elvobex.Tools.Strings.ExceptionTitleEngine;
            body += Environment.NewLine;
            body += Environment.NewLine;
            body += string.Format(Elvobex.Tools.Strings.ExceptionMessage, Environment.NewLine, Environment.NewLine, (ex.InnerException as System.ServiceModel.FaultException<Elvobex.BusinessLayer.ApplicationServices.NFApplicationServiceFault>).Detail.FaultMessage, Environment.NewLine, Environment.NewLine);
            body += string.Format(Elvobex.Tools.Strings.ExceptionStackTrace, Environment.NewLine, Environment.NewLine, (ex.InnerException as System.ServiceModel.FaultException<Elvobex.BusinessLayer.ApplicationServices.NFApplicationServiceFault>).Detail.FaultStackTrace, Environment.NewLine, Environment.NewLine);
         }

         return body;
      }

      /// <summary>
      /// Delegates unchanged to the base implementation.
      /// </summary>
      public override string ToString()
      {
         return base.ToString();
      }

   }
}
