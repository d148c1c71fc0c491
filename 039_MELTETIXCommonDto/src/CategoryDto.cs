/*
 * Serializable description of a category: a node type, a name, and fill and text colours, each
 * split into alpha, red, green and blue integer channels.
 */
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto
{
    [DataContract]
    public sealed class CategoryDto
    {
        public CategoryDto() { }

        [DataMember]
        public int NodeType { get; set; }

        [DataMember]
        public string CategoryName { get; set; }

        /// <summary>
        /// Channel values are stored as given; no range such as 0–255 is enforced here.
        /// </summary>
        [DataMember]
        public int ColorA { get; set; }

        [DataMember]
        public int ColorR { get; set; }

        [DataMember]
        public int ColorG { get; set; }

        [DataMember]
        public int ColorB { get; set; }

        [DataMember]
        public int TextColorA { get; set; }

        [DataMember]
        public int TextColorR { get; set; }

        [DataMember]
        public int TextColorG { get; set; }

        [DataMember]
        public int TextColorB { get; set; }
    }
}
