/*
 * Static helpers for Windows desktop code: they identify the OS and the current user, read WMI
 * data, check and shorten file names, poll file locks, copy and compare files, and find or raise
 * windows and processes. Native user32, shell32, kernel32 and mpr calls are declared privately at
 * the top, and public methods wrap them. File work mostly uses the ZetaLongPaths types instead of
 * System.IO. The class keeps no shared state, so the methods can be called in any order. Methods
 * that poll, such as the file-lock waits and the optional window wait, block the calling thread
 * while they sleep.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using ZetaLongPaths;

namespace Elvobex.Tools
{
	public static class NFSystemTools
	{
		[DllImport("user32", EntryPoint = "SetForegroundWindow")]
		static extern bool SetForegroundWindow(IntPtr Hwnd);

		[DllImport("user32", EntryPoint = "FindWindow")]
		static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32", EntryPoint = "ShowWindow")]
		static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
		private static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		private static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);

		[DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath")]
		static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

		/// <summary>
		/// The caller must set dwOSVersionInfoSize in the struct before calling, or the native call
		/// rejects it.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetVersionEx")]
		static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

		/// <summary>
		/// This is the ANSI entry point, so the local name and the returned remote path are
		/// marshalled as ANSI text.
		/// </summary>
		[DllImport("mpr.dll")]
		static extern uint WNetGetConnectionA(string lpLocalName, StringBuilder lpRemoteName, ref int lpnLength);

		public static NFOsVersion GetOsVersion()
		{
			// The size field must hold the struct's marshalled size so the native side knows which
			// struct version it was given.
			var versionInfo = new OSVERSIONINFOEX { dwOSVersionInfoSize = (Marshal.SizeOf(typeof(OSVERSIONINFOEX))) };

			// The version numbers are taken from Environment.OSVersion; this call is used only for
			// wProductType, and its return value is ignored.
			GetVersionEx(ref versionInfo);
			byte ntProductType = versionInfo.wProductType;
			// By the code's own mapping, product type 1 gives client editions and 3 gives server
			// editions. Any other type, or any major/minor pair not listed, such as 10.0, falls
			// through to Unknown.
			switch (System.Environment.OSVersion.Version.Major)
			{
				case 5:
					if (System.Environment.OSVersion.Version.Minor == 0)
					{
						return NFOsVersion.Windows2000;
					}
					else if (System.Environment.OSVersion.Version.Minor == 1)
					{
						if (ntProductType == 1)
						{
							if (System.Environment.Is64BitOperatingSystem)
							{
								return NFOsVersion.WindowsXpX64;
							}

							return NFOsVersion.WindowsXpX86;
						}
						else if (ntProductType == 3)
						{
							if (System.Environment.Is64BitOperatingSystem)
							{
								return NFOsVersion.WindowsServer2003X64;
							}

							return NFOsVersion.WindowsServer2003X86;
						}
					}
					break;
				case 6:
					if (System.Environment.OSVersion.Version.Minor == 0)
					{
						if (ntProductType == 1)
						{
							if (System.Environment.Is64BitOperatingSystem)
							{
								return NFOsVersion.WindowsVistaX64;
							}

							return NFOsVersion.WindowsVistaX86;
						}
						else if (ntProductType == 3)
						{
							if (System.Environment.Is64BitOperatingSystem)
							{
								return NFOsVersion.WindowsServer2008X64;
							}

							return NFOsVersion.WindowsServer2008X86;
						}
					}
					else if (System.Environment.OSVersion.Version.Minor == 1)
					{
						if (ntProductType == 1)
						{
							if (System.Environment.Is64BitOperatingSystem)
							{
								return NFOsVersion.Windows7X64;
							}

							return NFOsVersion.Windows7X86;
						}
						else if (ntProductType == 3)
						{
							// Server 2008 R2 and Server 2012 have no x86/x64 split here; they
							// return one value whatever the bitness.
							return NFOsVersion.WindowsServer2008R2;
						}
					}
					else if (System.Environment.OSVersion.Version.Minor == 2)
					{
						if (ntProductType == 1)
						{
							if (System.Environment.Is64BitOperatingSystem)
							{
								return NFOsVersion.Windows8X64;
							}

							return NFOsVersion.Windows8X86;
						}
						else if (ntProductType == 3)
						{
							return NFOsVersion.WindowsServer2012;
						}
					}
					break;
			}

			return NFOsVersion.Unknown;
		}



		public static string GetExecutingUsername()
		{
			// If no identity is returned, a placeholder string is used rather than a null name.
			if( System.Security.Principal.WindowsIdentity.GetCurrent() == null)
			{
				return "*Unknown*";
			}

			return System.Security.Principal.WindowsIdentity.GetCurrent().Name;
		}

		public static bool IsAdmin()
		{
			var principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		/// <summary>
		/// Gives the same answer as IsAdmin, but tests for a null identity instead of passing it
		/// straight to WindowsPrincipal.
		/// </summary>
		public static bool IsCurrentlyRunningAsAdmin()
		{
			bool IsAdmin = false;
			WindowsIdentity User = WindowsIdentity.GetCurrent();
			if (User != null)
			{
				WindowsPrincipal Principal = new WindowsPrincipal(User);
				IsAdmin = Principal.IsInRole(WindowsBuiltInRole.Administrator);
			}

			return IsAdmin;
		}

		public static string GetMachineFqdn()
		{
			try
			{
				// Any failure while reading the host or domain name falls back to the bare NetBIOS
				// machine name in the catch.
				string DomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
				string HostName = Dns.GetHostName();

				string Fqdn = "";
				// If the machine has no domain, DomainName is empty and Contains returns true, so
				// only the host name comes back. If the host is "pc1" and the domain is
				// "corp.local", the result is "pc1.corp.local".
				if (!HostName.Contains(DomainName))
				{
					Fqdn = HostName + "." + DomainName;
				}
				else
				{
					Fqdn = HostName;
				}

				return Fqdn;
			}
			catch
			{
				return Environment.MachineName;
			}

		}

		/// <summary>
		/// QueryObject is placed directly into a WQL SELECT, so it must be a WMI class name such as
		/// Win32_OperatingSystem. The properties of every returned object go into one flat
		/// dictionary.
		/// </summary>
		public static IDictionary<string, object> GetSystemManagementData(string QueryObject)
		{
			var dict = new Dictionary<string, object>();
			try
			{
				var searcher = new ManagementObjectSearcher("SELECT * FROM " + QueryObject);
				foreach (ManagementBaseObject managementObject in searcher.Get())
				{
					var propertyCollection = ((ManagementObject)managementObject).Properties;
					foreach (PropertyData propertyData in propertyCollection) //Iterate thru properties, found on a give match
					{
						dict.Add(propertyData.Name, propertyData.Value);
					}
				}
			}
			catch (Exception)
			{
			}

			return dict;
		}

		public static string GetOperatingSystemDataAsString()
		{
			IDictionary<string, object> dict = GetSystemManagementData("Win32_OperatingSystem");

			string ReturnString = "";

			foreach (var i in dict)
			{
				// Properties with null values are left out, so the text holds only the properties
				// that have a value.
				if ((i.Key != null) && (i.Value != null))
				{
					ReturnString += string.Format("{0} = {1}", i.Key, i.Value);
					ReturnString += Environment.NewLine;
				}
			}

			return ReturnString;
		}

		public static string GetOperatingSystemDataAsCsvString()
		{
			IDictionary<string, object> dict = GetSystemManagementData("Win32_OperatingSystem");

			string ReturnString = "";

			foreach (var i in dict)
			{
				if ((i.Key != null) && (i.Value != null))
				{
					// Numbers and booleans are written unquoted and everything else is quoted,
					// with a semicolon as the separator, for example "Version";"6.1.7601" or
					// "NumberOfProcesses";112.
					if ((i.Value is bool) || (i.Value is int) || (i.Value is short) || (i.Value is long) || (i.Value is double) || (i.Value is float))
					{
						ReturnString += string.Format("\"{0}\";{1}", i.Key, i.Value);
					}
					else
					{
						ReturnString += string.Format("\"{0}\";\"{1}\"", i.Key, i.Value);
					}

					ReturnString += Environment.NewLine;
				}
			}

			return ReturnString;
		}

		public static string GetSystemDirectory(bool ForceX86 = false)
		{
			// The buffer holds 260 characters. Which folder is returned depends only on the folder
			// ID that ForceX86 selects, and the call's result is not checked, so a failed call
			// returns an empty string.
			StringBuilder SystemDirectory = new StringBuilder(260);

			if (ForceX86)
			{
				SHGetSpecialFolderPath(IntPtr.Zero, SystemDirectory, 0x29, false);
			}
			else
			{
				SHGetSpecialFolderPath(IntPtr.Zero, SystemDirectory, 0x25, false);
			}

			return SystemDirectory.ToString();
		}

		public static bool IsValidFilename(string TestName, bool ForPath = false, bool MustBeAbsolute = false)
		{
			//https://stackoverflow.com/questions/6409440/c-sharp-check-for-valid-filepath-format

			//The maximum length for a full path is 260 characters for a local path. The maximum path on a mapped network drive is 248 characters.

			if (ForPath == true)
			{
				// Paths must be shorter than 248 characters and plain file names shorter than 260,
				// so a string of exactly 248 fails as a path.
				if (TestName.Length >= 248)
				{
					return false;
				}
			}
			else
			{
				if (TestName.Length >= 260)
				{
					return false;
				}
			}

			//-----formen on characters------
			var Invalid = ForPath ? new string(Path.GetInvalidPathChars()) : new string(Path.GetInvalidFileNameChars());
			// The invalid characters are escaped into one regex character class, and any single
			// match rejects the name.
			var containsABadCharacter = new Regex("[" + Regex.Escape(Invalid) + "]");

			if (containsABadCharacter.IsMatch(TestName))
			{
				return false;
			}
			//------------------------------------

			//------Drive letter check-----
			string Drive = "";
			try
			{
				// GetPathRoot throws on some malformed input, and that input is treated as
				// invalid.
				Drive = Path.GetPathRoot(TestName);
			}
			catch
			{
				return false;
			}

			if (MustBeAbsolute)
			{
				if (String.IsNullOrWhiteSpace(Drive))
				{
					return false;
				}

				// This requires a rooted form such as "C:\"; "C:" or "\folder" fails when an
				// absolute path is required.
				if (Drive.Length < 3)
				{
					return false;
				}

			}

			if (Drive != null)
			{
				if (Drive.Length > 2)
				{
					// Only drive-letter roots like "X:\" are checked against the real drives. A
					// UNC root such as "\\srv\share" has "\s" at this position and skips the
					// check.
					if (Drive.Substring(1, 2) == ":\\")
					{
						//Letter must exist
						bool DriveExists = false;

						foreach (string IncDrive in Directory.GetLogicalDrives())
						{
							// The comparison ignores case, so "c:\" matches the logical drive
							// "C:\".
							if (IncDrive.ToLower().StartsWith(Drive.ToLower()))
							{
								DriveExists = true;
								break;
							}
						}

						if (!DriveExists)
						{
							return false;
						}
					}
				}
			}

			//------------------------------------

			return true;
		}

		#region Convert to valid filename strings

		/// <summary>
		/// Each invalid file-name character, plus any extra characters in IncludeChars, becomes
		/// ReplaceChar; for example "a:b?" becomes "a_b_".
		/// </summary>
		public static string ToValidFileName(this string String, char ReplaceChar = '_', IEnumerable<char> IncludeChars = null)
		{
			var Invalid = Path.GetInvalidFileNameChars();
			if (IncludeChars != null)
			{
				Invalid = Invalid.Union(IncludeChars).ToArray();
			}
			return string.Join(string.Empty, String.ToCharArray().Select(o => Invalid.Contains(o) ? ReplaceChar : o));
		}

		public static string MakeStringFileSystemCompatible(string StringToConvert, bool ContainsSuffix = false, int MaxLength = 0)
		{
			//----------------------------trim away evil file system characters-----------

			if (string.IsNullOrWhiteSpace(StringToConvert)) return string.Empty;

			string Output = StringToConvert.ToValidFileName();
			int MaxLen = MaxLength;

			// A MaxLength of 0 means the default limit of 64.
			if (MaxLength == 0)
			{
				MaxLen = 64;
			}

			int Stopindex = 0;
			int Suffixstartindex = -1;

			string OldOutput = Output;

			// Runs of underscores are collapsed until the string stops changing, so "a____b"
			// becomes "a_b".
			while (true)
			{
				Output = Output.Replace("__", "_");
				if (Output == OldOutput) break;
				OldOutput = Output;
			}

			if (ContainsSuffix)
			{
				Suffixstartindex = Output.LastIndexOf(".");
				Stopindex = MaxLen;
			}
			else
			{
				// Without a suffix the limit is 5 below MaxLen. With MaxLength 10 and "abcdefgh",
				// the stop index is 5, so NewLength is 5 and the result is "abcd".
				Stopindex = MaxLen - 5;
			}

			if (Suffixstartindex == -1)
			{
				Suffixstartindex = Output.Length;
			}

			//If length is to long, trunkcat
			if (Output.Length > Stopindex)
			{
				int NewLength = 0;
				// The cut is taken from the part before the suffix. For "abcdefghij.txt" with a
				// suffix and MaxLen 10: suffix start is 10 and length is 14, so NewLength is 6,
				// giving "abcde" + ".txt".
				NewLength = Suffixstartindex - (Output.Length - Stopindex);

				// If the suffix is too long to keep, it is treated as part of the name, and the
				// whole string is cut from the end.
				if (NewLength < 0)
				{
					Suffixstartindex = Output.Length;
					NewLength = Suffixstartindex - (Output.Length - Stopindex);
				}

				Output = Output.Substring(0, NewLength - 1) + Output.Substring(Suffixstartindex, Output.Length - Suffixstartindex);
			}

			// Dots are replaced after truncation, so "abcde.txt" ends as "abcde_txt". The returned
			// string never keeps a real extension.
			Output = Output.Replace(".", "_");
			return Output.Trim();
		}

		public static bool TryTrimNameOfFile(string FullFilename, out string NewFullFilename, bool MustNotExist = true, int MaxLength = 259, bool TryGuidName = true)
		{
			NewFullFilename = FullFilename;
			bool UsedGuid = false;

			try
			{
				// Each pass shortens the path until it fits MaxLength and, if MustNotExist is set,
				// names no existing file.
				while (NewFullFilename.Length > MaxLength || (MustNotExist && ZlpIOHelper.FileExists(NewFullFilename)))
				{
					int lastindex = NewFullFilename.LastIndexOf(@"\", StringComparison.CurrentCultureIgnoreCase);
					int suffixindex = NewFullFilename.LastIndexOf(@".", StringComparison.CurrentCultureIgnoreCase);

					// A backslash after index 1 and a dot after that backslash are both needed;
					// names with no extension fail at once.
					if ((suffixindex > lastindex) && lastindex > 1)
					{
						//Klappt
						String Filepath = NewFullFilename.Substring(0, lastindex);
						String Name = NewFullFilename.Substring(lastindex + 1, suffixindex - lastindex - 1);
						String Suffix = NewFullFilename.Substring(suffixindex);

						// Names shorter than 3 characters are replaced once by a GUID with the
						// same suffix. If the GUID name still does not fit or is taken, the method
						// gives up.
						if (Name.Length < 3)
						{
							if (TryGuidName == false || UsedGuid == true)
							{
								return false;
							}

							Name = Guid.NewGuid().ToString();
							NewFullFilename = ZlpPathHelper.Combine(Filepath, Name + Suffix);

							UsedGuid = true;
						}
						else
						{
							// One character is removed from the middle: "abcde" loses index 2 and
							// becomes "abde".
							int center = Name.Length / 2;
							Name = Name.Substring(0, center) + Name.Substring(center + 1);
							NewFullFilename = ZlpPathHelper.Combine(Filepath, Name + Suffix);
						}
					}
					else
					{
						return false;
					}
				}

				// Any exception here or in the loop, for example from an invalid path, makes the
				// method return false.
				var newfi = new ZlpFileInfo(NewFullFilename);

				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion

		public static bool MyApplicationIsInForeground()
		{
			IntPtr hWnd = GetForegroundWindow();

			if (hWnd == IntPtr.Zero)
			{
				return false;
			}

			int currentId = System.Diagnostics.Process.GetCurrentProcess().Id;
			int foregroundProcessId;
			// The window's owning process ID is compared with this process's ID, so any window of
			// this process counts as foreground.
			GetWindowThreadProcessId(hWnd, out foregroundProcessId);

			return (foregroundProcessId == currentId);
		}

		public static void BringProcessWindowToFront(string ProcessName)
		{
			// The name is given without ".exe". Only the first matching process is used, and
			// nothing happens if it has no main window.
			var FirstProcess = System.Diagnostics.Process.GetProcessesByName(ProcessName).FirstOrDefault();

			if (FirstProcess != null)
			{
				System.IntPtr ProcessHandle = FirstProcess.MainWindowHandle;
				if (ProcessHandle != System.IntPtr.Zero)
				{
					SetForegroundWindow(ProcessHandle);
				}
			}
		}

		public static bool BringWindowToTop(string windowName, bool wait)
		{
			IntPtr handle = FindWindowInternal(windowName, wait);
			if (handle != IntPtr.Zero)
			{
				// The window is shown with command 5 before it is brought forward. The result is
				// SetForegroundWindow's success flag.
				ShowWindow(handle, 5);
				return SetForegroundWindow(handle);
			}
			else
			{
				return false;
			}
		}

		public static IntPtr FindWindowInternal(string windowName, bool wait)
		{
			IntPtr ret = FindWindow(null, windowName);
			// With wait set, this polls every 500 ms and does not stop until a window with that
			// exact title appears.
			while (wait && ret == IntPtr.Zero)
			{
				System.Threading.Thread.Sleep(500);
				ret = FindWindow(null, windowName);
			}
			return ret;
		}

		#region System.IO extra
		public static bool IsFileLocked(string Filename)
		{
			if (!ZlpIOHelper.FileExists(Filename))
			{
				return false;
			}

			ZlpFileInfo fi = new ZlpFileInfo(Filename);
			FileStream stream = null;

			try
			{
				// An IOException on opening for write counts as locked. Other errors, such as
				// missing access rights, count as not locked. Any stream that opens is closed in
				// finally.
				stream = fi.OpenWrite();
			}
			catch (IOException)
			{
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}

			return false;
		}

		public static bool WaitForFileUnlock(string Filename, int WaitMilliseconds = 1000)
		{
			if (!ZlpIOHelper.FileExists(Filename))
			{
				return true;
			}

			int NewWaitMilliseconds = WaitMilliseconds;
			while (IsFileLocked(Filename))
			{
				// The check uses < 0, so with the default 1000 ms a file that stays locked costs
				// six 200 ms sleeps, 1200 ms in all, before false is returned.
				if (NewWaitMilliseconds < 0)
				{
					return false;
				}

				System.Threading.Thread.Sleep(200);
				NewWaitMilliseconds -= 200;
			}

			return true;
		}

		public static bool DeleteLockedFile(string Filename, int WaitMilliseconds = 1000)
		{
			if (!ZlpIOHelper.FileExists(Filename))
			{
				return true;
			}

			int NewWaitMilliseconds = WaitMilliseconds;
			while (IsFileLocked(Filename))
			{
				// With <= 0 and 500 ms steps, the default 1000 ms allows two sleeps before giving
				// up. A file that is missing at the start counts as deleted.
				if (NewWaitMilliseconds <= 0)
				{
					return false;
				}

				System.Threading.Thread.Sleep(500);
				NewWaitMilliseconds -= 500;
			}

			try
			{
				ZlpIOHelper.DeleteFile(Filename);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool IsProcessOpen(string Name)
		{
			//here we're going to get a list of all running processes on 
			//the computer
			System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcesses();
			foreach (System.Diagnostics.Process proc in procs)
			{
				//now check to see if the process we're looking for is open
				//it the process is open, return true
				if (proc.ProcessName.ToLower().Contains(Name.ToLower()))
				{
					return true;
				}
			}

			//if it gets this far, the process is not open, so return false
			return false;
		}

		public static bool IsHostReady(string HostName, int Timeout = 5)
		{
			Ping pingsender = new Ping();
			PingOptions options = new PingOptions
			{
				DontFragment = true
			};

			// Create a buffer of 32 bytes of data to be transmitted.
			string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
			byte[] buffer = Encoding.ASCII.GetBytes(data);

			try
			{
				// Timeout is in seconds. Ping.Send takes milliseconds, so the default waits 5 s.
				PingReply PingReply = pingsender.Send(HostName, Timeout * 1000, buffer, options);

				return (PingReply != null) && (PingReply.Status == IPStatus.Success);
			}
			catch
			{
				return false;
			}
		}

		public static IList<string> GetAllReadyDrives()
		{
			var Ret = new List<string>();

			foreach (DriveInfo Drive in DriveInfo.GetDrives())
			{
				if (Drive.DriveType == DriveType.Network)
				{
					// For a network drive, the letter ("X:") is resolved to its UNC path, and the
					// server is pinged instead of using IsReady.
					int BufferLength = 256;
					var dr = new StringBuilder(BufferLength);

					try
					{
						uint result = WNetGetConnectionA(Drive.Name.Substring(0, 2), dr, ref BufferLength);
						if (dr.ToString().Trim().Length >= 3)
						{
							// The host is the text between the leading "\\" and the next
							// backslash: "\\srv\data" gives "srv". A path with no later backslash
							// throws here, and that drive is skipped.
							var Host = dr.ToString().Trim().Substring(2, dr.ToString().Trim().IndexOf("\\", 2, StringComparison.InvariantCultureIgnoreCase) - 2);

							if (IsHostReady(Host, 5))
							{
								Ret.Add(Drive.Name);
							}
						}
					}
					catch
					{

					}
				}
				else if (Drive.IsReady)
				{
					Ret.Add(Drive.Name);
				}
			}

			return Ret;
		}

		public static void CopyFolderWithContents(string SourcePath, string DestinationPath)
		{
			// A trailing backslash is added to both paths so the subfolder name can be appended
			// directly below.
			SourcePath = SourcePath.EndsWith(@"\") ? SourcePath : SourcePath + @"\";
			DestinationPath = DestinationPath.EndsWith(@"\") ? DestinationPath : DestinationPath + @"\";

			if (ZlpIOHelper.DirectoryExists(SourcePath))
			{
				if (!ZlpIOHelper.DirectoryExists(DestinationPath))
				{
					ZlpIOHelper.CreateDirectory(DestinationPath);
				}

				var Files = ZlpIOHelper.GetFiles(SourcePath, "*.*");
				foreach (var FileName in Files)
				{
					var FileNameInfo = new ZlpFileInfo(FileName);
					// Files that already exist in the destination are overwritten.
					FileNameInfo.CopyTo(ZlpPathHelper.Combine(DestinationPath, FileNameInfo.Name), true);
				}

				var Folders = ZlpIOHelper.GetDirectories(SourcePath, "*");
				foreach (var Folder in Folders)
				{
					var DirectoryInfo = new ZlpDirectoryInfo(Folder);
					// Each subfolder is copied depth-first into a folder of the same name under
					// the destination.
					CopyFolderWithContents(Folder.FullName, DestinationPath + DirectoryInfo.Name);
				}
			}
		}

		public static bool HasWriteAccessToDirectory(string Pathname)
		{
			// Write access is tested by creating a file with a GUID name and deleting it again.
			// Any failure to create it counts as no access.
			string TestDatei = ZlpPathHelper.Combine(Pathname, Guid.NewGuid().ToString());

			var FileInfo = new ZlpFileInfo(TestDatei);
			FileStream Stream = null;
			try
			{
				Stream = FileInfo.OpenCreate();
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (Stream != null)
				{
					Stream.Close();
					ZlpIOHelper.DeleteFile(TestDatei);
				}
			}

			return true;
		}

		public static bool FileCompare(string Filename1, string Filename2)
		{
			// Identical path strings count as equal without opening either file.
			if (Filename1 == Filename2)
			{
				return true;
			}

			int file1byte, file2byte;
			FileStream fs1 = new ZlpFileInfo(Filename1).OpenRead();
			FileStream fs2 = new ZlpFileInfo(Filename2).OpenRead();

			if (fs1.Length != fs2.Length)
			{
				fs1.Close();
				fs2.Close();
				return false;
			}
			do
			{
				file1byte = fs1.ReadByte();
				file2byte = fs2.ReadByte();
			}
			while ((file1byte == file2byte) && (file1byte != -1));

			fs1.Close();
			fs2.Close();

			return ((file1byte - file2byte) == 0);
		}

		public static string RenameFile(string SourceFullname, string NewFilename)
		{
			try
			{
				if (ZlpIOHelper.FileExists(SourceFullname))
				{
					// The new name is placed in the source file's own directory, so only the name
					// changes, not the folder.
					string TargetFullname = ZlpPathHelper.Combine(new ZlpFileInfo(SourceFullname).Directory.FullName, NewFilename);
					if (!ZlpIOHelper.FileExists(TargetFullname))
					{
						ZlpIOHelper.MoveFile(SourceFullname, TargetFullname, false);
						return TargetFullname;
					}
				}

				// An empty string means nothing was renamed: the source was missing, the target
				// already existed, or an error occurred.
				return string.Empty;
			}
			catch
			{
				return string.Empty;
			}
		}

		#endregion

		#region Internal classes


		/// <summary>
		/// The sequential layout has to match the native struct field for field. The marshaler
		/// fills the readonly fields when the call returns.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		struct OSVERSIONINFOEX
		{
			public int dwOSVersionInfoSize;
			public readonly int dwMajorVersion;
			public readonly int dwMinorVersion;
			public readonly int dwBuildNumber;
			public readonly int dwPlatformId;

			/// <summary>
			/// The service-pack text is marshalled inline as a fixed buffer of 128 characters.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public readonly string szCSDVersion;

			public readonly short wServicePackMajor;

			public readonly short wServicePackMinor;

			public readonly short wSuiteMask;

			public readonly byte wProductType;

			public readonly byte wReserved;
		}


		#endregion
	}
}
