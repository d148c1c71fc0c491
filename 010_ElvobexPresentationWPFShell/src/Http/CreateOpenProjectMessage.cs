/*
 * Maps a Hashtable of create-or-open arguments onto fields that the processor hands to the COM
 * API's CreateOpenProject. Values stay raw objects until the call is made, and are then cast to
 * string, so each must be a string or null.
 */
using System.Collections;
using System.Collections.Generic;

namespace Elvobex.Presentation.WPF.Shell.Http;

/// <summary>
///     Message to create or open a project
/// </summary>
internal class CreateOpenProjectMessage
{
  /// <summary>
  /// Kept untyped; the processor casts each of these to string, which throws if the sender stored
  /// another type under the key.
  /// </summary>
  public object RepositoryId;
  public object ProjectId;
  public object ExternalContextId;
  public object ExternalContextString;
  public object Name;
  public bool SingleProjectMode;
  public object ProjectTemplate;
  public bool FilesInFilesystem;
  public object FilesBasePath;
  public object UserId;
  public object GroupId;
  public object UserName;
  public object GroupName;
  public bool ShowSharedProjects;

  /// <summary>
  ///     Create object from a message object
  /// </summary>
  /// <param name="obj"></param>
  /// <returns></returns>
  public static CreateOpenProjectMessage FromMessage(object obj)
  {
    // A missing key reads as null from the Hashtable, so the bool? cast turns it into false; a
    // non-bool value throws InvalidCastException.
    if (obj is Hashtable hashtable)
      return new CreateOpenProjectMessage
      {
        RepositoryId = hashtable["RepositoryId"],
        ProjectId = hashtable["ProjectId"],
        ExternalContextId = hashtable["ExternalContextId"],
        ExternalContextString = hashtable["ExternalContextString"],
        Name = hashtable["Name"],
        SingleProjectMode = ((bool?) hashtable["SingleProjectMode"]).GetValueOrDefault(),
        ProjectTemplate = hashtable["ProjectTemplate"],
        FilesBasePath = hashtable["FilesBasePath"],
        FilesInFilesystem = ((bool?) hashtable["FilesInFilesystem"]).GetValueOrDefault(),
        UserId = hashtable["UserId"],
        GroupId = hashtable["GroupId"],
        UserName = hashtable["UserName"],
        GroupName = hashtable["GroupName"],
        ShowSharedProjects = ((bool?) hashtable["ShowSharedProjects"]).GetValueOrDefault()
      };
    // Input that is not a Hashtable gives null, and the open request is left without output.
    return null;
  }
}
