using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Attachment;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// Eine Anlage an ein Objekt kann in der Datenbank entweder mit einer Referenz auf eine externe Datei abgespeichert sein oder aber mit einer Referenz auf ein Bild an einem beliebigen Ort, möglicherweise in der Netzwerkumgebung.
    /// Für Anlage und Bild gibt es Standardanwendungen, die in der Lage sind, Anlagen und Bilder zu suchen, anzuzeigen und gegebenenfalls auch zu bearbeiten.
    /// Näheres siehe im Bereich "extern referenzierte Anwendungen"
    /// </summary>
    public interface INFAttachmentApplication
    {
        /// <summary>
        /// Called before any other member of the contract; the remaining operations assume the
        /// application has been set up.
        /// </summary>
        void Initialize();

        bool StartAndShow();

        /// <summary>
        /// Opens the attachment for editing, as opposed to ViewAttachment; the return value reports
        /// whether it could be opened.
        /// </summary>
        bool OpenAttachment(NFExtendedAttachmentInfo AttachmentInfo);

        bool ViewAttachment(NFExtendedAttachmentInfo AttachmentInfo);

        /// <summary>
        /// Lists the target kinds an attachment may reference, such as an external file or an image
        /// at any location.
        /// </summary>
        NFAttachmentTargetType[] GetTargetTypes();

        string GetTargetTypeName(NFAttachmentTargetType TargetType);

        /// <summary>
        /// Builds a readable text for a stored target; the same target string may read differently
        /// per target type.
        /// </summary>
        string GetTargetDescription(NFAttachmentTargetType TargetType, string Target);
    }
}
