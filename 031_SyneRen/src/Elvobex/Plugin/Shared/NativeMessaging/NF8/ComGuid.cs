/*
 * Holds GUID strings as compile-time constants so interop attributes can reference them.
 * IComApplication, IComApplicationEvents and IComStructure take their IIDs from here, and the NF8
 * enum attributes repeat the matching EnumId values as literals. Changing a value changes the
 * binary identity that COM clients see.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Elvobex.Plugin.Shared.NativeMessaging.NF8
{
    public struct ComGuid
    {
        public const string ManagerApplicationIid = "8D37542F-C8D2-4DBB-9B57-FE0B7F5DBA8C";
        public const string ManagerApplicationEventsIid = "81BDA9BB-BF80-48CD-BE15-52D25A27983A";
        public const string ManagerApplicationClsId = "8E3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2";

        public const string AttachmentTypeEnumId = "80D64E1A-63D1-4744-A8C8-E452113837C8";
        public const string TargetTypeEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC1";
        public const string DocTypeEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC2";
        public const string ProviderEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC3";
        public const string TextFormatEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC4";
        public const string AttachActionEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC5";
        public const string AttachFoldersEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC6";

        public const string StructureIid = "81FECA8E-1D43-4AE5-9C40-9C27FCCEE2A1";
        public const string StructureClsId = "8B844F61-BCB2-4F54-94E5-E2C130F79DDC";
    }
}
