/*
 * Answer to an open-project request, serialized to JSON by the processor.
 */
namespace Elvobex.Presentation.WPF.Shell.Http;

/// <summary>
///     Response of <see cref="CreateOpenProjectMessage" />
/// </summary>
internal class CreateOpenProjectResponse
{
  /// <summary>
  /// The processor fills only this field, using an empty string when no project was opened.
  /// </summary>
  public object NewProjectId;
  public object AccessStatus;
  public object OwnerId;
}
