/*
 * Records an authorization entry for a parent entity as a value object whose equality comes from
 * ValueObject's field comparison. All setters are private, so outside code fixes the values only
 * through the constructors; after that an instance does not change. The copy constructor places
 * the copied values under a new parent.
 */
using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.ValueObjects
{
  [DataContract]
  public class Authorization : ValueObject<Authorization>
  {
    private string credential;
    private string role;
    private string subject;

    public Authorization()
    {
      AllowedOperations = 0;
    }

    /// <summary>
    /// Role and credential default to empty strings and allowedOperations to 0 when omitted.
    /// </summary>
    public Authorization(Guid parentId, EntityType parentEntityType, AuthorizationType authorization, string subject,
      string role = "", string credential = "", int allowedOperations = 0)
      : base(parentId, parentEntityType)

    {
      Type = authorization;
      Subject = subject;
      Role = role;
      Credential = credential;
      AllowedOperations = allowedOperations;
    }

    /// <summary>
    /// Takes the parent from the arguments and everything else from the source, so one entry can be
    /// copied onto another entity.
    /// </summary>
    public Authorization(Guid parentId, EntityType parentEntityType, Authorization authorization)
      : base(parentId, parentEntityType)
    {
      Type = authorization.Type;
      Subject = authorization.Subject;
      Role = authorization.Role;
      Credential = authorization.Credential;
      AllowedOperations = authorization.AllowedOperations;
    }

    [DataMember]
    public int AllowedOperations { get; private set; }

    [DataMember]
    public string Credential
    {
      get { return credential ?? string.Empty; }
      private set { credential = value; }
    }

    [DataMember]
    public string Role
    {
      get { return role ?? string.Empty; }
      private set { role = value; }
    }

    [DataMember]
    public string Subject
    {
      get { return subject ?? string.Empty; }
      private set { subject = value; }
    }

    [DataMember]
    public AuthorizationType Type { get; private set; }

    /// <summary>
    /// Keeps the source's parent, unlike the copy constructor, which sets a new one.
    /// </summary>
    public Authorization CreateClone()
    {      
      return MemberwiseClone() as Authorization;
    }
  }
}
