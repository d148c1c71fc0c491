/*
 * Selects a version-specific proxy by inspecting running processes, then turns a JSON request into
 * an AttachOperation and dispatches it to virtual handlers that subclasses override. Attach builds
 * the operation, calls the Initialize hook, then AttachInternal routes on the lowercased Command.
 * The protected helpers parse the metadata payload into a dictionary and derive a display title
 * and reference date from it. GetRunningObjectTable gives subclasses the live COM objects keyed by
 * display name.
 */
namespace SyneRen.Shared.NativeMessaging.ZendeRelProxy {
	using global::SyneRen.Shared.NativeMessaging.Native;
	using Newtonsoft.Json.Linq;
	using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Linq;
    using System.Collections.Generic;
	using System.Net.Http;
	using System.IO;
	using System.Runtime.InteropServices.ComTypes;

	public abstract class ZendeRelProxy {
		/// <summary>
		/// Returns null when no matching process is found; if both version titles are present, the
		/// version 8 proxy wins because it is checked first.
		/// </summary>
		public static ZendeRelProxy Create() {
			var zendeRelProcesses = Process.GetProcessesByName("ZendeRel");
			// Matching is a substring test on the main window title, so a process without a main
			// window (empty title) matches neither version.
			var zendeRel8IsRunning = zendeRelProcesses.Any(p => p.MainWindowTitle.Contains("Elvobex Manager 8."));
			var zendeRel7IsRunning = zendeRelProcesses.Any(p => p.MainWindowTitle.Contains("Elvobex Manager 7."));
            if (zendeRel8IsRunning)  {
				return new ZendeRelProxy8();
            }

			if (zendeRel7IsRunning) {
				return new ZendeRelProxy7();
			}

			return null;
		}

		
		/// <summary>
		/// Maps each registered moniker's display name to its live COM object; a repeated display
		/// name overwrites the earlier entry.
		/// </summary>
		protected static Hashtable GetRunningObjectTable() {
			var result = new Hashtable();

			var fetched = IntPtr.Zero;
			IRunningObjectTable rot;
			IEnumMoniker enumMoniker;
			var moniker = new IMoniker[1];

			NFComApi.GetRunningObjectTable(0, out rot);
			rot.EnumRunning(out enumMoniker);
			enumMoniker.Reset();
			// Next returns 0 while it fetched a moniker, one at a time into the one-element array.
			while (enumMoniker.Next(1, moniker, fetched) == 0) {
				IBindCtx bindCtx;
				// A new bind context is made for each moniker before asking for its display name.
				NFComApi.CreateBindCtx(0, out bindCtx);
				string displayName;
				moniker[0].GetDisplayName(bindCtx, null, out displayName);
				object comObject;
				rot.GetObject(moniker[0], out comObject);
				result[displayName] = comObject;
			}

			return result;
		}


		
		/// <summary>
		/// Hook that Attach calls after building the operation and before dispatch; the base does
		/// nothing.
		/// </summary>
		protected virtual void Initialize() {

        }

		public void Attach(JObject data)
		{
			var attachOperation = new AttachOperation();
			// Value<string> yields null for an absent key, so Command and SourceType must be
			// present or ToLower throws.
			attachOperation.Command = data.Value<string>("Command").ToLower();
			attachOperation.SourceType = data.Value<string>("SourceType").ToLower();
			attachOperation.Url = data.Value<string>("Url");
			attachOperation.WebPageTitle = data.Value<string>("Title");
			attachOperation.SelectedText = data.Value<string>("SelectedText");
			attachOperation.PdfFilename = data.Value<string>("PdfFilename");
			attachOperation.MetaDataPayload = data.Value<string>("MetaDataPayload");
			if (attachOperation.MetaDataPayload != null) {
				// The payload arrives percent-encoded and is decoded once here, so
				// ParseCOinSPayload receives plain key=value text.
				attachOperation.MetaDataPayload = Uri.UnescapeDataString(attachOperation.MetaDataPayload);
			}

			this.Initialize();

			this.AttachInternal(attachOperation);
		}
		
