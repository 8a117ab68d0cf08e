// Stands in for the anti-cheat toolkit's obscured value types (CodeStage.AntiCheat.ObscuredTypes): values kept XOR-encrypted in memory.
using System;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    static class ObscuredKey
    {
        public static int NextInt() { return RandomNumberGenerator.GetInt32(1, int.MaxValue); }
        public static long NextLong() { return ((long)NextInt() << 31) ^ NextInt(); }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
    {
        int key, hidden;

        ObscuredInt(int value) { key = ObscuredKey.NextInt(); hidden = value ^ key; }
        int Value { get { return hidden ^ key; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.Value; }
        public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.Value + 1); }
        public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.Value - 1); }

        public bool Equals(ObscuredInt other) { return Value == other.Value; }
        public override bool Equals(object obj) { return obj is ObscuredInt o ? Equals(o) : obj is int i && i == Value; }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>, IFormattable
    {
        // GetEncrypted/SetEncrypted trade values between instances, so they use one key for the type;
        // in memory each instance keeps its own key.
        const long TypeKey = 0x2C5E_71A3_9D04_B68FL;
        long key, hidden;

        ObscuredDouble(double value) { key = ObscuredKey.NextLong(); hidden = BitConverter.DoubleToInt64Bits(value) ^ key; }
        double Value { get { return BitConverter.Int64BitsToDouble(hidden ^ key); } }

        public long GetEncrypted() { return BitConverter.DoubleToInt64Bits(Value) ^ TypeKey; }

        public void SetEncrypted(long encrypted)
        {
            if (key == 0) key = ObscuredKey.NextLong();
            hidden = (encrypted ^ TypeKey) ^ key;
        }

        public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }
        public static implicit operator double(ObscuredDouble value) { return value.Value; }

        public bool Equals(ObscuredDouble other) { return Value.Equals(other.Value); }
        public override bool Equals(object obj) { return obj is ObscuredDouble o ? Equals(o) : obj is double d && d.Equals(Value); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        int key, hidden;

        ObscuredBool(bool value) { key = ObscuredKey.NextInt(); hidden = (value ? 1 : 0) ^ key; }
        bool Value { get { return (hidden ^ key) != 0; } }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.Value; }

        public bool Equals(ObscuredBool other) { return Value == other.Value; }
        public override bool Equals(object obj) { return obj is ObscuredBool o ? Equals(o) : obj is bool b && b == Value; }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        readonly char key;
        readonly char[] hidden;

        ObscuredString(string value)
        {
            key = (char)ObscuredKey.NextInt();
            hidden = value.ToCharArray();
            for (int i = 0; i < hidden.Length; i++) hidden[i] ^= key;
        }

        string Value
        {
            get
            {
                var c = (char[])hidden.Clone();
                for (int i = 0; i < c.Length; i++) c[i] ^= key;
                return new string(c);
            }
        }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value?.Value; }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.Value == b.Value);
        }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }

        public bool Equals(ObscuredString other) { return this == other; }
        public override bool Equals(object obj) { return obj is ObscuredString o ? this == o : obj is string s && s == Value; }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value; }
    }

    // The save model serializes obscured fields as their plain values.
    public class ObscuredJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type t)
        {
            return t == typeof(ObscuredInt) || t == typeof(ObscuredDouble) || t == typeof(ObscuredBool) || t == typeof(ObscuredString);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            switch (value)
            {
                case ObscuredInt i: writer.WriteValue((int)i); break;
                case ObscuredDouble d: writer.WriteValue((double)d); break;
                case ObscuredBool b: writer.WriteValue((bool)b); break;
                case ObscuredString s: writer.WriteValue((string)s); break;
                default: writer.WriteNull(); break;
            }
        }

        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
        {
            object v = reader.Value;
            if (t == typeof(ObscuredString)) return (ObscuredString)(v == null ? null : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            if (v == null) return Activator.CreateInstance(t);
            if (t == typeof(ObscuredInt)) return (ObscuredInt)Convert.ToInt32(v);
            if (t == typeof(ObscuredDouble)) return (ObscuredDouble)Convert.ToDouble(v);
            return (ObscuredBool)Convert.ToBoolean(v);
        }
    }
}
