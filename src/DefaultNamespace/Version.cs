using System.Linq;

namespace DefaultNamespace
{
    // A version of the game: dotted numbers such as 1.0.2, read from Version.txt or the server.
    public class Version
    {
        public static readonly Version VersionZero = new Version("0.0.0");

        private readonly int[] _numbers;

        public Version(string text)
        {
            _numbers = text.Trim().Split('.').Select(int.Parse).ToArray();
        }

        public override string ToString()
        {
            return string.Join(".", _numbers);
        }

        public override bool Equals(object obj)
        {
            return obj is Version other && _numbers.SequenceEqual(other._numbers);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public static bool operator ==(Version a, Version b)
        {
            return Equals(a, b);
        }

        public static bool operator !=(Version a, Version b)
        {
            return !Equals(a, b);
        }
    }
}
