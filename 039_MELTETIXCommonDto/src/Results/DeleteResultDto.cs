/*
 * Reports the outcome of a delete as a transaction id, a growing list of result types and a
 * message. SetError appends an ERROR entry and extends the message, so one instance can collect
 * several failures.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools;

namespace MELTETIX.Common.Dto.Results
{
    [DataContract]
    public class DeleteResultDto
    {
        #region Constructors

        /// <summary>
        /// Creates a fresh transaction id. The other constructor lets a caller reuse an existing id
        /// so that related results share it.
        /// </summary>
        public DeleteResultDto()
        {
            this.TransactionId = Guid.NewGuid();
            this.DeleteResultTypes = new List<DeleteResultType>();
        }

        public DeleteResultDto(Guid transactionId)
        {
            this.TransactionId = transactionId;
            this.DeleteResultTypes = new List<DeleteResultType>();
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public Guid TransactionId
        {
            get;
            set;
        }

        [DataMember]
        public IList<DeleteResultType> DeleteResultTypes
        {
            get;
            set;
        }

        [DataMember]
        public string Message
        {
            get;
            set;
        }

        #endregion // Properties

        #region Public methods

        /// <summary>
        /// Each call adds another ERROR, so repeated calls produce duplicate entries. If exception
        /// is non-null, its text from ExceptionHelper is appended and message is ignored. Text is
        /// joined with no separator, so SetError(null, "a") then SetError(null, "b") gives "ab".
        /// The first call works even though Message starts null, because C# string concatenation
        /// treats null as empty.
        /// </summary>
        public void SetError(Exception exception, string message = "")
        {
            this.DeleteResultTypes.Add(DeleteResultType.ERROR);
            this.Message += exception != null ? ExceptionHelper.GetExceptionMessage(exception) : message;
        }

        #endregion // Public methods
    }
}
