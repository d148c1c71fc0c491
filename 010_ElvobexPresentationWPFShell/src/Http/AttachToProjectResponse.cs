/*
 * Holds the result code that answers an attach request, sent back as JSON.
 */
using Elvobex.Presentation.WPF.Shell.Code.Extentions;

namespace Elvobex.Presentation.WPF.Shell.Http;

/// <summary>
///     Response of <see cref="AttachToProjectMessage" />
/// </summary>
public class AttachToProjectResponse
{
  /// <summary>
  /// Either the COM call's return value or the HResult of the exception it threw.
  /// </summary>
  public int HResult { get; set; }
}
