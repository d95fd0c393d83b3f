/*
 * Delegate shapes: ForwardAction<T> returns a T, BackwardAction<T> takes a T of the same type, and
 * ForwardOnlyAction neither takes nor returns one.
 */
namespace Chronos
{
	public delegate void BackwardAction<T>(T transfer);

	public delegate T ForwardAction<T>();

	public delegate void ForwardOnlyAction();
}
