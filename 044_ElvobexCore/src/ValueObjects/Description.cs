/*
 * Carries four texts (Title, Remarks, Text1 and Text2) that never read back as null. It can be
 * built from strings or copied from another instance, cloned shallowly, and rendered as a
 * pipe-joined string.
 */
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.ValueObjects
{
    [DataContract]
    public sealed class Description : ValueObject<Description>
    {
        private string remarks;
        private string text1;
        private string text2;
        private string title;

        #region Constructors

        public Description()
        {
            Title = string.Empty;
            Remarks = string.Empty;
            Text1 = string.Empty;
            Text2 = string.Empty;
        }

        public Description(string title, string remarks = "", string text1 = "", string text2 = "")
        {
            Title = title;
            Remarks = remarks;
            Text1 = text1;
            Text2 = text2;
        }

        public Description(Description description)
        {
            Title = description.Title;
            Remarks = description.Remarks;
            Text1 = description.Text1;
            Text2 = description.Text2;
        }

        #endregion Constructors

        [DataMember]
        public string Remarks { get => remarks ?? string.Empty; set => remarks = value; }

        [DataMember]
        public string Text1 { get => text1 ?? string.Empty; set => text1 = value; }

        [DataMember]
        public string Text2 { get => text2 ?? string.Empty; set => text2 = value; }

        [DataMember]
        public string Title { get => title ?? string.Empty; set => title = value; }

        /// <summary>
        /// Makes a shallow copy. Strings are immutable, so the clone is independent of the
        /// original.
        /// </summary>
        public Description CreateClone() => MemberwiseClone() as Description;

        /// <summary>
        /// Joins the values with "|" in the order Title, Remarks, Text1, Text2; for example, title
        /// "A" with the rest empty gives "A|||". A "|" inside a value is not escaped.
        /// </summary>
        public override string ToString() => Title + "|" + Remarks + "|" + Text1 + "|" + Text2;
    }
}
