/*
 * Holds one category's display data: a node type number, a name, ARGB colour parts, small and
 * large image bytes and a localized name. Each setter raises BeforePropertyChanged before it
 * stores and PropertyChanged after, so listeners can see both the old and the new state. The image
 * getters never return null: a stored array of fewer than two bytes is replaced by a built-in
 * placeholder. Two categories count as equal when their names match, and the hash code follows the
 * name too.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace Elvobex.Common
{
    [DataContract(IsReference = true)]
    [Serializable()]
    public class NFCategory : IDisposable, IEquatable<NFCategory>, INotifyPropertyChanged, IValidatableObject
    {
        /// <summary>
        /// Gets the class instance.
        /// </summary>
        /// <returns>The class instance.</returns>
        public static NFCategory GetInstance()
        {
            // A plain constructor leaves red, green and blue at 0 with alpha at 255, so
            // GetInstance raises all three to 255 to give an opaque white category; no listener
            // can be attached yet, so these sets raise no events.
            var c = new NFCategory();
            c.ColorR = 255;
            c.ColorG = 255;
            c.ColorB = 255;
            return c;
        }
        private bool _Disposed = false;
        private int _NodeType =0;
        private string _CategoryName = "";
        /// <summary>
        /// Alpha starts fully opaque while red, green and blue start at 0, so a category from the
        /// bare constructor is opaque black.
        /// </summary>
        private int _ColorA = 255;
        private int _ColorR = 0;
        private int _ColorG = 0;
        private int _ColorB = 0;
        /// <summary>
        /// A one-byte array counts as "no image", because the getters treat any length below 2 as
        /// missing and return DummyGif instead.
        /// </summary>
        private byte[] _ImageSmall = new byte[1];
        private byte[] _ImageLarge = new byte[1];
        private string _LocalizedName = "";

        // A 1x1 pixel GIF image
        private static readonly byte[] DummyGif = { 71, 73, 70, 56, 57, 97, 1, 0, 1, 0, 129, 0, 0, 255, 255, 255,
            0, 0, 0, 0, 0, 0, 0, 0, 0, 33, 255, 11, 78, 69, 84, 83, 67, 65, 80, 69, 50, 46, 48, 3, 1, 1, 0, 0, 33,
            249, 4, 1, 0, 0, 0, 0, 44, 0, 0, 0, 0, 1, 0, 1, 0, 0, 8, 4, 0, 1, 4, 4, 0, 59 };

        /// <summary>
        /// Raised with the property name before the field changes; field: NonSerialized keeps the
        /// event's delegate field, and so any subscribed handlers, out of binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler BeforePropertyChanged;

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // The finalizer only calls Dispose(false), so once Dispose has run it is not needed
            // and is suppressed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            // Set even when already disposed, so repeated Dispose calls are harmless.
            _Disposed = true;
        }

        ~NFCategory()
        {
            Dispose(false);
        }
        #endregion
        [DataMember()]
        public int NodeType
        {
            get { return _NodeType; }
            set
            {
                // Events fire only on a real change; setting the same number twice raises nothing.
                if (value != _NodeType)
                {
                    NotifyBeforePropertyChanged("NodeType");
                    _NodeType = value;
                    NotifyPropertyChanged("NodeType");
                }
            }
        }
        [DataMember()]
        public string CategoryName
        {
            // Never returns null, even if a null was stored through the setter or by
            // deserialization.
            get { return _CategoryName ?? string.Empty; }
            set
            {
                // The field is normalised to "" first so the comparison below treats a null field
                // as empty; a null value still differs from "" and is stored, but the getter hides
                // it as "".
                if (_CategoryName == null) _CategoryName = "";
                if (value != _CategoryName)
                {
                    // Listeners of both events receive the property name "Class" for this
                    // property, not "CategoryName".
                    NotifyBeforePropertyChanged("Class");
                    _CategoryName = value;
                    NotifyPropertyChanged("Class");
                }
            }
        }
        [DataMember()]
        public int ColorA
        {
            get { return _ColorA; }
            set
            {
                if (value != _ColorA)
                {
                    NotifyBeforePropertyChanged("ColorA");
                    _ColorA = value;
                    NotifyPropertyChanged("ColorA");
                }
            }
        }
        [DataMember()]
        public int ColorR
        {
            get { return _ColorR; }
            set
            {
                if (value != _ColorR)
                {
                    NotifyBeforePropertyChanged("ColorR");
                    _ColorR = value;
                    NotifyPropertyChanged("ColorR");
                }
            }
        }
        [DataMember()]
        public int ColorG
        {
            get { return _ColorG; }
            set
            {
                if (value != _ColorG)
                {
                    NotifyBeforePropertyChanged("ColorG");
                    _ColorG = value;
                    NotifyPropertyChanged("ColorG");
                }
            }
        }
        [DataMember()]
        public int ColorB
        {
            get { return _ColorB; }
            set
            {
                if (value != _ColorB)
                {
                    NotifyBeforePropertyChanged("ColorB");
                    _ColorB = value;
                    NotifyPropertyChanged("ColorB");
                }
            }
        }
        [XmlIgnore]
        [DataMember()]
        public byte[] ImageSmall
        {
            get {
                // Example: a stored array of length 0 or 1, or null, makes this return the shared
                // DummyGif array rather than the stored one.
                if (_ImageSmall == null || _ImageSmall.Length < 2)
                {
                    return DummyGif;
                }
                return _ImageSmall; 
            }
            set
            {
                // Unlike the other setters there is no equality check, so every assignment raises
                // both events, even with the same array.
                NotifyBeforePropertyChanged("ImageSmall");
                _ImageSmall = value;
                NotifyPropertyChanged("ImageSmall");
            }
        }
        [XmlIgnore]
        [DataMember()]
        public byte[] ImageLarge
        {
            get
            {
                if (_ImageLarge == null || _ImageLarge.Length < 2)
                {
                    return DummyGif;
                }
                return _ImageLarge;
            }
            set
            {
                NotifyBeforePropertyChanged("ImageLarge");
                _ImageLarge = value;
                NotifyPropertyChanged("ImageLarge");
            }
        }
        [XmlIgnore]
        [DataMember()]
        public string LocalizedName
        {
            // Like CategoryName, an empty string stands in for a stored null.
            get { return _LocalizedName ?? string.Empty; }
            set
            {
                if (_LocalizedName == null) _LocalizedName = "";
                if (value != _LocalizedName)
                {
                    NotifyBeforePropertyChanged("LocalizedName");
                    _LocalizedName = value;
                    NotifyPropertyChanged("LocalizedName");
                }
            }
        }
        /// <summary>
        /// Copies the properties of another category to this category.
        /// </summary>
        /// <param name="Category">The source category.</param>
        public void CopyFrom(NFCategory Category)
        {
            // Goes through the setters, so each changed value raises its own pair of events; alpha
            // and the localized name are left as they are.
            this.NodeType = Category.NodeType;
            this.CategoryName = Category.CategoryName;
            this.ColorR = Category.ColorR;
            this.ColorG = Category.ColorG;
            this.ColorB = Category.ColorB;
            // The ImageSmall getter never yields null, so this branch always runs; a source
            // without a real image gives this category its own copy of the placeholder bytes.
            if (Category.ImageSmall != null)
            {
                // Cloning gives this category its own array, so later edits to the source's bytes
                // do not show up here.
                this.ImageSmall = Category.ImageSmall.Clone() as byte[];
            }
            if (Category.ImageLarge != null)
            {
                this.ImageLarge = Category.ImageLarge.Clone() as byte[];
            }
        }
        public override string ToString()
        {
            return base.ToString();
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            NFCategory cat = obj as NFCategory;
            if (cat == null)
            {
                return false;
            }
            // Only the name decides equality, compared case-sensitively and ordinally; colours,
            // images and node type are ignored.
            return this.CategoryName == cat.CategoryName;
        }

        public override int GetHashCode()
        {
            // Built from the same name as Equals, so equal categories share a hash code; the
            // getter's "" for null keeps this from throwing.
            return CategoryName.GetHashCode();
        }

        protected void NotifyBeforePropertyChanged(string info)
        {
            // No handler attached means no event and no allocation of event arguments.
            if (BeforePropertyChanged != null)
            {
                BeforePropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// Called if the property of this object has changed
        /// </summary>
        /// <param name="info">The properties name</param>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, unlike NotifyBeforePropertyChanged, so outside code can raise PropertyChanged
        /// for this object.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public bool Equals(NFCategory other)
        {
            if (other == null)
            {
                return false;
            }
            // Same rule as Equals(object): an ordinal comparison of names, with null only for a
            // missing argument.
            return this.CategoryName.Equals(other.CategoryName);
        }
        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            // An empty iterator, so validation of a category never reports an error.
            yield break;
        }
    }
}
