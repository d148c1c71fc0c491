/*
 * Names the tag data types string, blob and GUID string.
 */
using System;

namespace Elvobex.Common
{
    public struct NFTagDataType
    {
        public const string String = "String";
        public const string Blob = "Blob";
        public const string GuidString = "GuidString";
    }
}
