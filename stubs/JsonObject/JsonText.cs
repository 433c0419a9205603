// Stand-in for the game's JSON library (namespace JsonObject): the text side of JSON. Parse reads standard JSON
// text (objects, arrays, strings with escapes, numbers, true/false/null) into the values described in JSON.cs and
// throws FormatException on malformed text; Write produces compact JSON text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace JsonObject
{
    internal static class JsonText
    {
        public static object Parse(string text)
        {
            var reader = new Reader(text);
            reader.SkipSpace();
            object value = reader.ReadValue();
            reader.SkipSpace();
            if (!reader.AtEnd)
            {
                throw reader.Error("unexpected text after the value");
            }
            return value;
        }

        public static string Write(SelmeTo.JsonObject.JSON json)
        {
            return WriteValue(json);
        }

        public static string WriteValue(object value)
        {
            var sb = new StringBuilder();
            Write(sb, value);
            return sb.ToString();
        }

        private static void Write(StringBuilder sb, object value)
        {
            if (value == null)
            {
                sb.Append("null");
            }
            else if (value is string)
            {
                WriteString(sb, (string) value);
            }
            else if (value is bool)
            {
                sb.Append((bool) value ? "true" : "false");
            }
            else if (value is SelmeTo.JsonObject.JSON)
            {
                WriteObject(sb, ((SelmeTo.JsonObject.JSON) value).fields);
            }
            else if (value is IDictionary)
            {
                WriteObject(sb, (IDictionary) value);
            }
            else if (value is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable) value)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    Write(sb, item);
                }
                sb.Append(']');
            }
            else if (value is float || value is double)
            {
                sb.Append(((IFormattable) value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is int || value is long || value is short || value is byte || value is sbyte || value is uint
                || value is ulong || value is ushort || value is decimal)
            {
                sb.Append(((IFormattable) value).ToString(null, CultureInfo.InvariantCulture));
            }
            else
            {
                WriteString(sb, value.ToString());
            }
        }

        private static void WriteObject(StringBuilder sb, IDictionary dictionary)
        {
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dictionary)
            {
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                WriteString(sb, entry.Key.ToString());
                sb.Append(':');
                Write(sb, entry.Value);
            }
            sb.Append('}');
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int) c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        private class Reader
        {
            private readonly string _text;
            private int _pos;

            public Reader(string text)
            {
                _text = text;
            }

            public bool AtEnd
            {
                get { return _pos >= _text.Length; }
            }

            public FormatException Error(string message)
            {
                return new FormatException("Bad JSON at " + _pos + ": " + message);
            }

            public void SkipSpace()
            {
                while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
                {
                    _pos++;
                }
            }

            public object ReadValue()
            {
                if (AtEnd)
                {
                    throw Error("a value is missing");
                }
                char c = _text[_pos];
                switch (c)
                {
                    case '{': return ReadObject();
                    case '[': return ReadArray();
                    case '"': return ReadString();
                    case 't': Expect("true"); return true;
                    case 'f': Expect("false"); return false;
                    case 'n': Expect("null"); return null;
                    default:
                        if (c == '-' || char.IsDigit(c))
                        {
                            return ReadNumber();
                        }
                        throw Error("unexpected '" + c + "'");
                }
            }

            private JSON ReadObject()
            {
                var json = new JSON();
                _pos++;
                SkipSpace();
                if (Peek('}'))
                {
                    _pos++;
                    return json;
                }
                while (true)
                {
                    SkipSpace();
                    if (!Peek('"'))
                    {
                        throw Error("a key is missing");
                    }
                    string key = ReadString();
                    SkipSpace();
                    Take(':');
                    SkipSpace();
                    json.fields[key] = ReadValue();
                    SkipSpace();
                    if (Peek(','))
                    {
                        _pos++;
                        continue;
                    }
                    Take('}');
                    return json;
                }
            }

            private List<object> ReadArray()
            {
                var list = new List<object>();
                _pos++;
                SkipSpace();
                if (Peek(']'))
                {
                    _pos++;
                    return list;
                }
                while (true)
                {
                    SkipSpace();
                    list.Add(ReadValue());
                    SkipSpace();
                    if (Peek(','))
                    {
                        _pos++;
                        continue;
                    }
                    Take(']');
                    return list;
                }
            }

            private string ReadString()
            {
                var sb = new StringBuilder();
                _pos++;
                while (true)
                {
                    if (AtEnd)
                    {
                        throw Error("a string is not closed");
                    }
                    char c = _text[_pos++];
                    if (c == '"')
                    {
                        return sb.ToString();
                    }
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (AtEnd)
                    {
                        throw Error("a string is not closed");
                    }
                    char e = _text[_pos++];
                    switch (e)
                    {
                        case '"': sb.Append('"'); break;
                        case '\\': sb.Append('\\'); break;
                        case '/': sb.Append('/'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            int code;
                            if (_pos + 4 > _text.Length || !int.TryParse(_text.Substring(_pos, 4), NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture, out code))
                            {
                                throw Error("bad \\u escape");
                            }
                            sb.Append((char) code);
                            _pos += 4;
                            break;
                        default:
                            throw Error("bad escape '\\" + e + "'");
                    }
                }
            }

            private object ReadNumber()
            {
                int start = _pos;
                bool integer = true;
                while (_pos < _text.Length && "+-0123456789.eE".IndexOf(_text[_pos]) >= 0)
                {
                    if ("0123456789-".IndexOf(_text[_pos]) < 0)
                    {
                        integer = false;
                    }
                    _pos++;
                }
                string s = _text.Substring(start, _pos - start);
                if (integer)
                {
                    int i;
                    if (int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i))
                    {
                        return i;
                    }
                    long l;
                    if (long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
                    {
                        return l;
                    }
                }
                double d;
                if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    throw Error("bad number '" + s + "'");
                }
                return d;
            }

            private bool Peek(char c)
            {
                return _pos < _text.Length && _text[_pos] == c;
            }

            private void Take(char c)
            {
                if (!Peek(c))
                {
                    throw Error("'" + c + "' expected");
                }
                _pos++;
            }

            private void Expect(string word)
            {
                if (string.CompareOrdinal(_text, _pos, word, 0, word.Length) != 0)
                {
                    throw Error("'" + word + "' expected");
                }
                _pos += word.Length;
            }
        }
    }
}
