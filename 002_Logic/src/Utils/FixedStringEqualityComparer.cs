using System;
using System.Collections.Generic;

/// <summary>
/// Compares strings by their characters only, the same on every device and culture.
/// </summary>
public class FixedStringEqualityComparer : IEqualityComparer<string>
{
	public bool Equals(string x, string y)
	{
		return string.Equals(x, y, StringComparison.Ordinal);
	}

	public int GetHashCode(string obj)
	{
		return StringComparer.Ordinal.GetHashCode(obj);
	}
}
