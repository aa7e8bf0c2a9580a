/*
 * Represents one JSON value whose Type decides which private field holds the data: a bool, a
 * decimal, a string, an Array<Node> of elements or a Map<Node> of members. Containers come from
 * the New* factories and are filled through Add* and Set*, which set each child's Parent so Return
 * and the parser can climb back up. Reads on the wrong type fall back to the shared Null node or a
 * default value instead of failing. ToJson walks the tree recursively in compact or indented form,
 * and Find resolves a path through repeated GetChild calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace LANVELIN.Json
{
    public class Node : IEnumerable<Node>
    {
        /// <summary>
        /// Shared instance handed out by failed lookups; its type is NullNode, so Add, Set and
        /// Clear called on it change nothing.
        /// </summary>
        public static Node Null { get; } = new Node();

        // type ---------------------------------
        public NodeType Type { get; private set; } = NodeType.NullNode;

        // parent -------------------------------
        public Node Parent { get; private set; } = null;

        // value --------------------------------
        private bool _bool;

        /// <summary>
        /// Any non-boolean node reads as false, so a missing member looks the same as a false one;
        /// check IsBool when the difference matters.
        /// </summary>
        public bool BoolValue
        {
            get
            {
                if (Type != NodeType.BooleanNode)
                    return false;

                return _bool;
            }
        }
        /// <summary>
        /// Lets a node be tested directly, as in if (cfg["enabled"]), with the same false fallback
        /// as BoolValue.
        /// </summary>
        public static implicit operator bool(Node n)
        {
            return n.BoolValue;
        }

        private decimal _num = 0.0M;
        /// <summary>
        /// Non-number nodes read as 0, so check IsNumber to tell a real zero from a missing or
        /// mistyped value.
        /// </summary>
        public decimal NumberValue
        {
            get
            {
                if (Type != NodeType.NumberNode)
                    return 0.0M;

                return _num;
            }
        }
        public static implicit operator decimal(Node n)
        {
            return n.NumberValue;
        }

        private string _string;

        /// <summary>
        /// Non-string nodes read as an empty string rather than null.
        /// </summary>
        public string StringValue
        {
            get
            {
                if (Type != NodeType.StringNode)
                    return "";

                return _string;
            }
        }
        public static implicit operator string(Node n)
        {
            return n.StringValue;
        }

        /// <summary>
        /// Only the container that matches Type is ever created and the other stays null, which is
        /// why each access to them is guarded by a Type check or a null-conditional.
        /// </summary>
        private Array<Node> _array;
        private Map<Node> _map;

        // indexing -----------------------------
        public Node this[int index]
        {
            get
            {
                if (Type == NodeType.ArrayNode)
                    return _array[index];
                else
                    return Null;
            }
        }

        /// <summary>
        /// Member lookup goes to the map only on object nodes; every other type yields Null.
        /// </summary>
        public Node this[string key]
        {
            get
            {
                if (Type == NodeType.ObjectNode)
                    return _map[key];
                else
                    return Null;
            }
        }
        // ====================================

        // json:
        public override string ToString()
        {
            return ToJson(JsonOptions.None);
        }

        /// <summary>
        /// Pretty selects the indented writer, and only that writer honours SortMembers; tabSize is
        /// the number of spaces per nesting level.
        /// </summary>
        public string ToJson(JsonOptions options = JsonOptions.None, int tabSize = 4)
        {
            StringBuilder sb = new StringBuilder();

            if ((options & JsonOptions.Pretty) != 0)
                AddToPrettyJson(sb, options, tabSize);
            else
                AddToJson(sb, options);

            return sb.ToString();
        }

        // ====================================
        private void AddToJson(StringBuilder builder, JsonOptions options = JsonOptions.None)
        {
            // With DropNulls, null elements and members are skipped, and a null node written on
            // its own produces no text at all.
            bool dropNulls = (options & JsonOptions.DropNulls) != 0;
            bool escapeSolidus = (options & JsonOptions.EscapeSolidus) != 0;
            // count holds the number of items actually written, so commas go only between emitted
            // items and output stays valid when nulls are skipped.
            int count = 0;

            switch (Type)
            {
                case NodeType.NullNode:
                    if (!dropNulls)
                        builder.Append("null");
                    break;
                case NodeType.BooleanNode:
                    builder.Append(_bool ? "true" : "false");
                    break;
                case NodeType.NumberNode:
                    // The invariant culture keeps '.' as the decimal separator whatever the thread
                    // culture is, e.g. 1.5M is written as 1.5.
                    builder.Append(_num.ToString(CultureInfo.InvariantCulture));
                    break;
                case NodeType.StringNode:
                    builder.Append('"');
                    foreach (char ch in _string)
                    {
                        switch (ch)
                        {
                            case '"': builder.Append("\\\""); break;
                            case '\\': builder.Append("\\\\"); break;
                            // The solidus is escaped only when EscapeSolidus is set; JSON accepts
                            // both forms.
                            case '/': builder.Append(escapeSolidus ? "\\/" : "/"); break;
                            case '\b': builder.Append("\\b"); break;
                            case '\f': builder.Append("\\f"); break;
                            case '\n': builder.Append("\\n"); break;
                            case '\r': builder.Append("\\r"); break;
                            case '\t': builder.Append("\\t"); break;
                            default:
                                if (ch <= 0x1F)
                                    builder.Append(string.Format("\\u{0:x4}", (int)ch));
                                else
                                    builder.Append(ch);
                                break;
                        }
                    }
                    builder.Append('"');
                    break;
                case NodeType.ArrayNode:
                    builder.Append('[');
                    for(int i=0; i< _array.Count; i++)
                    {
                        if (dropNulls && _array[i].IsNull)
                            continue;
                        if(count++ > 0)
                            builder.Append(',');

                        _array[i].AddToJson(builder, options);
                    }
                    builder.Append(']');
                    break;
                case NodeType.ObjectNode:
                    builder.Append('{');
                    // Members are written in the map's own enumeration order; no sorting happens
                    // in compact mode.
                    foreach(var kv in _map)
                    {
                        if (dropNulls && kv.Value.IsNull)
                            continue;
                        if(count++ > 0)
                            builder.Append(',');
                        // Keys are wrapped in a temporary string node so they get exactly the same
                        // escaping as string values.
                        NewString(kv.Key).AddToJson(builder, options);
                        builder.Append(':');
                        kv.Value.AddToJson(builder, options);
                    }
                    builder.Append('}');
                    break;
                default: break;
            }
        }

        // add to pretty json (tabsize = # spaces)
        public void AddToPrettyJson(StringBuilder builder, JsonOptions options = JsonOptions.None, int tabSize = 4, int level = 0)
        {
            bool dropNulls = (options & JsonOptions.DropNulls) != 0;
            int count = 0;
            // Only arrays and objects get line breaks; scalars go to the compact writer, so
            // strings are escaped the same way in both modes.
            switch (Type)
            {
                case NodeType.ArrayNode:
                    builder.Append("[\r\n");
                    for (int i = 0; i < _array.Count; i++)
                    {
                        if (dropNulls && _array[i].IsNull)
                            continue;
                        if (count++ > 0)
                            builder.Append(",\r\n");

                        // An element is indented (level+1)*tabSize spaces and the closing bracket
                        // level*tabSize, e.g. with tabSize 4 an element of a container at level 2
                        // gets 12 spaces.
                        builder.Append(new string(' ', (level + 1) * tabSize));

                        _array[i].AddToPrettyJson(builder, options, tabSize, level + 1);
                    }
                    builder.Append("\r\n" + new string(' ', level * tabSize) + "]");
                    break;

                case NodeType.ObjectNode:
                    // SortMembers copies the members into a SortedDictionary, using the default
                    // string comparer, for this output only; the node's own member order is left
                    // as it was.
                    IDictionary<string, Node> sorted = _map;
                    if ((options & JsonOptions.SortMembers) != 0)
                    {
                        sorted = new SortedDictionary<string, Node>(_map);
                    }

                    builder.Append("{\r\n");
                    foreach (var kv in sorted)
                    {
                        if (dropNulls && kv.Value.IsNull)
                            continue;
                        if (count++ > 0)
                            builder.Append(",\r\n");
                        builder.Append(new string(' ', (level + 1) * tabSize));
                        NewString(kv.Key).AddToJson(builder, options);
                        // Pretty output puts a space after the colon, unlike the compact form.
                        builder.Append(": ");
                        kv.Value.AddToPrettyJson(builder, options, tabSize, level + 1);
                    }
                    builder.Append("\r\n" + new string(' ', level * tabSize) + "}");
                    break;

                default:
                    AddToJson(builder, options);
                    break;
            }
        }

        // adding ==============================
        public void Add(Node node)
        {
            // Only arrays take elements; on any other type the node is dropped without an error
            // and its Parent stays as it was.
            if (Type == NodeType.ArrayNode)
            {
                node.Parent = this;
                _array.Add(node);
            }
        }

        /// <summary>
        /// The scalar Add* helpers return this array so calls chain, e.g.
        /// NewArray().AddNumber(1).AddNumber(2) writes [1,2].
        /// </summary>
        public Node AddNull()
        {
            Add(NewNull());
            return this;
        }
        public Node AddBool(bool initialValue = false)
        {
            Add(NewBool(initialValue));
            return this;
        }
        public Node AddNumber(decimal initialValue = 0)
        {
            Add(NewNumber(initialValue));
            return this;
        }
        public Node AddString(string initialValue = "")
        {
            Add(NewString(initialValue));
            return this;
        }
        /// <summary>
        /// AddArray and AddObject return the new child instead, so later calls fill it; Return
        /// climbs back to this node.
        /// </summary>
        public Node AddArray()
        {
            Node newArray = NewArray();
            Add(newArray);
            return newArray;
        }
        public Node AddObject()
        {
            Node newObj = NewObject();
            Add(newObj);
            return newObj;
        }

        // ====================================
        public void Set(string key, Node node)
        {
            // Members are accepted only on objects; the child's Parent is set before the Map
            // stores it.
            if (Type == NodeType.ObjectNode)
            {
                node.Parent = this;
                _map.Add(key, node);
            }
        }
        public void Set(int index, Node node)
        {
            // Negative indexes and non-array nodes are ignored.
            if (Type == NodeType.ArrayNode && index >= 0)
            {
                node.Parent = this;
                _array.Set(index, node);
            }
        }
        /// <summary>
        /// A key is a member name on objects and is converted by KeyToIndex on arrays, where a
        /// non-numeric key becomes -1 and the call does nothing.
        /// </summary>
        public void SetChild(string key, Node node, bool zeroBasedIndexing = true)
        {
            if (Type == NodeType.ObjectNode)
                Set(key, node);
            else if (Type == NodeType.ArrayNode)
                Set(KeyToIndex(key, zeroBasedIndexing), node);
        }
        /// <summary>
        /// As with Add*, the scalar Set* helpers return this object for chaining, while SetArray
        /// and SetObject return the new child.
        /// </summary>
        public Node SetNull(string key)
        {
            Set(key, NewNull());
            return this;
        }
        public Node SetBool(string key, bool initialValue = false)
        {
            Set(key, NewBool(initialValue));
            return this;
        }
        public Node SetNumber(string key, decimal initialValue = 0.0M)
        {
            Set(key, NewNumber(initialValue));
            return this;
        }
        public Node SetString(string key, string initialValue = "")
        {
            Set(key, NewString(initialValue));
            return this;
        }
        public Node SetArray(string key)
        {
            Node newArray = NewArray();
            Set(key, newArray);
            return newArray;
        }
        public Node SetObject(string key)
        {
            Node newObj = NewObject();
            Set(key, newObj);
            return newObj;
        }

        // ====================================
        // returns the parent or Null node
        public Node Return()
        {
            // The Parent links set by Add and Set let a chain of builder calls step back out; a
            // root gives the shared Null.
            if (Parent != null)
                return Parent;
            else
                return Null;
        }

        // ====================================
        public void Clear()
        {
            // Only container contents are emptied; Type and any scalar value stay as they were.
            switch (Type)
            {
                case NodeType.ArrayNode: _array?.Clear(); break;
                case NodeType.ObjectNode: _map?.Clear(); break;
            }
        }
        public bool Contains(string key)
        {
            if (Type == NodeType.ObjectNode)
                return _map.ContainsKey(key);
            else
                return false;
        }
        private bool Contains(int index)
        {
            if (Type == NodeType.ArrayNode)
                return 0 <= index && index < _array.Count;
            else
                return false;
        }
        /// <summary>
        /// On arrays the key is converted first, so with one-based indexing "1" checks index 0.
        /// </summary>
        private bool ContainsChild(string key, bool zeroBasedIndexing = true)
        {
            if (Type == NodeType.ObjectNode)
                return _map.ContainsKey(key);
            else if (Type == NodeType.ArrayNode)
            {
                int index = KeyToIndex(key, zeroBasedIndexing);
                return 0 <= index && index < _array.Count;
            }
            else
                return false;
        }

        // copies all contents of other node into this notes
        public void CopyOf(Node other)
        {
            // Copying into itself returns early, because Clear would otherwise empty the source
            // before it is read.
            if (other == this)
                return;
            Clear();
            Type = other.Type;
            _bool = other._bool;
            _num = other._num;
            _string = other._string;
            // Fresh empty containers are taken from new nodes, so the copy never shares a
            // collection with other.
            _array = other._array == null ? null : NewArray()._array;
            _map = other._map == null ? null : NewObject()._map;
            // Each array element is appended as a placeholder object and then overwritten by a
            // recursive CopyOf, and members are filled the same way, giving a deep copy whose
            // children have this node as Parent.
            foreach (Node child in other._array ?? new List<Node>())
                AddObject().CopyOf(child);
            foreach (string key in other.GetMembers())
                SetObject(key).CopyOf(other._map[key]);
        }

        // gets the child node in this node based on the path relative to this node
        // finds sub objects, some syntax elements may need escaping by doubling the character
        // returned Node can be a NullNode if failed
        // . : member separator
        // [] : array indexes (can use member separators)
        // <> : array member, if zeroBasedIndexing is false 1-based indexing is used for arrays
        public Node Find(string path, bool zeroBasedIndexing = true)
        {
            // Splits the path at separators and calls GetChild for each key, e.g. "a.b[2]" visits
            // member a, then member b, then GetChild("2"), which is index 2 on an array; after a
            // failed step the Null node keeps yielding Null.
            Node node = this;
            char[] chars = path.ToCharArray();
            int len = chars.Length;
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < len && node != null; i++)
            {
                switch (chars[i])
                {
                    case '.':
                    case '<':
                    case '>':
                    case '[':
                    case ']':
                        // A doubled separator stands for one literal character, so "a..b" looks up
                        // the single key "a.b".
                        if (i + 1 < len && chars[i + 1] == chars[i])  // un-escape
                        {
                            builder.Append(chars[i]);
                            i++;
                        }
                        else
                        {
                            string key = builder.ToString();
                            // Empty keys between adjacent separators, such as "]." in "a[0].b",
                            // are skipped.
                            if (!string.IsNullOrEmpty(key))
                                node = node.GetChild(key, zeroBasedIndexing);
                            builder.Clear();
                        }
                        break;
                    default:
                        builder.Append(chars[i]);
                        break;
                }
            }

            // Text after the last separator is the final key; without this step "a.b" would stop
            // at a.
            string lastKey = builder.ToString();
            if (!string.IsNullOrEmpty(lastKey))
                node = node.GetChild(lastKey, zeroBasedIndexing);

            return node;
        }

        // returns NullNode if failed
        public Node Get(int index)
        {
            // Array lookup goes through Array.Get; non-arrays yield Null.
            if (Type == NodeType.ArrayNode)
                return _array.Get(index);
            else
                return Null;
        }
        // returns NullNode if failed
        public Node Get(string key)
        {
            if (Type == NodeType.ObjectNode)
                return _map[key];
            else
                return Null;
        }

        public bool GetBoolValue(int index, bool defaultValue = false)
        {
            // The typed getters return defaultValue when the child is missing or has another type,
            // e.g. GetNumberValue("port", 80) on {"port":"x"} gives 80.
            Node result = Get(index);
            if (result != null && result.Type == NodeType.BooleanNode)
                return result.BoolValue;

            return defaultValue;
        }
        public bool GetBoolValue(string key, bool defaultValue = false)
        {
            Node result = Get(key);
            if (result != null && result.Type == NodeType.BooleanNode)
                return result.BoolValue;

            return defaultValue;
        }

        public decimal GetNumberValue(int index, decimal defaultValue = 0.0M)
        {
            Node result = Get(index);
            if (result != null && result.Type == NodeType.NumberNode)
                return result.NumberValue;

            return defaultValue;
        }

        public decimal GetNumberValue(string key, decimal defaultValue = 0.0M)
        {
            Node result = Get(key);
            if (result != null && result.Type == NodeType.NumberNode)
                return result.NumberValue;

            return defaultValue;
        }

        public string GetString(int index, string defaultValue = "")
        {
            Node result = Get(index);
            if (result != null && result.Type == NodeType.StringNode)
                return result.StringValue;

            return defaultValue;
        }

        public string GetString(string key, string defaultValue = "")
        {
            Node result = Get(key);
            if (result != null && result.Type == NodeType.StringNode)
                return result.StringValue;

            return defaultValue;
        }

        public Node GetChild(string key, bool zeroBasedIndexing = true)
        {
            // Objects look up by name and arrays by the number that KeyToIndex parses from the
            // key.
            if (Type == NodeType.ObjectNode)
                return _map[key];
            if (Type == NodeType.ArrayNode)
                return _array.Get(KeyToIndex(key, zeroBasedIndexing));
            else
                return Null;
        }

        public IEnumerable<string> GetMembers(bool sortMembers = false)
        {
            switch (Type)
            {
                case NodeType.ObjectNode:
                    // Sorted order comes from the map's KeysAscending; non-objects have no members
                    // and return an empty array.
                    if (sortMembers)
                        return _map.KeysAscending;
                    else
                        return _map.Keys;
                default:
                    return new string[0];
            }
        }

        public static int KeyToIndex(string key, bool zeroBasedIndexing = true)
        {
            // Worked cases: "3" gives 3 zero-based and 2 one-based; "0" one-based gives -1, which
            // callers treat as out of range; "abc" gives -1.
            if (int.TryParse(key, out int result))
            {
                if (!zeroBasedIndexing)
                    return result-1;
                return result;
            }
            else
            {
                return -1;
            }
        }

        public Node Remove(int index)
        {
            // Returns the removed node, or Null if nothing matched; the removed node's Parent is
            // left unchanged, and DetachFromParent clears it.
            Node result = Null;
            switch (Type)
            {
                case NodeType.ArrayNode:
                    if (0 <= index && index < _array.Count)
                    {
                        result = _array.Get(index);
                        _array.RemoveAt(index);
                    }
                    break;
                default: break;
            }
            return result;
        }
        public Node Remove(string key)
        {
            Node result = Null;
            switch (Type)
            {
                case NodeType.ObjectNode:
                    if (_map.ContainsKey(key))
                    {
                        result = _map[key];
                        _map.Remove(key);
                    }
                    break;
                default: break;
            }
            return result;
        }

        public Node RemoveChild(string key, bool zeroBasedIndexing = true)
        {
            // Same removal rules as Remove, with the key read as a member name on objects and
            // converted by KeyToIndex on arrays.
            Node result = Null;
            if (Type == NodeType.ObjectNode)
            {
                if (_map.ContainsKey(key))
                {
                    result = _map[key];
                    _map.Remove(key);
                }
            }
            else if (Type == NodeType.ArrayNode)
            {
                int index = KeyToIndex(key, zeroBasedIndexing);
                if (0 <= index && index < _array.Count)
                {
                    result = _array.Get(index);
                    _array.RemoveAt(index);
                }
            }

            return result;
        }
        // ====================================
        public static Node NewNull()
        {
            // Each call makes a separate node, unlike the shared Null, so it can be given a parent
            // without touching Null.
            return new Node();
        }
        public static Node NewBool(bool initialValue = false)
        {
            return new Node() { Type = NodeType.BooleanNode, _bool = initialValue };
        }
        public static Node NewNumber(decimal initialValue = 0)
        {
            return new Node() { Type = NodeType.NumberNode, _num = initialValue };
        }
        public static Node NewString(string initialValue = "")
        {
            return new Node() { Type = NodeType.StringNode, _string = initialValue };
        }
        public static Node NewArray()
        {
            // Both containers get a factory that creates new null nodes, and the map is built with
            // ignoreCase false, so member names are case-sensitive.
            return new Node() { Type = NodeType.ArrayNode, _array = new Array<Node>(() => new Node()) };
        }
        public static Node NewObject()
        {
            return new Node() { Type = NodeType.ObjectNode, _map = new Map<Node>(ignoreCase: false, defaultFactory: () => new Node()) };
        }

        /// <summary>
        /// Accepts an optional sign, digits and an optional fraction; exponents and a leading '.'
        /// do not match, so "1e5" and ".5" become strings.
        /// </summary>
        private static Regex numPattern = new Regex(@"^(-|\+)?[0-9]+([.][0-9]+)?$");

        /// <summary>
        /// "12.5" becomes a number node, "abc" a string node, and null or "" a null node; a
        /// numeric-looking text that decimal cannot hold also falls through to null.
        /// </summary>
        public static Node NewAutoValue(string newValue)
        {
            if (!string.IsNullOrEmpty(newValue))
            {
                if (numPattern.IsMatch(newValue))
                {
                    if (decimal.TryParse(newValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal x))
                        return Node.NewNumber(x);
                }
                else
                {
                    return Node.NewString(newValue);
                }
            }
            return NewNull();
        }

        // types can be B(ool), N(umber), S(tring)
        public static Node NewValue(string type, string newValue)
        {
            // 'B' accepts "true"/"false" or an integer, where nonzero means true; 'N' parses an
            // invariant decimal; 'S' keeps the text as is. Anything that fails, or an unknown
            // type, goes to NewAutoValue.
            if (!string.IsNullOrEmpty(type))
            {
                switch (type[0])
                {
                    case 'B':
                    case 'b':
                        {
                            if(bool.TryParse(newValue, out bool value))
                                return NewBool(value);
                            else if(int.TryParse(newValue, out int value2))
                                return NewBool(value2 != 0);
                        }
                        break;
                    case 'N':
                    case 'n':
                        {
                            // A number type whose third character is l or L skips the decimal
                            // parse and goes on to NewAutoValue.
                            if (type.Length <= 2 || (type[2] != 'l' && type[2] != 'L'))
                            {
                                if (decimal.TryParse(newValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value))
                                    return NewNumber(value);
                            }
                        }
                        break;
                    case 'S':
                    case 's':
                        return NewString(newValue);
                }
            }
            return NewAutoValue(newValue);
        }

        // makes this node a root node, simply sets the Parent to null
        public void DetachFromParent()
        {
            // Only the upward link is cleared; a former parent that still holds this node keeps
            // listing it.
            Parent = null;
        }

        // ====================================
        // foreach friendly stuff
        public IEnumerator<Node> GetEnumerator()
        {
            switch (Type)
            {
                case NodeType.ArrayNode:
                    return _array.GetEnumerator();
                case NodeType.ObjectNode:
                    // Objects enumerate only their values; GetMembers gives the keys.
                    return _map.Values.GetEnumerator();
                default:
                    return new List<Node>().GetEnumerator();
            }
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            switch (Type)
            {
                case NodeType.ArrayNode:
                    return _array.GetEnumerator();
                case NodeType.ObjectNode:
                    return _map.Values.GetEnumerator();
                default:
                    return new List<Node>().GetEnumerator();
            }
        }
        /// <summary>
        /// Counts children of arrays and objects; scalars and nulls count as 0.
        /// </summary>
        public int Count
        {
            get
            {
                switch (Type)
                {
                    case NodeType.ArrayNode: return _array.Count;
                    case NodeType.ObjectNode: return _map.Count;
                    default: return 0;
                }
            }
        }
        public bool HasChildren
        {
            get
            {
                return Count > 0;
            }
        }
        public bool CanHaveChildren
        {
            get
            {
                return Type == NodeType.ArrayNode || Type == NodeType.ObjectNode;
            }
        }
        public bool IsNull
        {
            get { return Type == NodeType.NullNode; }
        }
        public bool IsNotNull
        {
            get { return Type != NodeType.NullNode; }
        }
        public bool IsBool
        {
            get { return Type == NodeType.BooleanNode; }
        }
        public bool IsNumber
        {
            get { return Type == NodeType.NumberNode; }
        }
        public bool IsString
        {
            get { return Type == NodeType.StringNode; }
        }
        public bool IsArray
        {
            get { return Type == NodeType.ArrayNode; }
        }
        public bool IsObject
        {
            get { return Type == NodeType.ObjectNode; }
        }

        // the argument function translates a Node to a T
        public IEnumerable<T> TranslateArray<T>(Func<Node, T> translator)
        {
            // Runs lazily as the result is enumerated, calling translator once per element;
            // non-arrays yield nothing.
            if(Type == NodeType.ArrayNode)
            {
                foreach(var item in _array)
                {
                    yield return translator(item);
                }
            }
        }
    }
}
