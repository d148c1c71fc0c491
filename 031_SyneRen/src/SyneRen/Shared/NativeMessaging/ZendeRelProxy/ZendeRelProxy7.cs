/*
 * Bridges attach requests to a version 7 application reached over COM, turning each
 * AttachOperation into one or two AddNodeWithAttachment calls. Initialize must run first: it fills
 * _elvobexApplication either by creating a new instance and waiting for it to load, or by taking
 * an already running one from the running object table. The three attach methods differ only in
 * the AttachActionEnum value they pass and, for selection, in when the online node is added. For
 * "juris" sources each one parses the metadata payload and sends an online node by URL, and it may
 * wait for a downloaded PDF to send a second, offline node by file path. All other sources become
 * a single Http node.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json.Linq;
using SyneRen.Shared.NativeMessaging.Interfaces.NF7;

namespace SyneRen.Shared.NativeMessaging.ZendeRelProxy;

public class ZendeRelProxy7 : ZendeRelProxy
{
    /// <summary>
    /// Late-bound COM object: every member access and AddNodeWithAttachment call on it is resolved
    /// at run time, so a misspelled member or a wrong argument count only fails when the call runs.
    /// It stays null until Initialize succeeds.
    /// </summary>
    private dynamic _elvobexApplication;

    /// <summary>
    /// Sets _elvobexApplication, first by creating a new instance and then, if any step of that
    /// throws, by searching the running object table; it throws InvalidOperationException when
    /// neither route yields an object.
    /// </summary>
    protected override void Initialize()
    {
        try
        {
            // If the ProgID is not registered this returns null and CreateInstance then throws,
            // which sends control to the running-object-table fallback below.
            var type = Type.GetTypeFromProgID("NormMgr7.NormApp");
            _elvobexApplication = Activator.CreateInstance(type);
            // Wait until it's loaded
            while (!_elvobexApplication.Loaded)
            {
                // Polls Loaded every 100 ms with no upper limit, so Initialize blocks for as long
                // as the created instance reports that it is not loaded.
                Thread.Sleep(100);
            }
        }
        catch (Exception)
        {
            try
            {
                // Each entry pairs a key, compared here through ToString, with the registered
                // object; the first key that matches the fixed name wins and the loop stops.
                foreach (DictionaryEntry entry in GetRunningObjectTable())
                {
                    if (entry.Key.ToString() == "!{EE3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2}")
                    {
                        // The cast throws InvalidCastException if the registered object does not
                        // implement INFComApplication, and that exception propagates out of
                        // Initialize.
                        _elvobexApplication = (INFComApplication) entry.Value;
                        break;
                    }
                }

                // Still null means no entry matched, which includes the case of an empty table.
                if (_elvobexApplication == null)
                {
                    throw new InvalidOperationException(
                        "Cannot find Elvobex 7 application.");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Adds the operation to the list target. For "juris" sources up to two nodes are added: an
    /// online one always, then an offline one only when a PDF name is given, a download folder is
    /// known and the file appears in time.
    /// </summary>
    protected override void AttachToList(AttachOperation attachOperation)
    {
        Console.WriteLine(@"attachtolist received");
        // The comparison is ordinal and case-sensitive, so any other value, including null, takes
        // the Http branch.
        if (attachOperation.SourceType == "juris")
        {
            // The parsed metadata is read for the title and the date here, and read again later
            // for the offline node's title.
            var parsedMetaData = this.ParseCOinSPayload(attachOperation.MetaDataPayload);
            var title = this.GetTitleFromCOinSMetaData(parsedMetaData);
            if (string.IsNullOrWhiteSpace(title))
            {
                // Fallback when the metadata yields no usable title; the offline node further down
                // re-reads the title instead of reusing this value.
                title = attachOperation.Url;
            }

            // Nullable: when no date is found the node gets an empty string, otherwise the date is
            // written with the current culture's short date pattern "d".
            var refDate = this.GetRefDateTimeFromCOinSMetaData(parsedMetaData);

            // The online node is sent before any waiting for the PDF, so it is added even if the
            // file never arrives.
            _elvobexApplication.AddNodeWithAttachment(
                AttachmentTypeEnum.JurisOnline,
                AttachActionEnum.ToList,
                attachOperation.Url,
                false,
                refDate.HasValue
                    ? refDate.Value.ToString("d")
                    : "",
                title,
                TargetTypeEnum.TargetTypeNone,
                "", "", 0, "", 0,
                attachOperation.SelectedText, false, "text/plain", "", true);

            // A whitespace-only PDF name counts as absent and skips the offline node.
            if (!string.IsNullOrWhiteSpace(attachOperation.PdfFilename))
            {
                var downloads = this.GetDownloadPath();
                if (!string.IsNullOrWhiteSpace(downloads))
                {
                    var finalPath = Path.Combine(downloads, attachOperation.PdfFilename);
                    // For a PdfFilename of "case.pdf" fileName is "case" and the search pattern
                    // becomes "case *.pdf", which matches names such as "case (1).pdf" but not
                    // "case.pdf" itself; File.Exists on finalPath covers the exact name.
                    var fileName = Path.GetFileNameWithoutExtension(new FileInfo(finalPath).Name);
                    var tries = 0;
                    while (!File.Exists(finalPath)
                           && !Directory.GetFiles(downloads, $"{fileName} *.pdf").Any()
                           && tries <= 10)
                    {
                        // The loop exits as soon as either the exact file or a matching variant
                        // exists; otherwise it sleeps at most 11 times (tries 0 through 10), about
                        // 5.5 seconds.
                        Thread.Sleep(500);
                        tries++;
                    }

                    // One more fixed 500 ms pause before the folder is listed, even when the file
                    // was already present on the first check.
                    Thread.Sleep(500);
                    var existingFiles = Directory.GetFiles(downloads, $"{fileName} *.pdf");

                    if (File.Exists(finalPath) || existingFiles.FirstOrDefault() != null)
                    {
                        // The exact file is preferred. A variant is used only when finalPath does
                        // not exist, and then the first name Directory.GetFiles returns is taken,
                        // in whatever order the file system lists them.
                        var toCopy = File.Exists(finalPath) ? finalPath : existingFiles.First();
                        // Equal only when the exact file exists, and in that case no copy or
                        // delete happens.
                        if (!toCopy.Equals(finalPath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            try
                            {
                                // Overwrites finalPath with the variant's content so the node can
                                // point at the expected name; if the copy throws, finalPath falls
                                // back to the variant itself.
                                File.Copy(toCopy, finalPath, true);
                            }
                            catch
                            {
                                // We couldn't copy so we will do our best here
                                finalPath = toCopy;
                            }

                            try
                            {
                                // After a successful copy the variant is removed. After a failed
                                // copy finalPath equals toCopy and the variant is kept, because it
                                // is now the attached file. A failed delete is ignored and leaves
                                // both files in place.
                                if (finalPath != toCopy)
                                {
                                    File.Delete(toCopy);
                                }
                            }
                            catch
                            {
                                // Absorb
                            }
                        }

                        // Re-read because title may have been replaced by the URL above; here the
                        // fallback is the PDF file name instead.
                        title = this.GetTitleFromCOinSMetaData(parsedMetaData);
                        if (string.IsNullOrWhiteSpace(title))
                        {
                            title = attachOperation.PdfFilename;
                        }

                        // The offline node points at the local file, and its title carries the
                        // "~~~" prefix in front of the title text.
                        _elvobexApplication.AddNodeWithAttachment(
                            AttachmentTypeEnum.JurisOffline,
                            AttachActionEnum.ToList,
                            finalPath,
                            true,
                            refDate.HasValue
                                ? refDate.Value.ToString("d")
                                : "",
                            $"~~~{title}",
                            TargetTypeEnum.TargetTypeNone,
                            "",
                            "", 0,
                            "",
                            0,
                            attachOperation.SelectedText,
                            false,
                            "text/plain",
                            "", true);
                    }
                }
            }
        }
        else
        {
            // Non-"juris" sources send a single Http node using the page title, with no date and
            // no PDF handling.
            _elvobexApplication.AddNodeWithAttachment(
                AttachmentTypeEnum.Http,
                AttachActionEnum.ToList,
                attachOperation.Url,
                false,
                "",
                attachOperation.WebPageTitle,
                TargetTypeEnum.TargetTypeNone,
                "", "", 0, "", 0, attachOperation.SelectedText,
                false,
                "text/plain", "", true);
        }
    }

    /// <summary>
    /// Same flow as AttachToList, including the PDF wait, copy and delete steps, but every node is
    /// sent with AttachActionEnum.ToStructure.
    /// </summary>
    protected override void AttachToStructure(AttachOperation attachOperation)
    {
        Console.WriteLine(@"attachtostructure received");

        if (attachOperation.SourceType == "juris")
        {
            var parsedMetaData = this.ParseCOinSPayload(attachOperation.MetaDataPayload);
            var title = this.GetTitleFromCOinSMetaData(parsedMetaData);
            if (string.IsNullOrWhiteSpace(title))
            {
                title = attachOperation.Url;
            }

            var refDate = this.GetRefDateTimeFromCOinSMetaData(parsedMetaData);

            // As in AttachToList, the online node is added unconditionally before the PDF is
            // looked for.
            _elvobexApplication.AddNodeWithAttachment(
                AttachmentTypeEnum.JurisOnline,
                AttachActionEnum.ToStructure,
                attachOperation.Url,
                false,
                refDate.HasValue
                    ? refDate.Value.ToString("d")
                    : "",
                title,
                TargetTypeEnum.TargetTypeNone,
                "", "", 0, "", 0,
                attachOperation.SelectedText, false, "text/plain", "", true);

            if (!string.IsNullOrWhiteSpace(attachOperation.PdfFilename))
            {
                var downloads = this.GetDownloadPath();
                if (!string.IsNullOrWhiteSpace(downloads))
                {
                    var finalPath = Path.Combine(downloads, attachOperation.PdfFilename);
                    var fileName = Path.GetFileNameWithoutExtension(new FileInfo(finalPath).Name);
                    var tries = 0;
                    while (!File.Exists(finalPath)
                           && !Directory.GetFiles(downloads, $"{fileName} *.pdf").Any()
                           && tries <= 10)
                    {
                        Thread.Sleep(500);
                        tries++;
                    }

                    // The worst-case wait before listing is again about 6 seconds: 11 sleeps of
                    // 500 ms in the loop plus this one.
                    Thread.Sleep(500);
                    var existingFiles = Directory.GetFiles(downloads, $"{fileName} *.pdf");

                    if (File.Exists(finalPath) || existingFiles.FirstOrDefault() != null)
                    {
                        var toCopy = File.Exists(finalPath) ? finalPath : existingFiles.First();
                        if (!toCopy.Equals(finalPath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            try
                            {
                                File.Copy(toCopy, finalPath, true);
                            }
                            catch
                            {
                                // We couldn't copy so we will do our best here
                                finalPath = toCopy;
                            }

                            try
                            {
                                if (finalPath != toCopy)
                                {
                                    File.Delete(toCopy);
                                }
                            }
                            catch
                            {
                                // Absorb
                            }
                        }

                        title = this.GetTitleFromCOinSMetaData(parsedMetaData);
                        if (string.IsNullOrWhiteSpace(title))
                        {
                            title = attachOperation.PdfFilename;
                        }

                        // Only reached when the PDF or a matching variant was found; otherwise
                        // this method leaves just the online node.
                        _elvobexApplication.AddNodeWithAttachment(
                            AttachmentTypeEnum.JurisOffline,
                            AttachActionEnum.ToStructure,
                            finalPath,
                            true,
                            refDate.HasValue
                                ? refDate.Value.ToString("d")
                                : "",
                            $"~~~{title}",
                            TargetTypeEnum.TargetTypeNone,
                            "",
                            "", 0,
                            "",
                            0,
                            attachOperation.SelectedText,
                            false,
                            "text/plain",
                            "", true);
                    }
                }
            }
        }
        else
        {
            // Http node for all other source types, targeted at the structure.
            _elvobexApplication.AddNodeWithAttachment(
                AttachmentTypeEnum.Http,
                AttachActionEnum.ToStructure,
                attachOperation.Url,
                false,
                "",
                attachOperation.WebPageTitle,
                TargetTypeEnum.TargetTypeNone,
                "", "", 0, "", 0, attachOperation.SelectedText,
                false,
                "text/plain", "", true);
        }
    }

    /// <summary>
    /// Attaches through the AttachBox action. Unlike the list and structure methods, a "juris"
    /// operation yields at most one node: an online one when no PDF name is given, an offline one
    /// when it is.
    /// </summary>
    protected override void AttachBySelection(AttachOperation attachOperation)
    {
        Console.WriteLine(@"attachbyselection received");

        if (attachOperation.SourceType == "juris")
        {
            // The problem here is that if attaching a list/structure item we can set the title via these methods.  But
            // with attach by selection there's no way to set the title.  It's not that important, users will likely
            // rename it later when saving but better if it can default to the correct title... In many cases individual
            // judgements can't be attached via selection and have to be attached to list/structure, although this 
            // extension can store the case title and then retrieve it later using scripting integration.  So the case
            // title being available here is not actually a bad thing.
            var parsedMetaData = this.ParseCOinSPayload(attachOperation.MetaDataPayload);
            var title = this.GetTitleFromCOinSMetaData(parsedMetaData);
            if (string.IsNullOrWhiteSpace(title))
            {
                title = attachOperation.Url;
            }

            var refDate = this.GetRefDateTimeFromCOinSMetaData(parsedMetaData);

            // With a PDF name present the online node is skipped entirely, so if the download
            // folder is unknown or the file never appears, no node is added for this operation.
            if (string.IsNullOrWhiteSpace(attachOperation.PdfFilename))
            {
                _elvobexApplication.AddNodeWithAttachment(
                    AttachmentTypeEnum.JurisOnline,
                    AttachActionEnum.AttachBox,
                    attachOperation.Url,
                    false,
                    refDate.HasValue
                        ? refDate.Value.ToString("d")
                        : "", title,
                    TargetTypeEnum.TargetTypeNone,
                    "", "", 0, "", 0,
                    attachOperation.SelectedText,
                    false, "text/plain",
                    "", true);
            }
            else
            {
                // An empty or whitespace download path ends the method without any call to the
                // application.
                var downloads = this.GetDownloadPath();
                if (!string.IsNullOrWhiteSpace(downloads))
                {
                    var finalPath = Path.Combine(downloads, attachOperation.PdfFilename);
                    var fileName = Path.GetFileNameWithoutExtension(new FileInfo(finalPath).Name);
                    var tries = 0;
                    while (!File.Exists(finalPath)
                           && !Directory.GetFiles(downloads, $"{fileName} *.pdf").Any()
                           && tries <= 10)
                    {
                        Thread.Sleep(500);
                        tries++;
                    }

                    Thread.Sleep(500);
                    var existingFiles = Directory.GetFiles(downloads, $"{fileName} *.pdf");

                    // After the same wait of up to about 6 seconds as the other methods, a missing
                    // file also ends the method without adding a node.
                    if (File.Exists(finalPath) || existingFiles.FirstOrDefault() != null)
                    {
                        var toCopy = File.Exists(finalPath) ? finalPath : existingFiles.First();
                        if (!toCopy.Equals(finalPath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            try
                            {
                                File.Copy(toCopy, finalPath, true);
                            }
                            catch
                            {
                                // We couldn't copy so we will do our best here
                                finalPath = toCopy;
                            }

                            try
                            {
                                if (finalPath != toCopy)
                                {
                                    File.Delete(toCopy);
                                }
                            }
                            catch
                            {
                                // Absorb
                            }
                        }

                        // Here title falls back to PdfFilename, not to the URL used above.
                        title = this.GetTitleFromCOinSMetaData(parsedMetaData);
                        if (string.IsNullOrWhiteSpace(title))
                        {
                            title = attachOperation.PdfFilename;
                        }

                        // The only node for this case: the local PDF path under AttachBox, titled
                        // with the "~~~" prefix.
                        _elvobexApplication.AddNodeWithAttachment(
                            AttachmentTypeEnum.JurisOffline,
                            AttachActionEnum.AttachBox,
                            finalPath,
                            true,
                            refDate.HasValue
                                ? refDate.Value.ToString("d")
                                : "", $"~~~{title}",
                            TargetTypeEnum.TargetTypeNone,
                            "", "", 0, "", 0,
                            attachOperation.SelectedText,
                            false, "text/plain",
                            "", true);
                    }
                }
            }
        }
        else
        {
            // Http node through AttachBox, carrying the page title and the selected text.
            _elvobexApplication.AddNodeWithAttachment(
                AttachmentTypeEnum.Http,
                AttachActionEnum.AttachBox,
                attachOperation.Url,
                false,
                "",
                attachOperation.WebPageTitle,
                TargetTypeEnum.TargetTypeNone,
                "", "", 0, "", 0, attachOperation.SelectedText,
                false, "text/plain",
                "", true);
        }
    }
}
