namespace Garvanex.Controls
{
    /// <summary>One item of a lookup editor: the value stored and the text shown.</summary>
    public interface ILookupEntry
    {
        object Value { get; }

        string Text { get; }
    }
}
