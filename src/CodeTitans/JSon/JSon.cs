/*
 * Defines the contracts of a JSON library. IJSonObject is one read model for any parsed value: it
 * offers typed scalar views and null/true/false tests, index access for arrays, and name access
 * for objects with typed fallback overloads. IJSonReader turns text from a string or TextReader
 * into either a plain object or an IJSonObject, and IJSonReadable lets a class fill itself from
 * such an object. Writing runs the other way through nested writer items: WriteObject and
 * WriteArray hand back a child item that must carry every nested value, and IJSonWritable lets a
 * class emit its own members. Two enums label reader tokens and writer content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace CodeTitans.JSon {
    #region interface IJSonObject
    /// <summary>
    /// The <see cref="IJSonObject"/> JSON Object Model interface.
    /// </summary>
    /// <remarks>
    /// This interface provides standard Object Model for a generic JSON structure no matter
    /// if it is a simple type (string, integer, double, datetime) or a complex type (array, object).
    /// This interface is simultaneously used by JSon deserializer.
    /// </remarks>
    public interface IJSonObject {
        #region Data Accessing
        /// <summary>
        /// Gets the content of the JSon object as string.
        /// </summary>
        string StringValue { get; }

        /// <summary>
        /// Gets the content of the JSon object as a 32-bit signed integer.
        /// </summary>
        int Int32Value { get; }

        /// <summary>
        /// Gets the content of the JSon object as a 32-bit unsigned integer.
        /// </summary>
        uint UInt32Value { get; }

        /// <summary>
        /// Gets the content of the JSon object as a 64-bit signed integer.
        /// </summary>
        Int64 Int64Value { get; }

        /// <summary>
        /// Gets the content of the JSon object as a 64-bit unsigned integer.
        /// </summary>
        ulong UInt64Value { get; }

        /// <summary>
        /// Gets the content of the JSon object as a single-precision floating-point number.
        /// </summary>
        float SingleValue { get; }

        /// <summary>
        /// Gets the content of the JSon object as a double-precision floating-point number.
        /// </summary>
        double DoubleValue { get; }

        /// <summary>
        /// Gets the content of the JSon object as a <see cref="DateTime"/> value.
        /// </summary>
        DateTime DateTimeValue { get; }

        /// <summary>
        /// Gets the content of the JSon object as a <see cref="TimeSpan"/> value.
        /// </summary>
        TimeSpan TimeSpanValue { get; }

        /// <summary>
        /// Gets the content of the JSon object as a boolean value.
        /// </summary>
        bool BooleanValue { get; }

        /// <summary>
        /// Gets the content of the JSon object as a <see cref="Guid"/> value.
        /// </summary>
        Guid GuidValue { get; }

        /// <summary>
        /// Gets the content of the JSon object as an object.
        /// </summary>
        object ObjectValue { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is null.
        /// </summary>
        /// <remarks>
        /// This property tests whether current JSon object corresponds to a NULL keyword in JSon input. When this
        /// property returns <see langword="true"/>, then this object represents the NULL JSon keyword.
        /// </remarks>
        /// <value><c>true</c> if this instance is null; otherwise, <c>false</c>.</value>
        bool IsNull { get; }

        /// <summary>
        /// Determines whether this instance is TRUE.
        /// </summary>
        bool IsTrue { get; }

        /// <summary>
        /// Determines whether this instance is FALSE.
        /// </summary>
        bool IsFalse { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is enumerable (ArrayJSonObject).
        /// </summary>
        /// <value><c>true</c> if this instance is enumerable; otherwise, <c>false</c>.</value>
        bool IsEnumerable { get; }
        #endregion

        #region Array indexer and properties
        /// <summary>
        /// Gets the number of objects available for enumeration on the current level of the JSON hierarchy.
        /// </summary>
        /// <value>The length.</value>
        int Length { get; }

        /// <summary>
        /// Gets the <see cref="CodeTitans.JSon.IJSonObject"/> at the given index.
        /// </summary>
        /// <remarks>The index parameter is ignored if this object does not
        /// represent an array (this object object <see cref="IsEnumerable"/> value is <see langword="false"/>).</remarks>
        IJSonObject this[int index] { get; }

        /// <summary>
        /// Gets the array items.
        /// </summary>
        /// <value>The array items.</value>
        IEnumerable<IJSonObject> ArrayItems { get; }
        #endregion

        #region Object indexer and properties
        /// <summary>
        /// Gets the count of available properties (members) within this object level.
        /// </summary>
        /// <value>The count of properties.</value>
        int Count { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <exception cref="System.ArgumentException">The name was not found in this instance.</exception>
        IJSonObject this[string name] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        IJSonObject this[string name, IJSonObject defaultValue] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <remarks>This indexer converts the value to a string.</remarks>
        IJSonObject this[string name, string defaultValue] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="asJSonSerializedObject">if set to <c>true</c> then defaultValue is converted from its JSon representation.</param>
        /// <remarks>This indexer converts the value to a string.</remarks>
        IJSonObject this[string name, string defaultValue, bool asJSonSerializedObject] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <remarks>This indexer converts the value to a 32-bit signed integer.</remarks>
        IJSonObject this[string name, int defaultValue] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <remarks>This indexer converts the value to a 64-bit signed integer.</remarks>
        IJSonObject this[string name, long defaultValue] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <remarks>This indexer converts the value to a single-precision floating-point number.</remarks>
        IJSonObject this[string name, float defaultValue] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <remarks>This indexer converts the value to a double-precision floating-point number.</remarks>
        IJSonObject this[string name, double defaultValue] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <remarks>This indexer converts the value to a <see cref="DateTime"/>.</remarks>
        IJSonObject this[string name, DateTime defaultValue] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <remarks>This indexer converts the value to a <see cref="TimeSpan"/>.</remarks>
        IJSonObject this[string name, TimeSpan defaultValue] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <remarks>This indexer converts the value to a <see cref="Guid"/>.</remarks>
        IJSonObject this[string name, Guid defaultValue] { get; }

        /// <summary>
        /// Gets the <see cref="IJSonObject"/> associated with specified name key value. If the associated
        /// value was not found, the return value is the defaultValue instead.
        /// </summary>
        /// <value>JSon object associated with specified name.</value>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <remarks>This indexer converts the value to a Boolean.</remarks>
        IJSonObject this[string name, bool defaultValue] { get; }

        /// <summary>
        /// Gets the collection of property names.
        /// </summary>
        ICollection<string> Names { get; }

        /// <summary>
        /// Gets the object properties as a sequence of <see cref="KeyValuePair{String,CodeTitans.JSon.IJSonObject}"/>.
        /// </summary>
        /// <value>The object items.</value>
        IEnumerable<KeyValuePair<string, IJSonObject>> ObjectItems { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Converts the JSon object to a managed type instance (using reflection).
        /// </summary>
        /// <param name="type">The expected type of JSon object value.</param>
        /// <returns>The content of JSon object converted to an specified type.</returns>
        object ToValue(Type type);

        /// <summary>
        /// Converts the JSon object to a managed object instance (using reflection).
        /// </summary>
        /// <typeparam name="T">The expected type of JSon object value.</typeparam>
        /// <returns>The content of JSon object converted to an specified <typeparamref name="T"/>.</returns>
        T ToObjectValue<T>();

        /// <summary>
        /// Determines whether this instance contains a specified property name.
        /// </summary>
        /// <param name="name">The name of a property.</param>
        /// <returns><c>true</c> if this instance contains a specified property name; otherwise, <c>false</c>.</returns>
        bool Contains(string name);
        #endregion
    }
    #endregion

    #region interface IJSonReadable
    /// <summary>
    /// JSon readable object.
    /// </summary>
    public interface IJSonReadable {
        /// <summary>
        /// Called by JSonObject when object instance is created from data.
        /// </summary>
        void Read(IJSonObject input);
    }
    #endregion

    #region interface IJSonReader
    /// <summary>
    /// The <see cref="IJSonReader"/> provides simple interface for unserialization of JSON data.
    /// </summary>
    public interface IJSonReader {
        /// <summary>
        /// Unserializes the specified JSON text data.
        /// </summary>
        object Read(TextReader input);

        /// <summary>
        /// Unserializes the specified JSON text data.
        /// </summary>
        object Read(string input);

        /// <summary>
        /// Unserializes the <see cref="TextReader"/> input and creates a JSON object.
        /// </summary>
        IJSonObject ReadAsJSonObject(TextReader input);

        /// <summary>
        /// Unserializes the `input` string and creates a JSON object.
        /// </summary>
        IJSonObject ReadAsJSonObject(string input);
    }
    #endregion

    #region interface IJSonWritable
    /// <summary>
    /// Represents an interface to a class that gets serialized manually into a JSON format (ie. without reflection).
    /// </summary>
    public interface IJSonWritable {
        /// <summary>
        /// Writes object members to an associated <see cref="IJSonWriter"/>.
        /// </summary>
        /// <param name="output">The output.</param>
        void Write(IJSonWriter output);
    }
    #endregion

    #region interface IJSonWriterItem
    /// <summary>
    /// Base interface for all JSon writer item interfaces.
    /// </summary>
    public interface IJSonWriterItem : IDisposable {
        /// <summary>
        /// Starts a new JSon object. All output that is going to be generated within this object or its members
        /// must be generated using this, or its child writer item instance.
        /// </summary>
        /// <returns>A child writer item instance (which is always <see cref="IJSonWriterObjectItem"/> type).</returns>
        IJSonWriterObjectItem WriteObject();

        /// <summary>
        /// Writes a new JSon object member. All output that is going to be generated within this object or its members
        /// must be generated using this, or its child writer item instance.
        /// </summary>
        /// <param name="name">The name of a JSon object member.</param>
        /// <returns>A child writer item instance (which is always <see cref="IJSonWriterObjectItem"/> type).</returns>
        IJSonWriterObjectItem WriteObject(string name);

        /// <summary>
        /// Writes a new JSon array. All output that is going to be generated within this object or its members
        /// must be generated using this, or its child writer item instance.
        /// </summary>
        /// <returns>A child writer item instance (which is always <see cref="IJSonWriterArrayItem"/> type).</returns>
        IJSonWriterArrayItem WriteArray();

        /// <summary>
        /// Writes a new JSon array member. All output that is going to be generated within this object or its members
        /// must be generated using this, or its child writer item instance.
        /// </summary>
        /// <param name="name">The name of a JSon member containing this array.</param>
        /// <returns>A child writer item instance (which is always <see cref="IJSonWriterArrayItem"/> type).</returns>
        IJSonWriterArrayItem WriteArray(string name);

        /// <summary>
        /// Writes any least marginally IEnumerable object as an JSon array.
        /// </summary>
        void Write(IEnumerable array);

        /// <summary>
        /// Writes the specified <see cref="IDictionary"/>.
        /// </summary>
        void Write(IDictionary dictionary);

        /// <summary>
        /// Writes the <see cref="IJSonWritable"/> object by calling its implementation of the <see cref="IJSonWritable"/> interface.
        /// </summary>
        void Write(IJSonWritable o);

        /// <summary>
        /// Writes an object.
        /// </summary>
        void Write(object o);
    }
    #endregion

    #region interface IJSonWriterObjectItem
    /// <summary>
    /// Describes a JSon object member member that supports IDisposable.
    /// </summary>
    public interface IJSonWriterObjectItem : IJSonWriterItem, IDisposable {
        /// <summary>
        /// Writes JSon object member. 
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value"><see cref="System.DBNull.Value"/>.</param>
        void WriteMember(string name, DBNull value);
        /// <summary>
        /// Writes JSon object member with string value.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value">The value of this member.</param>
        void WriteMember(string name, string value);
        /// <summary>
        /// Writes JSon object member with integer value.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value">The value of this member.</param>
        void WriteMember(string name, int value);
        /// <summary>
        /// Writes JSon object member.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value">The value of this member.</param>
        void WriteMember(string name, long value);
        /// <summary>
        /// Writes JSon object member.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value">The value of this member.</param>
        void WriteMember(string name, float value);
        /// <summary>
        /// Writes JSon object member.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value">The value of this member.</param>
        void WriteMember(string name, double value);
        /// <summary>
        /// Writes JSon object member.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value">The value of this member.</param>
        void WriteMember(string name, DateTime value);
        /// <summary>
        /// Writes JSon object member.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value">The value of this member.</param>
        void WriteMember(string name, TimeSpan value);
        /// <summary>
        /// Writes JSon object member.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value">The value of this member.</param>
        void WriteMember(string name, bool value);
        /// <summary>
        /// Writes JSon object member.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        /// <param name="value">The value of this member.</param>
        void WriteMember(string name, Guid value);
        /// <summary>
        /// Writes JSon object member with <c>null</c> value.
        /// </summary>
        /// <param name="name">The name of this member.</param>
        void WriteMemberNull(string name);
		/// <summary>
		/// Writes name portion of a JSon object member (followed by a colon).
		/// </summary>
		/// <param name="name">The name of this member.</param>
        void WriteMember(string name);
    }
    #endregion

    /// <summary>
    /// Token kinds for the reader's lexing step; because the enum is internal, callers of
    /// IJSonReader never see it. Members take implicit values 0 to 10 in declaration order, so
    /// inserting or reordering a member renumbers every member after it.
    /// </summary>
    internal enum JSonReaderTokenType {
        /// <summary>
        /// Value 0, so a field or array slot of this type that was never assigned reads as Unknown
        /// rather than as a real token.
        /// </summary>
        Unknown,
        /// <summary>
        /// Value 1; in JSON grammar an object opens with '{' and holds name/value pairs, which the
        /// object model exposes through the name indexers, Names and ObjectItems.
        /// </summary>
        ObjectStart,
        /// <summary>
        /// Value 2; JSON closes an object with '}', so each ObjectStart in valid input has exactly
        /// one matching ObjectEnd.
        /// </summary>
        ObjectEnd,
        /// <summary>
        /// Value 3; JSON arrays open with '[', and their items are exposed through Length, the int
        /// indexer and ArrayItems.
        /// </summary>
        ArrayStart,
        /// <summary>
        /// Value 4; JSON closes an array with ']', and arrays may nest inside objects and other
        /// arrays.
        /// </summary>
        ArrayEnd,
        /// <summary>
        /// Value 5; JSON strings are double-quoted, and IObjectFactory.CreateString takes string
        /// data for them.
        /// </summary>
        String,
        /// <summary>
        /// Value 6; IObjectFactory offers CreateDecimal overloads for long, ulong and double, so a
        /// value above long.MaxValue (9223372036854775807) fits only the ulong or double overload.
        /// </summary>
        Number,
        /// <summary>
        /// Value 7; JSON separates array items and object members with commas.
        /// </summary>
        Comma,
        /// <summary>
        /// Value 8; JSON puts a colon between a member name and its value.
        /// </summary>
        Colon,
        /// <summary>
        /// Value 9; JSON's bare words are true, false and null, which match IJSonObject's IsTrue,
        /// IsFalse and IsNull tests, and IObjectFactory.CreateKeyword takes such a token as
        /// TokenDataString.
        /// </summary>
        Keyword,
        /// <summary>
        /// Value 10, the highest member of the enum.
        /// </summary>
        EndOfText
    }

    /// <summary>
    /// Defines which JSon writer content type is being used.
    /// </summary>
    public enum JSonWriterTokenType {
        /// <summary>
        /// Value 0, the default for an unassigned field of this type, so such a field reads as
        /// Nothing.
        /// </summary>
        Nothing,
        /// <summary>
        /// Value 1; WriteObject on any writer item returns an IJSonWriterObjectItem for this kind
        /// of content.
        /// </summary>
        Object,
        /// <summary>
        /// Value 2; WriteArray on any writer item returns an IJSonWriterArrayItem for array
        /// content.
        /// </summary>
        Array,
        /// <summary>
        /// Value 3; member output goes through IJSonWriterObjectItem.WriteMember, and its
        /// single-argument overload writes only the name and colon, so the value must come from a
        /// following call.
        /// </summary>
        MemberValue
    }
}
