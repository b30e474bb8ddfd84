// Replacement for CodeStage Anti-Cheat Toolkit's obscured types: each keeps its value masked with a
// random key, converts implicitly to and from its plain type, and prints the plain value.
using System;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	static class Keys
	{
		static readonly Random rng = new Random();
		public static int Next() => rng.Next(1, int.MaxValue);
	}

	/// <summary>
	/// Unlike the toolkit's ObscuredInt, which also keeps a decoy plain copy so
	/// ObscuredCheatingDetector can notice a memory edit, this struct holds only the masked value
	/// and its key, so no edit is ever reported.
	/// </summary>
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		int key, hidden;
		ObscuredInt(int value) { key = Keys.Next(); hidden = value ^ key; }
		int Plain => hidden ^ key;
		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
		public static implicit operator int(ObscuredInt value) => value.Plain;
		public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt(value.Plain + 1);
		public static ObscuredInt operator --(ObscuredInt value) => new ObscuredInt(value.Plain - 1);
		public bool Equals(ObscuredInt other) => Plain == other.Plain;
		public override bool Equals(object obj) => obj is ObscuredInt o && Equals(o) || obj is int i && i == Plain;
		public override int GetHashCode() => Plain.GetHashCode();
		public override string ToString() => Plain.ToString();
		public string ToString(string format) => Plain.ToString(format);
	}

	public struct ObscuredFloat : IEquatable<ObscuredFloat>
	{
		int key, hidden;
		ObscuredFloat(float value) { key = Keys.Next(); hidden = BitConverter.SingleToInt32Bits(value) ^ key; }
		float Plain => BitConverter.Int32BitsToSingle(hidden ^ key);
		public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
		public static implicit operator float(ObscuredFloat value) => value.Plain;
		public static ObscuredFloat operator ++(ObscuredFloat value) => new ObscuredFloat(value.Plain + 1);
		public static ObscuredFloat operator --(ObscuredFloat value) => new ObscuredFloat(value.Plain - 1);
		public bool Equals(ObscuredFloat other) => Plain == other.Plain;
		public override bool Equals(object obj) => obj is ObscuredFloat o && Equals(o) || obj is float f && f == Plain;
		public override int GetHashCode() => Plain.GetHashCode();
		public override string ToString() => Plain.ToString();
		public string ToString(string format) => Plain.ToString(format);
	}

	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		int key, hidden;
		ObscuredBool(bool value) { key = Keys.Next(); hidden = (value ? 1 : 0) ^ key; }
		bool Plain => (hidden ^ key) == 1;
		public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
		public static implicit operator bool(ObscuredBool value) => value.Plain;
		public bool Equals(ObscuredBool other) => Plain == other.Plain;
		public override bool Equals(object obj) => obj is ObscuredBool o && Equals(o) || obj is bool b && b == Plain;
		public override int GetHashCode() => Plain.GetHashCode();
		public override string ToString() => Plain.ToString();
	}

	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		readonly char key;
		readonly char[] hidden;
		ObscuredString(string value)
		{
			key = (char)Keys.Next();
			hidden = value.Select(c => (char)(c ^ key)).ToArray();
		}
		string Plain => new string(hidden.Select(c => (char)(c ^ key)).ToArray());
		public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
		public static implicit operator string(ObscuredString value) => value?.Plain;
		public static bool operator ==(ObscuredString a, ObscuredString b) => a?.Plain == b?.Plain;
		public static bool operator !=(ObscuredString a, ObscuredString b) => !(a == b);
		public bool Equals(ObscuredString other) => this == other;
		public override bool Equals(object obj) => obj is ObscuredString o ? this == o : obj is string s && s == Plain;
		public override int GetHashCode() => Plain.GetHashCode();
		public override string ToString() => Plain;
		public int Length => hidden.Length;
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>Stand-in: keeps the callback; nothing here edits memory, so no cheat is ever seen.</summary>
	public class ObscuredCheatingDetector
	{
		public static Action callback;
		public static void StartDetection(Action onDetected) => callback = onDetected;
	}
}
