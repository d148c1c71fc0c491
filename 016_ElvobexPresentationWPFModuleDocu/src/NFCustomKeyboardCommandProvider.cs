/*
 * Keyboard command provider for the file pool grid that keeps every default key command except
 * two. Insert no longer runs the grid's own row-insert command, and Delete no longer runs its
 * delete command.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    public class NFCustomKeyboardCommandProvider : DefaultKeyboardCommandProvider
    {
        GridViewDataControl parentGrid;
        DefaultKeyboardCommandProvider defaultKeyboardProvider;
        NFCustomKeyboardCommandProvider _nfCustomKeyboardProvider;

        public NFCustomKeyboardCommandProvider(GridViewDataControl grid)
            : base(grid)
        {
            parentGrid = grid;
        }

        public override IEnumerable<ICommand> ProvideCommandsForKey(Key key)
        {
            // The base commands are copied into a list so single entries can be removed; all other
            // keys pass through unchanged.
            List<ICommand> commands = base.ProvideCommandsForKey(key).ToList();
            if (key == Key.Insert)
            {
                commands.Remove(RadGridViewCommands.BeginInsert);
            }
            else if (key == Key.Delete)
            {
                commands.Remove(RadGridViewCommands.Delete);
            }
            return commands;
        }

    }
}
