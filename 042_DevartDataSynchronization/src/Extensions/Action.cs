/*
 * Declares delegate types inside this namespace for void actions and value-returning functions
 * that take zero to three arguments.
 */
namespace Devart.Data.Synchronization.Extensions
{
	internal delegate void Action();
	internal delegate void Action<T>(T t);
	internal delegate void Action<T, U>(T t, U u);
	internal delegate void Action<T, U, V>(T t, U u, V v);
	/// <summary>
	/// Each Func variant takes its return type as the last type parameter.
	/// </summary>
	internal delegate TResult Func<TResult>();
	internal delegate TResult Func<T, TResult>(T t);
	internal delegate TResult Func<T, U, TResult>(T t, U u);
	internal delegate TResult Func<T, U, V, TResult>(T t, U u, V v);
}
