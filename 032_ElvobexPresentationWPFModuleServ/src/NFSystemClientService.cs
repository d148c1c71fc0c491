/*
 * Keeps the client's category lookup tables and its per-user settings, and passes system calls on
 * to an engine. The constructor resolves two services from the service locator, fixes the
 * serializer options, builds the fixed project categories and loads SettingsMap through
 * GetSettings. Initialize must run afterwards to fill Categories and FileSources from the first
 * accessible engine; GetCategory and SetFileSource enumerate those. Settings flow from optional
 * registry-configured template files, to cached copies in the roaming config folder, to
 * Nf7Settings.xml, which is read, merged with overrides and held in SettingsMap. Each SaveSetting
 * call that adds or changes a value rewrites that file under a lock, and each remote call uses its
 * own short-lived NFSystemServiceProxy.
 */
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ZetaLongPaths;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Win32;
using System.Windows.Media.Imaging;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// Shared creation policy gives one instance per container, so SettingsMap and the category
    /// tables are common state for every importer of INFSystemClientService.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(INFSystemClientService))]
    public class NFSystemClientService : INFSystemClientService, IDisposable
    {
        #region Private members
        /// <summary>
        /// Set by Dispose(bool); only that method reads it.
        /// </summary>
        bool _Disposed;
        private readonly ExceptionManager _EntLibExceptionManager;
        private readonly IEventAggregator _EventAggregator;
        /// <summary>
        /// Guards SaveSettings so that two writers in this process never serialize Nf7Settings.xml
        /// at the same time.
        /// </summary>
        private readonly object _LockObjectSaveSettings = new object();
        /// <summary>
        /// One options object used for every read and write of the settings XML files. Type names
        /// are written without assembly version, culture or public key token, so a file written by
        /// one build of the assemblies can still be read by another.
        /// </summary>
        private readonly Polenter.Serialization.SharpSerializerXmlSettings _SettingSettings;
        /// <summary>
        /// Per-user roaming AppData root. Every cache and settings file lives under
        /// "Elvobex\Config" below it.
        /// </summary>
        private readonly string _SettingsDataBasePath = "";
        #endregion

        #region Constructor
        /// <summary>
        /// MEF supplies the two parameters; the other two services come from the global
        /// ServiceLocator, which must therefore be set up before this part is created.
        /// </summary>
        [ImportingConstructor]
        public NFSystemClientService(IEventAggregator eventAggregator, ExceptionManager exceptionManager)
        {
            _EventAggregator = eventAggregator;
            _EntLibExceptionManager = exceptionManager;
            // CategoryImage checks this property for null, so it has to be assigned before the
            // category images are built below.
            InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
            Localizer = ServiceLocator.Current.GetInstance<INFStringLocalizer>();
            // Every config path in this class is built from this root, so it must be set before
            // GetSettings runs at the end of the constructor.
            _SettingsDataBasePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            _SettingSettings = new Polenter.Serialization.SharpSerializerXmlSettings { IncludeAssemblyVersionInTypeName = false, IncludeCultureInTypeName = false, IncludePublicKeyTokenInTypeName = false };
            _SettingSettings.AdvancedSettings.RootName = "ElvobexSettings";
            // Replaces the default ignore list with XmlIgnoreAttribute alone, so only members
            // marked with it are left out of the settings files.
            _SettingSettings.AdvancedSettings.AttributesToIgnore.Clear();
            _SettingSettings.AdvancedSettings.AttributesToIgnore.Add(typeof(XmlIgnoreAttribute));

            // Fallback category that GetCategory returns for any type or name it cannot resolve.
            // NodeType -1 sets it apart from the project categories, which carry the Project type.
            UnknownCategory = NFCategory.GetInstance();
            UnknownCategory.NodeType = -1;
            UnknownCategory.CategoryName = "*Unknown*";
            UnknownCategory.ImageSmall = CategoryImage("Images/questionmark_green_16x16.png");
            UnknownCategory.ImageLarge = CategoryImage("Images/questionmark_green_48x48.png");
            // Six fixed project categories keyed by their names. GetCategory looks project
            // categories up only here, never in the engine-supplied Categories, and falls back to
            // the Project_Standard entry. The keys are distinct, so the Add calls do not throw.
            ProjectCategories = new Dictionary<string, NFCategory>();
            var projectNFCategory = NFCategory.GetInstance();
            projectNFCategory.NodeType = (int)NFDomainObjectType.Project;
            projectNFCategory.CategoryName = "Project_Standard";
            projectNFCategory.ImageSmall = CategoryImage("Images/16x16/ELVOBEX-MAIN-ICON-16x16.png");
            projectNFCategory.ImageLarge = CategoryImage("Images/24x24/ELVOBEX-MAIN-ICON-24x24.png");
            ProjectCategories.Add("Project_Standard", projectNFCategory);
            projectNFCategory = NFCategory.GetInstance();
            projectNFCategory.NodeType = (int)NFDomainObjectType.Project;
            projectNFCategory.CategoryName = "Project_EFiles";
            projectNFCategory.ImageSmall = CategoryImage("Images/16x16/Aktensammlung-16x16.png");
            projectNFCategory.ImageLarge = CategoryImage("Images/24x24/Aktensammlung-24x24.png");
            ProjectCategories.Add("Project_EFiles", projectNFCategory);
            projectNFCategory = NFCategory.GetInstance();
            projectNFCategory.NodeType = (int)NFDomainObjectType.Project;
            projectNFCategory.CategoryName = "Project_Tags";
            projectNFCategory.ImageSmall = CategoryImage("Images/16x16/Sachmerkmale-16x16.png");
            projectNFCategory.ImageLarge = CategoryImage("Images/24x24/Sachmerkmale-24x24.png");
            ProjectCategories.Add("Project_Tags", projectNFCategory);
            projectNFCategory = NFCategory.GetInstance();
            projectNFCategory.NodeType = (int)NFDomainObjectType.Project;
            projectNFCategory.CategoryName = "Project_Queries";
            projectNFCategory.ImageSmall = CategoryImage("Images/16x16/Abfragen-16x16.png");
            projectNFCategory.ImageLarge = CategoryImage("Images/24x24/Abfragen-24x24.png");
            ProjectCategories.Add("Project_Queries", projectNFCategory);
            projectNFCategory = NFCategory.GetInstance();
            projectNFCategory.NodeType = (int)NFDomainObjectType.Project;
            projectNFCategory.CategoryName = "Project_Template";
            projectNFCategory.ImageSmall = CategoryImage("Images/16x16/ProjektVorlage-16x16.png");
            projectNFCategory.ImageLarge = CategoryImage("Images/24x24/ProjektVorlage-24x24.png");
            ProjectCategories.Add("Project_Template", projectNFCategory);
            projectNFCategory = NFCategory.GetInstance();
            projectNFCategory.NodeType = (int)NFDomainObjectType.Project;
            projectNFCategory.CategoryName = "Project_TextTemplates";
            projectNFCategory.ImageSmall = CategoryImage("Images/16x16/TextTemplates-16x16.png");
            projectNFCategory.ImageLarge = CategoryImage("Images/24x24/TextTemplates-24x24.png");
            ProjectCategories.Add("Project_TextTemplates", projectNFCategory);

            FileTypeCategories = new Dictionary<string, NFCategory>();

            // Dictionary.Add throws ArgumentException on a duplicate Name, so a loaded list
            // holding two settings with the same name makes construction fail. Any exception from
            // GetSettings also propagates out of the constructor.
            SettingsMap = new Dictionary<string, NFSetting>();
            foreach (var Setting in GetSettings().ToList())
            {
                SettingsMap.Add(Setting.Name, Setting);
            }
        }

        /// <summary>
        /// A category's image (PNG) for the Manager's window. A program without that window (the batch tool: no
        /// infrastructure client service, no WPF application that reads the pack resources) keeps none.
        /// </summary>
        private byte[] CategoryImage(string ResourceName)
        {
            // Because the null test comes first, PngImage is only reached when the service exists.
            return InfrastructureClientService == null ? null : PngImage(ResourceName);
        }

        /// <summary>
        /// NoInlining keeps PngImage a separate method, so the JIT resolves the imaging types it
        /// uses only when the method is first called, not when CategoryImage is compiled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static byte[] PngImage(string ResourceName)
        {
            // Loads the named image resource and re-encodes it as a PNG byte array for the
            // category.
            return NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource(ResourceName) as BitmapSource);
        }
        #endregion

        #region IDisposable members
        public void Dispose()
        {
            // SuppressFinalize stops the finalizer from running once Dispose has been called
            // explicitly.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            // The flag is set whether or not it was already set, so calling Dispose again has no
            // further effect.
            _Disposed = true;
        }

        ~NFSystemClientService()
        {
            // Runs only when Dispose was never called.
            Dispose(false);
        }
        #endregion

        #region INFSystemClientService members
        public INFInfrastructureClientService InfrastructureClientService { get; private set; }
        public INFStringLocalizer Localizer { get; private set; }
        public NFCategory UnknownCategory { get; private set; }
        public IDictionary<string, NFCategory> ProjectCategories { get; private set; }
        /// <summary>
        /// Null until Initialize runs. GetCategory enumerates it for structure nodes, list items
        /// and relation column values.
        /// </summary>
        public IEnumerable<NFCategory> Categories { get; private set; }
        /// <summary>
        /// Null until Initialize runs; SetFileSource searches it.
        /// </summary>
        public IEnumerable<NFFileSource> FileSources { get; private set; }
        /// <summary>
        /// Name-keyed cache of the merged settings. The Get*Setting methods read only this map and
        /// go back to disk only when RefreshSettings is called.
        /// </summary>
        public IDictionary<string, NFSetting> SettingsMap { get; private set; }
        public IDictionary<string, NFCategory> FileTypeCategories { get; private set; }

        void SaveUserSettings()
        {
        }

        /// <summary>
        /// Builds the path of a defaults template from the DefaultsPath value under the current
        /// user's policies key, with environment variables expanded. It returns an empty string
        /// when the key or value is missing, and callers treat that as having no template.
        /// </summary>
        private string GetDefaultsTemplateFilename(string DefaultsFilename)
        {
            var FileName = "";
            var RegKey = Registry.CurrentUser.OpenSubKey("Software\\Policies\\Elvobex\\Manager");
            if (RegKey != null)
            {
                if (RegKey.GetValue("DefaultsPath") != null)
                {
                    // The registry value is read twice, once for the null test and once here. The
                    // result is joined with the requested file name, e.g. a DefaultsPath of
                    // "%ProgramData%\Cfg" becomes the expanded folder plus
                    // "Nf7Settings.Defaults.xml".
                    FileName = ZlpPathHelper.Combine(ExpandEnvironmentVariables(RegKey.GetValue("DefaultsPath").ToString()), DefaultsFilename);
                }
                // Closes the key on every path that opened it; the path string has already been
                // built.
                RegKey.Close();
            }
            return FileName;
        }

        /// <summary>
        /// Same lookup as GetDefaultsTemplateFilename, but it reads the OverridesPath value, so
        /// defaults and overrides can come from different folders.
        /// </summary>
        private string GetOverridesTemplateFilename(string OverridesFilename)
        {
            var FileName = "";
            var RegKey = Registry.CurrentUser.OpenSubKey("Software\\Policies\\Elvobex\\Manager");
            if (RegKey != null)
            {
                if (RegKey.GetValue("OverridesPath") != null)
                {
                    FileName = ZlpPathHelper.Combine(ExpandEnvironmentVariables(RegKey.GetValue("OverridesPath").ToString()), OverridesFilename);
                }
                RegKey.Close();
            }
            return FileName;
        }

        /// <summary>
        /// Later steps read only this cached copy, so it stays in use when the template path is
        /// unset or the template file cannot be found.
        /// </summary>
        private string GetDefaultsCacheFilename(string DefaultsFilename)
        {
            return ZlpPathHelper.Combine(_SettingsDataBasePath, "Elvobex\\Config", DefaultsFilename);
        }

        private string GetOverridesCacheFilename(string OverridesFilename)
        {
            return ZlpPathHelper.Combine(_SettingsDataBasePath, "Elvobex\\Config", OverridesFilename);
        }

        /// <summary>
        /// Reads the same DefaultsPath value as GetDefaultsTemplateFilename, so the plugin INI
        /// defaults and the XML defaults come from one folder.
        /// </summary>
        private string GetDefaultsIniTemplateFilename(string DefaultsFilename)
        {
            var FileName = "";
            var RegKey = Registry.CurrentUser.OpenSubKey("Software\\Policies\\Elvobex\\Manager");
            if (RegKey != null)
            {
                if (RegKey.GetValue("DefaultsPath") != null)
                {
                    FileName = ZlpPathHelper.Combine(ExpandEnvironmentVariables(RegKey.GetValue("DefaultsPath").ToString()), DefaultsFilename);
                }
                RegKey.Close();
            }
            return FileName;
        }

        private string GetDefaultsIniCacheFilename(string DefaultsFilename)
        {
            return ZlpPathHelper.Combine(_SettingsDataBasePath, "Elvobex\\Config", DefaultsFilename);
        }

        /// <summary>
        /// Path of a per-user working file in the config folder. GetIniFilename and the two
        /// cache-name helpers build the same kind of path and differ only in the file names callers
        /// pass.
        /// </summary>
        private string GetFilename(string Filename)
        {
            return ZlpPathHelper.Combine(_SettingsDataBasePath, "Elvobex\\Config", Filename);
        }

        private string GetIniFilename(string Filename)
        {
            return ZlpPathHelper.Combine(_SettingsDataBasePath, "Elvobex\\Config", Filename);
        }

        /// <summary>
        /// Only the exact text "1" switches this on, so a missing key, a missing value or other
        /// content such as "true" leaves it off. When it is on, a template whose MD5 differs
        /// replaces its cached copy, and a cache that differs replaces the user's working file.
        /// When it is off, copies happen only where the target file does not exist yet.
        /// </summary>
        private bool IsApplyDefaultsOnUpdate()
        {
            var _ApplyDefaultsOnUpdate = false;
            var RegKey = Registry.CurrentUser.OpenSubKey("Software\\Policies\\Elvobex\\Manager");
            if (RegKey != null)
            {
                if (RegKey.GetValue("ApplyDefaultsOnUpdate") != null)
                {
                    _ApplyDefaultsOnUpdate = RegKey.GetValue("ApplyDefaultsOnUpdate").ToString() == "1";
                }
                RegKey.Close();
            }
            return _ApplyDefaultsOnUpdate;
        }

        /// <summary>
        /// Null or whitespace input comes back as an empty string, not null, and so does input
        /// whose expansion throws. Unknown variables are left as written: "%APPDATA%\x" expands,
        /// while "%NOSUCHVAR%\x" stays unchanged.
        /// </summary>
        private string ExpandEnvironmentVariables(string Input)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Input))
                {
                    return Environment.ExpandEnvironmentVariables(Input);
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reruns the INI copy step and rereads every setting from disk, bypassing SettingsMap. It
        /// returns the first setting whose Name matches case-sensitively, or null if none does.
        /// </summary>
        private NFSetting GetSetting(string Name)
        {
            CopyTemplateIniFile();
            foreach (var Setting in GetSettingsInternal())
            {
                if (Setting.Name == Name)
                {
                    return Setting;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the effective settings list in seven steps. It refreshes the defaults cache,
        /// refreshes the working file from that cache, refreshes the overrides cache, and may
        /// replace the working file with a newer machine-wide copy. It then reads the working file,
        /// applies the overrides on top and expands environment variables in string values.
        /// </summary>
        private IEnumerable<NFSetting> GetSettingsInternal()
        {
            var Settings = new List<NFSetting>();
            // The defaults and overrides files have distinct template and cache names, while the
            // working file has only a config-folder path.
            var TemplateDefaultsFilename = GetDefaultsTemplateFilename("Nf7Settings.Defaults.xml");
            var CacheDefaultsFilename = GetDefaultsCacheFilename("Nf7Settings.Defaults.xml");
            var TemplateOverridesFilename = GetOverridesTemplateFilename("Nf7Settings.Overrides.xml");
            var CacheOverridesFilename = GetOverridesCacheFilename("Nf7Settings.Overrides.xml");
            var SettingsFilename = GetFilename("Nf7Settings.xml");
            // First stage: copy the template into the cache when the cache is missing, or when the
            // policy flag is on and the MD5 hashes differ.
            if (!string.IsNullOrWhiteSpace(TemplateDefaultsFilename) && ZlpIOHelper.FileExists(TemplateDefaultsFilename) && !string.IsNullOrWhiteSpace(CacheDefaultsFilename))
            {
                if (ZlpIOHelper.FileExists(CacheDefaultsFilename))
                {
                    if (IsApplyDefaultsOnUpdate() && NFCryptography.GetMD5HashFromFile(TemplateDefaultsFilename) != NFCryptography.GetMD5HashFromFile(CacheDefaultsFilename))
                    {
                        ZlpIOHelper.CopyFile(TemplateDefaultsFilename, CacheDefaultsFilename, true);
                    }
                }
                else
                {
                    ZlpIOHelper.CopyFile(TemplateDefaultsFilename, CacheDefaultsFilename, true);
                }
            }
            // Second stage: copy the cached defaults over Nf7Settings.xml on the same rule. With
            // the flag on, any difference makes the defaults replace the working file on each
            // load, including differences that come from the user's own saved values.
            if (!string.IsNullOrWhiteSpace(CacheDefaultsFilename) && ZlpIOHelper.FileExists(CacheDefaultsFilename))
            {
                if (ZlpIOHelper.FileExists(SettingsFilename))
                {
                    if (IsApplyDefaultsOnUpdate() && NFCryptography.GetMD5HashFromFile(CacheDefaultsFilename) != NFCryptography.GetMD5HashFromFile(SettingsFilename))
                    {
                        ZlpIOHelper.CopyFile(CacheDefaultsFilename, SettingsFilename, true);
                    }
                }
                else
                {
                    ZlpIOHelper.CopyFile(CacheDefaultsFilename, SettingsFilename, true);
                }
            }
            // The overrides are only cached here; they are applied in memory further down and are
            // never copied into the working file.
            if (!string.IsNullOrWhiteSpace(TemplateOverridesFilename) && ZlpIOHelper.FileExists(TemplateOverridesFilename))
            {
                if (ZlpIOHelper.FileExists(CacheOverridesFilename))
                {
                    if (IsApplyDefaultsOnUpdate() && NFCryptography.GetMD5HashFromFile(TemplateOverridesFilename) != NFCryptography.GetMD5HashFromFile(CacheOverridesFilename))
                    {
                        ZlpIOHelper.CopyFile(TemplateOverridesFilename, CacheOverridesFilename, true);
                    }
                }
                else
                {
                    ZlpIOHelper.CopyFile(TemplateOverridesFilename, CacheOverridesFilename, true);
                }
            }
            // Machine-wide copy of the working file in the common application data folder. It is
            // considered only when a per-user file already exists.
            var MachineUserWeCopySetting = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elvobex\\Config", "Nf7Settings.xml");
            if (ZlpIOHelper.FileExists(MachineUserWeCopySetting) && ZlpIOHelper.FileExists(SettingsFilename))
            {
                try
                {
                    var Serializer = new Polenter.Serialization.SharpSerializer(_SettingSettings);
                    var Deserializer = Serializer.Deserialize(MachineUserWeCopySetting);
                    var AppDataDeserializer = Serializer.Deserialize(SettingsFilename);
                    if (Deserializer is List<NFSetting> && AppDataDeserializer is List<NFSetting>)
                    {
                        var MachineUserWeCopyEntry = Deserializer as List<NFSetting>;
                        var AppDataEntry = AppDataDeserializer as List<NFSetting>;
                        var MachineVersion = MachineUserWeCopyEntry.FirstOrDefault(n => n.Name.Equals("Version", StringComparison.OrdinalIgnoreCase));
                        var ApplicationDataVersion = AppDataEntry.FirstOrDefault(n => n.Name.Equals("Version", StringComparison.OrdinalIgnoreCase));
                        // The two Version settings are compared by ValueLong. For example, machine
                        // 7400 against user 7300 copies the machine file over the user's; equal
                        // values, or a machine file without Version, change nothing. A user file
                        // without Version always loses.
                        if (MachineVersion != null)
                        {
                            if (ApplicationDataVersion == null || MachineVersion.ValueLong > ApplicationDataVersion.ValueLong)
                            {
                                ZlpIOHelper.CopyFile(MachineUserWeCopySetting, SettingsFilename, true);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            if (ZlpIOHelper.FileExists(SettingsFilename))
            {
                try
                {
                    var Serializer = new Polenter.Serialization.SharpSerializer(_SettingSettings);
                    var Deserializer = Serializer.Deserialize(SettingsFilename);
                    // Only a deserialized List<NFSetting> is used. Any other root type leaves the
                    // list empty without deleting the file.
                    if (Deserializer is List<NFSetting>)
                    {
                        Settings.AddRange(Deserializer as List<NFSetting>);
                    }
                }
                catch
                {
                    // A file that fails to deserialize is deleted, so this load returns only
                    // overrides. The next save writes a new file from SettingsMap.
                    ZlpIOHelper.DeleteFile(SettingsFilename);
                }
            }
            // This read is not wrapped in try, so a broken overrides cache throws out to
            // GetSettings and from there to the caller.
            if (ZlpIOHelper.FileExists(CacheOverridesFilename))
            {
                var Serializer = new Polenter.Serialization.SharpSerializer(_SettingSettings);
                var Deserializer = Serializer.Deserialize(CacheOverridesFilename);
                if (Deserializer is List<NFSetting>)
                {
                    foreach (var Setting in (Deserializer as List<NFSetting>))
                    {
                        // Overrides are matched by exact Name. A matching setting takes the
                        // override's value, and an unmatched override is appended. Because these
                        // values end up in SettingsMap, the next SaveSettings writes them into
                        // Nf7Settings.xml too.
                        var ContainedSetting = Settings.Find(n => n.Name == Setting.Name);
                        if (ContainedSetting == null)
                        {
                            Settings.Add(Setting);
                        }
                        else
                        {
                            ContainedSetting.SetValue(Setting.GetValue());
                        }
                    }
                }
            }
            foreach (var Setting in Settings)
            {
                // Only settings whose Type is the full name of string are expanded. The expanded
                // text replaces the stored value, so a later save writes it out already expanded.
                if (Setting.Type == typeof(string).FullName)
                {
                    Setting.ValueString = ExpandEnvironmentVariables(Setting.ValueString);
                }
            }
            return Settings;
        }

        /// <summary>
        /// Speichert alle übergebenen Settings in der Nf7Settings.xml.
        /// 
        /// Der Parameter Settings wird per .ToList() zeitnah kopiert um Modifikationen an einem IEnumerable, die ihre Quelle
        /// (z.B. SettingsMap.Values) lazy evaluieren können während der Serialisierung zu vermeiden.
        /// </summary>
        /// <param name="Settings"></param>
        private void SaveSettings(IEnumerable<NFSetting> Settings)
        {
            // The lock covers the whole write, so concurrent SaveSetting calls in this process
            // produce one complete file at a time. A file held by another process is handled only
            // by the retry in the catch block.
            lock (_LockObjectSaveSettings)
            {
                var SettingsSerializer = new Polenter.Serialization.SharpSerializer(_SettingSettings);

                var Path = ZlpPathHelper.Combine(_SettingsDataBasePath, "Elvobex\\Config");
                // Creates the config folder if it is missing, because the serializer writes
                // straight to a file inside it.
                if (!ZlpIOHelper.DirectoryExists(Path))
                {
                    ZlpIOHelper.CreateDirectory(Path);
                }

                var SettingFilename = ZlpPathHelper.Combine(Path, "Nf7Settings.xml");
                // Wir schreiben die Informationen vor dem Schreibversuch in eine Liste, damit diese immer zur Verfügung steht
                var SettingsAsList = Settings as IList<NFSetting> ??  Settings.ToList();
                try
                {
                    // Gegebenenfalls "Version" Setting zur Nf7Settings.xml hinzufügen
                    if (!ZlpIOHelper.FileExists(SettingFilename))
                    {
                        var VersionSetting = SettingsAsList.FirstOrDefault(n => n.Name.Equals("Version", StringComparison.OrdinalIgnoreCase));
                        if (VersionSetting == null)
                        {
                            SettingsAsList.Add(new NFSetting("Version", 7300L));
                            SettingsMap.Add("Version", new NFSetting("Version", 7300L)); 
                        }
                        else
                        {
                            VersionSetting.ValueLong = 7300L;
                        }
                    }
                    // Serializes a fresh copy of the list, so the serializer never enumerates a
                    // list that a caller passed in.
                    SettingsSerializer.Serialize(SettingsAsList.ToList(), SettingFilename);
                }
                catch
                {
                    // in case of Timeout, maybe the other process crashed, then we nuke it!
                    try
                    {
                        // If WaitForFileUnlock reports the file free within its 2000 limit, the
                        // old file is deleted and rewritten, stamping Version 7300 because the
                        // file is now gone. Otherwise an IOException is thrown, which the empty
                        // catch below discards. A failed save is therefore silent, and the new
                        // values live only in SettingsMap.
                        if (NFSystemTools.WaitForFileUnlock(SettingFilename, 2000))
                        {
                            ZlpIOHelper.DeleteFile(SettingFilename);
                            // Gegebenenfalls "Version" Setting zur Nf7Settings.xml hinzufügen
                            var VersionSetting = SettingsAsList.FirstOrDefault(n => n.Name.Equals("Version", StringComparison.OrdinalIgnoreCase));
                            if (VersionSetting == null)
                            {
                                SettingsAsList.Add(new NFSetting("Version", 7300L));
                                SettingsMap.Add("Version", new NFSetting("Version", 7300L));
                            }
                            else
                            {
                                VersionSetting.ValueLong = 7300L;
                            }
                            SettingsSerializer.Serialize(SettingsAsList.ToList(), SettingFilename);
                        }
                        else
                        {
                            throw new IOException("Exception while trying to write to Elvobex Manager settings file " + SettingFilename);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Same two-stage copy as the defaults part of GetSettingsInternal, applied to the plugin
        /// INI: template to cache, then cache to Nf7Plugins.ini, under the same
        /// ApplyDefaultsOnUpdate rule. It only copies files and never reads the INI.
        /// </summary>
        private void CopyTemplateIniFile()
        {
            var TemplateDefaultsFilename = GetDefaultsIniTemplateFilename("Nf7Plugins.Defaults.ini");
            var CacheDefaultsFilename = GetDefaultsIniCacheFilename("Nf7Plugins.Defaults.ini");
            var SettingsFilename = GetIniFilename("Nf7Plugins.ini");
            if (!string.IsNullOrWhiteSpace(TemplateDefaultsFilename) && ZlpIOHelper.FileExists(TemplateDefaultsFilename) && !string.IsNullOrWhiteSpace(CacheDefaultsFilename))
            {
                if (ZlpIOHelper.FileExists(CacheDefaultsFilename))
                {
                    if (IsApplyDefaultsOnUpdate() && NFCryptography.GetMD5HashFromFile(TemplateDefaultsFilename) != NFCryptography.GetMD5HashFromFile(CacheDefaultsFilename))
                    {
                        ZlpIOHelper.CopyFile(TemplateDefaultsFilename, CacheDefaultsFilename, true);
                    }
                }
                else
                {
                    ZlpIOHelper.CopyFile(TemplateDefaultsFilename, CacheDefaultsFilename, true);
                }
            }
            if (!string.IsNullOrWhiteSpace(CacheDefaultsFilename) && ZlpIOHelper.FileExists(CacheDefaultsFilename))
            {
                if (ZlpIOHelper.FileExists(SettingsFilename))
                {
                    if (IsApplyDefaultsOnUpdate() && NFCryptography.GetMD5HashFromFile(CacheDefaultsFilename) != NFCryptography.GetMD5HashFromFile(SettingsFilename))
                    {
                        ZlpIOHelper.CopyFile(CacheDefaultsFilename, SettingsFilename, true);
                    }
                }
                else
                {
                    ZlpIOHelper.CopyFile(CacheDefaultsFilename, SettingsFilename, true);
                }
            }
        }

        /// <summary>
        /// Lädt Kategorien und Dateiquellen von der ersten erreichbaren Engine.
        /// </summary>
        public void Initialize()
        {
            // First() throws InvalidOperationException when no engine is accessible, and
            // Categories and FileSources then stay null. Both lists come from the same engine, but
            // each call opens its own proxy.
            Categories = GetCategories(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix);
            FileSources = GetFileSources(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix);
        }

        /// <summary>
        /// Every remote call below follows this pattern. It creates a new proxy per call and closes
        /// it after success. On any exception it aborts the proxy instead of closing it, because
        /// the channel may be faulted, and then rethrows the exception unchanged.
        /// </summary>
        public bool Ping(string EnginePostfix)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                var Result = SystemServiceProxy.SystemService.Ping();
                // If Close itself throws, the catch aborts the proxy and rethrows that error, so
                // the result already received is lost.
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Returns the instance names as the engine reports them for the engine chosen by
        /// EnginePostfix.
        /// </summary>
        public IEnumerable<string> GetSqlInstances(string EnginePostfix)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                var Result = SystemServiceProxy.SystemService.GetSqlInstances();
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Unless the caller overrides them, the engine is asked to require that the database does
        /// not exist yet and to use a 10-second timeout. The returned string is the engine's answer
        /// and is passed back unread.
        /// </summary>
        public string TestDbConnection(string EnginePostfix, string RepositoryType, string ConnectionString, bool DatabaseMustNotExist = true, int TimeoutSeconds = 10)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                var Result = SystemServiceProxy.SystemService.TestDbConnection(RepositoryType, ConnectionString, DatabaseMustNotExist, TimeoutSeconds);
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Passes the server, database and base folder through with a default 10-second timeout.
        /// The engine's string reply is returned as it is.
        /// </summary>
        public string CreateSqlFilestore(string EnginePostfix, string Servername, string DatabaseName, string BaseFolder, int TimeoutSeconds = 10)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                var Result = SystemServiceProxy.SystemService.CreateSqlFilestore(Servername, DatabaseName, BaseFolder, TimeoutSeconds);
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// The proxy is closed only after the engine call returns, so a failing add still goes
        /// through Abort and the rethrow.
        /// </summary>
        public void AddVirtualRepository(string EnginePostfix, NFRepository Repository)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                SystemServiceProxy.SystemService.AddVirtualRepository(Repository);
                SystemServiceProxy.Close();
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        public bool RemoveVirtualRepository(string EnginePostfix, NFRepository Repository)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                var Result = SystemServiceProxy.SystemService.RemoveVirtualRepository(Repository);
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Asks the engine for the repository described by Filename and returns whatever it sends
        /// back, null included.
        /// </summary>
        public NFRepository GetVirtualRepository(string EnginePostfix, string Filename)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                var Result = SystemServiceProxy.SystemService.GetVirtualRepository(Filename);
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        public NFRepository GetRepository(string EnginePostfix, Guid RepositoryGuid)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                var Result = SystemServiceProxy.SystemService.GetRepository(RepositoryGuid);
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        public IEnumerable<NFRepository> GetRepositories(string EnginePostfix)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                var Result = SystemServiceProxy.SystemService.GetRepositories();
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Sends the whole sequence in one call, so one failure aborts the proxy for all
        /// repositories.
        /// </summary>
        public void SaveRepositories(string EnginePostfix, IEnumerable<NFRepository> Repositories)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                SystemServiceProxy.SystemService.SaveRepositories(Repositories);
                SystemServiceProxy.Close();
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// With the defaults only the entry is deleted, not the data store or the file store, and
        /// ThrowException is passed on as true.
        /// </summary>
        public string DeleteRepository(string EnginePostfix, NFRepository Repository, bool DeleteEntry = true, bool DeleteDataStore = false, bool DeleteFileStore = false, bool ThrowException = true)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                var Result = SystemServiceProxy.SystemService.DeleteRepository(Repository, DeleteEntry, DeleteDataStore, DeleteFileStore, ThrowException);
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Fills in a blank category name on the object itself before the lookup, so the object
        /// changes as a side effect. Hyperlink structure nodes and list items get ElvobexHyperlink,
        /// other ones their type's _Standard name, and relation column values
        /// RelationColumn_Standard. Other types keep the blank name, which the overload maps to
        /// Project_Standard for projects and to UnknownCategory otherwise.
        /// </summary>
        public NFCategory GetCategory(NFDomainObject DomainObject)
        {
            if (string.IsNullOrWhiteSpace(DomainObject.Category))
            {
                if (DomainObject.DomainObjectType == (int)NFDomainObjectType.StructureNode)
                {
                    if (((NFNode)DomainObject).IsHyperlink)
                    {
                        DomainObject.Category = "ElvobexHyperlink";
                    }
                    else
                    {
                        DomainObject.Category = "StructureNode_Standard";
                    }
                }
                if (DomainObject.DomainObjectType == (int)NFDomainObjectType.ListItem)
                {
                    if (((NFNode)DomainObject).IsHyperlink)
                    {
                        DomainObject.Category = "ElvobexHyperlink";
                    }
                    else
                    {
                        DomainObject.Category = "ListItem_Standard";
                    }
                }
                if (DomainObject.DomainObjectType == (int)NFDomainObjectType.RelationColumnValue)
                {
                    DomainObject.Category = "RelationColumn_Standard";
                }
            }
            return GetCategory(DomainObject.DomainObjectType, DomainObject.Category);
        }

        public NFCategory GetCategory(int DomainObjectType, string CategoryName)
        {
            // A "$FILE:" name builds a new category on every call, with no caching and no large
            // image. For example, "$FILE:pdf" asks for the small icon of "pdf", the text after the
            // prefix as it stands. If fetching or converting that icon throws, it falls back to
            // the question-mark image.
            if (CategoryName.StartsWith("$FILE:"))
            {
                var Extension = CategoryName.Substring("$FILE:".Length);
                var Category = NFCategory.GetInstance();
                Category.CategoryName = CategoryName;
                try
                {
                    Category.ImageSmall = NFImageConverter.BitmapSourceToPngByteArray(InfrastructureClientService.GetFileTypeIconImage(Extension, true) as BitmapSource);
                }
                catch
                {
                    Category.ImageSmall = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/questionmark_green_16x16.png") as BitmapSource);
                }
                return Category;
            }
            else
            {
                // Removes "_link" and "_synccopy" wherever they occur, matching case exactly, so
                // "ListItem_Standard_link" resolves to "ListItem_Standard". GetCategories instead
                // trims the capitalised "_Link" and "_SyncCopy" suffixes, and only when building
                // localized names.
                var NewCategoryName = CategoryName.Replace("_link", "").Replace("_synccopy", "");
                switch ((NFDomainObjectType)DomainObjectType)
                {
                    case NFDomainObjectType.Project:
                        // A blank name or a name not among the six fixed keys gives
                        // Project_Standard, so the indexer below never misses.
                        if (string.IsNullOrWhiteSpace(NewCategoryName) || !ProjectCategories.ContainsKey(NewCategoryName))
                        {
                            return ProjectCategories["Project_Standard"];
                        }
                        return ProjectCategories[NewCategoryName];
                    case NFDomainObjectType.StructureNode:
                        // The three engine-backed types follow one order: an exact match on type
                        // and name first, then the type's _Standard category, then
                        // UnknownCategory. Categories must have been filled by Initialize, or
                        // Where throws on null.
                        var TestNodeCategory = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.StructureNode && n.CategoryName == NewCategoryName).ToList();
                        if (TestNodeCategory.Count() > 0)
                        {
                            return TestNodeCategory.First();
                        }
                        else
                        {
                            TestNodeCategory = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.StructureNode && n.CategoryName == "StructureNode_Standard").ToList();
                            if (TestNodeCategory.Count() > 0)
                            {
                                return TestNodeCategory.First();
                            }
                        }
                        return UnknownCategory;
                    case NFDomainObjectType.RelationColumnValue:
                        // Same fallback order as for structure nodes, with RelationColumn_Standard
                        // as the second choice.
                        var TestRelationColumnValueCategory = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.RelationColumnValue && n.CategoryName == NewCategoryName).ToList();
                        if (TestRelationColumnValueCategory.Count() > 0)
                        {
                            return TestRelationColumnValueCategory.First();
                        }
                        else
                        {
                            TestRelationColumnValueCategory = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.RelationColumnValue && n.CategoryName == "RelationColumn_Standard").ToList();
                            if (TestRelationColumnValueCategory.Count() > 0)
                            {
                                return TestRelationColumnValueCategory.First();
                            }
                        }
                        return UnknownCategory;
                    case NFDomainObjectType.ListItem:
                        // Same fallback order, with ListItem_Standard as the second choice.
                        var TestListItemCategory = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.ListItem && n.CategoryName == NewCategoryName).ToList();
                        if (TestListItemCategory.Count() > 0)
                        {
                            return TestListItemCategory.First();
                        }
                        else
                        {
                            TestListItemCategory = Categories.Where(n => n.NodeType == (int)NFDomainObjectType.ListItem && n.CategoryName == "ListItem_Standard").ToList();
                            if (TestListItemCategory.Count() > 0)
                            {
                                return TestListItemCategory.First();
                            }
                        }
                        return UnknownCategory;
                    // Any other domain object type, including types not listed in the switch, maps
                    // to UnknownCategory.
                    default:
                        return UnknownCategory;
                }
            }
        }

        public void SetFileSource(NFFile File)
        {
            // Takes the first engine file source whose Type equals the file's SourceType. With no
            // match, FileSource keeps whatever it held before. Initialize must have run first.
            var SystemFileSource = FileSources.Where(n => n.Type == File.SourceType).ToList();
            if (SystemFileSource.Count() > 0)
            {
                File.FileSource = SystemFileSource.First();
            }
        }

        public bool AddToFavorites(Guid RepositoryGuid, Guid ProjectGuid)
        {
            return true;
        }

        public IEnumerable<NFFavorite> GetFavorites()
        {
            return new List<NFFavorite>();
        }

        public void RefreshSettings()
        {
            // The map is cleared before rereading, so if GetSettings throws the map is left empty.
            // A duplicate name throws after the map is partly filled. The reread also reruns the
            // template, machine-copy and override steps.
            SettingsMap.Clear();
            foreach (var Setting in GetSettings().ToList())
            {
                SettingsMap.Add(Setting.Name, Setting);
            }
        }

        public string GetStringSetting(string Name, string DefaultValue = "")
        {
            // A stored value that is null or whitespace comes back as an empty string, not as
            // DefaultValue. A missing name is saved with DefaultValue and written to disk at once.
            // For example, GetStringSetting("X","a") with X absent returns "a" and stores it, and
            // a later call with default "b" still returns "a".
            var _Value = DefaultValue;
            if (SettingsMap.ContainsKey(Name))
            {
                if (string.IsNullOrWhiteSpace(SettingsMap[Name].ValueString))
                {
                    return string.Empty;
                }
                return SettingsMap[Name].ValueString;
            }
            else
            {
                SaveSetting(Name, DefaultValue);
            }
            return _Value;
        }

        public Guid GetGuidSetting(string Name)
        {
            // Unlike the other getters, a missing name is neither defaulted nor saved; Guid.Empty
            // is returned.
            if (SettingsMap.ContainsKey(Name))
            {
                return SettingsMap[Name].ValueGuid;
            }
            return Guid.Empty;
        }

        public int GetIntSetting(string Name, int DefaultValue = 0)
        {
            var _Value = DefaultValue;
            if (SettingsMap.ContainsKey(Name))
            {
                // The stored value is a long, and the unchecked cast keeps only its low 32 bits,
                // so 4294967297 reads as 1.
                return (int)SettingsMap[Name].ValueLong;
            }
            else
            {
                SaveSetting(Name, _Value);
            }
            return _Value;
        }

        public long GetLongSetting(string Name, long DefaultValue = 0)
        {
            // Same read-or-save-default rule as GetIntSetting, but with no narrowing.
            var _Value = DefaultValue;
            if (SettingsMap.ContainsKey(Name))
            {
                return SettingsMap[Name].ValueLong;
            }
            else
            {
                SaveSetting(Name, _Value);
            }
            return _Value;
        }

        public double GetDoubleSetting(string Name, double DefaultValue = 0)
        {
            // A missing name stores DefaultValue through SaveSetting and returns it unchanged.
            var _Value = DefaultValue;
            if (SettingsMap.ContainsKey(Name))
            {
                return SettingsMap[Name].ValueDouble;
            }
            else
            {
                SaveSetting(Name, _Value);
            }
            return _Value;
        }

        public bool GetBoolSetting(string Name, bool DefaultValue = false)
        {
            // A missing name stores DefaultValue and returns it, so later reads see that stored
            // value even when another default is passed.
            var _Value = DefaultValue;
            if (SettingsMap.ContainsKey(Name))
            {
                return SettingsMap[Name].ValueBool;
            }
            else
            {
                SaveSetting(Name, _Value);
            }
            return _Value;
        }

        public DateTime? GetDateTimeSetting(string Name, DateTime? DefaultValue = null)
        {
            // With the default null, a missing name is saved as a setting holding null, and null
            // is returned.
            var _Value = DefaultValue;
            if (SettingsMap.ContainsKey(Name))
            {
                return SettingsMap[Name].ValueDateTime;
            }
            else
            {
                SaveSetting(Name, _Value);
            }
            return _Value;
        }

        public byte[] GetBlobSetting(string Name, byte[] DefaultValue = null)
        {
            // A missing name stores the caller's array as the setting's value; SaveSetting
            // serializes it with the other settings.
            var _Value = DefaultValue;
            if (SettingsMap.ContainsKey(Name))
            {
                return SettingsMap[Name].ValueBlob;
            }
            else
            {
                SaveSetting(Name, DefaultValue);
            }
            return _Value;
        }

        public void SaveSetting(string Name, object Value)
        {
            // Any exception, from a duplicate key to a failed write, is swallowed, so callers get
            // no sign that a value was not stored.
            try
            {
                if (SettingsMap.ContainsKey(Name))
                {
                    // object.Equals on the boxed values means an unchanged value causes no write.
                    // Arrays such as blob values compare by reference, so a new array with the
                    // same bytes still counts as a change.
                    if (!object.Equals(SettingsMap[Name].GetValue(), Value))
                    {
                        SettingsMap[Name].SetValue(Value);
                        //Setting soll bei jeder Änderung direkt gespeichert werden
                        SaveSettings(SettingsMap.Values);
                    }
                }
                else
                {
                    SettingsMap.Add(Name, new NFSetting(Name, Value));
                    //Setting soll bei jeder Änderung direkt gespeichert werden
                    SaveSettings(SettingsMap.Values);
                }
            }
            catch
            {
            }
        }

        public IEnumerable<NFCategory> GetCategories(string EnginePostfix)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                // ToList fills the list before the proxy is closed. Since Close comes before the
                // loop, a localizer exception still goes through Abort and is rethrown.
                var Result = SystemServiceProxy.SystemService.GetCategories().ToList();
                SystemServiceProxy.Close();
                foreach (var Category in Result)
                {
                    var CategoryCleared = Category.CategoryName;
                    // Removes at most one trailing "_SyncCopy" or "_Link", matching case exactly,
                    // before the localizer lookup. For example, "StructureNode_Standard_Link" is
                    // looked up as "StructureNode_Standard". CategoryName itself stays unchanged;
                    // only LocalizedName is set.
                    if (Category.CategoryName.EndsWith("_SyncCopy"))
                    {
                        CategoryCleared = Category.CategoryName.Substring(0, Category.CategoryName.Length - "_SyncCopy".Length);
                    }
                    else if (Category.CategoryName.EndsWith("_Link"))
                    {
                        CategoryCleared = Category.CategoryName.Substring(0, Category.CategoryName.Length - "_Link".Length);
                    }
                    // Looks the name up in the "Category" group, passing the cleared name both as
                    // the key and as the last argument.
                    var CategoryNameString = Localizer.GetString("Category", CategoryCleared, CategoryCleared);
                    Category.LocalizedName = CategoryNameString;
                }
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        public IEnumerable<NFFileSource> GetFileSources(string EnginePostfix)
        {
            var SystemServiceProxy = new NFSystemServiceProxy(EnginePostfix);
            try
            {
                // Returns the engine's file sources as received; Initialize stores them in
                // FileSources for SetFileSource.
                var Result = SystemServiceProxy.SystemService.GetFileSources();
                SystemServiceProxy.Close();
                return Result;
            }
            catch (Exception)
            {
                SystemServiceProxy.Abort();
                throw;
            }
        }

        public IEnumerable<NFSetting> GetSettings()
        {
            try
            {
                // Every settings load also refreshes Nf7Plugins.ini first. The catch only
                // rethrows, so errors reach the caller unchanged.
                CopyTemplateIniFile();
                return GetSettingsInternal();
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
