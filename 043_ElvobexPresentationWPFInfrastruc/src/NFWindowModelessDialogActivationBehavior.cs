/*
 * Supplies a new NFWindowWrapper each time the base behavior needs a window.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
  public class NFWindowModelessDialogActivationBehavior : NFModelessDialogActivationBehavior
  {
    protected override INFWindow CreateWindow()
    {
      return new NFWindowWrapper();
    }
  }
}
