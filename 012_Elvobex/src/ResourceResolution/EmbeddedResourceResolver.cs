/*
 * Serves manifest resources from a second assembly when the runtime cannot find them.
 * EnsureRegistered creates one instance, and its constructor hooks AppDomain.ResourceResolve.
 * OnResourceResolve calls LoadResources on first use, then returns resourceAssembly when the
 * requested name is in resourceNames, or null otherwise. GetManifestResourceNames merges both
 * assemblies' names, but only for the assembly found through a fixed type token. NativeBuffer
 * holds raw-memory helpers and reads length-prefixed byte blocks from a storage object by offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MetadataAccess;
using StringProtection;

namespace ResourceResolution;

internal partial class EmbeddedResourceResolver
{
	internal partial class NativeBuffer
	{
		/// <summary>
		/// On little-endian hosts this reads four bytes at once whatever length is. Otherwise it
		/// assembles length bytes low byte first, so 0x34,0x12 with length 2 gives 0x1234. Lengths
		/// outside 1 to 4 return 0.
		/// </summary>
		private static unsafe uint ReadUInt32(void* data, uint length)
		{
			uint value = 0u;
			if (BitConverter.IsLittleEndian)
			{
				value = *(uint*)data;
			}
			else
			{
				byte* bytes = (byte*)data;
				switch (length)
				{
				case 4u:
					value = bytes[0] | (uint)bytes[1] << 8 | (uint)bytes[2] << 16 | (uint)bytes[3] << 24;
					break;
				case 3u:
					value = bytes[0] | (uint)bytes[1] << 8 | (uint)bytes[2] << 16;
					break;
				case 2u:
					value = bytes[0] | (uint)bytes[1] << 8;
					break;
				case 1u:
					value = *bytes;
					break;
				}
			}
			return value;
		}

		/// <summary>
		/// Stops at the first differing byte; a zero length counts as equal.
		/// </summary>
		private static unsafe bool BytesEqual(void* left, void* right, uint length)
		{
			bool equal = true;
			for (uint index = 0u; equal && index < length; index++)
			{
				equal = ((byte*)left)[index] == ((byte*)right)[index];
			}
			return equal;
		}

		private static unsafe void Fill(void* destination, byte value, uint length)
		{
			for (uint index = 0u; index < length; index++)
			{
				((byte*)destination)[index] = value;
			}
		}

		private static unsafe void CopyBytes(void* destination, void* source, uint length)
		{
			for (uint index = 0u; index < length; index++)
			{
				((byte*)destination)[index] = ((byte*)source)[index];
			}
		}

		/// <summary>
		/// On little-endian hosts it copies whole 4-byte words, even when length is 0 to 4. Both
		/// buffers need room up to length rounded up to a multiple of 4, with at least 4 bytes.
		/// </summary>
		private static unsafe void CopyBlock(byte* destination, byte* source, uint length)
		{
			byte* end;
			if (BitConverter.IsLittleEndian)
			{
				if (length < 5u)
				{
					*(int*)destination = (int)(*(uint*)source);
					return;
				}
				end = destination + length;
				while (destination < end)
				{
					*(int*)destination = (int)(*(uint*)source);
					destination += 4;
					source += 4;
				}
				return;
			}
			// Both big-endian branches copy forward one byte at a time.
			if (length > 8u && source + length < destination)
			{
				CopyBytes(destination, source, length);
				return;
			}
			byte* last = destination + length;
			while (destination < last)
			{
				*destination = *source;
				destination++;
				source++;
			}
		}

		public static uint ReadLength(object storage, uint offset)
		{
			return ReadStorageValue(storage, offset, ValueKind.UInt32);
		}

		/// <summary>
		/// Resolves a type by metadata token and takes a method name from StringTable. It then
		/// invokes that static method with data as its single byte[] argument and returns the
		/// result as is.
		/// </summary>
		internal static object Decode(object data)
		{
			Type decoderType = Type.GetTypeFromHandle(ResolveTypeHandle(16777272));
			object methodName = GetString(574);
			Type[] parameterTypes = new Type[1] { typeof(byte[]) };
			return InvokeMethod(decoderType.GetMethod((string)methodName, parameterTypes), null, new object[1] { data });
		}

		/// <summary>
		/// Returns null, not an empty array, when the stored length is 0; otherwise it allocates
		/// exactly that many bytes and fills them from storage at offset.
		/// </summary>
		public static byte[] ReadBytes(object storage, uint offset)
		{
			uint length = GetLength(storage, offset);
			byte[] result = null;
			if (length != 0)
			{
				result = new byte[length];
				ReadInto(storage, offset, result);
			}
			return result;
		}

		internal static RuntimeTypeHandle ResolveTypeHandle(int token)
		{
			return MetadataTokenResolver.ResolveTypeHandle(token);
		}

		internal static object GetString(int index)
		{
			return StringTable.GetString(index);
		}

		internal static object InvokeMethod(object method, object target, object arguments)
		{
			return ((MethodBase)method).Invoke(target, (object[])arguments);
		}

		internal static uint GetLength(object storage, uint offset)
		{
			return ReadLength(storage, offset);
		}

		internal static uint ReadInto(object storage, uint offset, object buffer)
		{
			return ReadStorageBytes(storage, offset, buffer);
		}
	}

	/// <summary>
	/// Holds no names until LoadResources runs; OnResourceResolve compares entries with ordinal,
	/// case-sensitive equality.
	/// </summary>
	private static object resourceNames = new string[0];

	private static object resourceAssembly = null;

	/// <summary>
	/// Guards the LoadResources calls in GetManifestResourceNames and OnResourceResolve.
	/// </summary>
	private static bool resourcesLoaded = false;

	/// <summary>
	/// Set before the instance is created, so a reentrant EnsureRegistered call cannot hook the
	/// event twice.
	/// </summary>
	private static bool registered = false;

	internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}

	internal static string[] GetManifestResourceNames(object assembly)
	{
		// Only the assembly that declares the type behind this token gets merged names; any other
		// assembly is passed straight through.
		if ((Assembly)assembly == Type.GetTypeFromHandle(MetadataTokenResolver.ResolveTypeHandle(33554546)).Assembly)
		{
			if (!resourcesLoaded)
			{
				LoadResources();
			}
			List<string> list = new List<string>();
			list.AddRange(((Assembly)assembly).GetManifestResourceNames());
			// The assembly's own names come first, then resourceAssembly's, with duplicates kept.
			list.AddRange(((Assembly)resourceAssembly).GetManifestResourceNames());
			return list.ToArray();
		}
		return ((Assembly)assembly).GetManifestResourceNames();
	}

	private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
	{
		if (!resourcesLoaded)
		{
			LoadResources();
		}
		string name = args.Name;
		// Linear scan; a match returns resourceAssembly, and the null result lets the runtime keep
		// looking or fail the lookup.
		for (int i = 0; i < ((Array)resourceNames).Length; i++)
		{
			if ((string)((object[])resourceNames)[i] == name)
			{
				return (Assembly)resourceAssembly;
			}
		}
		return null;
	}

	public EmbeddedResourceResolver()
	{
		// Each constructed instance adds one more handler, so creation goes through
		// EnsureRegistered.
		AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
	}

	internal static void EnsureRegistered()
	{
		if (!registered)
		{
			registered = true;
			new EmbeddedResourceResolver();
		}
	}

	internal static object GetResourceNamesOf(object assembly)
	{
		return ((Assembly)assembly).GetManifestResourceNames();
	}

	internal static bool IsAvailable()
	{
		// Always returns true.
		return null == null;
	}

	internal static object GetNull()
	{
		return null;
	}

	/// <summary>
	/// This and the following members are one-line casts over Assembly, Stream, MemoryStream and
	/// StringTable.ByteReader; an argument of the wrong type throws InvalidCastException.
	/// </summary>
	internal static object GetResourceStream(object assembly, object name)
	{
		return ((Assembly)assembly).GetManifestResourceStream((string)name);
	}

	internal static object ReadNext(object reader)
	{
		return ((StringTable.ByteReader)reader).ReadNext();
	}

	internal static void SetPosition(object stream, long position)
	{
		((Stream)stream).Position = position;
	}

	internal static long GetLength(object stream)
	{
		return ((Stream)stream).Length;
	}

	internal static object ReadBytes(object reader, int count)
	{
		return ((StringTable.ByteReader)reader).ReadBytes(count);
	}

	internal static object Decode(object data)
	{
		return NativeBuffer.Decode(data);
	}

	internal static void CopyStream(object source, object destination)
	{
		((Stream)source).CopyTo((Stream)destination);
	}

	internal static void DisposeObject(object value)
	{
		((IDisposable)value).Dispose();
	}

	internal static object ToArray(object stream)
	{
		return ((MemoryStream)stream).ToArray();
	}

	internal static void DisposeStream(object stream)
	{
		((Stream)stream).Dispose();
	}

	internal static object ReadByteArray(object storage, uint offset)
	{
		// Delegates to NativeBuffer.ReadBytes, so a stored length of 0 yields null.
		return NativeBuffer.ReadBytes(storage, offset);
	}
}
