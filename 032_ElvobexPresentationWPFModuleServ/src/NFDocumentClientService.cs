/*
 * Synchronises document files between the local disk and a remote document service, and moves
 * project, attachment and document data to and from that service as zipped JSON. Every public
 * method opens its own NFDocumentServiceProxy for the given engine postfix, closes it on the
 * success paths, and aborts it and rethrows on any exception that escapes its inner handlers.
 * Upload, Download, Delete and Exists work file by file over an NFDocument's Files, and Download
 * keeps a ".nfhash" file beside each downloaded file to decide whether a forced download can be
 * skipped. Repositories flagged SingleProjectFile do no network transfer of file content; files
 * are copied to or from the repository's FileWorkspacePath instead. Problems are published as
 * NFProtocolCompleteItemEvent texts through the event aggregator, and optional message boxes are
 * shown on the UI dispatcher through the infrastructure client service.
 */
namespace Elvobex.Presentation.WPF.Module.Services
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Windows.Input;
	using ZetaLongPaths;
	using ZetaLongPaths.Native;
	using FileAttributes = ZetaLongPaths.Native.FileAttributes;

	using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
	using Microsoft.Practices.Prism.Events;
	using Elvobex.Common;
	using Elvobex.DataAccessLayer;
	using Elvobex.Presentation.ApplicationServices;
	using Elvobex.Presentation.WPF.Infrastructure;
	using Elvobex.Tools;

	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;
	using Newtonsoft.Json.Serialization;
	using Ionic.Zip;

	/// <summary>
	/// Mit Hilfe des NFDocumentClientService können die Daten 
	/// (also die Dateien) vom Server abgeglichen werden.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export(typeof(INFDocumentClientService))]
	public class NFDocumentClientService : INFDocumentClientService, IDisposable
	{
		readonly ExceptionManager _EntLibExceptionManager;
		readonly IEventAggregator _EventAggregator;
		/// <summary>
		/// May be null; AccessibleRepository then asks _SystemClientService for the repository
		/// instead.
		/// </summary>
		readonly INFInfrastructureClientService _InfrastructureClientService;
		readonly INFSystemClientService _SystemClientService;

		/// <summary>
		/// Erzeugt eine neue Instanz des NFDocumentClientService.
		/// </summary>
		[ImportingConstructor]
		public NFDocumentClientService(
			IEventAggregator EventAggregator,
			ExceptionManager ExceptionManager,
			INFSystemClientService SystemClientService,
			INFInfrastructureClientService InfrastructureClientService)
		{
			// All four services come from MEF through the importing constructor; the instance is
			// exported as shared, so one set of services serves every caller.
			this._EventAggregator = EventAggregator;
			this._EntLibExceptionManager = ExceptionManager;
			this._InfrastructureClientService = InfrastructureClientService;
			this._SystemClientService = SystemClientService;
		}

		#region IDisposable interface

		/// <summary>
		/// Disposing Objects, set References to Null, clean-up.
		/// </summary>
		public void Dispose()
		{
			// Dispose of the resources.
			this.Dispose(true);

			// Tell the garbage collector not to run the finalize method
			// since we already disposed the necessary resources.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Set by the first Dispose(bool) call, whether it comes from Dispose() or from the
		/// finalizer.
		/// </summary>
		bool _Disposed = false;
		/// <summary>
		/// Disposing Objects, set References to Null, clean-up.
		/// </summary>
		/// <param name="disposing">Boolean indicating if the cleanup should take place or not.</param>
		void Dispose(bool disposing)
		{
			if (!this._Disposed)
			{
			}
			this._Disposed = true;
		}

		/// <summary>
		/// The destructor, calling the 'Dispose(bool)'-method.
		/// Is called by the garbage collector.
		/// </summary>
		~NFDocumentClientService()
		{
			// Passes false because the finalizer must not touch other managed objects; Dispose()
			// suppresses this call once it has run.
			this.Dispose(false);
		}

		#endregion

		/// <summary>
		/// The repository as the Manager's navigation made it accessible; a program without the Manager's window (the
		/// batch tool, which has no infrastructure client service) asks the Engine's system service for it.
		/// </summary>
		NFRepository AccessibleRepository(string EnginePostfix, Guid RepositoryGuid)
		{
			// With the infrastructure service present, the repository is looked up by Id in its
			// AccessibleRepositorys and null comes back when none matches; callers treat a null
			// repository as nothing to do and return their default result.
			return this._InfrastructureClientService == null
				? this._SystemClientService.GetRepository(EnginePostfix, RepositoryGuid)
				: this._InfrastructureClientService.AccessibleRepositorys.FirstOrDefault(n => n.Id == RepositoryGuid);
		}

		#region INFDocumentClientService-Members

		/// <summary>
		/// Diese Methode initialisiert das angegebene Repository auf dem Server.
		/// </summary>
		public string Initialize(string EnginePostfix, NFRepository Repository)
		{
			string Result = null;

			// A fresh proxy per call: closed after the remote call succeeds, aborted and the
			// exception rethrown otherwise; the same pattern repeats in every method below.
			NFDocumentServiceProxy Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				// The string returned by the remote Initialize is passed through unchanged.
				Result = Proxy.DocumentService.Initialize(Repository);
				Proxy.Close();
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}

			return Result;
		}

		/// <summary>
		/// Diese Methode liest die Informationen zu den verfügbaren Repositories ein.
		/// </summary>
		public void LoadAvailableRepositories(string EnginePostfix)
		{
			// Nothing is returned; the remote call is made only for its effect on the server.
			NFDocumentServiceProxy Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				Proxy.DocumentService.LoadAvailableRepositories();
				Proxy.Close();
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Diese Methode räumt die Instanz des Repositories auf.
		/// </summary>
		public void RemoveRepositoryInstance(string EnginePostfix, Guid RepositoryGuid)
		{
			// Closed only after the remote call returns; a failure aborts the channel and
			// rethrows.
			NFDocumentServiceProxy Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				Proxy.DocumentService.RemoveRepositoryInstance(RepositoryGuid);
				Proxy.Close();
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Diese Methode überträgt eine lokale Datei bzw. eine Datei in einem lokalen NFDAT-Projekt
		/// auf den Server.
		/// </summary>
		/// <param name="EnginePostfix">Der Postfix des Engines, die den DocumentClientService bereitstellt.</param>
		/// <param name="RepositoryGuid">Die GUID des Repositories, in dem die Datei hochgeladen wird.</param>
		/// <param name="ProjectGuid">Die GUID des Projekts, in das die Datei hochgeladen wird.</param>
		/// <param name="Document">Die NFDocument-Instanz.</param>
		/// <param name="OverWrite">Flag, ob überschrieben werden soll, oder nicht.</param>
		/// <param name="ShowErrorMessage">Flag, ob im Fehlerfall eine MessageBox angezeigt werden soll, oder nicht.</param>
		/// <param name="FilesytemBasePath">Der Basispfad im Filesystem, der für den Upload verwendet werden soll (optional).</param>
		/// <returns>Flag ob der Vorgang erfolgreich war o.Ä., oder nicht.</returns>
		public bool Upload(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, NFDocument Document, bool OverWrite = true, bool ShowErrorMessage = false, string FilesytemBasePath = "")
		{
			// Returns true when the repository is not found or when no file has ForceUpload set,
			// because the loop then does nothing.
			NFDocumentServiceProxy Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				NFRepository Repository = this.AccessibleRepository(EnginePostfix, RepositoryGuid);
				if (Repository != null)
				{
					// Only files with ForceUpload set are touched; all others are left as they
					// are.
					foreach (var File in Document.Files)
					{
						if (File.ForceUpload)
						{
							// The flag is cleared before the upload is attempted and set again
							// when the upload fails, so the next call retries the file.
							File.ForceUpload = false;

							// Wenn projektbezogene Dateiablage, dann ist es ganz einfach 
							// (es werden die Dokumente NICHT hoch geladen)!
							if (Repository.SingleProjectFile)
							{
								// Prüfung, ob der FileWorkspacePath gültig ist, sonst die Datei gar nicht erst in den Cache schreiben.

								var NewFileName = ZlpPathHelper.Combine(Repository.FileWorkspacePath, File.Name + File.Extension);
								// TempFile starts as the plain target path; it changes only when
								// TryTrimNameOfFile runs and shortens it.
								var TempFile = NewFileName;
								// When the checked-out file already lies below FileWorkspacePath,
								// the short-circuit skips TryTrimNameOfFile and TempFile stays
								// equal to NewFileName. If neither test passes, the file is
								// skipped with ForceUpload left cleared.
								var TempFileName = new ZlpFileInfo(File.FilenameCheckedOut);
								if (TempFileName.DirectoryName.StartsWith(Repository.FileWorkspacePath, StringComparison.CurrentCultureIgnoreCase) 
									|| NFSystemTools.TryTrimNameOfFile(NewFileName, out TempFile, !OverWrite, 259, true))
								{
									// A shortened target renames the NFFile: any folder part of
									// Name up to the last backslash is kept, and the rest becomes
									// the trimmed file name without extension, e.g. Name
									// "Sub\\Report" and a trimmed path ending in "Rep.pdf" give
									// "Sub\\Rep".
									if (!NewFileName.Equals(TempFile, StringComparison.InvariantCultureIgnoreCase))
									{
										var TrimmedFilename = new ZlpFileInfo(TempFile);
										int LastIndexOfBackslash = File.Name.LastIndexOf("\\", StringComparison.CurrentCultureIgnoreCase);
										if (LastIndexOfBackslash >= 0)
										{
											File.Name = File.Name.Substring(0, LastIndexOfBackslash + 1) + ZlpPathHelper.GetFileNameWithoutExtension(TrimmedFilename.Name);
										}
										else
										{
											File.Name = ZlpPathHelper.GetFileNameWithoutExtension(TrimmedFilename.Name);
										}
										this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(
											string.Format("UPLOAD: The fully qualified filename\n{0}\nis too long (> 259 characters). Its name is changed to\n{1}\n",
												NewFileName, TempFile));
									}
									// With OverWrite off, an existing target leaves the file alone
									// and the method goes on to the next file.
									if (!OverWrite && ZlpIOHelper.FileExists(TempFile))
									{
										// Ziel existiert. Hochladen unterlassen.
									}
									else
									if (!ZlpIOHelper.FileExists(File.FilenameCheckedOut) || TempFile.Equals(File.FilenameCheckedOut, StringComparison.InvariantCultureIgnoreCase))
									{
										// Datei nicht vorhanden oder Quelle und Ziel sind identisch
									}
									else
									{
										// A locked source is waited for with 1000 passed to
										// WaitForFileUnlock; if it stays locked the flag is
										// restored and the whole method returns false, leaving any
										// later files unprocessed.
										if (NFSystemTools.IsFileLocked(File.FilenameCheckedOut))
										{
											if (!NFSystemTools.WaitForFileUnlock(File.FilenameCheckedOut, 1000))
											{
												File.ForceUpload = true;
												Proxy.Close();
												return false;
											}
										}
										try
										{
											// The target folder may not exist yet, e.g. when Name
											// contains a sub-folder, so it is created before the
											// copy.
											var PathOfCurrentFile = new ZlpFileInfo(TempFile);
											if (!string.IsNullOrEmpty(PathOfCurrentFile.DirectoryName))
											{
												if (!ZlpIOHelper.DirectoryExists(PathOfCurrentFile.DirectoryName))
												{
													ZlpIOHelper.CreateDirectory(PathOfCurrentFile.DirectoryName);
												}
											}
											// Overwrite is forced here because the case of an
											// existing target with OverWrite off was already
											// handled above.
											ZlpIOHelper.CopyFile(File.FilenameCheckedOut, TempFile, overwrite: true);
										}
										catch (Exception ex)
										{
											// A failed copy restores ForceUpload and is reported,
											// but the loop continues, so the method can still
											// return true.
											File.ForceUpload = true;
											this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFDocumentClientService_Download_, File.FilenameCheckedOut));
											this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(NFDebugTools.GetExceptionMessage(ex, true, true, true, -1));
											if (ShowErrorMessage)
											{
												// BeginInvoke(...).Wait() runs the box on the UI
												// thread and blocks this thread until it is closed;
												// clearing OverrideCursor first removes any busy
												// cursor set by the caller.
												this._InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
												{
													Mouse.OverrideCursor = null;
													this._InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFDocumentClientService_Download_, File.FilenameCheckedOut), Strings.NFDocumentClientService_Download_Dateisperre, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
												})).Wait();
											}
										}
									}
								}
							}

							// nein! - nicht projektbezogene Dateiablage
							else
							{
								// Every failure in this branch, including opening the source or
								// the remote UploadFile, lands in the catch below and ends the
								// method with false.
								try
								{
									// FilesytemBasePath ist optional.
									if (string.IsNullOrWhiteSpace(FilesytemBasePath))
									{
										// Ist der generierte Dateiname zu lang für Windows?
										// Wenn ja, dann reduzieren.
										var NewFileName = ZlpPathHelper.Combine(Repository.FileWorkspacePath, File.Name + File.Extension);
										var StrippedFilename = string.Empty;
										// Without a base path only the name is checked against
										// FileWorkspacePath; the content is still read from
										// FilenameCheckedOut, and the possibly renamed File
										// travels with the upload.
										if (NFSystemTools.TryTrimNameOfFile(NewFileName, out StrippedFilename, false, 259, true))
										{
											if (!NewFileName.Equals(StrippedFilename, StringComparison.InvariantCultureIgnoreCase))
											{
												var SFI = new ZlpFileInfo(StrippedFilename);
												int LastIndexOfBackslash = File.Name.LastIndexOf("\\", StringComparison.CurrentCultureIgnoreCase);
												if (LastIndexOfBackslash >= 0)
												{
													File.Name = File.Name.Substring(0, LastIndexOfBackslash + 1) + ZlpPathHelper.GetFileNameWithoutExtension(SFI.Name);
												}
												else
												{
													File.Name = ZlpPathHelper.GetFileNameWithoutExtension(SFI.Name);
												}

												this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(
													string.Format("UPLOAD: The fully qualified filename\n{0}\nwill be too long to download (> 259 characters). Its download-name is changed to\n{1}\n",
														NewFileName, StrippedFilename));
											}
										}
									}

									// Ein anderer relativer Pfad ist für den Upload relevant.
									else
									{
										// With a base path the length check uses FilesytemBasePath
										// instead, and the base path is also sent to the server in
										// the NFRemoteFileInfo.
										var NewFileName = ZlpPathHelper.Combine(FilesytemBasePath, File.Name + File.Extension);
										var TempFile = string.Empty;
										if (NFSystemTools.TryTrimNameOfFile(NewFileName, out TempFile, !OverWrite, 259, true))
										{
											if (!NewFileName.Equals(TempFile, StringComparison.InvariantCultureIgnoreCase))
											{
												var TrimmedFilename = new ZlpFileInfo(TempFile);
												int LastIndexOfBackslash = File.Name.LastIndexOf("\\", StringComparison.CurrentCultureIgnoreCase);
												if (LastIndexOfBackslash >= 0)
												{
													File.Name = File.Name.Substring(0, LastIndexOfBackslash + 1) + ZlpPathHelper.GetFileNameWithoutExtension(TrimmedFilename.Name);
												}
												else
												{
													File.Name = ZlpPathHelper.GetFileNameWithoutExtension(TrimmedFilename.Name);
												}
												this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(
													string.Format("UPLOAD: The fully qualified filename\n{0}\nis too long (> 259 characters). Its name is changed to\n{1}\n",
														NewFileName, TempFile));
											}
										}
									}

									// The checked-out file is streamed through
									// NFStreamWithProgress; both streams are disposed after
									// UploadFile returns or throws.
									using (FileStream FS = (new ZlpFileInfo(File.FilenameCheckedOut)).OpenRead())
									using (var INBS = new NFStreamWithProgress(FS))
									{
										// File carries the possibly shortened Name, so the server
										// receives the name the local checks settled on.
										var FInfo = new NFRemoteFileInfo
										{
											RepositoryGuid = RepositoryGuid,
											ProjectGuid = ProjectGuid,
											File = File,
											FilesytemBasePath = FilesytemBasePath,
											Overwrite = OverWrite,
											FileByteStream = INBS
										};

										// Diese Anweisung überträgt die Datei an den Server.
										Proxy.DocumentService.UploadFile(FInfo);
									}
								}
								catch (Exception ex)
								{
									// Restores ForceUpload so a later call retries this file, then
									// returns false without handling the remaining files.
									File.ForceUpload = true;
									this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFDocumentClientService_Download_, File.FilenameCheckedOut));
									this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(NFDebugTools.GetExceptionMessage(ex, true, true, true, -1));
									if (ShowErrorMessage)
									{
										// The lambda uses this local copy of the current file when
										// it builds the message.
										var File1 = File;
										this._InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
										{
											Mouse.OverrideCursor = null;
											this._InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFDocumentClientService_Download_, File1.FilenameCheckedOut), Strings.NFDocumentClientService_Download_Dateisperre, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
										})).Wait();
									}
									Proxy.Close();
									return false;
								}
							}
						}
					}
				}

				// Reached after all flagged files were handled, including single-project files
				// whose copy failed and was only reported.
				Proxy.Close();
				return true;
			}
			catch (Exception)
			{
				// Exceptions not caught per file, such as those from AccessibleRepository or from
				// the single-project path checks, abort the proxy and reach the caller.
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Diese Methode zieht eine Datei vom Server herunter.
		/// </summary>
		/// <param name="EnginePostfix">Der Postfix des Engines, die den DocumentClientService bereitstellt.</param>
		/// <param name="RepositoryGuid">Die GUID des Repositories, aus dem die Datei heruntergeladen wird.</param>
		/// <param name="ProjectGuid">Die GUID des Projekts, aus dem die Datei heruntergeladen wird.</param>
		/// <param name="Document">Die NFDocument-Instanz.</param>
		/// <param name="DownloadPath">Das Verzeichnis in das heruntergeladen wird.</param>
		/// <param name="Force">Flag ob der Download erzwungen wird, auch wenn die Datei schon vorhanden ist.</param>
		/// <param name="ShowLockMessage">Flag, ob eine MessageBox angezeigt werden soll, wenn die Datei gesperrt ist.</param>
		/// <param name="AcceptLockedFile">Flag, ob das Vorhandensein einer gesperrten Datei das Ergebnis beeinflussen soll.</param>
		/// <param name="ShowErrorMessage">Flag, ob bei Fehlern (ex. Download-Fehler) im Fehlerfall eine MessageBox angezeigt werden soll, oder nicht.</param>
		/// <returns>Flag ob der Vorgang erfolgreich war o.Ä., oder nicht.</returns>
		public bool Download(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, NFDocument Document, string DownloadPath, 
			bool Force = false, bool ShowLockMessage = false, bool AcceptLockedFile = false, bool ShowErrorMessage = false)
		{
			// Returns true when the repository is not found, and also when the loop finishes
			// without an early return.
			NFDocumentServiceProxy Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				NFRepository Repository = this.AccessibleRepository(EnginePostfix, RepositoryGuid);
				if (Repository != null)
				{
					foreach (var File in Document.Files)
					{
						// This test uses the FilenameCheckedOut value from before it is reassigned
						// below; without Force only files whose old local copy is missing are
						// downloaded.
						if (Force || !ZlpIOHelper.FileExists(File.FilenameCheckedOut))
						{
							// Only the part of Name after the last backslash is used locally, e.g.
							// "Sub\\Plan" with ".pdf" becomes DownloadPath\\Plan.pdf.
							var TempName = File.Name;
							if (File.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) >= 0)
							{
								TempName = File.Name.Substring(File.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) + 1);
							}
							// State is read before and written back after the assignment, so the
							// file keeps its state across the path change.
							var State = File.State;
							File.FilenameCheckedOut = ZlpPathHelper.Combine(DownloadPath, TempName + File.Extension);
							File.State = State;

							var FInfo = new ZlpFileInfo(File.FilenameCheckedOut);
							FInfo.Refresh();
							// The hash file sits beside the download and shares its name without
							// extension, e.g. C:\\Work\\Plan.pdf uses C:\\Work\\Plan.nfhash.
							var HashFileOfFile = ZlpPathHelper.Combine(FInfo.DirectoryName, ZlpPathHelper.GetFileNameWithoutExtension(FInfo.FullName) + ".nfhash");

							if (!string.IsNullOrWhiteSpace(FInfo.DirectoryName))
							{
								if (!ZlpIOHelper.DirectoryExists(FInfo.DirectoryName))
								{
									ZlpIOHelper.CreateDirectory(FInfo.DirectoryName);
								}
							}

							// Clearing the attributes lets the file be deleted or overwritten
							// later; failures there are ignored.
							if (ZlpIOHelper.FileExists(File.FilenameCheckedOut))
							{
								try
								{
									ZlpIOHelper.SetFileAttributes(File.FilenameCheckedOut, FileAttributes.Normal);
								}
								catch
								{
								}
								// Reached without Force only when the new path differs from the
								// one tested above and already holds a file; that file is kept.
								if (!Force)
								{
									continue;
								}

								// Bei projektbezogener Dateiablage ist nichts weiter zu tun.
								if (Repository.SingleProjectFile)
								{
									Proxy.Close();
									return true;
								}

								// Sind die Verzeichnisse verschieden, dann ist es result=true und raus hier.
								if (!DownloadPath.Equals(Repository.FileWorkspacePath, StringComparison.OrdinalIgnoreCase))
								{
									Proxy.Close();
									return true;
								}

								var TempHashLocal = string.Empty;
								var TempHashServer = string.Empty;

								// TempHashLocal holds the hash the server reports, fetched over a
								// second proxy; TempHashServer holds the hash stored in the local
								// .nfhash file or, failing that, the MD5 of the local file, which
								// is then saved there.
								TempHashLocal = this.GetFileContentHash(EnginePostfix, RepositoryGuid, ProjectGuid, File).Trim();
								if (ZlpIOHelper.FileExists(HashFileOfFile))
								{
									TempHashServer = ZlpIOHelper.ReadAllText(HashFileOfFile, Encoding.UTF8).Trim();
								}
								else
								{
									// Hash-Datei nicht vorhanden. Generieren.
									TempHashServer = NFCryptography.GetMD5HashFromFile(File.FilenameCheckedOut);
									if(!string.IsNullOrWhiteSpace(TempHashServer))
									{
										ZlpIOHelper.WriteAllText(HashFileOfFile, TempHashServer, null);
									}
								}
								// Both hashes must be non-empty and equal ignoring case for the
								// existing file to count as current; an empty hash always leads to
								// a fresh download.
								if (!string.IsNullOrWhiteSpace(TempHashLocal) && !string.IsNullOrWhiteSpace(TempHashServer) && TempHashLocal.Equals(TempHashServer, StringComparison.InvariantCultureIgnoreCase))
								{
									continue;
								}

								// A locked file stops the method; its result is AcceptLockedFile,
								// so callers can treat the lock as success or as failure.
								if (NFSystemTools.IsFileLocked(File.FilenameCheckedOut))
								{
									Proxy.Close();
									if (ShowLockMessage)
									{
										this._InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
										{
											Mouse.OverrideCursor = null;
											this._InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFDocumentClientService_Download_, File.FilenameCheckedOut), Strings.NFDocumentClientService_Download_Dateisperre, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
										})).Wait();
									}
									return AcceptLockedFile;
								}

								// The old copy is removed before the new one is written; if
								// deletion fails the method returns false.
								try
								{
									if (ZlpIOHelper.FileExists(File.FilenameCheckedOut))
									{
										ZlpIOHelper.SetFileAttributes(File.FilenameCheckedOut, FileAttributes.Normal);
										ZlpIOHelper.DeleteFile(File.FilenameCheckedOut);
									}
								}
								catch (Exception)
								{
									Proxy.Close();
									return false;
								}
							}

							// Wenn projektbezogene Dateiablage, dann ist es ganz einfach
							if (Repository.SingleProjectFile)
							{
								// Unlike the download target, the workspace source keeps the
								// folder part of Name.
								var LocalFile = ZlpPathHelper.Combine(Repository.FileWorkspacePath, File.Name + File.Extension);
								// Copying a file onto itself is skipped by comparing the two paths
								// ignoring case.
								if (ZlpIOHelper.FileExists(LocalFile) && !LocalFile.Equals(File.FilenameCheckedOut, StringComparison.InvariantCultureIgnoreCase))
								{
									try
									{
										ZlpIOHelper.CopyFile(LocalFile, File.FilenameCheckedOut, overwrite: true);
										ZlpIOHelper.SetFileAttributes(File.FilenameCheckedOut, FileAttributes.Normal);
									}
									catch (Exception ex)
									{
										this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFDocumentClientService_Download_, File.FilenameCheckedOut));
										this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(NFDebugTools.GetExceptionMessage(ex, true, true, true, -1));
										if (ShowErrorMessage)
										{
											this._InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
											{
												Mouse.OverrideCursor = null;
												this._InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFDocumentClientService_Download_, File.FilenameCheckedOut), Strings.NFDocumentClientService_Download_Dateisperre, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
											})).Wait();
										}
										Proxy.Close();
										return false;
									}
								}
								// A source missing from the workspace is only reported; the method
								// goes on and can still return true.
								if (!ZlpIOHelper.FileExists(LocalFile))
								{
									this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format("Download-Fehler: Die Datei '{0}' existiert nicht im zugehörigen NFDAT-Projekt.", LocalFile));
								}
							}
							// NEIN! - nicht projektbezogene Dateiablage
							else
							{
								// Den Pfad bilden, den die Datei auf dem Server im Filesystem hat.

								var MyRemoteFile = new NFDownloadRequest
								{
									RepositoryGuid = RepositoryGuid,
									ProjectGuid = ProjectGuid,
									File = File
								};

								// Vom Server die Daten ziehen.
								var FInfoRemote = Proxy.DocumentService.DownloadFile(MyRemoteFile);
								// A null reply from DownloadFile is passed over silently and the
								// loop moves to the next file.
								if (FInfoRemote != null)
								{
									if (FInfoRemote.ErrorCode == NFRemoteFileInfoResultCode.OK)
									{
										// OpenCreate makes a new file at the target; the stream is
										// copied across in chunks until Read returns 0.
										using (FileStream OutputStream = (new ZlpFileInfo(File.FilenameCheckedOut)).OpenCreate())
										{
											// 2048 * 256 = 524,288 bytes per read.
											int MyBufferSize = (2048 * 256);
											byte[] TempBuffer = new byte[MyBufferSize];
											var TempCount = 0;
											while ((TempCount = FInfoRemote.FileByteStream.Read(TempBuffer, 0, MyBufferSize)) != 0)
											{
												OutputStream.Write(TempBuffer, 0, TempCount);
											}

											// Closed explicitly so the handle is released before
											// the attributes are changed on the same file.
											OutputStream.Close();
											ZlpIOHelper.SetFileAttributes(File.FilenameCheckedOut, FileAttributes.Normal);

											if (ZlpIOHelper.FileExists(HashFileOfFile))
											{
												// The old hash file must be removed first; if
												// DeleteLockedFile fails with 1000 passed, the
												// method returns false even though the content was
												// written.
												if (!NFSystemTools.DeleteLockedFile(HashFileOfFile, 1000))
												{
													Proxy.Close();
													return false;
												}
											}
											// Writing File.Hash here gives the next forced
											// download a stored value to compare with at the hash
											// check above.
											if(!string.IsNullOrWhiteSpace(File.Hash))
											{
												ZlpIOHelper.WriteAllText(HashFileOfFile, File.Hash, null);
											}
										}
									}
									else
									{
										// Any other result code is reported with its code and text
										// and ends the method with false.
										this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(
											string.Format("Error in NFDocumentClientService.Download():\nFilename: {0}\nResult-Code: {1}\nMessage: {2}",
											File.FilenameCheckedOut,
											FInfoRemote.ErrorCode,
											FInfoRemote.ErrorText));
										Proxy.Close();
										if (ShowErrorMessage)
										{
											this._InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
											{
												Mouse.OverrideCursor = null;
												this._InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFDocumentClientService_Download_, File.FilenameCheckedOut), Strings.NFDocumentClientService_Download_Dateisperre, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
											})).Wait();
										}
										return false;
									}
								}
							}
						}
					}
				}

				Proxy.Close();
				return true;
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Diese Methode löscht eine Datei a) im Datei-Cache für Projekte und b) auf dem eigentlichen File-Server.
		/// </summary>
		/// <param name="EnginePostfix">Der Postfix des Engines, die den DocumentClientService bereitstellt.</param>
		/// <param name="RepositoryGuid">Die GUID des Repositories, in dem die Datei liegt.</param>
		/// <param name="ProjectGuid">Die GUID des Projekts, in dem die Datei liegt.</param>
		/// <param name="Document">Die NFDocument-Instanz.</param>
		/// <returns>Flag ob der Vorgang erfolgreich war o.Ä., oder nicht.</returns>
		public bool Delete(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, NFDocument Document)
		{
			// Unlike Upload and Download, this method does not look up the repository.
			NFDocumentServiceProxy Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				// Counts files the server reports as deleted with code OK.
				var TempResult = 0;
				foreach (var File in Document.Files)
				{
					var State = File.State;
					// FilenameCheckedOut is pointed at the temp folder, and any copy there is
					// removed first, ignoring errors; State is kept across the assignment as in
					// Download.
					File.FilenameCheckedOut = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), File.Name + File.Extension);
					File.State = State;

					try
					{
						if (ZlpIOHelper.FileExists(File.FilenameCheckedOut))
						{
							ZlpIOHelper.DeleteFile(File.FilenameCheckedOut);
						}
					}
					catch
					{
					}

					// Bilde den Pfad, den die Datei auf dem Server im Filesystem hat.

					var MyRemoteFile = new NFDownloadRequest
					{
						RepositoryGuid = RepositoryGuid,
						ProjectGuid = ProjectGuid,
						File = File
					};

					// An empty ProjectGuid falls back to the document's own MyProjectId.
					if (MyRemoteFile.ProjectGuid == Guid.Empty)
					{
						MyRemoteFile.ProjectGuid = Document.MyProjectId;
					}

					// Die Datei auf dem Server löschen.
					var FInfoRemote = Proxy.DocumentService.DeleteFile(MyRemoteFile);
					// Only an OK code counts; other codes just leave the file out of the count.
					if (FInfoRemote.ErrorCode == NFRemoteFileInfoResultCode.OK)
					{
						TempResult++;
					}
				}


				Proxy.Close();
				// True only when every file was deleted on the server; a document with no files
				// gives 0 == 0 and therefore true.
				return (TempResult == Document.Files.Count);
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Diese Methode prüft ob eine entsprechende Datei auf dem Server existiert.
		/// </summary>
		/// <param name="EnginePostfix">Der Postfix des Engines, die den DocumentClientService bereitstellt.</param>
		/// <param name="RepositoryGuid">Die GUID des Repositories, in dem die Datei liegt.</param>
		/// <param name="ProjectGuid">Die GUID des Projekts, in dem die Datei liegt.</param>
		/// <param name="Document">Die NFDocument-Instanz.</param>
		/// <returns>Flag ob der Vorgang erfolgreich war o.Ä., oder nicht.</returns>
		public bool Exists(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, NFDocument Document)
		{
			NFDocumentServiceProxy Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				NFFile TempFile = null;

				// The first file is the one checked by default; a document without files is
				// reported and answered with false.
				if (Document.Files.Any())
				{
					TempFile = Document.Files[0];
				}
				else
				{
					this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(
						string.Format("Error in NFDocumentClientService.Exists(): Document object contains no file objects!"));

					Proxy.Close();
					return false;
				}

				// Es kann auch die Sonderregel-Datei gesucht werden.
				if (Document.Files.Count == 2 && Document.Files[0].Extension.ToLower() == ".xfdf")
				{
					TempFile = Document.Files[1];
				}

				// Erzeuge die entsprechende Datei-Instanz mit den korrigierten Pfad-Informationen.
				var MyRemoteFile = new NFDownloadRequest
				{
					RepositoryGuid = RepositoryGuid,
					ProjectGuid = ProjectGuid,
					File = TempFile
				};

				// An empty ProjectGuid falls back to the document's MyProjectId, as in Delete.
				if (MyRemoteFile.ProjectGuid == Guid.Empty)
				{
					MyRemoteFile.ProjectGuid = Document.MyProjectId;
				}

				// Vom Server die Daten erfragen.
				var TempFileInfo = Proxy.DocumentService.FileExists(MyRemoteFile);

				// The proxy is closed before the reply is evaluated, since no further remote calls
				// follow.
				Proxy.Close();

				if (TempFileInfo != null)
				{
					// OK and Exception codes are not logged here; every code other than OK,
					// Exception included, yields false.
					if (TempFileInfo.ErrorCode != NFRemoteFileInfoResultCode.OK && TempFileInfo.ErrorCode != NFRemoteFileInfoResultCode.Exception)
					{
						this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(
							string.Format("Error in NFDocumentClientService.Exists(): {0}\n{1}", TempFileInfo.ErrorCode, TempFileInfo.ErrorText));
					}
					// Only OK means the file exists.
					return TempFileInfo.ErrorCode == NFRemoteFileInfoResultCode.OK;
				}

				// A null reply is logged and treated as not existing.
				this._EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(
					string.Format("Error in NFDocumentClientService.Exists(): Result is NULL!"));

				return false;
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Diese Methode liefert den Hash-Code der angegebenen Datei.
		/// </summary>
		/// <param name="EnginePostfix">Der Postfix des Engines, die den DocumentClientService bereitstellt.</param>
		/// <param name="RepositoryGuid">Die GUID des Repositories, in dem die Datei liegt.</param>
		/// <param name="ProjectGuid">Die GUID des Projekts, in dem die Datei liegt.</param>
		/// <param name="File">Die NFFile-Instanz.</param>
		/// <returns>Der Hash-Code der Datei auf dem Server.</returns>
		public string GetFileContentHash(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, NFFile File)
		{
			// Opens its own proxy, even when called from inside Download, which holds another.
			NFDocumentServiceProxy Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				// Erzeuge die entsprechende Datei-Instanz mit den korrigierten Pfad-Informationen.
				var MyRemoteFile = new NFDownloadRequest
				{
					RepositoryGuid = RepositoryGuid,
					ProjectGuid = ProjectGuid,
					File = File
				};

				// Here the fallback for an empty ProjectGuid is the file's MyProjectId, not a
				// document's.
				if (MyRemoteFile.ProjectGuid == Guid.Empty)
				{
					MyRemoteFile.ProjectGuid = File.MyProjectId;
				}

				// Vom Server die Daten erfragen.
				var TempFileInfo = Proxy.DocumentService.GetFileContentHash(MyRemoteFile);
				// The reply is disposed before its Text is read; Text is returned without checking
				// ErrorCode.
				TempFileInfo.Dispose();

				Proxy.Close();
				return TempFileInfo.Text;
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Returns true unless the file exists on the server and its hash equals the MD5 of FInfo;
		/// FileExists reports whether the server had the file.
		/// </summary>
		public bool FileUploadNeccessary(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, ZlpFileInfo FInfo, NFFile File, ref bool FileExists)
		{
			NFDocumentServiceProxy Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				// Reset first, so an exception leaves it false and callers see no stale value.
				FileExists = false;

				var MyRemoteFile = new NFDownloadRequest
				{
					RepositoryGuid = RepositoryGuid,
					ProjectGuid = ProjectGuid,
					File = File
				};
				// Unlike Exists, no fallback applies here for an empty ProjectGuid.
				var FInfoRemote = Proxy.DocumentService.FileExists(MyRemoteFile);
				if (FInfoRemote.ErrorCode == NFRemoteFileInfoResultCode.OK)
				{
					FileExists = true;
					FInfoRemote = Proxy.DocumentService.GetFileContentHash(MyRemoteFile);
					if (FInfoRemote.ErrorCode == NFRemoteFileInfoResultCode.OK)
					{
						// The local MD5 is computed only once the server has supplied its hash.
						var TempHashLocal = NFCryptography.GetMD5HashFromFile(FInfo.FullName);
						// Hat der Hash des Servers einen anderen Wert?
						Proxy.Close();
						// Compared ordinally, so case differences between the two hash strings
						// count as a change, unlike Download's case-insensitive check.
						return (!FInfoRemote.Text.Equals(TempHashLocal, StringComparison.Ordinal));
					}
				}

				Proxy.Close();
				// A missing file or a failed hash request both mean an upload is needed.
				return true;
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Returns null when the repository is not found, the reply is null or not OK, or
		/// projectdata.json is not found in the temp folder.
		/// </summary>
		public NFProject GetAllProjectDataByDownloadFile(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, bool OnlyStructureNodes = false)
		{
			var Proxy = new NFDocumentServiceProxy(EnginePostfix);
			NFProject Project = null;
			try
			{
				var Repository = this.AccessibleRepository(EnginePostfix, RepositoryGuid);
				if (Repository != null)
				{
					var MyRemoteFile = new NFDownloadRequest
					{
						RepositoryGuid = RepositoryGuid,
						ProjectGuid = ProjectGuid,
						File = NFFile.GetInstance(true,false),
						OnlyStructureNodes = OnlyStructureNodes
					};

					var FInfoRemote = Proxy.DocumentService.GetAllProjectDataByDownloadFile(MyRemoteFile);
					if (FInfoRemote != null)
					{
						if (FInfoRemote.ErrorCode == NFRemoteFileInfoResultCode.OK)
						{
							// The reply is spooled to a fixed "_files.zip" in the temp folder; any
							// old copy is deleted first, so OpenCreate starts from an empty file.
							var FilesZip = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "_files.zip");
							if (ZlpIOHelper.FileExists(FilesZip))
							{
								ZlpIOHelper.DeleteFile(FilesZip);
							}

							using (FileStream OutputStream = (new ZlpFileInfo(FilesZip)).OpenCreate())
							{
								// Copies the reply stream 2048 bytes at a time until Read returns
								// 0.
								int MyBufferSize = 2048;
								byte[] TempBuffer = new byte[MyBufferSize];
								var TempCount = 0;
								while ((TempCount = FInfoRemote.FileByteStream.Read(TempBuffer, 0, MyBufferSize)) != 0)
								{
									OutputStream.Write(TempBuffer, 0, TempCount);
								}

								// Closed before the attributes are set, so the handle on the zip
								// is released first.
								OutputStream.Close();
								ZlpIOHelper.SetFileAttributes(FilesZip, FileAttributes.Normal);
							}

							if (ZlpIOHelper.FileExists(FilesZip))
							{
								// Entry names are read as UTF-8, matching the UTF-8 ZipFile that
								// SaveProjectByUploadFile writes.
								var ZReadOptions = new ReadOptions
								{
									Encoding = Encoding.UTF8
								};
								using (var Zip = ZipFile.Read(FilesZip, ZReadOptions))
								{
									if(Zip.EntryFileNames.Contains("projectdata.json"))
									{
										// Only the root entry "projectdata.json" is extracted,
										// into the temp folder, replacing any earlier copy.
										Zip["projectdata.json"].Extract(ZlpPathHelper.GetTempDirectoryPath(), ExtractExistingFileAction.OverwriteSilently);
									}
								}

								var MyJsonSerializer = new JsonSerializer();
								MyJsonSerializer.Converters.Add(new IsoDateTimeConverter());
								MyJsonSerializer.NullValueHandling = NullValueHandling.Ignore;
								// Every serialization error is marked handled, so members that
								// fail to convert are skipped instead of aborting the whole
								// deserialization.
								MyJsonSerializer.Error += (Sender, Args) =>
								{
									object EntityWithError = Args.CurrentObject;
									object MemberWithError = Args.ErrorContext.OriginalObject;

									Args.ErrorContext.Handled = true;
								};

								var JsonFilename = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "projectdata.json");
								if (ZlpIOHelper.FileExists(JsonFilename))
								{
									using (StreamReader SR = new StreamReader(JsonFilename))
									{
										using (JsonTextReader Json = new JsonTextReader(SR))
										{
											Project = MyJsonSerializer.Deserialize<NFProject>(Json);
											// The received project is marked Added.
											Project.SetState(NFEntityState.Added);
										}
									}

									// Both temp files are deleted once read, so the next call
									// starts from scratch.
									ZlpIOHelper.DeleteFile(JsonFilename);
								}

								ZlpIOHelper.DeleteFile(FilesZip);
							}
						}
					}
				}
				Proxy.Close();
				return Project;
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Returns true whenever no exception escapes, including when the repository is not found
		/// and nothing is sent.
		/// </summary>
		public bool SaveProjectByUploadFile(string EnginePostfix, Guid RepositoryGuid, NFProject Project)
		{
			var Proxy = new NFDocumentServiceProxy(EnginePostfix);
			try
			{
				bool Result = true;
				var Repository = this.AccessibleRepository(EnginePostfix, RepositoryGuid);
				if (Repository != null)
				{
					// Uses the same temp JSON name as the download methods; the zip here is
					// "files.zip", not "_files.zip".
					var JsonFilename = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "projectdata.json");
					var ZipFilename = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "files.zip");
					var MyJsonSerializer = new JsonSerializer();
					MyJsonSerializer.Converters.Add(new IsoDateTimeConverter());
					MyJsonSerializer.NullValueHandling = NullValueHandling.Ignore;
					// As in the download methods, member errors are skipped rather than thrown.
					MyJsonSerializer.Error += (Sender, Args) =>
					{
						object EntityWithError = Args.CurrentObject;
						object MemberWithError = Args.ErrorContext.OriginalObject;

						Args.ErrorContext.Handled = true;
					};
					using (StreamWriter SW = new StreamWriter(JsonFilename))
					{
						using (JsonWriter Json = new JsonTextWriter(SW))
						{
							// Indented output only affects layout; the server receives ordinary
							// JSON.
							Json.Formatting = Formatting.Indented;
							MyJsonSerializer.Serialize(Json, Project);
						}
					}
					using (var Zip = new ZipFile(Encoding.UTF8))
					{
						// Zip64 is used only when sizes need it; ParallelDeflateThreshold -1 turns
						// parallel deflate off; both buffers are set to 1,000,000 bytes.
						Zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
						Zip.ParallelDeflateThreshold = -1;
						Zip.BufferSize = 1000000;
						Zip.CodecBufferSize = 1000000;
						if (ZlpIOHelper.FileExists(JsonFilename))
						{
							// The empty directory argument puts the entry at the zip root as
							// "projectdata.json", where the download methods look for it.
							Zip.AddFile(JsonFilename, "");
						}
						Zip.Save(ZipFilename);
					}
					// The JSON file is removed as soon as it is zipped; only the zip is sent.
					if (ZlpIOHelper.FileExists(JsonFilename))
					{
						ZlpIOHelper.DeleteFile(JsonFilename);
					}
					if (ZlpIOHelper.FileExists(ZipFilename))
					{
						using (var FS = (new ZlpFileInfo(ZipFilename)).OpenRead())
						using (var INBS = new NFStreamWithProgress(FS))
						{
							// ProjectGuid comes from Project.Id, not from a parameter.
							var FInfo = new NFRemoteFileInfo
							{
								RepositoryGuid = RepositoryGuid,
								ProjectGuid = Project.Id,
								File = NFFile.GetInstance(true,false),
								Overwrite = true,
								FileByteStream = INBS
							};
							Proxy.DocumentService.SaveProjectByUploadFile(FInfo);
						}
						// Deleted after the using block so the read stream is already closed.
						ZlpIOHelper.DeleteFile(ZipFilename);
					}
				}
				Proxy.Close();
				return Result;
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Returns an empty list when the repository is not found or the reply is null or not OK.
		/// </summary>
		public IList<NFAttachment> GetAllAttachmentDataByDownloadFile(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
		{
			var Proxy = new NFDocumentServiceProxy(EnginePostfix);
			IList<NFAttachment> Attachments = new List<NFAttachment>();
			try
			{
				var Repository = this.AccessibleRepository(EnginePostfix, RepositoryGuid);
				if (Repository != null)
				{
					// An empty Guids list is sent; which attachments come back is decided by the
					// server from the project.
					var MyRemoteFile = new NFDownloadRequest
					{
						RepositoryGuid = RepositoryGuid,
						ProjectGuid = ProjectGuid,
						File = NFFile.GetInstance(true,false),
						Guids = new List<Guid>()
					};

					var FInfoRemote = Proxy.DocumentService.GetAllAttachmentDataByDownloadFile(MyRemoteFile);

					if (FInfoRemote != null)
					{
						if (FInfoRemote.ErrorCode == NFRemoteFileInfoResultCode.OK)
						{
							// Same temp spooling as GetAllProjectDataByDownloadFile, sharing the
							// "_files.zip" path.
							var FilesZip = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "_files.zip");
							if (ZlpIOHelper.FileExists(FilesZip))
							{
								ZlpIOHelper.DeleteFile(FilesZip);
							}

							using (FileStream OutputStream = (new ZlpFileInfo(FilesZip)).OpenCreate())
							{
								// Chunks of 2048 bytes until Read returns 0.
								int MyBufferSize = 2048;
								byte[] TempBuffer = new byte[MyBufferSize];
								var TempCount = 0;
								while ((TempCount = FInfoRemote.FileByteStream.Read(TempBuffer, 0, MyBufferSize)) != 0)
								{
									OutputStream.Write(TempBuffer, 0, TempCount);
								}

								OutputStream.Close();
								ZlpIOHelper.SetFileAttributes(FilesZip, FileAttributes.Normal);
							}

							if (ZlpIOHelper.FileExists(FilesZip))
							{
								var ZReadOptions = new ReadOptions
								{
									Encoding = Encoding.UTF8
								};
								using (var Zip = ZipFile.Read(FilesZip, ZReadOptions))
								{
									if(Zip.EntryFileNames.Contains("projectdata.json"))
									{
										// The attachment data also arrives in an entry named
										// "projectdata.json".
										Zip["projectdata.json"].Extract(ZlpPathHelper.GetTempDirectoryPath(), ExtractExistingFileAction.OverwriteSilently);
									}
								}

								var MyJsonSerializer = new JsonSerializer();
								MyJsonSerializer.Converters.Add(new IsoDateTimeConverter());
								MyJsonSerializer.NullValueHandling = NullValueHandling.Ignore;
								// Conversion errors are swallowed so one bad member does not fail
								// the whole list.
								MyJsonSerializer.Error += (Sender, Args) =>
								{
									object EntityWithError = Args.CurrentObject;
									object MemberWithError = Args.ErrorContext.OriginalObject;

									Args.ErrorContext.Handled = true;
								};

								var JsonFilename = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "projectdata.json");
								if (ZlpIOHelper.FileExists(JsonFilename))
								{
									using (StreamReader SR = new StreamReader(JsonFilename))
									{
										using (JsonTextReader Json = new JsonTextReader(SR))
										{
											// The deserialized list replaces the empty default,
											// and each attachment is marked Added.
											Attachments = MyJsonSerializer.Deserialize<List<NFAttachment>>(Json);
											foreach (var Attachment in Attachments)
											{
												Attachment.SetState(NFEntityState.Added);
											}
										}
									}

									// Temp JSON and zip are removed after reading.
									ZlpIOHelper.DeleteFile(JsonFilename);
								}

								ZlpIOHelper.DeleteFile(FilesZip);
							}
						}
					}
				}
				Proxy.Close();
				return Attachments;
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		/// <summary>
		/// Fetches documents by their ids across the repository; returns an empty list under the
		/// same conditions as the attachment method.
		/// </summary>
		public IList<NFDocument> GetDocumentDataByIdByDownloadFile(string EnginePostfix, Guid RepositoryGuid, IList<Guid> DocumentGuids)
		{
			var Proxy = new NFDocumentServiceProxy(EnginePostfix);
			IList<NFDocument> Documents = new List<NFDocument>();
			try
			{
				var Repository = this.AccessibleRepository(EnginePostfix, RepositoryGuid);
				if (Repository != null)
				{
					// ProjectGuid is Guid.Empty because documents are selected only by the given
					// ids; ToList copies the caller's list into the request.
					var MyRemoteFile = new NFDownloadRequest
					{
						RepositoryGuid = RepositoryGuid,
						ProjectGuid = Guid.Empty,
						File = NFFile.GetInstance(true,false),
						Guids = DocumentGuids.ToList()
					};

					var FInfoRemote = Proxy.DocumentService.GetDocumentDataByIdByDownloadFile(MyRemoteFile);

					if (FInfoRemote != null)
					{
						if (FInfoRemote.ErrorCode == NFRemoteFileInfoResultCode.OK)
						{
							// Same "_files.zip" temp path and 2048-byte copy loop as the other
							// download methods.
							var FilesZip = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "_files.zip");
							if (ZlpIOHelper.FileExists(FilesZip))
							{
								ZlpIOHelper.DeleteFile(FilesZip);
							}

							using (FileStream OutputStream = (new ZlpFileInfo(FilesZip)).OpenCreate())
							{
								int MyBufferSize = 2048;
								byte[] TempBuffer = new byte[MyBufferSize];
								var TempCount = 0;
								while ((TempCount = FInfoRemote.FileByteStream.Read(TempBuffer, 0, MyBufferSize)) != 0)
								{
									OutputStream.Write(TempBuffer, 0, TempCount);
								}

								OutputStream.Close();
								ZlpIOHelper.SetFileAttributes(FilesZip, FileAttributes.Normal);
							}

							if (ZlpIOHelper.FileExists(FilesZip))
							{
								var ZReadOptions = new ReadOptions
								{
									Encoding = Encoding.UTF8
								};
								using (var Zip = ZipFile.Read(FilesZip, ZReadOptions))
								{
									if(Zip.EntryFileNames.Contains("projectdata.json"))
									{
										// The documents also arrive in an entry named
										// "projectdata.json".
										Zip["projectdata.json"].Extract(ZlpPathHelper.GetTempDirectoryPath(), ExtractExistingFileAction.OverwriteSilently);
									}
								}

								var MyJsonSerializer = new JsonSerializer();
								MyJsonSerializer.Converters.Add(new IsoDateTimeConverter());
								MyJsonSerializer.NullValueHandling = NullValueHandling.Ignore;
								// Errors are marked handled so faulty members are skipped.
								MyJsonSerializer.Error += (Sender, Args) =>
								{
									object EntityWithError = Args.CurrentObject;
									object MemberWithError = Args.ErrorContext.OriginalObject;

									Args.ErrorContext.Handled = true;
								};

								var JsonFilename = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "projectdata.json");
								if (ZlpIOHelper.FileExists(JsonFilename))
								{
									using (StreamReader SR = new StreamReader(JsonFilename))
									{
										using (JsonTextReader Json = new JsonTextReader(SR))
										{
											// The deserialized list replaces the empty default,
											// and each document is marked Added.
											Documents = MyJsonSerializer.Deserialize<List<NFDocument>>(Json);
											foreach (var Document in Documents)
											{
												Document.SetState(NFEntityState.Added);
											}
										}
									}

									ZlpIOHelper.DeleteFile(JsonFilename);
								}

								// The zip is removed last, after the JSON file has been read and
								// deleted.
								ZlpIOHelper.DeleteFile(FilesZip);
							}
						}
					}
				}
				Proxy.Close();
				return Documents;
			}
			catch (Exception)
			{
				Proxy.Abort();
				throw;
			}
		}

		#endregion

		#region Object-Overrides

		/// <summary>
		/// Liefert den Namen der aktuellen Instanz.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}

		#endregion
	}
}
