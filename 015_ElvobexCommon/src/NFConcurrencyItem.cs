using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Elvobex.Common {
    /// <summary>Represents the concurrency-item. Is normally contained in a item-bag to manage the row-versions.</summary>
    [DataContract, Serializable]
    public class NFConcurrencyItem {
        /// <summary>Initializes a new NFConcurrencyItem.</summary>
        public NFConcurrencyItem() {
            Conflict = false;

            // An empty array instead of null lets callers read the length or compare without a
            // null check.
            RowVersion = new byte[] { };
        }

        /// <summary>Gets or sets the row-version of the domain-object which needs to be compared with those on saving changes.</summary>
        [DataMember]
        public byte[] RowVersion {
            get;
            set;
        }

        /// <summary>
        /// Holds the row version as a date and time, copied beside the byte version by the item
        /// bag.
        /// </summary>
        [DataMember]
        public DateTime RowVersionByDateTime {
            get;
            set;
        }

        /// <summary>Gets or sets the conflict-indicator.</summary>
        [DataMember]
        public bool Conflict {
            // False until a comparison marks the object as changed by someone else.
            get;
            set;
        }
    }
}
