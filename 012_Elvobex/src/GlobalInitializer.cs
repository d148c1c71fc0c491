/*
 * First use of this class registers the embedded resource resolver.
 */
using ResourceResolution;

internal class GlobalInitializer
{
	static GlobalInitializer()
	{
		EmbeddedResourceResolver.EnsureRegistered();
	}
}
