/*
 * Shows the PDF options dialog, which edits the PDF settings kept on a FileHandler: user and
 * master passwords, certificate file and password, access-permission flags, the import mode, and
 * the embeddable-fonts-only (PDF/A) flag. Window_Loaded copies the FileHandler values into the
 * controls. The certificate handlers write back on every change, so those two values update even
 * if the dialog is cancelled. Everything else is written back only by buttonOK_Click after its
 * password checks pass. The Checked/Unchecked handlers keep the user password and PDF/A mutually
 * exclusive, and enable the permission controls only while a master password is chosen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using DocumentAccessPermissions = TXTextControl.DocumentAccessPermissions;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// Interaktionslogik für PDFOptions.xaml
    /// </summary>
    public partial class PDFOptions
    {
        public PDFOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before the window loads: Window_Loaded and every change handler
        /// dereference it without a null check.
        /// </summary>
        public FileHandler FileHandler { get; set; }

        private void buttonBrowseCertFile_Click(object sender, RoutedEventArgs e)
        {
            var dlgOpenFile = new OpenFileDialog
                { 
                CheckPathExists = true, 
                Filter = Strings.PDFOptions_buttonBrowseCertFile_Click_Personal_Information_Exchange_File____pfx____pfx, 
                ValidateNames = true 
            };

            // A cancelled or closed dialog leaves the current path untouched.
            if (dlgOpenFile.ShowDialog() != true)
                return;

            // Setting the text raises TextChanged, which stores the path on FileHandler.
            textBoxCertFile.Text = dlgOpenFile.FileName;
        }

        /// <summary>
        /// Copies the certificate password to FileHandler on every keystroke, independent of OK.
        /// </summary>
        private void passwdBoxCertFile_PasswordChanged(object sender, RoutedEventArgs e)
        {
            FileHandler.PDFCertPasswd = passwdBoxCertFile.Password;
        }

        private void textBoxCertFile_TextChanged(object sender, TextChangedEventArgs e)
        {
            FileHandler.PDFCertFilePath = textBoxCertFile.Text;
        }

        /// <summary>
        /// A user password and PDF/A are exclusive, so the PDF/A box is disabled while a user
        /// password is requested.
        /// </summary>
        private void checkBoxUserPassword_Checked(object sender, RoutedEventArgs e)
        {
            passwordBoxUserPassword.IsEnabled = true;
            checkBoxEnablePDFA.IsEnabled = false;
        }

        private void checkBoxUserPassword_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clearing the password means buttonOK_Click later stores an empty user password
            // rather than a stale one.
            passwordBoxUserPassword.Password = "";
            passwordBoxUserPassword.IsEnabled = false;
            checkBoxEnablePDFA.IsEnabled = true;
        }

        /// <summary>
        /// The printing, changes and extraction permissions only take effect together with a master
        /// password, so they are enabled only while it is checked.
        /// </summary>
        private void checkBoxMasterPassword_Checked(object sender, RoutedEventArgs e)
        {
            passwordBoxMasterPassword.IsEnabled = true;
            comboBoxPrintingAllowed.IsEnabled = true;
            comboBoxChangesAllowed.IsEnabled = true;
            checkBoxAllowContentAccessibility.IsEnabled = true;
            checkBoxAllowExtractContents.IsEnabled = true;
            checkBoxEnablePDFA.IsEnabled = true;
        }

        private void checkBoxMasterPassword_Unchecked(object sender, RoutedEventArgs e)
        {
            passwordBoxMasterPassword.Password = "";
            passwordBoxMasterPassword.IsEnabled = false;
            comboBoxPrintingAllowed.IsEnabled = false;
            comboBoxChangesAllowed.IsEnabled = false;
            checkBoxAllowContentAccessibility.IsEnabled = false;
            checkBoxAllowExtractContents.IsEnabled = false;
            checkBoxEnablePDFA.IsEnabled = false;
        }

        /// <summary>
        /// Turning on PDF/A locks both password groups, the counterpart of the password handlers
        /// disabling the PDF/A box.
        /// </summary>
        private void checkBoxEnablePDFA_Checked(object sender, RoutedEventArgs e)
        {
            groupBoxUserPassword.IsEnabled = false;
            groupBoxPDFSecurity.IsEnabled = false;
        }

        private void checkBoxEnablePDFA_Unchecked(object sender, RoutedEventArgs e)
        {
            groupBoxUserPassword.IsEnabled = true;
            groupBoxPDFSecurity.IsEnabled = true;
        }

        /// <summary>
        /// Validates first and returns without closing on any failure; only after all three checks
        /// pass are the FileHandler values overwritten.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxMasterPassword.IsChecked == true && passwordBoxMasterPassword.Password.Length == 0)
            {
                MessageBox.Show(Strings.strMsgPDFOptionsDlg01, NFTextEditorViewUserControl.ProductName);
                return;
            }

            if (checkBoxUserPassword.IsChecked == true && passwordBoxUserPassword.Password.Length == 0)
            {
                MessageBox.Show(Strings.strMsgPDFOptionsDlg02, NFTextEditorViewUserControl.ProductName);
                return;
            }

            // A master password equal to the user password is rejected only when both boxes are
            // checked.
            if (checkBoxMasterPassword.IsChecked == true && (checkBoxUserPassword.IsChecked == true && passwordBoxMasterPassword.Password == passwordBoxUserPassword.Password))
            {
                MessageBox.Show(Strings.strMsgPDFOptionsDlg03, NFTextEditorViewUserControl.ProductName);
                return;
            }

            FileHandler.PDFUserPassword = passwordBoxUserPassword.Password;
            FileHandler.PDFMasterPassword = passwordBoxMasterPassword.Password;

            // The permission flags are built from the current selections even when those controls
            // are disabled, because disabling does not reset their values.
            UInt32 permissions = 0;

            // Index 2 means high-level printing, index 1 low-level printing, and 0 adds no
            // printing flag.
            if (comboBoxPrintingAllowed.SelectedIndex == 2)
                permissions |= (UInt32)DocumentAccessPermissions.AllowHighLevelPrinting;
            else if (comboBoxPrintingAllowed.SelectedIndex == 1)
                permissions |= (UInt32)DocumentAccessPermissions.AllowLowLevelPrinting;

            // Index 4 combines three flags; for example, selecting it yields AllowAuthoring |
            // AllowDocumentAssembly | AllowGeneralEditing. Indexes 3 to 1 each add one flag, and 0
            // adds none. Window_Loaded performs the reverse mapping.
            if (comboBoxChangesAllowed.SelectedIndex == 4)
                permissions |= (UInt32)DocumentAccessPermissions.AllowAuthoring |
                                (UInt32)DocumentAccessPermissions.AllowDocumentAssembly |
                                (UInt32)DocumentAccessPermissions.AllowGeneralEditing;
            else if (comboBoxChangesAllowed.SelectedIndex == 3)
                permissions |= (UInt32)DocumentAccessPermissions.AllowAuthoring;
            else if (comboBoxChangesAllowed.SelectedIndex == 2)
                permissions |= (UInt32)DocumentAccessPermissions.AllowAuthoringFields;
            else if (comboBoxChangesAllowed.SelectedIndex == 1)
                permissions |= (UInt32)DocumentAccessPermissions.AllowDocumentAssembly;

            if (checkBoxAllowContentAccessibility.IsChecked == true)
                permissions |= (UInt32)DocumentAccessPermissions.AllowContentAccessibility;
            if (checkBoxAllowExtractContents.IsChecked == true)
                permissions |= (UInt32)DocumentAccessPermissions.AllowExtractContents;

            FileHandler.PDFDocumentAccessPermissions = (DocumentAccessPermissions)permissions;

            // Any index outside 0–2, such as no selection, leaves the previous import setting
            // unchanged.
            switch (comboBoxImportOptions.SelectedIndex)
            {
                case 0:
                    FileHandler.PDFImportSettings = TXTextControl.PDFImportSettings.GenerateLines;
                    break;
                case 1:
                    FileHandler.PDFImportSettings = TXTextControl.PDFImportSettings.GenerateParagraphs;
                    break;
                case 2:
                    FileHandler.PDFImportSettings = TXTextControl.PDFImportSettings.GenerateTextFrames;
                    break;
            }
            
            // The PDF/A choice is persisted under the same key that Window_Loaded reads back.
            // Without the service it is not persisted, but FileHandler is still updated on the
            // next line.
            var service = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            if (service != null)
                service.SaveSetting("TextEditorPdfA", checkBoxEnablePDFA.IsChecked == true);
            FileHandler.PDFEmbeddableFontsOnly = checkBoxEnablePDFA.IsChecked == true;

            // Setting DialogResult to true is what tells the caller that the values above were
            // accepted.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Restores the controls from FileHandler. Both password properties must be non-null,
        /// because their Length is read to decide the check boxes.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            passwordBoxUserPassword.Password = FileHandler.PDFUserPassword;
            checkBoxUserPassword.IsChecked = FileHandler.PDFUserPassword.Length > 0;
            passwordBoxUserPassword.IsEnabled = checkBoxUserPassword.IsChecked == true;
            passwordBoxMasterPassword.Password = FileHandler.PDFMasterPassword;
            checkBoxMasterPassword.IsChecked = FileHandler.PDFMasterPassword.Length > 0;
            passwordBoxMasterPassword.IsEnabled = checkBoxMasterPassword.IsChecked == true;
            textBoxCertFile.Text = FileHandler.PDFCertFilePath;
            passwdBoxCertFile.Password = FileHandler.PDFCertPasswd;

            switch (FileHandler.PDFImportSettings)
            {
                case TXTextControl.PDFImportSettings.GenerateLines:
                    comboBoxImportOptions.SelectedIndex = 0;
                    break;
                case TXTextControl.PDFImportSettings.GenerateParagraphs:
                    comboBoxImportOptions.SelectedIndex = 1;
                    break;
                case TXTextControl.PDFImportSettings.GenerateTextFrames:
                    comboBoxImportOptions.SelectedIndex = 2;
                    break;
            }

            // When the service is available, the stored PDF/A setting overrides whatever
            // FileHandler held before the checkbox is set from it.
            var service = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            if (service != null)
                FileHandler.PDFEmbeddableFontsOnly = service.GetBoolSetting("TextEditorPdfA", false);
            checkBoxEnablePDFA.IsChecked = FileHandler.PDFEmbeddableFontsOnly;

            // Reverses the mapping in buttonOK_Click. High-level printing is tested before
            // low-level, so a value carrying both shows index 2.
            var permissions = (UInt32)FileHandler.PDFDocumentAccessPermissions;

            if ((permissions & (UInt32)DocumentAccessPermissions.AllowHighLevelPrinting) != 0)
                comboBoxPrintingAllowed.SelectedIndex = 2;
            else if ((permissions & (UInt32)DocumentAccessPermissions.AllowLowLevelPrinting) != 0)
                comboBoxPrintingAllowed.SelectedIndex = 1;
            else
                comboBoxPrintingAllowed.SelectedIndex = 0;

            comboBoxPrintingAllowed.IsEnabled = checkBoxMasterPassword.IsChecked == true;

            // The full three-flag combination is tested first so index 4 round-trips. A value with
            // only AllowAuthoring | AllowDocumentAssembly falls to the second test and shows index
            // 3.
            if ((permissions & (UInt32)DocumentAccessPermissions.AllowAuthoring) != 0 &&
                (permissions & (UInt32)DocumentAccessPermissions.AllowDocumentAssembly) != 0 &&
                (permissions & (UInt32)DocumentAccessPermissions.AllowGeneralEditing) != 0)
                comboBoxChangesAllowed.SelectedIndex = 4;
            else if ((permissions & (UInt32)DocumentAccessPermissions.AllowAuthoring) != 0)
                comboBoxChangesAllowed.SelectedIndex = 3;
            else if ((permissions & (UInt32)DocumentAccessPermissions.AllowAuthoringFields) != 0)
                comboBoxChangesAllowed.SelectedIndex = 2;
            else if ((permissions & (UInt32)DocumentAccessPermissions.AllowDocumentAssembly) != 0)
                comboBoxChangesAllowed.SelectedIndex = 1;
            else
                comboBoxChangesAllowed.SelectedIndex = 0;

            comboBoxChangesAllowed.IsEnabled = checkBoxMasterPassword.IsChecked == true;

            checkBoxAllowContentAccessibility.IsChecked = (permissions & (UInt32)DocumentAccessPermissions.AllowContentAccessibility) != 0;

            checkBoxAllowExtractContents.IsChecked = (permissions &
                                                      (UInt32)DocumentAccessPermissions.AllowExtractContents) != 0;

            // Permission controls are enabled only when a master password was found, as in the
            // master-password Checked handler.
            checkBoxAllowContentAccessibility.IsEnabled = checkBoxMasterPassword.IsChecked == true;
            checkBoxAllowExtractContents.IsEnabled = checkBoxMasterPassword.IsChecked == true;
        }
    }
}
