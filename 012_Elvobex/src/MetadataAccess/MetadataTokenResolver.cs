/*
 * Turns metadata tokens into runtime type and field handles for the module that declares this
 * class. The static constructor first registers the embedded resource resolver. It then stores
 * that module's handle in moduleHandle, so every resolve call looks tokens up against it.
 */
using System;
using System.Reflection;
using ResourceResolution;

namespace MetadataAccess;

internal class MetadataTokenResolver
{
	internal static ModuleHandle moduleHandle;

	internal static object instance;

	internal static RuntimeTypeHandle ResolveTypeHandle(int token)
	{
		return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
	}

	internal static RuntimeFieldHandle ResolveFieldHandle(int token)
	{
		return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
	}

	static MetadataTokenResolver()
	{
		EmbeddedResourceResolver.EnsureRegistered();
		// Only index 0 of the assembly's modules is taken, so tokens resolve against the first
		// module alone.
		moduleHandle = GetModuleHandle(((object[])GetModules(GetTypeFromHandle(typeof(MetadataTokenResolver).TypeHandle).Assembly))[0]);
	}

	internal static bool IsInstanceMissing()
	{
		return instance == null;
	}

	internal static MetadataTokenResolver GetInstance()
	{
		return (MetadataTokenResolver)instance;
	}

	internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}

	internal static object GetModules(object assembly)
	{
		return ((Assembly)assembly).GetModules();
	}

	internal static ModuleHandle GetModuleHandle(object module)
	{
		return ((Module)module).ModuleHandle;
	}
}
