/*
 * Numeric settings shared as const ints: sizes, limits, timeouts, ports and sentinel markers.
 * Several names carry their unit, and that unit decides how a caller must scale the value.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct IntConstant
    {
        /// <summary>
        /// A point is 20 twips, so 12 pt is 240 twips.
        /// </summary>
        public const int TwipsPerPoint = 20;
        public const int EventStoreSnapshotGranularity = 20;
        public const int DatabaseSchemaVersion = 4;
        public const int SettingsVersion = 8000;
        public const int MaxRecentFileListCount = 50;
        public const int MaxRecentProjectsCount = 100;
        public const int MaxStructureLevelMsWord = 9;
        public const int MaxNodeTitleLength = 80;
        public const int MinRepositoryPasswordLength = 6;
        public const int ExpandStateCountTreshold = 200;
        /// <summary>
        /// 20000 milliseconds is 20 seconds.
        /// </summary>
        public const int TransactionWaitHandleTimeoutInMilliseconds = 20000;
        /// <summary>
        /// 3000 seconds is 50 minutes, far longer than the 10-second copy-single and 5-second
        /// get-entity ask timeouts below.
        /// </summary>
        public const int ActorAskPatternForUpdateCreateTimeoutInSeconds = 3000;
        public const int ActorAskPatternForCopyMultipleTimeoutInSeconds = 3000;
        public const int ActorAskPatternForCopySingleTimeoutInSeconds = 10;
        public const int ActorAskPatternForDeleteTimeoutInSeconds = 3000;
        public const int ActorAskPatternForGetEntityDtoTimeoutInSeconds = 5;
        public const int DdeTimeout = 10000;
        public const int MaxPathLength = 248;
        public const int MaxFilenameLength = 260;
        public const int EngineAccessTimeoutInSeconds = 5;
        /// <summary>
        /// 1800 seconds is 30 minutes; DenormalizerTimeOutInSeconds, at 600, is 10 minutes.
        /// </summary>
        public const int StandardDbConnectTimeoutInSeconds = 1800;
        public const int UndoRedoTimeoutInSeconds = 10;
        public const int DenormalizerTimeOutInSeconds = 600;
        public const int SplashTimeout = 2000;
        public const int DocxExportTotalTableWidth = 10300;
        public const int DocxExportTotalTableWidthLandscape = 15300;
        public const int DocxExportRelationRowNameColumnWidth = 400;
        public const int CommandHistoryMaxDepth = 10000;
        public const int RowNameColumnWidthTwips = 300;
        /// <summary>
        /// 10240 is 10 × 1024 and 104857600 is 100 × 1024 × 1024; neither name states the unit.
        /// </summary>
        public const int UploadProgressFileSize = 10240;
        public const int UploadFileSplitChunkSize = 104857600;
        /// <summary>
        /// The HTTPS port is the HTTP port plus one.
        /// </summary>
        public const int DefaultHttpPortForServices = 3333;
        public const int DefaultHttpsPortForServices = 3334;
        /// <summary>
        /// Both marker values are negative, so neither can equal a zero-based index.
        /// </summary>
        public const int DoNotAddToSearchIndexMarker = -999999;
        public const int ProjectGraphVisitorParentNodeFinishedMarkerIndex = -100;
    }
}
