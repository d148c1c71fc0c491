/*
 * Enumerates database object kinds, distinguishing internal triggers from ordinary ones.
 */
namespace Devart.Data.Synchronization
{
	internal enum DatabaseObjectType
	{
		Table,
		Trigger,
		InternalTrigger,
		Procedure,
		Sequence,
		Function
	}
}