		protected virtual void AttachInternal(AttachOperation attachOperation)
		{
			// Command was lowercased in Attach, so matching ignores case; any other command is
			// silently ignored.
			switch (attachOperation.Command)
			{
				case "attachtolist":
					this.AttachToList(attachOperation);
					break;
				case "attachtostructure":
					this.AttachToStructure(attachOperation);
					break;
				case "attachbyselection":
					this.AttachBySelection(attachOperation);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Each handler defaults to a no-op; subclasses override the ones they support.
		/// </summary>
		protected virtual void AttachToList(AttachOperation attachOperation) { }

		protected virtual void AttachToStructure(AttachOperation attachOperation) { }

		protected virtual void AttachBySelection(AttachOperation attachOperation) { }


		/// <summary>
		/// Splits on '&amp;' then '=', keeping only pairs with exactly two nonempty parts, so "a="
		/// and "a=b=c" are dropped. Keys are lowercased, the first occurrence wins and '+' becomes
		/// a space; e.g. "RFT.TITLE=Foo+Bar&amp;rft.title=X" gives {"rft.title": "Foo Bar"}.
		/// </summary>
		protected IDictionary<string, string> ParseCOinSPayload(string payload) {
			var result = new Dictionary<string, string>();
			var parameterPairs = payload.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (var pair in parameterPairs) {
				var parameter = pair.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
				if (parameter.Length == 2 && !result.ContainsKey(parameter[0].ToLower())) {
					result.Add(parameter[0].ToLower(), parameter[1].Replace("+"," "));
                }
			}
			return result;
		}

		/// <summary>
		/// Picks a layout by substring of rft_val_fmt; with no format key or no recognised format
		/// the result is "". Journal example: atitle "A", aufirst "J", aulast "D", title "T" gives
		/// "A, J D (T)".
		/// </summary>
		protected string GetTitleFromCOinSMetaData(IDictionary<string, string> coinsMetaData) {
			var result = "";
			if (coinsMetaData.ContainsKey("rft_val_fmt")) {
				// For this format only rft.type values "case" and "statute" produce text; other
				// types give "".
				if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:dc")) {
					if (coinsMetaData.ContainsKey("rft.type")) {
						if (coinsMetaData["rft.type"].ToLower() == "case") {
							if (coinsMetaData.ContainsKey("rft.creator")) {
								result += coinsMetaData["rft.creator"];
								result += " ";
							}
							if (coinsMetaData.ContainsKey("rft.title")) {
								result += coinsMetaData["rft.title"];
								result += " ";
							}
							if (coinsMetaData.ContainsKey("rft.description")) {
								result += coinsMetaData["rft.description"];
								result += " ";
							}
							DateTime refDate;
							if (coinsMetaData.ContainsKey("rft.date") && DateTime.TryParse(coinsMetaData["rft.date"], out refDate)) {
								// The date is appended in the current culture's short date
								// pattern; an unparsable date is dropped, leaving a trailing
								// space.
								result += refDate.ToString("d");
							}
						}
						else if (coinsMetaData["rft.type"].ToLower() == "statute") {
							if (coinsMetaData.ContainsKey("rft.title")) {
								result += coinsMetaData["rft.title"];
								result += " ";
							}
							if (coinsMetaData.ContainsKey("rft.source")) {
								result += coinsMetaData["rft.source"];
								result += " ";
							}
							DateTime refDate;
							if (coinsMetaData.ContainsKey("rft.date") && DateTime.TryParse(coinsMetaData["rft.date"], out refDate)) {
								result += refDate.ToString("d");
							}
                        }
                    }
                }
				else if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:journal")) {
					if (coinsMetaData.ContainsKey("rft.atitle")) {
						result += coinsMetaData["rft.atitle"];
                    }
					if (coinsMetaData.ContainsKey("rft.aufirst")) {
						result += ", " + coinsMetaData["rft.aufirst"] + " ";
					}
					if (coinsMetaData.ContainsKey("rft.aulast")) {
						result += coinsMetaData["rft.aulast"];
                    }
					if (coinsMetaData.ContainsKey("rft.title")) {
						result += " (" + coinsMetaData["rft.title"] + ")";
                    }
				}
				else if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:book")) {
					if (coinsMetaData.ContainsKey("rft.btitle")) {
						result += coinsMetaData["rft.btitle"];
					}
					if (coinsMetaData.ContainsKey("rft.aufirst")) {
						result += ", " + coinsMetaData["rft.aufirst"] + " ";
					}
					if (coinsMetaData.ContainsKey("rft.aulast")) {
						result += coinsMetaData["rft.aulast"];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Follows the same format and type branches as the title builder and returns the parsed
		/// rft.date only for case, statute, journal or book; otherwise null.
		/// </summary>
		protected DateTime? GetRefDateTimeFromCOinSMetaData(IDictionary<string, string> coinsMetaData) {
			if (coinsMetaData.ContainsKey("rft_val_fmt")) {
				if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:dc")) {
					if (coinsMetaData.ContainsKey("rft.type")) {
						if (coinsMetaData["rft.type"].ToLower() == "case") {
							DateTime refDateTime;
							if (coinsMetaData.ContainsKey("rft.date") && DateTime.TryParse(coinsMetaData["rft.date"], out refDateTime)) {
								return refDateTime;
							}
						} else {
							DateTime refDateTime;
							if (coinsMetaData["rft.type"].ToLower() == "statute" && coinsMetaData.ContainsKey("rft.date") && DateTime.TryParse(coinsMetaData["rft.date"], out refDateTime)) {
								return refDateTime;
							}
						}
					}
				}
				else if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:journal")) {
					DateTime refDateTime;
					if (coinsMetaData.ContainsKey("rft.date") && DateTime.TryParse(coinsMetaData["rft.date"], out refDateTime)) {
						return refDateTime;
					}
				}
				else {
					DateTime refDateTime;
					if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:book") && coinsMetaData.ContainsKey("rft.date") && DateTime.TryParse(coinsMetaData["rft.date"], out refDateTime)) {
						return refDateTime;

					}
				}
            }
			return null;

        }

		/// <summary>
		/// Combines the user profile folder with "Downloads" without checking that the folder
		/// exists.
		/// </summary>
		protected string GetDownloadPath() {
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
		}
	}
}
