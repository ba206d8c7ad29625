/*
 * Result codes for string scanning: zero is success, others name the end, newline or escape
 * problem found.
 */
namespace CodeTitans.Helpers
{
    internal enum StringHelperStatusCode
    {
        Success = 0,
        UnexpectedEoF = 1,
        UnexpectedNewLine = 2,
        UnknownEscapedChar = 3,
        TooShortEscapedChar = 4,
        TooLongEscapedChar = 5,
    }
}
