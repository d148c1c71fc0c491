/*
 * Holds one category for change-notifying, data-contract-serializable use: its name, node type,
 * background and text colors as separate ARGB ints, two pairs of image byte arrays, a visibility
 * flag for the second pair and a localized name. Each setter raises BeforePropertyChanged with the
 * property name, stores the value, then raises PropertyChanged. Most setters skip both events when
 * the value is unchanged, but the four image setters always raise them. Image getters return the
 * shared _DummyGif array whenever the stored array is null or shorter than two bytes. Equality and
 * hash code rest on CategoryName alone, and ToString prefers LocalizedName when it has
 * non-whitespace text.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;

namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// IsReference = true makes data contract serialization keep object identity, so one instance
    /// referenced from several places in a graph comes back as one instance.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CategoryModel : IDisposable, IEquatable<CategoryModel>, INotifyPropertyChanged
    {
        private EntityType _NodeType;
        private string _CategoryName = string.Empty;
        /// <summary>
        /// The alpha channels start at 255 while the red, green and blue channels start at 0, so a
        /// new instance has a fully opaque color with every other channel at zero.
        /// </summary>
        private int _ColorA = 255;
        private int _ColorR;
        private int _ColorG;
        private int _ColorB;
        private int _TextColorA = 255;
        private int _TextColorR;
        private int _TextColorG;
        private int _TextColorB;
        /// <summary>
        /// All four image fields start as one-byte arrays. The getters treat any array shorter than
        /// two bytes like null, so a fresh model reports _DummyGif for every image until a longer
        /// array is assigned.
        /// </summary>
        private byte[] _ImageSmall = new byte[1];
        private byte[] _ImageLarge = new byte[1];
        private byte[] _Image2Small = new byte[1];
        private byte[] _Image2Large = new byte[1];
        private bool _Image2IsVisible;
        private string _LocalizedName = string.Empty;
        private bool _Disposed;

        /// <summary>
        /// Every image getter hands out this same static instance by reference, so a write into an
        /// array returned for an empty image shows up in every model that has no image of its own.
        /// </summary>
        private static readonly byte[] _DummyGif =
        {
            0x47,//G
            0x49,//I
            0x46,//F
            0x38,//8
            0x39,//9
            0x61,//a
            0x01,
            0x00,
            0x01,
            0x00,
            0x81,
            0x00,
            0x00,
            0xff,
            0xff,
            0xff,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x21,//!
            0xff,
            0x0b,
            0x4e,//N
            0x45,//E
            0x54,//T
            0x53,//S
            0x43,//C
            0x41,//A
            0x50,//P
            0x45,//E
            0x32,//2
            0x2e,//.
            0x30,//0
            0x03,
            0x01,
            0x01,
            0x00,
            0x00,
            0x21,//!
            0xf9,
            0x04,
            0x01,
            0x00,
            0x00,
            0x00,
            0x00,
            0x2c,//,
            0x00,
            0x00,
            0x00,
            0x00,
            0x01,
            0x00,
            0x01,
            0x00,
            0x00,
            0x08,
            0x04,
            0x00,
            0x01,
            0x04,
            0x04,
            0x00,
            0x3b,//;
        };

        #region NativeMembers

        /// <summary>
        /// The object initializer runs the normal setters: background red, green and blue go to 255
        /// and text red, green and blue stay 0. Both alpha channels are already 255 from their
        /// field initializers, so both colors come out fully opaque. No handler can be attached
        /// yet, so these assignments notify nobody.
        /// </summary>
        public static CategoryModel GetInstance()
        {
            var category = new CategoryModel
            {
                ColorR = 255,
                ColorG = 255,
                ColorB = 255,
                TextColorR = 0,
                TextColorG = 0,
                TextColorB = 0,
            };
            return category;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised before the backing field changes, so a handler that reads the property through
        /// the sender still sees the old value; PropertyChanged follows with the new one.
        /// </summary>
        public event PropertyChangedEventHandler BeforePropertyChanged;

        protected void NotifyBeforePropertyChanged(string info)
        {
            BeforePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public so that outside code, and Refresh, can announce a property as changed without
        /// assigning a value.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        #endregion

        #region IDisposable Member

        /// <summary>
        /// Runs the disposing path and then tells the runtime to skip the finalizer, so
        /// Dispose(false) is not called a second time for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;
        }

        ~CategoryModel()
        {
            Dispose(false);
        }
        #endregion

        [DataMember]
        public EntityType NodeType
        {
            get => _NodeType;
            set
            {
                if (_NodeType == value)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(NodeType));
                _NodeType = value;
                NotifyPropertyChanged(nameof(NodeType));
            }
        }

        [DataMember]
        public string CategoryName
        {
            get => _CategoryName;
            set
            {
                // The field is null only after a null was assigned. Example: after CategoryName =
                // null, assigning "" first resets the field to "", then finds value equal and
                // returns without events, even though the getter's result changed from null to "".
                if (_CategoryName == null)
                {
                    _CategoryName = string.Empty;
                }

                if (value == _CategoryName)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(CategoryName));
                _CategoryName = value;
                NotifyPropertyChanged(nameof(CategoryName));
            }
        }

        /// <summary>
        /// No range check is made, so any int, including negatives or values above 255, is stored
        /// and announced. The other color and text color setters follow the same compare,
        /// notify-before, store, notify-after pattern.
        /// </summary>
        [DataMember]
        public int ColorA
        {
            get => _ColorA;
            set
            {
                if (value == _ColorA)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(ColorA));
                _ColorA = value;
                NotifyPropertyChanged(nameof(ColorA));
            }
        }

        [DataMember]
        public int ColorR
        {
            get => _ColorR;
            set
            {
                if (value == _ColorR)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(ColorR));
                _ColorR = value;
                NotifyPropertyChanged(nameof(ColorR));
            }
        }

        [DataMember]
        public int ColorG
        {
            get => _ColorG;
            set
            {
                if (value == _ColorG)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(ColorG));
                _ColorG = value;
                NotifyPropertyChanged(nameof(ColorG));
            }
        }

        [DataMember]
        public int ColorB
        {
            get => _ColorB;
            set
            {
                if (value == _ColorB)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(ColorB));
                _ColorB = value;
                NotifyPropertyChanged(nameof(ColorB));
            }
        }

        [DataMember]
        public int TextColorA
        {
            get => _TextColorA;
            set
            {
                if (value == _TextColorA)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(TextColorA));
                _TextColorA = value;
                NotifyPropertyChanged(nameof(TextColorA));
            }
        }

        [DataMember]
        public int TextColorR
        {
            get => _TextColorR;
            set
            {
                if (value == _TextColorR)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(TextColorR));
                _TextColorR = value;
                NotifyPropertyChanged(nameof(TextColorR));
            }
        }

        [DataMember]
        public int TextColorG
        {
            get => _TextColorG;
            set
            {
                if (value == _TextColorG)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(TextColorG));
                _TextColorG = value;
                NotifyPropertyChanged(nameof(TextColorG));
            }
        }

        [DataMember]
        public int TextColorB
        {
            get => _TextColorB;
            set
            {
                if (value == _TextColorB)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(TextColorB));
                _TextColorB = value;
                NotifyPropertyChanged(nameof(TextColorB));
            }
        }

        /// <summary>
        /// XmlIgnore keeps the image out of XmlSerializer output, while DataMember keeps it in data
        /// contract serialization. Example: a stored new byte[1] makes the getter return _DummyGif,
        /// while a two-byte array is returned as is. Because serialization reads through this
        /// getter, an empty image is written out as the contents of _DummyGif.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public byte[] ImageSmall
        {
            get
            {

                if (_ImageSmall == null || _ImageSmall.Length < 2)
                {
                    return _DummyGif;
                }
                return _ImageSmall;
            }
            // There is no equality check: assigning even the same array raises both events. Null
            // is stored as given, and the getter then falls back to _DummyGif.
            set
            {

                NotifyBeforePropertyChanged(nameof(ImageSmall));
                _ImageSmall = value;
                NotifyPropertyChanged(nameof(ImageSmall));
            }
        }

        [XmlIgnore]
        [DataMember]
        public byte[] ImageLarge
        {
            get
            {

                if (_ImageLarge == null || _ImageLarge.Length < 2)
                {
                    return _DummyGif;
                }
                return _ImageLarge;
            }
            set
            {

                NotifyBeforePropertyChanged(nameof(ImageLarge));
                _ImageLarge = value;
                NotifyPropertyChanged(nameof(ImageLarge));
            }
        }

        /// <summary>
        /// The second image pair and Image2IsVisible follow the same rules as the first pair.
        /// CopyFrom does not copy them.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public byte[] Image2Small
        {
            get
            {

                if (_Image2Small == null || _Image2Small.Length < 2)
                {
                    return _DummyGif;
                }
                return _Image2Small;
            }
            set
            {

                NotifyBeforePropertyChanged(nameof(Image2Small));
                _Image2Small = value;
                NotifyPropertyChanged(nameof(Image2Small));
            }
        }

        [XmlIgnore]
        [DataMember]
        public byte[] Image2Large
        {
            get
            {

                if (_Image2Large == null || _Image2Large.Length < 2)
                {
                    return _DummyGif;
                }
                return _Image2Large;
            }
            set
            {

                NotifyBeforePropertyChanged(nameof(Image2Large));
                _Image2Large = value;
                NotifyPropertyChanged(nameof(Image2Large));
            }
        }

        [XmlIgnore]
        [DataMember]
        public bool Image2IsVisible
        {
            get => _Image2IsVisible;
            set
            {
                if (value == _Image2IsVisible)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(Image2IsVisible));
                _Image2IsVisible = value;
                NotifyPropertyChanged(nameof(Image2IsVisible));
            }
        }

        /// <summary>
        /// The null handling matches CategoryName. XmlIgnore means only data contract serialization
        /// carries this name.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public string LocalizedName
        {
            get => _LocalizedName;
            set
            {
                if (_LocalizedName == null)
                {
                    _LocalizedName = string.Empty;
                }

                if (value == _LocalizedName)
                {
                    return;
                }

                NotifyBeforePropertyChanged(nameof(LocalizedName));
                _LocalizedName = value;
                NotifyPropertyChanged(nameof(LocalizedName));
            }
        }

        /// <summary>
        /// Copies the node type, the name and the red, green and blue channels of both colors. It
        /// skips both alpha channels, the second image pair, Image2IsVisible and LocalizedName. The
        /// argument must not be null. Each assignment goes through the setters, so handlers run one
        /// property at a time and can see a partly copied model.
        /// </summary>
        public void CopyFrom(CategoryModel category)
        {
            NodeType = category.NodeType;
            CategoryName = category.CategoryName;
            ColorR = category.ColorR;
            ColorG = category.ColorG;
            ColorB = category.ColorB;
            TextColorR = category.TextColorR;
            TextColorG = category.TextColorG;
            TextColorB = category.TextColorB;
            // The getter returns _DummyGif rather than null, so a source with no image gives this
            // model its own copy of _DummyGif's bytes. That copy is long enough to be returned
            // directly afterwards.
            if (category.ImageSmall != null)
            {
                ImageSmall = category.ImageSmall.Clone() as byte[];
            }
            if (category.ImageLarge != null)
            {
                ImageLarge = category.ImageLarge.Clone() as byte[];
            }
        }

        /// <summary>
        /// Raises only PropertyChanged, never BeforePropertyChanged, for ImageSmall, Image2Small
        /// and Image2IsVisible, so handlers re-read those values. ImageLarge and Image2Large are
        /// not announced.
        /// </summary>
        public void Refresh()
        {
            NotifyPropertyChanged(nameof(ImageSmall));
            NotifyPropertyChanged(nameof(Image2Small));
            NotifyPropertyChanged(nameof(Image2IsVisible));
        }

        /// <summary>
        /// Example: LocalizedName "  " is whitespace, so the result is CategoryName; LocalizedName
        /// "Foo" wins over any CategoryName.
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrWhiteSpace(LocalizedName) ? CategoryName : LocalizedName;
        }

        /// <summary>
        /// Only CategoryName is compared, using ordinal string equality. Two models that differ in
        /// color, images or node type but share a name are equal, and two null names are equal as
        /// well.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is CategoryModel category))
            {
                return false;
            }

            return CategoryName == category.CategoryName;
        }

        /// <summary>
        /// This matches Equals by hashing only CategoryName, with null giving 0. CategoryName is
        /// mutable, so renaming a model held in a hash set or used as a dictionary key changes its
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return CategoryName?.GetHashCode() ?? 0;
        }

        public bool Equals(CategoryModel other)
        {
            if (other == null)
            {
                return false;
            }

            return string.Equals(CategoryName, other.CategoryName);
        }
    }
}
