/*
 * Contract for reading text one character at a time while tracking line and offset.
 */
namespace CodeTitans.Helpers
{
    internal interface IStringReader
    {
        char CurrentChar { get; }

        bool IsEmpty { get; }

        bool IsEof { get; }

        int Line { get; }

        int LineOffset { get; }

        char ReadNext();
    }
}
