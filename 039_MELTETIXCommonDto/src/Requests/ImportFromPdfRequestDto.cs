/*
 * Import request whose constructor sets ImportSource to Pdf after the base defaults run. It adds
 * four boolean options, all false by default, about the file and its bookmarks.
 */
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public sealed class ImportFromPdfRequestDto : ImportRequestDto
    {
        public ImportFromPdfRequestDto()
            : base()
        {
            ImportSource = ImportSource.Pdf;
        }

        [DataMember]
        public bool FileAsStructureNode { get; set; }

        [DataMember]
        public bool ImportBookmarks { get; set; }

        [DataMember]
        public bool BookmarksAsStructureNodes { get; set; }

        [DataMember]
        public bool UseBookmarksHierarchy { get; set; }
    }
}
