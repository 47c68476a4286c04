/*
 * Keeps the latest `size` items in a ring buffer. Capacity is rounded up to a power of two so that
 * every index wraps with `& mask` instead of modulo. Add writes at `tail` and drops the oldest
 * item once `count` exceeds `size`. The indexer and `Head` count forward from the oldest item;
 * `Tail` counts from the newest.
 */
using UnityEngine;

public class HistoryBuffer<T>
{
	public HistoryBuffer(int size)
	{
		var algnSize = Pow2((uint)(size));
		buffer = new T[algnSize];
		this.head = 0;
		this.tail = 0;
		this.size = size;
		this.mask = algnSize - 1;
		this.count = 0;
	}
	
	/// <summary>
	/// Index 0 is the oldest item. `i` is not checked against `count`.
	/// </summary>
	public T this[int i] {
		set {
			buffer[(head + i) & mask] = value;
		}
		get {
			return buffer[(head + i) & mask];
		}
	}

	public int Count()
	{
		return count;
	}
	
	public int Size()
	{
		return size;
	}
	
	public T Head(int offset = 0)
	{
		return buffer[(head+offset)&mask];
	}
	
	public T Tail(int offset = 0)
	{
		// `tail` points one past the newest item, so offset 0 reads the newest; with `tail` 0 and
		// `mask` 7, (0-1)&7 wraps to slot 7.
		return buffer[(tail-1+offset)&mask];
	}
	
	public void Head(T value, int offset = 0)
	{
		buffer[(head+offset)&mask] = value;
	}
	
	public void Tail(T value, int offset = 0)
	{
		buffer[(tail-1+offset)&mask] = value;
	}
	
	/// <summary>
	/// 与えられた数値以上で最小の２のべき乗を返す。
	///
	/// 例：
	/// 30   なので32を返す
	/// 200  なので256を返す
	/// 4096 なので4096を返す
	/// </summary>
	/// <param name='n'>
	/// Numerical.
	/// </param>
	private static int Pow2(uint n)
	{
		// Decrementing first keeps exact powers unchanged: 30 becomes 29 (five bits), giving 31+1
		// = 32; 32 becomes 31, also five bits, so 32 is returned.
		n--;
		int result = 0;
		for (; n != 0; n >>= 1)
		{
			result = (result << 1) + 1;
		}
		return result + 1;
	}
	
	public void Add(T elem)
	{
		this.buffer[tail] = elem;
		this.tail = (tail + 1) & mask;
		this.count++;
		// If capacity equals `size`, the slot just written was the oldest, and Remove then drops
		// it by advancing `head`, so `count` stays at `size`.
		if (count > size)
		{
			Remove();
		}
	}
	
	public void Remove()
	{
		if (count > 0)
		{
			this.head = (head + 1) & mask;
			this.count--;
		}
	}
	
	public void Clear()
	{
		// Only the indexes reset; old elements stay in the array until overwritten.
		this.head = this.tail = this.count = 0;
	}
	
	private T[] buffer;
	private int head;
	private int tail;
	private int size;
	private int mask;
	private int count;
}
