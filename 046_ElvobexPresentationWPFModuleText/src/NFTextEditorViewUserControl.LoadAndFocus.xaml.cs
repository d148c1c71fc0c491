using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZetaLongPaths;
using Microsoft.Practices.Prism.Events;
using Microsoft.Win32;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using TXTextControl;
using TXTextControl.Proofing;
using TXTextControl.WPF;
using TXTextControl.WPF.Proofing;
using System.Windows.Controls.Ribbon;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
	public partial class NFTextEditorViewUserControl
	{
		#region Eventhandling

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Unloaded sets _Loaded back to false, so every Loaded that follows an Unloaded
			// repeats this setup, including ViewModel.Initialize.
			if(!_Loaded)
			{
				_Loaded = true;
				ParentView.ViewModel.Initialize();

				_FileHandler.RecentDocsCategory = this.rgcRecentDocuments;
				_FileHandler.InitRecentFiles();

				rtgbtnHighlightMergeFields.IsChecked = _bHighlightFields;
				IEnumerable<RibbonGallery> ribbonGalleries = FindLogicalChildren<RibbonGallery>(_ribbon);
				foreach(RibbonGallery ribbonGallery in ribbonGalleries)
				{
					ribbonGallery.Command = ApplicationCommands.Print;
					ribbonGallery.Command = null;
				}

				// If the control's resources hold no TXSpellChecker under this key, all dictionary
				// setup is skipped.
				_SpellChecker = this.TxTextControl.Resources["SpellChecker"] as TXSpellChecker;
				if(_SpellChecker != null)
				{
					// The shared folder lies under the common documents folder. Every *.txd file
					// directly inside it becomes a read-only dictionary named after its file name
					// without the extension.
					string sUserDicPath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), Strings.spanda_userdic);
					if(ZlpIOHelper.DirectoryExists(sUserDicPath))
					{
						foreach(ZlpFileInfo userDicFile in ZlpIOHelper.GetFiles(sUserDicPath, "*.txd", System.IO.SearchOption.TopDirectoryOnly))
						{
							string sDicName = ZlpPathHelper.GetFileNameWithoutExtension(new ZlpFileInfo(userDicFile).Name);
							// A dictionary already registered under this name is skipped, so a
							// repeated load adds no duplicates.
							if(_SpellChecker.Dictionaries.GetItem(sDicName) == null)
							{
								TXTextControl.Proofing.UserDictionary dic = new TXTextControl.Proofing.UserDictionary(userDicFile.FullName);
								int idx = sDicName.LastIndexOf("_", StringComparison.InvariantCultureIgnoreCase);
								// A culture is taken from the name only when its last underscore
								// leaves 2 to 5 characters after it. "Med_de-DE" (length 9, idx 3)
								// gives "de-DE", and "Med_de" (length 6, idx 3) gives "de".
								// "Med_x" (length 5, idx 3) fails idx <= 2 and keeps the default
								// language.
								if(idx >= 0 && idx <= sDicName.Length - 3 && idx >= sDicName.Length - 6)
								{
									try
									{
										// A suffix that is not a known culture name throws here;
										// the exception is swallowed and the dictionary keeps its
										// default language.
										dic.Language = new System.Globalization.CultureInfo(sDicName.Substring(idx + 1));
									}
									catch
									{
									}
								}
								dic.Name = sDicName;
								dic.IsEditable = false;
								dic.IsSpellCheckingEnabled = true;
								dic.IsGetSuggestionsEnabled = true;
								_SpellChecker.Dictionaries.Add(dic);
							}
						}
					}
					else
					{
						try
						{
							// A missing shared folder is created, with failures ignored, so no
							// shared dictionaries are loaded on this pass.
							ZlpIOHelper.CreateDirectory(sUserDicPath);
						}
						catch
						{
						}
					}
					// Once the per-user dictionary exists from an earlier load, it is not created
					// or added again.
					if(_UserDictionary == null)
					{
						try
						{
							string sUserDicDir = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Strings.spanda_userdic_personal);
							if(!ZlpIOHelper.DirectoryExists(sUserDicDir))
							{
								ZlpIOHelper.CreateDirectory(sUserDicDir);
							}
							// The per-user file is named after the thread's current culture, e.g.
							// culture "de-DE" gives "UserDictionary_de-DE.txd" in the personal
							// folder.
							string sUserDicPath2 = ZlpPathHelper.Combine(sUserDicDir, "UserDictionary_" + System.Threading.Thread.CurrentThread.CurrentCulture.Name + ".txd");
							if(ZlpIOHelper.FileExists(sUserDicPath2))
							{
								_UserDictionary = new UserDictionary(sUserDicPath2);
								_UserDictionary.Language = System.Threading.Thread.CurrentThread.CurrentCulture;
								_UserDictionary.Name = Strings.spanda_userdictionary;
								_UserDictionary.IsEditable = true;
								_UserDictionary.IsSpellCheckingEnabled = true;
								_UserDictionary.IsGetSuggestionsEnabled = true;
								try
								{
									_SpellChecker.Dictionaries.Add(_UserDictionary);
								}
								catch(Exception)
								{
									// If the stored file cannot be added, it is deleted and the
									// field cleared. The next load then takes the else branch and
									// starts a new, empty dictionary.
									ZlpIOHelper.DeleteFile(sUserDicPath2);
									_UserDictionary = null;
								}
							}
							else
							{
								_UserDictionary = new UserDictionary();
								_UserDictionary.Language = System.Threading.Thread.CurrentThread.CurrentCulture;
								_UserDictionary.Name = Strings.spanda_userdictionary;
								_UserDictionary.IsEditable = true;
								_UserDictionary.IsSpellCheckingEnabled = true;
								_UserDictionary.IsGetSuggestionsEnabled = true;
								// The new dictionary is registered before it is saved, so the file
								// exists at the next start. Any exception in this block is
								// swallowed by the outer catch.
								_SpellChecker.Dictionaries.Add(_UserDictionary);
								_UserDictionary.Save(sUserDicPath2);
							}
						}
						catch
						{
						}
					}
				}
			}

			// Focus is given to the editor on every Loaded, not only on the first.
			this.TxTextControl.Focus();
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// The view model is prepared for closing before ShutDown runs; resetting _Loaded makes
			// the next Loaded repeat the full setup.
			ParentView.ViewModel.PrepareCloseView();
			ShutDown();
			_Loaded = false;
		}

		private void UserControl_GotFocus(object sender, RoutedEventArgs e)
		{
			// Controls bekommen den [GotFocus] auch, wenn darin geclickt wird.
			if(sender as NFTextEditorViewUserControl == this && Tag != null)
			{
				// Tag identifies this pane; without a Tag, no focus event is published and
				// RecentPaneWithFocus is left alone.
				ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("TextEditor");

				// The pane is recorded only when the stored name is blank or differs from Tag,
				// compared case-insensitively.
				if(string.IsNullOrWhiteSpace(ViewModel.InfrastructureClientService.RecentPaneWithFocus) || !ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
				{
					ViewModel.InfrastructureClientService.RecentPaneWithFocus = Tag.ToString();
					if(!_GotFocus)
					{
						_GotFocus = true;
					}
				}
			}
		}

		private void UserControl_LostFocus(object sender, RoutedEventArgs e)
		{
			// Controls verlieren den [LostFocus] auch, wenn darin geclickt wird und auf ein Element geclickt wird, das im gleichen Control enthalten ist.
			if(sender as NFTextEditorViewUserControl == this && Tag != null)
			{
				ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("TextEditor");

				// The stored pane is cleared only when it still names this pane, so a pane that
				// has already taken focus is not overwritten.
				if(ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
				{
					ViewModel.InfrastructureClientService.RecentPaneWithFocus = string.Empty;
				}

				_GotFocus = false;
			}
		}

		private void AboutHandler(object sender, ExecutedRoutedEventArgs e)
		{
			About();
		}

		private void TxTextControl_GotFocus(object sender, RoutedEventArgs e)
		{
			if(_FindSelectionActive)
			{
				//Hier den Text, der mit [Finde_naechstes] im Texteditor markiert wurde, zuerst wieder löschen und dann sicherstellen, dass die scrollPosition nicht verändert wird.
				Point oldScrollPoint = TxTextControl.ScrollLocation;
				bool changed = false;
				LoadStringInTextEditor(ParentView.ViewModel.Annotation.ContentText, ParentView.ViewModel.Annotation.Culture, ref changed, true);
				TxTextControl.ScrollLocation = oldScrollPoint;
				_FindSelectionActive = false;
			}
			// Ribbon key tips are on only while the editor has focus; both lost-focus handlers
			// turn them off again.
			ParentView.ViewModel.RibbonKeyTipsEnabled = true;
			ParentView.ViewModel.EventAggregator.GetEvent<NFTextEditorHasFocusEvent>().Publish(true);
			TxTextControl.Focus();
		}

		private void TxTextControl_LostFocus(object sender, RoutedEventArgs e)
		{
			// Set the scroll position
			if(ParentView.ViewModel.Annotation != null)
			{
				// Scroll positions are kept per annotation Id as (X, Y), and a later visit
				// overwrites the earlier entry.
				if(ParentView.ViewModel.ScrollPositions.ContainsKey(ParentView.ViewModel.Annotation.Id))
				{
					ParentView.ViewModel.ScrollPositions[ParentView.ViewModel.Annotation.Id] = new Tuple<double, double>(TxTextControl.ScrollLocation.X, TxTextControl.ScrollLocation.Y);
				}
				else
				{
					ParentView.ViewModel.ScrollPositions.Add(ParentView.ViewModel.Annotation.Id, new Tuple<double, double>(TxTextControl.ScrollLocation.X, TxTextControl.ScrollLocation.Y));
				}
			}

			// Update text in current annotation
			RefreshAnnotationText();
			// RefreshAnnotationText must run first so that the annotation being saved holds the
			// editor's current text.
			ParentView.ViewModel.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);
			ParentView.ViewModel.RibbonKeyTipsEnabled = false;
			ParentView.ViewModel.EventAggregator.GetEvent<NFTextEditorHasFocusEvent>().Publish(false);
		}

		private void TxTextControl_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Update text in current annotation
			RefreshAnnotationText();
			// Besides running with LostFocus, this also runs when keyboard focus leaves without a
			// logical focus change, for example to another window. It saves and notifies but
			// stores no scroll position.
			ParentView.ViewModel.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);
			ParentView.ViewModel.RibbonKeyTipsEnabled = false;
			ParentView.ViewModel.EventAggregator.GetEvent<NFTextEditorHasFocusEvent>().Publish(false);
		}

		private void TxTextControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Pending text is loaded only when it is not blank, and it is tagged with the thread's
			// current culture rather than an annotation's culture.
			if(!string.IsNullOrWhiteSpace(_TextToLoadInTexteditor))
			{
				bool changed = false;
				LoadStringInTextEditor(_TextToLoadInTexteditor, System.Threading.Thread.CurrentThread.CurrentCulture.Name, ref changed, true);
			}
		}

		private void TxTextControl_HypertextLinkClicked(object sender, TXTextControl.HypertextLinkEventArgs e)
		{
			string target = e.HypertextLink.Target;
			if(target.StartsWith("elvobex://", StringComparison.InvariantCultureIgnoreCase))
			{
				ParentView.ExecuteElvobexHyperlink(target.ToLower());
				return;
			}

			if(target == string.Empty) return;

			if(!target.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase) && !target.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase) && !target.StartsWith("ftp:", StringComparison.InvariantCultureIgnoreCase) && !target.StartsWith("mailto:", StringComparison.InvariantCultureIgnoreCase) && !target.StartsWith("file:", StringComparison.InvariantCultureIgnoreCase) && !NFSystemTools.IsValidFilename(target, true, true))
			{
				target = "http://" + target;
			}

			try
			{
				// On .NET Framework, Process.Start(string) opens the target through its shell
				// association, so a URL opens in the default browser and a file opens in its
				// application.
				System.Diagnostics.Process.Start(target);
			}
			catch(Exception exc)
			{
				string sMsg = exc.Message;
				// A period is appended so that the exception text reads as a sentence after the
				// localized prefix.
				if(!sMsg.EndsWith(".")) sMsg += ".";
				MessageBox.Show(Strings.NFTextEditorViewUserControl_TxTextControl_HypertextLinkClicked_ + sMsg, Strings.NFTextEditorViewUserControl_TxTextControl_HypertextLinkClicked_Hyperlink_Fehler, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void TxTextControl_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
		}

		private void _ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		private void BulletedListRibbonSplitButton_Click(object sender, RoutedEventArgs e)
		{
			// BulletedList is a nullable bool, and null is treated like false. When it is on, the
			// German style "Aufzählung" is preferred over "BulletedList", and the default list
			// format is the last resort. When it is off, "Standard" is applied only if that style
			// exists; otherwise nothing changes.
			if(this.TxTextControl.InputFormat.BulletedList != null && (bool)this.TxTextControl.InputFormat.BulletedList)
			{
				if(_StyleNames.Contains("Aufzählung"))
				{
					this.TxTextControl.Selection.FormattingStyle = "Aufzählung";
				}
				else if(_StyleNames.Contains("BulletedList"))
				{
					this.TxTextControl.Selection.FormattingStyle = "BulletedList";
				}
				else
				{
					this.TxTextControl.Selection.ListFormat = _DefaultBulletedListFormat;
				}
			}
			else
			{
				if(_StyleNames.Contains("Standard"))
				{
					this.TxTextControl.Selection.FormattingStyle = "Standard";
				}
			}
		}

		private void NumberedListRibbonSplitButton_Click(object sender, RoutedEventArgs e)
		{
			// Works like the bulleted list button: "Nummerierung", then "NumberedList", then the
			// default numbered format; when the list is off, "Standard" is applied if it exists.
			if(this.TxTextControl.InputFormat.NumberedList != null && (bool)this.TxTextControl.InputFormat.NumberedList)
			{
				if(_StyleNames.Contains("Nummerierung"))
				{
					this.TxTextControl.Selection.FormattingStyle = "Nummerierung";
				}
				else if(_StyleNames.Contains("NumberedList"))
				{
					this.TxTextControl.Selection.FormattingStyle = "NumberedList";
				}
				else
				{
					this.TxTextControl.Selection.ListFormat = _DefaultNumberedListFormat;
				}
			}
			else
			{
				if(_StyleNames.Contains("Standard"))
				{
					this.TxTextControl.Selection.FormattingStyle = "Standard";
				}
			}
		}
		#endregion
	}
}
