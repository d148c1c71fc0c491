using System;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The exception report of the Manager's error handling: AttachExceptionDetails puts the user's details on an
    /// exception, ReportUserData reads them back, BuildCustomExceptionMessage writes the report.
    /// </summary>
    public static class NFExceptionExtensions
    {
        private const string UserDataKey = "NFUserData";

        public static void AttachExceptionDetails(this Exception Ex, string UserName, string DetailText)
        {
            if (Ex != null)
                Ex.Data[UserDataKey] = UserName + Environment.NewLine + DetailText;
        }

        public static bool ReportUserData(this Exception Ex, out string UserData)
        {
            UserData = Ex.Data[UserDataKey] as string;
            return UserData != null;
        }

        public static string BuildCustomExceptionMessage(this Exception Ex, NFOsVersion OsVersion, string Title, string UserData)
        {
            return String.Format("{0}{4}{1}{4}{2}{4}{4}{3}", Title, OsVersion, UserData, Ex, Environment.NewLine);
        }
    }
}
