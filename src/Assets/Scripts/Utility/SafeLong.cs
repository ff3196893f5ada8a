/*
 * Stores a long shifted by a random offset chosen at construction and subtracts that offset again
 * on read, so the raw field differs from the number it represents. Arithmetic, equality and
 * hashing all work on the decoded Value.
 */
using System;
using UnityEngine;

[Serializable]
public struct SafeLong
{
	[SerializeField]
	private int offset;
	[SerializeField]
	private long value;

	public SafeLong(long value = 0)
	{
		// The int overload of Random.Range excludes its upper bound, so offsets fall between -1000
		// and 1000. Example: 50 with offset -300 stores -250, and Value returns 50.
		offset = UnityEngine.Random.Range(-1000, 1001);
		this.value = value + offset;
	}

	public long Value => value - offset;

	public void Dispose()
	{
		offset = 0;
		value = 0L;
	}

	public override string ToString()
	{
		return Value.ToString();
	}

	/// <summary>
	/// Each result gets a fresh random offset.
	/// </summary>
	public static SafeLong operator +(SafeLong i1, SafeLong i2)
	{
		return new SafeLong(i1.Value + i2.Value);
	}

	public static SafeLong operator -(SafeLong i1, SafeLong i2)
	{
		return new SafeLong(i1.Value - i2.Value);
	}

	public static SafeLong operator *(SafeLong i1, SafeLong i2)
	{
		return new SafeLong(i1.Value * i2.Value);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj.GetType() == typeof(SafeLong))
		{
			return Value == ((SafeLong)obj).Value;
		}
		if (obj.GetType() == typeof(long))
		{
			return Value == (long)obj;
		}
		if (obj.GetType() == typeof(int))
		{
			return Value == (int)obj;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return Value.GetHashCode();
	}

	public static bool operator ==(SafeLong left, SafeLong right)
	{
		return left.Value == right.Value;
	}

	public static bool operator !=(SafeLong left, SafeLong right)
	{
		return left.Value != right.Value;
	}
}
