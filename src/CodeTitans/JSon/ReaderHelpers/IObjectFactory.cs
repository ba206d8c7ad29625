using System.Collections.Generic;

namespace CodeTitans.JSon.ReaderHelpers {
    /// <summary>
    /// Describes an object factory which constructs the result object during JSON unserialization.
    /// </summary>
    internal interface IObjectFactory {
        /// <summary>
        /// Creates an array.
        /// </summary>
        object CreateArray(List<object> data);
        /// <summary>
        /// creates an object.
        /// </summary>
        object CreateObject(Dictionary<string, object> data);
        /// <summary>
        /// Creates a keyword.
        /// </summary>
        object CreateKeyword(TokenDataString keyword);
        /// <summary>
        /// Creates a string.
        /// </summary>
        object CreateString(string data);
        /// <summary>
        /// Creates the decimal positive integer.
        /// </summary>
        object CreateDecimal(long data);

        /// <summary>
        /// Creates the decimal positive integer.
        /// </summary>
        object CreateDecimal(ulong data);

        /// <summary>
        /// Creates the decimal.
        /// </summary>
        object CreateDecimal(double data);
    }
}
