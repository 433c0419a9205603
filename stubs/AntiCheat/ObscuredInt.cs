// Stand-in for the Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): an int that is
// kept in memory XOR-ed with a per-value random key, so the plain number is not stored as is. It converts
// to and from int implicitly, so arithmetic and comparisons go through int. (The game's own ObscuredPrefs
// namespace is not part of this stand-in.)
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private static readonly Random _keys = new Random();

        private int _key;
        private int _hiddenValue;

        private ObscuredInt(int value)
        {
            lock (_keys)
            {
                _key = _keys.Next(1, int.MaxValue);
            }
            _hiddenValue = value ^ _key;
        }

        private int Value
        {
            get { return _hiddenValue ^ _key; }
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Value;
        }

        public bool Equals(ObscuredInt other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && Equals((ObscuredInt)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
