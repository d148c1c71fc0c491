/*
 * Calling Touch or Initialize runs the static constructor, which registers the resource resolver
 * once.
 */
using ResourceResolution;

namespace Bootstrap;

internal class ModuleBootstrap
{
	private static bool initialized;

	internal static void Touch()
	{
	}

	static ModuleBootstrap()
	{
		Initialize();
	}

	internal static void Initialize()
	{
		EmbeddedResourceResolver.EnsureRegistered();
	}
}
