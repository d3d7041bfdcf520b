// Stands in for NGUI (the UI toolkit): BetterList<T>, its growable list.
// Written for this project from its callers.
using System.Collections.Generic;

public class BetterList<T>
{
	public delegate int CompareFunc(T left, T right);

	T[] buffer = new T[8];

	public int size { get; private set; }

	public T this[int i] { get { return buffer[i]; } }

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, buffer.Length * 2);
		buffer[size++] = item;
	}

	public void Clear() { size = 0; }

	public T[] ToArray()
	{
		T[] array = new T[size];
		System.Array.Copy(buffer, array, size);
		return array;
	}

	/// Sorts in place; items the comparer finds equal keep their order.
	public void Sort(CompareFunc comparer)
	{
		for (int i = 1; i < size; ++i)
		{
			T item = buffer[i];
			int j = i - 1;
			for (; j >= 0 && comparer(buffer[j], item) > 0; --j) buffer[j + 1] = buffer[j];
			buffer[j + 1] = item;
		}
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}
}
