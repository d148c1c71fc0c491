/*
 * Main shell window contract. It hosts documents in a Telerik RadPaneGroup, looks up resource
 * strings by key, and controls the window's lifecycle: closing all projects, exiting with a
 * process exit code and optional restart, and resetting position and size. Valvaria members come
 * in pairs per sync direction: an enabled flag plus started and finished notifications, each
 * passing the offline repository and project.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using Elvobex.Common;
    using Telerik.Windows.Controls;

    public interface INFShellView
    {

        RadPaneGroup MdiDocumentGroup { get; }

        bool ValvariaSyncOnlineToOfflineEnabled { get; set; }

        bool ValvariaSyncOfflineToOnlineEnabled { get; set; }


        string GetString(string ResourceKey);

        void BringToFront();

        bool CloseAllProjects();

        void Exit(NFProcessExitCode ExitCode, bool Restart = false);

        void ResetPositionAndSize();

        void OpenWithValvariaE2A(string FileUri);

        void DeleteValvariaAttachment(string AttachmentUri);

        void SyncOnlineToOfflineStartedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject);

        void SyncOnlineToOfflineFinishedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject);

        void SyncOfflineToOnlineStartedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject);

        void SyncOfflineToOnlineFinishedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject);

        void ClearRecentProjectsListSelection();

        void EnableRibbonKeyTips(bool Enable);

        void ActivatePane(string Tag);
    }
}
