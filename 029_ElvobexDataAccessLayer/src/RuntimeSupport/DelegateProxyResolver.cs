/*
 * Declares a resolver class with two static object slots, module and cache, and static helpers
 * taking metadata tokens, members, fields and delegate types. As written, each method body is
 * empty or returns a constant: null, zero, a default handle, or true for HasInstance. No call
 * reads or writes module or cache, so there is no shared state to keep consistent and no required
 * call order.
 */
namespace RuntimeSupport
{
    internal class DelegateProxyResolver
    {
        /// <summary>
        /// Static object slot shared across the application domain; no method here assigns it, and
        /// the ResolveType and ResolveField parameters named module hide it inside those methods.
        /// </summary>
        internal static object module;

        /// <summary>
        /// Private static slot that no method here reads or writes.
        /// </summary>
        private static object cache;

        /// <summary>
        /// The token argument is ignored; nothing is stored.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize(int typeMetadataToken) {
        }

        /// <summary>
        /// Empty instance constructor; the object it builds carries no instance state.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DelegateProxyResolver() {
        }

        /// <summary>
        /// Returns null for any module and token pair, for example token 0.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Type ResolveType(object module, int token) {
            return default;
        }

        /// <summary>
        /// Returns 0 for any member, including null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMetadataToken(object member) {
            return default;
        }

        /// <summary>
        /// Returns null for any module and token.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveField(object module, int token) {
            return default;
        }

        /// <summary>
        /// Returns null rather than a delegate of delegateType.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDelegate(global::System.Type delegateType, object method) {
            return default;
        }

        /// <summary>
        /// Assigns nothing; field, target and value are ignored.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFieldValue(object field, object target, object value) {
        }

        /// <summary>
        /// Returns true regardless of any stored object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasInstance() {
            return true;
        }

        /// <summary>
        /// Returns null, so a caller that relies on HasInstance still has to check the result.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DelegateProxyResolver GetInstance() {
            return default;
        }

        /// <summary>
        /// Empty body; nothing is prepared or cached.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Prepare() {
        }

        /// <summary>
        /// Empty body; module and cache are not cleared.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Reset() {
        }

        /// <summary>
        /// Returns default(RuntimeTypeHandle), which wraps no type, for any token.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.RuntimeTypeHandle GetTypeHandle(int token) {
            return default;
        }

        /// <summary>
        /// Returns null whatever handle is passed.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Type GetTypeFromHandle(global::System.RuntimeTypeHandle handle) {
            return default;
        }

        /// <summary>
        /// Returns null rather than value or anything derived from it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object Unwrap(object value) {
            return default;
        }
    }
}
