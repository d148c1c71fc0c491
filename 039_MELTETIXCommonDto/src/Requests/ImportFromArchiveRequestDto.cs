/*
 * Import request that adds no members; its constructor only sets ImportSource to Archive.
 */
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public sealed class ImportFromArchiveRequestDto : ImportRequestDto
    {
        public ImportFromArchiveRequestDto()
            : base()
        {
            ImportSource = ImportSource.Archive;
        }
    }
}
