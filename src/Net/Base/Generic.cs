using System;
using System.Reflection;

namespace Net
{
	/// <summary>
	/// Looks constructors up by the generic argument types, not the runtime types of the arguments,
	/// so each P must name the constructor's declared parameter type exactly.
	/// </summary>
	public static class Generic
	{
		//=========================================================================
		/// <summary>
		/// 与えられた引数から、ジェネリッククラスを構築します
		/// </summary>
		/// <typeparam name="T">Construct対象のジェネリッククラス</typeparam>
		/// <typeparam name="P1">コンストラクタに渡す引数</typeparam>
		/// <param name="p1">コンストラクタに渡す引数</param>
		/// <returns>T型の構築済みインスタンス</returns>
		public static T Construct<T, P1>(params P1[] p1)
		{
			// Looks for a constructor taking a single P1[]. GetConstructor returns null if no
			// public one matches, and the Invoke call then throws NullReferenceException.
			// Exceptions thrown by the constructor arrive wrapped in TargetInvocationException.
			return (T)(typeof(T).GetConstructor(new Type[] { typeof(P1[]) }).Invoke(new object[] { p1 }));
		}

		/// <summary>
		/// 与えられた引数から、ジェネリッククラスを構築します
		/// </summary>
		/// <typeparam name="T">Construct対象のジェネリッククラス</typeparam>
		/// <returns>T型の構築済みインスタンス</returns>
		public static T Construct<T>()
			where T : new()
		{
			return new T();
		}

		/// <summary>
		/// 与えられた引数から、ジェネリッククラスを構築します
		/// </summary>
		/// <typeparam name="T">Construct対象のジェネリッククラス</typeparam>
		/// <typeparam name="P1">コンストラクタに渡す引数</typeparam>
		/// <param name="p1">コンストラクタに渡す引数</param>
		/// <returns>T型の構築済みインスタンス</returns>
		public static T Construct<T, P1>(P1 p1)
		{
			// Same lookup with one P1 parameter, so a derived argument still selects the
			// constructor declared with P1.
			return (T)(typeof(T).GetConstructor(new Type[] { typeof(P1) }).Invoke(new object[] { p1 }));
		}

		/// <summary>
		/// 与えられた引数から、ジェネリッククラスを構築します
		/// </summary>
		/// <typeparam name="T">Construct対象のジェネリッククラス</typeparam>
		/// <typeparam name="P1">コンストラクタに渡す引数</typeparam>
		/// <typeparam name="P2">コンストラクタに渡す引数</typeparam>
		/// <param name="p1">コンストラクタに渡す引数</param>
		/// <param name="p2">コンストラクタに渡す引数</param>
		/// <returns>T型の構築済みインスタンス</returns>
		public static T Construct<T, P1, P2>(P1 p1, P2 p2)
		{
			return (T)(typeof(T).GetConstructor(new Type[] { typeof(P1), typeof(P2) }).Invoke(new object[] { p1, p2 }));
		}


		/// <summary>
		/// 与えられた引数から、ジェネリッククラスを構築します
		/// </summary>
		/// <typeparam name="T">Construct対象のジェネリッククラス</typeparam>
		/// <typeparam name="P1">コンストラクタに渡す引数</typeparam>
		/// <typeparam name="P2">コンストラクタに渡す引数</typeparam>
		/// <typeparam name="P3">コンストラクタに渡す引数</typeparam>
		/// <param name="p1">コンストラクタに渡す引数</param>
		/// <param name="p2">コンストラクタに渡す引数</param>
		/// <param name="p3">コンストラクタに渡す引数</param>
		/// <returns>T型の構築済みインスタンス</returns>
		public static T Construct<T, P1, P2, P3>(P1 p1, P2 p2, P3 p3)
		{
			return (T)(typeof(T).GetConstructor(new Type[] { typeof(P1), typeof(P2), typeof(P3) }).Invoke(new object[] { p1, p2, p3 }));
		}
	}
}
