/*
 * Carries the outcome of a full-text index operation as a serializable data object. It holds a
 * result code, an error message and numeric error code, an engine postfix, and the repository and
 * project GUIDs. The constructor starts every instance as Ok with empty strings, error code 0 and
 * Guid.Empty for both GUIDs, so a caller only needs to set what differs from that state.
 */
using System;

namespace Elvobex.Common
{
    [Serializable]
    public class NFFulltextIndexResult
        {
        public
            NFFulltextIndexResult()
            {
            // A new result reports Ok until a caller changes ResultCode.
            ResultCode = NFFulltextIndexResultCode.Ok;

            // ErrorMessage and EnginePostfix start as "" rather than null, so an untouched
            // instance returns empty strings. The setters still accept null.
            ErrorMessage = "";

            ErrorCode = 0;

            EnginePostfix = "";

            // Both GUIDs start as Guid.Empty, so comparing with Guid.Empty tells whether a caller
            // has assigned one.
            RepositoryGuid = Guid.Empty;

            ProjectGuid = Guid.Empty;
            }


        public NFFulltextIndexResultCode
            ResultCode
            {
            get
                {
                return enum_ResultCode;
                }

            set
                {
                // None of the setters validate their input. Any combination of code, message and
                // GUIDs is stored as given.
                enum_ResultCode = value;
                }
            }
        private NFFulltextIndexResultCode
            enum_ResultCode;


        public string
            ErrorMessage
            {
            get
                {
                return str_ErrorMessage;
                }

            set
                {
                str_ErrorMessage = value;
                }
            }
        private
            string str_ErrorMessage;


        public int
            ErrorCode
            {
            get
                {
                return int_ErrorCode;
                }

            set
                {
                int_ErrorCode = value;
                }
            }
        private
            int int_ErrorCode;


        public string
            EnginePostfix
            {
            get
                {
                return str_EnginePostfix;
                }

            set
                {
                str_EnginePostfix = value;
                }
            }
        private
            string str_EnginePostfix;


        public Guid
            RepositoryGuid
            {
            get
                {
                return guid_RepositoryGuid;
                }

            set
                {
                guid_RepositoryGuid = value;
                }
            }
        private
            Guid guid_RepositoryGuid;


        public Guid
            ProjectGuid
            {
            get
                {
                return guid_ProjectGuid;
                }

            set
                {
                guid_ProjectGuid = value;
                }
            }
        private
            Guid guid_ProjectGuid;
        }
    }
