/*
 * Names the full-text index type; only DtSearch is defined.
 */
namespace Elvobex.Common
{
    public struct NFulltextIndexType
    {
        public const string DtSearch = "DtSearch";
    }
}
