namespace Garvanex.Controls
{
    public class LookupEntry<T> : ILookupEntry
    {
        public LookupEntry(T value, string text)
        {
            Value = value;
            Text = text;
        }

        public T Value { get; }

        public string Text { get; }

        /// <summary>
        /// The non-generic interface exposes Value as object, for code that does not know T.
        /// </summary>
        object ILookupEntry.Value => Value;
    }
}
