// Stand-in for M4u (MVVM for Unity)'s M4uProperty<T>: a bindable value that keeps what is set on it.
namespace M4u
{
	public class M4uProperty<T>
	{
		public M4uProperty() { }

		public M4uProperty(T value) { Value = value; }

		public T Value { get; set; }
	}
}
