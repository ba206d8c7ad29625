/*
 * Declares fastJSON's string serialize and deserialize delegates, a struct pairing a member name
 * with a Reflection.GenericGetter, and combinable property flags.
 */
using System;

namespace fastJSON
{
    public delegate string Serialize(object data);
    public delegate object Deserialize(string data);

    /// <summary>
    /// Getter声明
    /// </summary>
    internal struct Getters
    {
        public string Name;
        public Reflection.GenericGetter Getter;
    }


    /// <summary>
    /// my Property info
    /// </summary>
    [Flags]
    internal enum myPropInfoFlags
    {
        /// <summary>
        /// Under [Flags] these are bits 1 and 2, so a member with both set holds 3.
        /// </summary>
        Filled = 1,
        CanWrite = 2
    }
}
