/*
 * Removes two default RadGridView key commands from the grid it serves. Insert no longer starts a
 * new row and Delete no longer deletes rows, while every other key keeps the default commands.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
namespace Elvobex.Presentation.WPF.Module.Items
{
public class NFCustomKeyboardCommandProvider : DefaultKeyboardCommandProvider
{
private GridViewDataControl parentGrid;
private DefaultKeyboardCommandProvider defaultKeyboardProvider;
private NFCustomKeyboardCommandProvider _nfCustomKeyboardProvider;

public NFCustomKeyboardCommandProvider(GridViewDataControl grid)
            : base(grid)
{
this.parentGrid = grid;
}

public override IEnumerable<ICommand> ProvideCommandsForKey(Key key)
{
	// ToList copies the base commands so one can be removed; Remove does nothing when the command
	// is not in the list.
	var Commands=base.ProvideCommandsForKey(key).ToList();
	if(key==Key.Insert)
		Commands.Remove(RadGridViewCommands.BeginInsert);
	else if(key==Key.Delete)
		Commands.Remove(RadGridViewCommands.Delete);
 return Commands;
}
}
}	// namespace Elvobex.Presentation.WPF.Module.Items
