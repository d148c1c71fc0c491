/*
 * Names the data format that carries dragged nodes.
 */
namespace MELTETIX.Common.Infrastructure
{
	public struct DragDropDataType
	{
		public const string Node = "com.elvobex.7.node";
	}
}
