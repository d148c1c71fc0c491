using System;

namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents a struct with IIDs and CLSIDs.
    /// </summary>
    public struct ComGuid
    {
        /// <summary>
        /// Elvobex COM Interface 
        /// </summary>
        public const string ManagerApplicationIid = "8D37542F-C8D2-4DBB-9B57-FE0B7F5DBA8C";

        /// <summary>
        /// Elvobex COM IApplicationEvents interface events are implemented by 
        /// the controlling application and are called by the Elvobex to 
        /// allow the controlling application to determine whether Elvobex
        /// should perform its default behavior when these events occur, 
        /// or whether the controlling application will handle the event instead.
        /// </summary>
        public const string ManagerApplicationEventsIid = "81BDA9BB-BF80-48CD-BE15-52D25A27983A";

        /// <summary>
        /// Elvobex COM Class Object 
        /// </summary>
        public const string ManagerApplicationClsId = "8E3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2";

        /// <summary>
        /// Elvobex attachment type Enum
        /// </summary>
        public const string AttachmentTypeEnumId = "80D64E1A-63D1-4744-A8C8-E452113837C8";

        /// <summary>
        /// Elvobex target type Enum
        /// </summary>
        public const string TargetTypeEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC1";

        /// <summary>
        /// Elvobex document type Enum
        /// </summary>
        public const string DocTypeEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC2";
        
        /// <summary>
        /// Elvobex provider Enum
        /// </summary>
        public const string ProviderEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC3";

        /// <summary>
        /// Elvobex text format Enum
        /// </summary>
        public const string TextFormatEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC4";

        /// <summary>
        /// Elvobex (manage/plus) action Enum
        /// </summary>
        public const string AttachActionEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC5";

        /// <summary>
        /// Elvobex attach folder Enum
        /// </summary>
        public const string AttachFoldersEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC6";

        /// <summary>
        /// Elvobex COM Interface 
        /// </summary>
        public const string StructureIid = "81FECA8E-1D43-4AE5-9C40-9C27FCCEE2A1";

        /// <summary>
        /// Elvobex COM Class Object
        /// </summary>
        public const string StructureClsId = "8B844F61-BCB2-4F54-94E5-E2C130F79DDC";
    }
}
