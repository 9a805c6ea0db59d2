// Stand-in for the Unity engine's JsonUtility: turns the serialized fields of an object into JSON and
// back. Serialized fields are the public ones and those marked [SerializeField] (not static, readonly
// or [NonSerialized]) whose type the engine can serialize: numbers, bool, string, enums (as their
// integer), [Serializable] classes and structs, and arrays and lists of those. References to engine
// objects are skipped. A small hand-written reader and writer, no external package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// Number or bare word (NaN, Infinity) as it stands in the JSON text.
        /// </summary>
        private sealed class Literal
        {
            public string Text;
        }

        #region Public API

        /// <summary>
        /// Writes the fields of the object's runtime type; null gives an empty string.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            StringBuilder builder = new StringBuilder();
            WriteObject(builder, obj, obj.GetType(), 0);
            return builder.ToString();
        }

        /// <summary>
        /// Creates a new T and fills it; fields absent from the JSON keep the values T starts with.
        /// Null or empty JSON gives default(T).
        /// </summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            if (typeof(Object).IsAssignableFrom(typeof(T)))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + "'.");
            }
            object target = New(typeof(T));
            Fill(target, typeof(T), Parse(json));
            return (T)target;
        }

        /// <summary>
        /// Overwrites the fields present in the JSON; the others keep the target's values.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }
            if (!string.IsNullOrEmpty(json))
            {
                Fill(objectToOverwrite, objectToOverwrite.GetType(), Parse(json));
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Serialized fields, base class fields first. The engine's own base classes (Object,
        /// MonoBehaviour, ScriptableObject...) hold nothing serialized.
        /// </summary>
        private static List<FieldInfo> GetFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type current = type; current != null && current != typeof(object)
                && !(typeof(Object).IsAssignableFrom(current) && current.Namespace == "UnityEngine"); current = current.BaseType)
            {
                fields.InsertRange(0, Array.FindAll(current.GetFields(flags), field => !field.IsInitOnly
                    && !field.IsDefined(typeof(NonSerializedAttribute), false)
                    && (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                    && (IsElement(field.FieldType) || (IsList(field.FieldType) && IsElement(ElementOf(field.FieldType))))));
            }
            return fields;
        }

        private static bool IsElement(Type type)
        {
            return type == typeof(string) || type.IsEnum || IsComposite(type)
                || (type.IsPrimitive && type != typeof(char) && type != typeof(IntPtr) && type != typeof(UIntPtr));
        }

        /// <summary>
        /// [Serializable] classes and structs of the game and the engine (Vector2, Color...), not the runtime's own.
        /// </summary>
        private static bool IsComposite(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsPrimitive && !type.IsEnum
                && !type.IsArray && !type.ContainsGenericParameters && !typeof(Object).IsAssignableFrom(type)
                && type.Assembly != typeof(object).Assembly;
        }

        private static bool IsList(Type type)
        {
            return (type.IsArray && type.GetArrayRank() == 1)
                || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
        }

        private static Type ElementOf(Type type) => type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];

        private static object New(Type type)
        {
            bool hasConstructor = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public
                | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            return hasConstructor ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        #endregion

        #region Writing

        private static void WriteObject(StringBuilder builder, object obj, Type type, int depth)
        {
            List<FieldInfo> fields = depth > MaxDepth ? new List<FieldInfo>() : GetFields(type);
            builder.Append('{');
            for (int i = 0; i < fields.Count; i++)
            {
                WriteString(builder.Append(i > 0 ? "," : ""), fields[i].Name);
                builder.Append(':');
                WriteValue(builder, fields[i].GetValue(obj), fields[i].FieldType, depth);
            }
            builder.Append('}');
        }

        private static void WriteValue(StringBuilder builder, object value, Type type, int depth)
        {
            if (IsList(type))
            {
                IList list = (IList)value;
                int count = list == null ? 0 : list.Count;
                builder.Append('[');
                for (int i = 0; i < count; i++)
                {
                    WriteValue(builder.Append(i > 0 ? "," : ""), list[i], ElementOf(type), depth);
                }
                builder.Append(']');
            }
            else if (IsComposite(type))
            {
                // The engine never writes null for a nested object: it writes one with default values.
                WriteObject(builder, value ?? New(type), type, depth + 1);
            }
            else if (type == typeof(string))
            {
                WriteString(builder, (string)value ?? "");
            }
            else
            {
                bool real = type == typeof(float) || type == typeof(double);
                string text = type == typeof(bool) ? ((bool)value ? "true" : "false")
                    : type.IsEnum ? Convert.ToInt64(value, Invariant).ToString(Invariant)
                    : ((IFormattable)value).ToString(real ? "R" : null, Invariant);
                builder.Append(text).Append(real && text.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? ".0" : "");
            }
        }

        private static void WriteString(StringBuilder builder, string text)
        {
            builder.Append('"');
            foreach (char c in text)
            {
                int simple = "\n\r\t\"\\".IndexOf(c);
                builder.Append(simple >= 0 ? "\\" + "nrt\"\\"[simple] : c < ' ' ? "\\u" + ((int)c).ToString("x4", Invariant) : c.ToString());
            }
            builder.Append('"');
        }

        #endregion

        #region Reading

        /// <summary>
        /// Sets each serialized field found in the JSON; values of the wrong kind are ignored.
        /// </summary>
        private static object Fill(object target, Type type, Dictionary<string, object> node)
        {
            foreach (FieldInfo field in GetFields(type))
            {
                object item;
                object value;
                if (node.TryGetValue(field.Name, out item) && TryConvert(item, field.FieldType, field.GetValue(target), out value))
                {
                    field.SetValue(target, value);
                }
            }
            return target;
        }

        /// <summary>
        /// A nested object fills the existing value (so its absent fields stay); lists are rebuilt.
        /// </summary>
        private static bool TryConvert(object node, Type type, object existing, out object value)
        {
            Literal literal = node as Literal;
            Type numeric = type.IsEnum ? Enum.GetUnderlyingType(type) : type.IsPrimitive ? type : null;
            object number = literal != null && numeric != null ? ParseNumber(literal.Text, numeric) : null;
            value = type == typeof(string) ? (node is string ? node : literal?.Text)
                : type == typeof(bool) ? (node is bool ? node : null)
                : numeric != null ? (number != null && type.IsEnum ? Enum.ToObject(type, number) : number)
                : IsList(type) ? (node is List<object> items ? ReadList(items, type) : null)
                : node is Dictionary<string, object> fields ? Fill(existing ?? New(type), type, fields) : null;
            return value != null;
        }

        private static object ReadList(List<object> items, Type type)
        {
            Type element = ElementOf(type);
            Array array = Array.CreateInstance(element, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                object value;
                bool read = TryConvert(items[i], element, null, out value);
                array.SetValue(read ? value : element == typeof(string) ? "" : IsComposite(element) || element.IsValueType ? New(element) : null, i);
            }
            return type.IsArray ? array : Activator.CreateInstance(type, array);
        }

        private static object ParseNumber(string text, Type type)
        {
            double real;
            decimal number;
            if (type == typeof(float) || type == typeof(double))
            {
                return double.TryParse(text, NumberStyles.Float, Invariant, out real)
                    ? (type == typeof(float) ? (object)(float)real : real) : null;
            }
            return decimal.TryParse(text, NumberStyles.Float, Invariant, out number)
                ? Convert.ChangeType(decimal.Truncate(number), type, Invariant) : null;
        }

        private static Dictionary<string, object> Parse(string json)
        {
            int index = 0;
            Dictionary<string, object> root = ReadValue(json, ref index) as Dictionary<string, object>;
            if (root == null)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            if (Peek(json, ref index) != '\0')
            {
                throw ParseError(index);
            }
            return root;
        }

        /// <summary>
        /// Objects become dictionaries, arrays lists, strings strings; numbers and bare words Literals.
        /// </summary>
        private static object ReadValue(string json, ref int index)
        {
            char open = Peek(json, ref index);
            if (open == '{' || open == '[')
            {
                Dictionary<string, object> fields = new Dictionary<string, object>();
                List<object> items = new List<object>();
                char close = open == '{' ? '}' : ']';
                index++;
                if (!Take(json, ref index, close))
                {
                    do
                    {
                        if (open == '{')
                        {
                            string key = ReadString(json, ref index);
                            Expect(json, ref index, ':');
                            fields[key] = ReadValue(json, ref index);
                        }
                        else
                        {
                            items.Add(ReadValue(json, ref index));
                        }
                    }
                    while (Take(json, ref index, ','));
                    Expect(json, ref index, close);
                }
                return open == '{' ? fields : (object)items;
            }
            if (open == '"')
            {
                return ReadString(json, ref index);
            }
            int start = index;
            while (index < json.Length && (char.IsLetterOrDigit(json[index]) || "+-.".IndexOf(json[index]) >= 0))
            {
                index++;
            }
            string word = json.Substring(start, index - start);
            if (word.Length == 0)
            {
                throw ParseError(index);
            }
            return word == "true" ? true : word == "false" ? false : word == "null" ? null : (object)new Literal { Text = word };
        }

        private static string ReadString(string json, ref int index)
        {
            StringBuilder builder = new StringBuilder();
            Expect(json, ref index, '"');
            while (index < json.Length && json[index] != '"')
            {
                char c = json[index++];
                if (c == '\\' && index < json.Length)
                {
                    c = json[index++];
                    int simple = "nrtbf".IndexOf(c);
                    if (simple >= 0)
                    {
                        c = "\n\r\t\b\f"[simple];
                    }
                    else if (c == 'u' && index + 4 <= json.Length)
                    {
                        c = (char)int.Parse(json.Substring(index, 4), NumberStyles.HexNumber, Invariant);
                        index += 4;
                    }
                }
                builder.Append(c);
            }
            Expect(json, ref index, '"');
            return builder.ToString();
        }

        /// <summary>
        /// Skips white space and returns the next character, or '\0' at the end.
        /// </summary>
        private static char Peek(string json, ref int index)
        {
            while (index < json.Length && char.IsWhiteSpace(json[index]))
            {
                index++;
            }
            return index < json.Length ? json[index] : '\0';
        }

        private static bool Take(string json, ref int index, char expected)
        {
            bool found = Peek(json, ref index) == expected;
            index += found ? 1 : 0;
            return found;
        }

        private static void Expect(string json, ref int index, char expected)
        {
            if (!Take(json, ref index, expected))
            {
                throw ParseError(index);
            }
        }

        private static ArgumentException ParseError(int index)
        {
            return new ArgumentException("JSON parse error: unexpected character at position " + index + ".");
        }

        #endregion
    }
}
