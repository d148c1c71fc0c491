/*
 * Works out where an attachment's document lives, and chooses, loads and refreshes the tag
 * configuration for each project. GetSourceDataForAttachment reads either an elvobex hyperlink or
 * the attachment's own ids, and falls back to the active open structure item. It can open a
 * project file found in the link as a repository. ActivateTagConfiguration keeps one
 * NFTagConfiguration per project id in TagConfigurationMap, filling it on first activation from a
 * repository project, a settings entry or a project file. RefreshTagConfiguration then loads the
 * tags into it. A project file is opened as a repository only while its tags are read, and is
 * removed again from the services and AccessibleRepositorys right afterwards.
 */
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
    {
        #region Methods

        /// <summary>
        /// Returns true only when an engine postfix, a repository id and a document id were all
        /// found. The parent node outputs are filled only from the second part of a two-part link;
        /// otherwise they stay Unknown and Guid.Empty.
        /// </summary>
        public bool GetSourceDataForAttachment(NFAttachment Attachment, out string EnginePostfix, out Guid RepositoryGuid, out string ProjectFilename, out Guid DocumentGuid, out NFDomainObjectType ParentNodeType, out Guid ParentNodeGuid)
        {
            // Out parameters start empty so that every early branch leaves defined values and the
            // final check at the end can rely on them.
            EnginePostfix = "";
            RepositoryGuid = Guid.Empty;
            ProjectFilename = "";
            DocumentGuid = Guid.Empty;
            ParentNodeType = NFDomainObjectType.Unknown;
            ParentNodeGuid = Guid.Empty;

            // ParseHyperlink fills these lists; index positions are read from them below.
            List<NFDomainObjectType> Types = new List<NFDomainObjectType>();
            List<Guid> Guids = new List<Guid>();
            string RawInit = "";

            // The prefix test is case-insensitive because the Uri is lowered first; any other Uri
            // is treated as a plain attachment that carries its own ids.
            if (Attachment.Uri.ToLower().StartsWith("elvobex://"))
            {
                if (Attachment.AttachmentType == (int)NFAttachmentType.ElvobexLinkList || Attachment.AttachmentType == (int)NFAttachmentType.ElvobexWindowStateLink)
                {
                    // Splitting on "|$|" with empty entries removed means "a|$||$|b" still gives
                    // two parts; a link with one part or with three or more parts is ignored
                    // completely.
                    string[] Links = Attachment.Uri.Split(new string[] { "|$|" }, StringSplitOptions.RemoveEmptyEntries);
                    // Part 0 addresses the document and part 1 the parent node; with any other
                    // count every output keeps its initial value.
                    if (Links.Length == 2)
                    {
                        if (NFHyperlinkTools.ParseHyperlink(Links[0], Types, Guids, ref RawInit, ref ProjectFilename, ref EnginePostfix))
                        {
                            // Ids are taken only when at least four levels were parsed, the fourth
                            // is a Document and a postfix was found. The second guid is then used
                            // as the repository and the fourth as the document. With only three
                            // levels both stay Guid.Empty.
                            if (Types.Count >= 4 && Types[3] == NFDomainObjectType.Document && !string.IsNullOrWhiteSpace(EnginePostfix))
                            {
                                RepositoryGuid = Guids[1];
                                DocumentGuid = Guids[3];
                            }
                        }

                        // Clearing the lists keeps entries of the first link out of the second
                        // parse, whose last entries become the parent node.
                        Types.Clear();
                        Guids.Clear();

                        string UIParameter = "";
                        string None1 = "";
                        string None2 = "";
                        // The UI parameter and the two other strings from this parse are not used
                        // further.
                        if (NFHyperlinkTools.ParseHyperlink(Links[1], Types, Guids, ref UIParameter, ref None1, ref None2))
                        {
                            if (Types.Count > 0)
                            {
                                ParentNodeType = Types.Last();
                                ParentNodeGuid = Guids.Last();
                            }
                        }
                    }
                }
                else if (NFHyperlinkTools.ParseHyperlink(Attachment.Uri, Types, Guids, ref RawInit, ref ProjectFilename, ref EnginePostfix))
                {
                    // Same rule as for the link-list case: at least four levels, the fourth a
                    // Document, and a postfix present.
                    if (Types.Count >= 4 && Types[3] == NFDomainObjectType.Document && !string.IsNullOrWhiteSpace(EnginePostfix))
                    {
                        RepositoryGuid = Guids[1];
                        DocumentGuid = Guids[3];
                    }
                }

                // A repository known among AccessibleRepositorys supplies its own engine postfix,
                // replacing the parsed one; an unknown repository keeps the parsed postfix.
                if (RepositoryGuid != Guid.Empty)
                {
                    // Copied to a local because a lambda cannot capture an out parameter.
                    Guid RepGuid = RepositoryGuid;
                    NFRepository RepoId = AccessibleRepositorys.FirstOrDefault(r => r.Id == RepGuid);
                    EnginePostfix = RepoId != null ? RepoId.EnginePostfix : EnginePostfix;
                }
            }
            else
            {
                // The attachment's own values win; the active open structure item is only a
                // fallback. With neither present, the postfix stays empty and the method returns
                // false.
                if (!string.IsNullOrWhiteSpace(Attachment.MyEnginePostfix))
                {
                    EnginePostfix = Attachment.MyEnginePostfix;
                }
                else if (ActiveOpenStructureItemViewModel != null)
                {
                    EnginePostfix = ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix;
                }
                if (Attachment.MyRepositoryId != Guid.Empty)
                {
                    RepositoryGuid = Attachment.MyRepositoryId;
                }
                else if (ActiveOpenStructureItemViewModel != null)
                {
                    RepositoryGuid = ActiveOpenStructureItemViewModel.Repository.Id;
                }
                // The document id is taken as is; Guid.Empty here makes the method return false.
                DocumentGuid = Attachment.DocumentId;
            }


            // ProjectFilename is set only by ParseHyperlink, so this applies only to elvobex links
            // naming a project file. Such a link always uses the local engine postfix, whatever
            // was found above.
            if (!string.IsNullOrWhiteSpace(ProjectFilename))
            {
                EnginePostfix = NFStringConstant.LocalEnginePostfix;
                // Local copy so the lambda below does not capture an out parameter.
                string Filename = ProjectFilename;
                // An open project whose repository connection string equals the filename, ignoring
                // case, is reused instead of preparing the file again.
                NFStructureItemViewModel AlreadyOpenProject = OpenStructureItems.FirstOrDefault(si => si.Repository.ConnectionStringRepository.Equals(Filename, StringComparison.InvariantCultureIgnoreCase));
                if (AlreadyOpenProject == null)
                {
                    // If the file does not exist, RepositoryGuid keeps whatever the link supplied.
                    if (ZetaLongPaths.ZlpIOHelper.FileExists(ProjectFilename))
                    {
                        NFRepository AttachmentRepository = ServiceLocator.Current.GetInstance<INFProjectController>().PrepareProjectAsFile(EnginePostfix, ProjectFilename);
                        if (AttachmentRepository != null)
                        {
                            RepositoryGuid = AttachmentRepository.Id;
                        }
                    }
                }
                else
                {
                    RepositoryGuid = AlreadyOpenProject.Repository.Id;
                }
            }

            // Example: an attachment with a postfix and repository id but DocumentId Guid.Empty
            // returns false, although the other outputs are filled.
            return !string.IsNullOrWhiteSpace(EnginePostfix) && RepositoryGuid != Guid.Empty && DocumentGuid != Guid.Empty;
        }

        /// <summary>
        /// TagDefinitionsSource selects the source. Blank means no tags. "$FROMSETTINGS" reads the
        /// system settings, text that parses as a Guid names a tag project, and any other text is a
        /// project file path. Every path returns true, so the result does not signal failure;
        /// failures show as the empty configuration plus an optional message.
        /// </summary>
        public bool ActivateTagConfiguration(NFProject Project, bool MessagesAllowed = false)
        {
            // A blank source clears the tags without touching TagConfigurationMap.
            if (string.IsNullOrWhiteSpace(Project.TagDefinitionsSource))
            {
                this.CurrentTagConfiguration = EmptyTagConfiguration;
                RaisePropertyChanged(nameof(this.CurrentTagConfiguration));
                return true;
            }

            // A configuration already in the map is reused as is and is not refreshed again here;
            // only the first activation of a project loads tags.
            if (!TagConfigurationMap.ContainsKey(Project.Id))
            {
                if (Project.TagDefinitionsSource.Equals("$FROMSETTINGS", StringComparison.InvariantCultureIgnoreCase))
                {
                    // get tags presets from systemsettings
                    bool TagsFromRepository = false;
                    // Without either license flag these defaults are used as is: repository off,
                    // filesystem on, and no setting is read.
                    bool TagsFromFilesystem = true;
                    // The license flags only change the defaults passed to GetBoolSetting; stored
                    // settings still decide.
                    if (this.LicenseManager)
                    {
                        TagsFromRepository = SystemService.GetBoolSetting("TagsFromRepository", true);
                        TagsFromFilesystem = SystemService.GetBoolSetting("TagsFromFilesystem", false);
                    }
                    else if (this.LicenseEFileLight)
                    {
                        TagsFromRepository = SystemService.GetBoolSetting("TagsFromRepository", false);
                        TagsFromFilesystem = SystemService.GetBoolSetting("TagsFromFilesystem", true);
                    }

                    // If the repository path succeeds it does not return, so when both settings
                    // are true the filesystem source is only tried if the repository source
                    // added nothing to the map.
                    if (TagsFromRepository)
                    {
                        // An empty project guid setting ends here with the empty configuration,
                        // without trying the filesystem source.
                        Guid TagDefinitionsProjectGuid = SystemService.GetGuidSetting("TagsProjectGuid");
                        if (TagDefinitionsProjectGuid != Guid.Empty)
                        {
                            // The tag project must be one of the AccessibleStructureItems; its
                            // engine and repository are taken from there.
                            NFStructureItemViewModel TagStructureItem = AccessibleStructureItems.FirstOrDefault(n => n.Project.Id == TagDefinitionsProjectGuid);
                            if (TagStructureItem != null)
                            {
                                NFTagConfiguration Config = new NFTagConfiguration() { TagsFromRepository = true, TagsEnginePrefix = TagStructureItem.Engine.EndpointNamePostfix, TagsRepositoryGuid = TagStructureItem.Repository.Id, TagsProjectGuid = TagDefinitionsProjectGuid, TagsProjectName = TagStructureItem.Project.Title };
                                TagConfigurationMap.Add(Project.Id, Config);
                                this.RefreshTagConfiguration(Project.Id, MessagesAllowed);
                            }
                            else
                            {
                                if (MessagesAllowed)
                                {
                                    // Clearing the override cursor, for example a wait cursor,
                                    // before the dialog lets the user see the normal pointer while
                                    // it is open.
                                    Mouse.OverrideCursor = null;
                                    this.ShowMessageBox(string.Format(Strings._D4ECA569_23B2_4F8D_9AE8_FD93A322EAC6), Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                                }
                                this.CurrentTagConfiguration = EmptyTagConfiguration;
                                RaisePropertyChanged(nameof(this.CurrentTagConfiguration));
                                return true;
                            }
                        }
                        else
                        {
                            this.CurrentTagConfiguration = EmptyTagConfiguration;
                            RaisePropertyChanged(nameof(this.CurrentTagConfiguration));
                            return true;
                        }
                    }
                    // The map check also keeps the Add below from meeting a key that is already
                    // present.
                    if (TagsFromFilesystem && !TagConfigurationMap.ContainsKey(Project.Id))
                    {
                        string TagFile = SystemService.GetStringSetting("TagsProjectFilename", "");

                        if (ZetaLongPaths.ZlpIOHelper.FileExists(TagFile))
                        {
                            INFProjectController ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
                            INFDocumentClientService DocumentClientService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();

                            // A tag project file is always opened with the first accessible
                            // engine's postfix; First throws when no engine is accessible.
                            var TagRepository = ProjectController.PrepareProjectAsFile(AccessibleEngines.First().EndpointNamePostfix, TagFile);
                            if (TagRepository != null)
                            {
                                var Projects = RepositoryService.GetProjects(AccessibleEngines.First().EndpointNamePostfix, TagRepository.Id);
                                // Only the first project in the file is used; a file with no
                                // projects adds no entry, so the empty configuration becomes
                                // current at the end.
                                if (Projects.Any())
                                {
                                    NFTagConfiguration Config = new NFTagConfiguration() { TagsFromRepository = false, TagsEnginePrefix = AccessibleEngines.First().EndpointNamePostfix, TagsRepositoryGuid = TagRepository.Id, TagsProjectGuid = Projects.First().Id, TagsProjectName = Projects.First().Title, TagsProjectFilename = TagFile };
                                    TagConfigurationMap.Add(Project.Id, Config);
                                    this.RefreshTagConfiguration(Project.Id, MessagesAllowed);
                                }

                                // The repository opened for the file is removed right after the
                                // tags were read, including when no project was found in it.
                                // RefreshTagConfiguration later reopens the file by
                                // TagsProjectFilename.
                                if (SystemService.RemoveVirtualRepository(AccessibleEngines.First().EndpointNamePostfix, TagRepository))
                                {
                                    RepositoryService.RemoveRepositoryInstance(AccessibleEngines.First().EndpointNamePostfix, TagRepository.Id);
                                    DocumentClientService.RemoveRepositoryInstance(AccessibleEngines.First().EndpointNamePostfix, TagRepository.Id);
                                }
                                if (AccessibleRepositorys.Contains(TagRepository))
                                {
                                    AccessibleRepositorys.Remove(TagRepository);
                                }
                            }
                            else
                            {
                                // A file that cannot be prepared ends with the empty configuration
                                // and no message.
                                this.CurrentTagConfiguration = EmptyTagConfiguration;
                                RaisePropertyChanged(nameof(this.CurrentTagConfiguration));
                                return true;
                            }
                        }
                        else
                        {
                            // The message names the filename read from the settings, which may be
                            // empty if the setting is missing.
                            if (MessagesAllowed && !string.IsNullOrWhiteSpace(Project.TagDefinitionsSource))
                            {
                                Mouse.OverrideCursor = null;
                                this.ShowMessageBox(string.Format(Strings._D4ECA569_23B3_4F8D_9AE8_FD93A322EAC6, TagFile), Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                            }
                            this.CurrentTagConfiguration = EmptyTagConfiguration;
                            RaisePropertyChanged(nameof(this.CurrentTagConfiguration));
                            return true;
                        }
                    }
                }
                else if (Guid.TryParse(Project.TagDefinitionsSource, out Guid TagDefinitionsProjectGuid))
                {
                    // Same handling as the settings-based repository source, but the project id
                    // comes from the source text itself.
                    NFStructureItemViewModel TagStructureItem = AccessibleStructureItems.FirstOrDefault(n => n.Project.Id == TagDefinitionsProjectGuid);
                    if (TagStructureItem != null)
                    {
                        NFTagConfiguration Config = new NFTagConfiguration() { TagsFromRepository = true, TagsEnginePrefix = TagStructureItem.Engine.EndpointNamePostfix, TagsRepositoryGuid = TagStructureItem.Repository.Id, TagsProjectGuid = TagDefinitionsProjectGuid, TagsProjectName = TagStructureItem.Project.Title };
                        TagConfigurationMap.Add(Project.Id, Config);
                        this.RefreshTagConfiguration(Project.Id, MessagesAllowed);
                    }
                    else
                    {
                        if (MessagesAllowed)
                        {
                            Mouse.OverrideCursor = null;
                            this.ShowMessageBox(string.Format(Strings._D4ECA569_23B2_4F8D_9AE8_FD93A322EAC6), Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                        }
                        this.CurrentTagConfiguration = EmptyTagConfiguration;
                        RaisePropertyChanged(nameof(this.CurrentTagConfiguration));
                        return true;
                    }
                }
                else if (ZetaLongPaths.ZlpIOHelper.FileExists(Project.TagDefinitionsSource))
                {
                    // Same steps as the settings-based file source, using the source text as the
                    // path, so it must name an existing file.
                    INFProjectController ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
                    INFDocumentClientService DocumentClientService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();

                    var TagRepository = ProjectController.PrepareProjectAsFile(AccessibleEngines.First().EndpointNamePostfix, Project.TagDefinitionsSource);
                    if (TagRepository != null)
                    {
                        var Projects = RepositoryService.GetProjects(AccessibleEngines.First().EndpointNamePostfix, TagRepository.Id);
                        if (Projects.Any())
                        {
                            NFTagConfiguration Config = new NFTagConfiguration() { TagsFromRepository = false, TagsEnginePrefix = AccessibleEngines.First().EndpointNamePostfix, TagsRepositoryGuid = TagRepository.Id, TagsProjectGuid = Projects.First().Id, TagsProjectName = Projects.First().Title, TagsProjectFilename = Project.TagDefinitionsSource };
                            TagConfigurationMap.Add(Project.Id, Config);
                            this.RefreshTagConfiguration(Project.Id, MessagesAllowed);
                        }

                        if (SystemService.RemoveVirtualRepository(AccessibleEngines.First().EndpointNamePostfix, TagRepository))
                        {
                            RepositoryService.RemoveRepositoryInstance(AccessibleEngines.First().EndpointNamePostfix, TagRepository.Id);
                            DocumentClientService.RemoveRepositoryInstance(AccessibleEngines.First().EndpointNamePostfix, TagRepository.Id);
                        }
                        if (AccessibleRepositorys.Contains(TagRepository))
                        {
                            AccessibleRepositorys.Remove(TagRepository);
                        }
                    }

                    else
                    {
                        CurrentTagConfiguration = EmptyTagConfiguration;
                        RaisePropertyChanged(nameof(CurrentTagConfiguration));
                        return true;
                    }

                }
                else
                {
                    // Reached when the text is neither "$FROMSETTINGS", a Guid nor an existing
                    // file; the message quotes the text.
                    if (MessagesAllowed && !string.IsNullOrWhiteSpace(Project.TagDefinitionsSource))
                    {
                        Mouse.OverrideCursor = null;
                        this.ShowMessageBox(string.Format(Strings._D4ECA569_23B3_4F8D_9AE8_FD93A322EAC6, Project.TagDefinitionsSource), Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                    }
                    this.CurrentTagConfiguration = EmptyTagConfiguration;
                    RaisePropertyChanged(nameof(this.CurrentTagConfiguration));
                    return true;
                }
            }

            // When no branch above added the project to the map, the empty configuration
            // becomes current.
            CurrentTagConfiguration = TagConfigurationMap.ContainsKey(Project.Id) ? TagConfigurationMap[Project.Id] : EmptyTagConfiguration;
            // The UI is notified and the tag columns are refreshed only on this final path; the
            // early returns above notify but skip RefreshTagColumnsinUi.
            RaisePropertyChanged(nameof(CurrentTagConfiguration));
            CurrentTagConfiguration.RefreshTagColumnsinUi();
            return true;
        }

        /// <summary>
        /// Refreshes the mapped configuration, if any, and then publishes
        /// NFTagConfigurationChangedEvent. An unmapped id does nothing and still returns true.
        /// </summary>
        public bool RefreshTagConfiguration(Guid ProjectGuid, bool MessagesAllowed = false)
        {
            // With the LicenseManager6 flag set, no tags are loaded at all.
            if (LicenseManager6)
            {
                return true;
            }

            if (TagConfigurationMap.ContainsKey(ProjectGuid))
            {
                RefreshTagConfiguration(TagConfigurationMap[ProjectGuid], MessagesAllowed);
                this.EventAggregator.GetEvent<NFTagConfigurationChangedEvent>().Publish(null); // null, akt. Config kann sich geändert haben 
            }
            return true;
        }

        /// <summary>
        /// Reloads the tags into the given configuration in place. Returns false only when its
        /// repository is not accessible and cannot be prepared from TagsProjectFilename. A failed
        /// GetAllTags still returns true and leaves the old tag lists untouched.
        /// </summary>
        public bool RefreshTagConfiguration(NFTagConfiguration TagConfiguration, bool MessagesAllowed = false)
        {
            if (this.LicenseManager6)
            {
                return true;
            }

            INFProjectController ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            INFDocumentClientService DocumentClientService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();
            NFRepository TRep = null;

            // An accessible repository with the stored id is used directly; otherwise the
            // configuration must come from a file.
            var same = this.AccessibleRepositorys.Where(n => n.Id == TagConfiguration.TagsRepositoryGuid).FirstOrDefault();
            if (same == null)
            {
                // A configuration taken from a repository has no filename, so an inaccessible
                // repository makes the refresh return false.
                if (!string.IsNullOrWhiteSpace(TagConfiguration.TagsProjectFilename) && ZetaLongPaths.ZlpIOHelper.FileExists(TagConfiguration.TagsProjectFilename))
                {
                    TRep = ProjectController.PrepareProjectAsFile(this.AccessibleEngines.First().EndpointNamePostfix, TagConfiguration.TagsProjectFilename);
                    if (TRep == null)
                    {
                        return false;
                    }
                    // The stored id is replaced so that the tag and annotation queries below
                    // target the repository just prepared.
                    TagConfiguration.TagsRepositoryGuid = TRep.Id;
                }
                else
                {
                    return false;
                }
            }

            ServiceLocator.Current.GetInstance<INFRichTextManager>();

            // Tags come back as two dictionaries of lists keyed by Guid, one for the first level
            // and one for the second level.
            if (RepositoryService.GetAllTags(TagConfiguration.TagsEnginePrefix, TagConfiguration.TagsRepositoryGuid, TagConfiguration.TagsProjectGuid, out IDictionary<Guid, IList<NFTag>> FirstLevelTags, out IDictionary<Guid, IList<NFTag>> SecondLevelTags))
            {
                // The existing lists are cleared only after a successful read, so a failed read
                // keeps the previous tags.
                TagConfiguration.FirstLevelTags.Clear();
                TagConfiguration.SecondLevelTags.Clear();
                Guid AnnotationId = Guid.Empty;
                var TagWithAnnotationData = new Dictionary<Guid, NFTag>();
                // Each list is copied into the configuration before its tags are scanned.
                foreach (KeyValuePair<Guid, IList<NFTag>> TagLevel1 in FirstLevelTags)
                {
                    TagConfiguration.FirstLevelTags.Add(TagLevel1.Key, new List<NFTag>(TagLevel1.Value));

                    foreach (NFTag item in TagConfiguration.FirstLevelTags[TagLevel1.Key])
                    {
                        // A remark that parses as a Guid is an annotation id. The remark is
                        // cleared and the tag is recorded under that id, so that the annotation's
                        // text can replace it. Plain remarks are kept. Two tags naming the same
                        // annotation id make Add throw.
                        if (!string.IsNullOrWhiteSpace(item.Remarks) && Guid.TryParse(item.Remarks, out AnnotationId))
                        {
                            item.Remarks = string.Empty;
                            TagWithAnnotationData.Add(AnnotationId, item);
                        }
                    }
                }

                foreach (KeyValuePair<Guid, IList<NFTag>> TagLevel2 in SecondLevelTags)
                {
                    TagConfiguration.SecondLevelTags.Add(TagLevel2.Key, new List<NFTag>(TagLevel2.Value));

                    foreach (NFTag item in TagConfiguration.SecondLevelTags[TagLevel2.Key])
                    {
                        if (!string.IsNullOrWhiteSpace(item.Remarks) && Guid.TryParse(item.Remarks, out AnnotationId))
                        {
                            item.Remarks = string.Empty;
                            TagWithAnnotationData.Add(AnnotationId, item);
                        }
                    }
                }

                // Annotations are fetched in one call for all collected ids. A tag whose
                // annotation is not returned keeps an empty remark.
                IList<NFAnnotation> TagAnnnotations = RepositoryService.GetAnnotationsById(TagConfiguration.TagsEnginePrefix, TagConfiguration.TagsRepositoryGuid, TagWithAnnotationData.Keys.ToList());
                foreach (NFAnnotation item in TagAnnnotations)
                {
                    // Example: a tag whose remark held an annotation id now gets that annotation's
                    // ContentText as its remark.
                    TagWithAnnotationData[item.Id].Remarks = item.ContentText;
                }

                // PrepareTagConfiguration runs only after the remarks have been replaced.
                this.PrepareTagConfiguration(TagConfiguration);
            }

            // A repository prepared from the file is removed again whether or not the tags were
            // read.
            if (TRep != null)
            {
                if (SystemService.RemoveVirtualRepository(AccessibleEngines.First().EndpointNamePostfix, TRep))
                {
                    RepositoryService.RemoveRepositoryInstance(AccessibleEngines.First().EndpointNamePostfix, TRep.Id);
                    DocumentClientService.RemoveRepositoryInstance(AccessibleEngines.First().EndpointNamePostfix, TRep.Id);
                }
                if (AccessibleRepositorys.Contains(TRep))
                {
                    AccessibleRepositorys.Remove(TRep);
                }
            }

            // The warning about missing tags depends on the first-level tags only; second-level
            // tags alone do not suppress it.
            if (MessagesAllowed && !FirstLevelTags.Any())
            {
                string ProjectName = "";
                // For a repository source the name is the project title, and stays empty if the
                // project is no longer accessible; for a file source it is the file name.
                if (TagConfiguration.TagsFromRepository)
                {
                    NFStructureItemViewModel TagStructureItem = AccessibleStructureItems.FirstOrDefault(n => n.Project.Id == TagConfiguration.TagsProjectGuid);
                    if (TagStructureItem != null)
                    {
                        ProjectName = TagStructureItem.Project.Title;
                    }
                }
                else
                {
                    ZetaLongPaths.ZlpFileInfo FInfo = new ZetaLongPaths.ZlpFileInfo(TagConfiguration.TagsProjectFilename);
                    ProjectName = FInfo.Name;
                }
                Mouse.OverrideCursor = null;
                this.ShowMessageBox(string.Format(Strings._D4ECA569_23B4_4F8D_9AE8_FD93A322EAC6, ProjectName), Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
            }

            // Reached even when no tags were found or GetAllTags failed.
            return true;
        } 
        #endregion
    }
}
