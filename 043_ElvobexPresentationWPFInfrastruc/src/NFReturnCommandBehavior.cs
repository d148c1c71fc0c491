/*
 * Prism command behavior for a TextBox. Pressing Return executes the command with the current text
 * as its parameter and then clears the box. DefaultTextAfterCommandExecution acts as placeholder
 * text: it is put back when the box loses focus while empty and removed when the box gains focus
 * while showing it.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;

namespace Elvobex.Presentation.WPF.Infrastructure
{
  public class NFReturnCommandBehavior : CommandBehaviorBase<TextBox>
  {
    public NFReturnCommandBehavior(TextBox textBox) : base(textBox)
    {
      // With AcceptsReturn off, Return does not insert a new line and instead reaches KeyDown as
      // the command trigger.
      textBox.AcceptsReturn = false;
      textBox.KeyDown += (s, e) => KeyPressed(e.Key);
      textBox.GotFocus += (s, e) => GotFocus();
      textBox.LostFocus += (s, e) => LostFocus();
    }

    public string DefaultTextAfterCommandExecution { get; set; }
    
    /// <summary>
    /// The parameter is set before the command runs. For example, typing "abc" and pressing Return
    /// executes with "abc" and then leaves the box empty.
    /// </summary>
    protected void KeyPressed(Key key)
    {
      if (key == Key.Return && TargetObject != null)
      {
        CommandParameter = TargetObject.Text;
        ExecuteCommand();
        ResetText();
      }
    }

    private void GotFocus()
    {
      if ((TargetObject != null) && (TargetObject.Text == DefaultTextAfterCommandExecution))
      {
        ResetText();
      }
    }

    private void ResetText()
    {
      TargetObject.Text = "";
    }

    /// <summary>
    /// This does nothing while the default text is null.
    /// </summary>
    private void LostFocus()
    {
      if ((TargetObject != null) && (string.IsNullOrEmpty(TargetObject.Text)) && (DefaultTextAfterCommandExecution != null))
      {
        TargetObject.Text = DefaultTextAfterCommandExecution;
      }
    }
  }
}
