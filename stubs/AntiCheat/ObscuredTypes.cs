// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): plain values with
// the same value semantics (implicit conversions both ways, ++/--, comparisons, ToString, Equals).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
	{
		/// <summary>
		/// Holds the plain value. The toolkit's obscured types keep it encrypted in memory with a
		/// crypto key and can report tampering to the toolkit's cheating detector.
		/// </summary>
		private int _value;

		private ObscuredInt(int value) { _value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value._value; }
		public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v._value + 1); }
		public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v._value - 1); }

		public bool Equals(ObscuredInt other) { return _value == other._value; }
		public override bool Equals(object obj) { return obj is ObscuredInt o ? Equals(o) : obj is int i && i == _value; }
		public override int GetHashCode() { return _value.GetHashCode(); }
		public int CompareTo(ObscuredInt other) { return _value.CompareTo(other._value); }
		public override string ToString() { return _value.ToString(); }
		public string ToString(string format) { return _value.ToString(format); }
		public string ToString(IFormatProvider provider) { return _value.ToString(provider); }
	}

	[Serializable]
	public struct ObscuredLong : IEquatable<ObscuredLong>, IComparable<ObscuredLong>
	{
		private long _value;

		private ObscuredLong(long value) { _value = value; }

		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong value) { return value._value; }
		public static ObscuredLong operator ++(ObscuredLong v) { return new ObscuredLong(v._value + 1); }
		public static ObscuredLong operator --(ObscuredLong v) { return new ObscuredLong(v._value - 1); }

		public bool Equals(ObscuredLong other) { return _value == other._value; }
		public override bool Equals(object obj) { return obj is ObscuredLong o ? Equals(o) : obj is long l && l == _value; }
		public override int GetHashCode() { return _value.GetHashCode(); }
		public int CompareTo(ObscuredLong other) { return _value.CompareTo(other._value); }
		public override string ToString() { return _value.ToString(); }
	}

	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
	{
		private float _value;

		private ObscuredFloat(float value) { _value = value; }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value._value; }
		public static ObscuredFloat operator ++(ObscuredFloat v) { return new ObscuredFloat(v._value + 1f); }
		public static ObscuredFloat operator --(ObscuredFloat v) { return new ObscuredFloat(v._value - 1f); }

		public bool Equals(ObscuredFloat other) { return _value.Equals(other._value); }
		public override bool Equals(object obj) { return obj is ObscuredFloat o ? Equals(o) : obj is float f && f.Equals(_value); }
		public override int GetHashCode() { return _value.GetHashCode(); }
		public int CompareTo(ObscuredFloat other) { return _value.CompareTo(other._value); }
		public override string ToString() { return _value.ToString(); }
		public string ToString(string format) { return _value.ToString(format); }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		private bool _value;

		private ObscuredBool(bool value) { _value = value; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value._value; }

		public bool Equals(ObscuredBool other) { return _value == other._value; }
		public override bool Equals(object obj) { return obj is ObscuredBool o ? Equals(o) : obj is bool b && b == _value; }
		public override int GetHashCode() { return _value.GetHashCode(); }
		public override string ToString() { return _value.ToString(); }
	}

	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		/// <summary>
		/// Like the other structs here, this stores the text as it is; the toolkit keeps an
		/// obscured string encrypted in memory.
		/// </summary>
		private readonly string _value;

		private ObscuredString(string value) { _value = value; }

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return value?._value; }

		public int Length => _value.Length;

		public bool Equals(ObscuredString other) { return !ReferenceEquals(other, null) && _value == other._value; }
		public override bool Equals(object obj) { return obj is ObscuredString o ? Equals(o) : obj is string s && s == _value; }
		public override int GetHashCode() { return _value.GetHashCode(); }
		public override string ToString() { return _value; }
	}
}
