namespace DefaultNamespace
{
    // Dotted numbers such as 1.0.2; a record, so == compares values.
    public record Version
    {
        public static readonly Version VersionZero = new Version("0.0.0");

        private readonly System.Version _numbers;

        public Version(string text)
        {
            _numbers = System.Version.Parse(text);
        }

        public override string ToString() => _numbers.ToString();
    }
}
