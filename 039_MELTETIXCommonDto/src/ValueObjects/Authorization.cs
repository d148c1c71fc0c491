/*
 * Holds one access rule attached to a parent entity: a type, a subject, an optional role and
 * credential, and an int of allowed operations. Every setter is private, so the constructors fix
 * the values. The constructors also pass the parent id and entity type to the base class. The copy
 * constructor reuses another rule's values under a new parent.
 */
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using System;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto.ValueObjects
{
    [DataContract]
    public class Authorization : ValueObject<Authorization>
    {
        /// <summary>
        /// A null in any of these fields reads as an empty string through its getter.
        /// </summary>
        private string subject;
        private string role;
        private string credential;

        public Authorization()
        {
            AllowedOperations = 0;
        }

        public Authorization(Guid parentId, EntityType parentEntityType, AuthorizationType authorization, string subject, string role = "", 
            string credential = "", int allowedOperations = 0)
            : base(parentId, parentEntityType)
        {
            Type = authorization;
            Subject = subject;
            Role = role;
            Credential = credential;
            AllowedOperations = allowedOperations;
        }

        /// <summary>
        /// Takes every value from the given authorization but uses the parentId and
        /// parentEntityType passed in, so one rule can be attached to a different entity.
        /// </summary>
        public Authorization(Guid parentId, EntityType parentEntityType, Authorization authorization)
            : base (parentId, parentEntityType)
        {
            Type = authorization.Type;
            Subject = authorization.Subject;
            Role = authorization.Role;
            Credential = authorization.Credential;
            AllowedOperations = authorization.AllowedOperations;
        }

        #region props

        [DataMember]
        public AuthorizationType Type { get; private set; }

        [DataMember]
        public string Subject
        {
            get { return subject ?? string.Empty; }
            private set { subject = value; }
        }

        [DataMember]
        public string Role
        {
            get { return role ?? string.Empty; }
            private set { role = value; }
        }

        [DataMember]
        public string Credential
        {
            get { return credential ?? string.Empty; }
            private set { credential = value; }
        }

        [DataMember]
        public int AllowedOperations { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// MemberwiseClone copies every field, inherited ones included, and keeps the runtime type,
        /// so the as cast also succeeds for derived classes.
        /// </summary>
        public Authorization CreateClone()
        {
            return MemberwiseClone() as Authorization;
        }

        #endregion
    }
}
