using System;

/// <summary>
/// 配列の補助
/// </summary>
public static class ArrayExtention {

	/// <summary>
	/// 条件に合う最初の要素 (なければ default)
	/// </summary>
	public static T Find<T>( T[] array, Predicate<T> match ){
		return array == null ? default(T) : Array.Find( array, match );
	}
}
