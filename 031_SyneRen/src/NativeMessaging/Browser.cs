/*
 * Identifies three browsers with single-bit values 1, 2 and 4.
 */
namespace NativeMessaging
{
	public enum Browser
	{
		Edge = 1,
		Chrome = 2,
		Firefox = 4
	}
}
