/*
 * Declares the enums, interfaces and delegates that Newtonsoft.Json's settings and helpers refer
 * to, spread across several of its namespaces. Each option enum's zero member is the value an
 * unset field of that type holds. The three [Flags] enums, DefaultValueHandling,
 * PreserveReferencesHandling and TypeNameHandling, give members separate bits so that values can
 * be combined. The interfaces and delegates only declare contracts: line and position info, XML
 * node wrappers, value access, contract resolution, change notification and wrapped collections.
 */
namespace Newtonsoft.Json
{
    public enum ConstructorHandling
    {
        Default = 0,
        AllowNonPublicDefaultConstructor = 1,
    }

    [System.Flags]
    public enum DefaultValueHandling
    {
        Include = 0,
        Ignore = 1,
        Populate = 2,
        /// <summary>
        /// Equals Ignore | Populate (1 | 2), so both bits test as set.
        /// </summary>
        IgnoreAndPopulate = 3,
    }

    public enum Formatting
    {
        None = 0,
        Indented = 1,
    }

    public interface IJsonLineInfo
    {
        bool HasLineInfo();
        int LineNumber { get; }
        int LinePosition { get; }
    }

    public enum MemberSerialization
    {
        OptOut = 0,
        OptIn = 1,
    }

    public enum MissingMemberHandling
    {
        Ignore = 0,
        Error = 1,
    }

    public enum NullValueHandling
    {
        Include = 0,
        Ignore = 1,
    }

    public enum ObjectCreationHandling
    {
        Auto = 0,
        Reuse = 1,
        Replace = 2,
    }

    [System.Flags]
    public enum PreserveReferencesHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        /// <summary>
        /// All = 3 is Objects | Arrays (1 | 2).
        /// </summary>
        All = 3,
    }

    public enum ReferenceLoopHandling
    {
        Error = 0,
        Ignore = 1,
        Serialize = 2,
    }

    public enum Required
    {
        Default = 0,
        AllowNull = 1,
        Always = 2,
    }

    [System.Flags]
    public enum TypeNameHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        Auto = 4,
        /// <summary>
        /// All = 3 sets only the Objects and Arrays bits; Auto uses its own bit, 4, which lies
        /// outside All.
        /// </summary>
        All = 3,
    }
}

namespace Newtonsoft.Json.Converters
{
    internal interface IXmlDeclaration : IXmlNode
    {
        string Version { get; }
        string Encoding { get; set; }
        string Standalone { get; set; }
    }

    internal interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);
        string GetPrefixOfNamespace(string namespaceURI);
    }

    public enum JsonDateTimeSerializationMode
    {
        Local = 0,
        Utc = 1,
        Unspecified = 2,
        RoundtripKind = 3,
    }
}

namespace Newtonsoft.Json.Linq
{
    public interface IJEnumerable<T> : System.Collections.Generic.IEnumerable<T> where T : JToken
    {
        /// <summary>
        /// Indexing by key yields a sequence of plain JToken values, even when T is a narrower
        /// JToken type.
        /// </summary>
        IJEnumerable<JToken> this[object key] { get; }
    }
}

namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);

    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }

    public enum NotifyCollectionChangedAction
    {
        Add = 0,
        Remove = 1,
        Replace = 2,
        Move = 3,
        Reset = 4,
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}

namespace Newtonsoft.Json.Schema
{
    public enum UndefinedSchemaIdHandling
    {
        None = 0,
        UseTypeName = 1,
        UseAssemblyQualifiedName = 2,
    }

    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}

namespace Newtonsoft.Json.Serialization
{
    public interface IContractResolver
    {
        /// <summary>
        /// Maps a System.Type to the JsonContract the serializer uses for that type.
        /// </summary>
        JsonContract ResolveContract(System.Type type);
    }

    internal interface IMetadataTypeAttribute
    {
        System.Type MetadataClassType { get; }
    }

    /// <summary>
    /// Writes or reads one member value on the given target object.
    /// </summary>
    public interface IValueProvider
    {
        void SetValue(object target, object value);
        object GetValue(object target);
    }

    public delegate object ObjectConstructor<T>(params object[] args);
}

namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();

    public delegate object D1();

    /// <summary>
    /// Each wrapper interface exposes the object it wraps through its Underlying property.
    /// </summary>
    internal interface IWrappedCollection : System.Collections.IList
    {
        object UnderlyingCollection { get; }
    }

    internal interface IWrappedDictionary : System.Collections.IDictionary
    {
        object UnderlyingDictionary { get; }
    }

    internal interface IWrappedList : System.Collections.IList
    {
        object UnderlyingList { get; }
    }

    /// <summary>
    /// Calls a method on target with a variable argument list and returns its result as TResult.
    /// </summary>
    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
