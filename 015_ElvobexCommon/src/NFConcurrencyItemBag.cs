using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Elvobex.Common {
    /// <summary>Represents the concurrency-item-bag. Contains a number of concurrency-items.</summary>
    [DataContract, Serializable]
    public class NFConcurrencyItemBag : IDisposable {
        private bool _Disposed = false;

        /// <summary>
        /// Keyed by domain-object Id, so each object has at most one concurrency entry.
        /// </summary>
        private Dictionary<Guid, NFConcurrencyItem> _Items = new Dictionary<Guid,NFConcurrencyItem>();

        /// <summary>Initializes a new concurrency-item-bag.</summary>
        public NFConcurrencyItemBag() {
        }

        /// <summary>Disposes the concurrency-item-bag.</summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Disposes the concurrency-item-bag.</summary>
        private void Dispose(Boolean disposing) {
            // Nothing is released here; the items are left for the garbage collector.
            if (!_Disposed) {
            }
            _Disposed = true;
        }

        /// <summary>Implements dispose-pattern.</summary>
        ~NFConcurrencyItemBag() {
            Dispose(false);
        }

        /// <summary>Gets or sets the concurrency-items.</summary>
        [DataMember]
        public Dictionary<Guid, NFConcurrencyItem> Items {
            get {
                return _Items;
            }
            // The setter is private so the data contract serializer can replace the dictionary
            // while outside code cannot.
            private set {
                _Items = value;
            }
        }

        /// <summary>Clears the bag.</summary>
        public void Clear() {
            // Removes all entries but keeps the same dictionary instance, so existing references
            // still see the change.
            _Items.Clear();
        }

        /// <summary>Adds the not-conflict-item to the bag.</summary>
        /// <param name = "DomainObject">The domain-object, without conflict.</param>
        public void AddNonConflictItem(NFDomainObject DomainObject) {
            // A null object is ignored, and the first version recorded for an Id wins; later calls
            // for the same Id do not overwrite it.
            if (DomainObject != null && !_Items.ContainsKey(DomainObject.Id)) {
                NFConcurrencyItem item = new NFConcurrencyItem();
                // The array reference is stored, not a copy, so changing the domain object's array
                // in place also changes the stored version.
                item.RowVersion = DomainObject.RowVersion;
                item.RowVersionByDateTime = DomainObject.RowVersionByDateTime;
                _Items.Add(DomainObject.Id, item);
            }
        }

        /// <summary>Updtes the row-version of the domain-object from the bag.</summary>
        /// <param name = "DomainObject">The domain-object.</param>
        public void UpdateRowVersion(NFDomainObject DomainObject) {
            // Objects without an entry keep their own row version; null is ignored.
            if (DomainObject != null && Items.ContainsKey(DomainObject.Id)) {
                // Writes the stored version back onto the object, so the next save compares
                // against the version recorded in the bag.
                DomainObject.RowVersion = Items[DomainObject.Id].RowVersion;
                DomainObject.RowVersionByDateTime = Items[DomainObject.Id].RowVersionByDateTime;
            }
        }
    }
}
