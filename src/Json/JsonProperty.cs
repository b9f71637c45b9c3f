/*
 * Represents a single JSON value together with its JsonType tag. Strings, numbers and booleans are
 * stored as text, objects as JsonObject and arrays as List<JsonProperty>. Parse picks the kind
 * from the shape of the trimmed text, handing objects to JsonObject.Parse and arrays to
 * ParseArray, which cuts elements apart and feeds each one back through Parse. Set is the one
 * place where a CLR value becomes a type plus stored value, and ToString turns that pair back into
 * JSON text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Robot.Json
{
    /// <summary>
    /// 为Json对象属性赋值的委托，用于 new JsonObject(p=>p["A"]="B")
    /// </summary>
    /// <param name="props">要赋值的Json对象</param>
    public delegate void SetProperties(JsonObject props);

    /// <summary>
    /// Json属性值的类型
    /// </summary>
    public enum JsonType
    {
        Null,
        String,
        Number,
        Bool,
        Object,
        Array
    }

    /// <summary>
    /// 该类表示Json对象的一个属性值
    /// 字符串、数字、真假值以文本保存，对象为JsonObject，数组为List&lt;JsonProperty&gt;
    /// </summary>
    public class JsonProperty
    {
        /// <summary>
        /// Invariant: m_value is null only for Null; String, Bool and Number hold a string.
        /// </summary>
        private JsonType m_type = JsonType.Null;
        private object m_value = null;

        /// <summary>
        /// 空属性，每次获取都是一个新对象
        /// </summary>
        public static JsonProperty Null
        {
            get
            {
                // A fresh instance on each access, so setting a value on one never changes
                // another.
                return new JsonProperty();
            }
        }

        /// <summary>
        /// 属性值的类型
        /// </summary>
        public JsonType Type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// 解析属性值文本
        /// </summary>
        /// <param name="value">属性值文本</param>
        public void Parse(ref string value)
        {
            // Literals are tested before numbers, and string content is kept raw, escapes
            // included, which is what lets ToString write it back unchanged.
            string text = value.Trim();
            double number;
            if (text == "null")
            {
                Set(null);
            }
            else if (text == "true" || text == "false")
            {
                Set(text == "true");
            }
            else if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                Set(text.Substring(1, text.Length - 2));
            }
            else if (text.StartsWith("{"))
            {
                Set(JsonObject.Parse(text));
            }
            else if (text.Length >= 2 && text[0] == '[' && text[text.Length - 1] == ']')
            {
                Set(ParseArray(text.Substring(1, text.Length - 2)));
            }
            else if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                // The original text is kept, so "-1.5e2" stays "-1.5e2" and is not normalized to
                // -150.
                m_type = JsonType.Number;
                m_value = text;
            }
            else
            {
                // Empty text, bare words such as abc, and a trailing comma's empty element all end
                // up here.
                throw new ArgumentException("传入文本不符合Json格式!" + value);
            }
        }

        /// <summary>
        /// 按引号和括弧外的逗号拆分数组元素并逐个解析
        /// </summary>
        private static List<JsonProperty> ParseArray(string items)
        {
            List<JsonProperty> result = new List<JsonProperty>();
            // Without this, "[]" would send an empty element to Parse, which throws.
            if (items.Trim().Length == 0)
            {
                return result;
            }

            bool inQuote = false;
            int depth = 0;
            int start = 0;
            // Running to i == items.Length flushes the last element, which has no comma after it.
            for (int i = 0; i <= items.Length; i++)
            {
                // Only commas outside quotes at depth 0 split, so in 1,"x,y",[2,3] the pieces are
                // 1, "x,y" and [2,3].
                if (i == items.Length || (items[i] == ',' && !inQuote && depth == 0))
                {
                    string item = items.Substring(start, i - start);
                    JsonProperty property = new JsonProperty();
                    property.Parse(ref item);
                    result.Add(property);
                    start = i + 1;
                }
                else if (inQuote && items[i] == '\\')
                {
                    i++;
                }
                else if (items[i] == '"')
                {
                    inQuote = !inQuote;
                }
                else if (!inQuote && (items[i] == '[' || items[i] == '{'))
                {
                    depth++;
                }
                else if (!inQuote && (items[i] == ']' || items[i] == '}'))
                {
                    depth--;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取属性值：字符串、数字、真假值返回文本，对象返回JsonObject，数组返回List&lt;JsonProperty&gt;，空返回null
        /// </summary>
        public T GetValue<T>() where T : class
        {
            // A type mismatch gives null; numbers and booleans come back as string, never as
            // double or bool.
            return m_value as T;
        }

        /// <summary>
        /// 设置属性值，如 root["A"].Set("b")
        /// </summary>
        /// <param name="value">null、字符串、真假值、JsonObject、List&lt;JsonProperty&gt;或数字</param>
        public void Set(object value)
        {
            if (value == null)
            {
                m_type = JsonType.Null;
                m_value = null;
            }
            else if (value is string)
            {
                m_type = JsonType.String;
                m_value = value;
            }
            else if (value is bool)
            {
                m_type = JsonType.Bool;
                m_value = (bool)value ? "true" : "false";
            }
            else if (value is JsonObject)
            {
                m_type = JsonType.Object;
                m_value = value;
            }
            else if (value is List<JsonProperty>)
            {
                m_type = JsonType.Array;
                m_value = value;
            }
            else
            {
                m_type = JsonType.Number;
                m_value = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// 由字符串生成属性，p["A"]="B" 等同于 p["A"].Set("B")
        /// </summary>
        public static implicit operator JsonProperty(string value)
        {
            JsonProperty result = new JsonProperty();
            result.Set(value);
            return result;
        }

        /// <summary>
        /// 输出Json文本
        /// </summary>
        /// <param name="format">数字的格式，为空时按原文本输出</param>
        public string ToString(string format)
        {
            switch (m_type)
            {
                case JsonType.String:
                    // No escaping is added, because the stored content already holds the raw
                    // escapes taken from the parsed text.
                    return "\"" + m_value + "\"";
                case JsonType.Bool:
                    return (string)m_value;
                case JsonType.Number:
                    // A non-empty format reparses the text as a double: "3.14159" with "0.00"
                    // gives "3.14".
                    return string.IsNullOrEmpty(format) ? (string)m_value :
                        double.Parse((string)m_value, CultureInfo.InvariantCulture).ToString(format, CultureInfo.InvariantCulture);
                case JsonType.Object:
                    return ((JsonObject)m_value).ToString(format);
                case JsonType.Array:
                    StringBuilder result = new StringBuilder();
                    foreach (JsonProperty item in (List<JsonProperty>)m_value)
                    {
                        // Every item is written with a leading comma and the first comma is
                        // removed afterwards, so an empty list gives "[]".
                        result.Append(",").Append(item.ToString(format));
                    }
                    if (result.Length > 0)
                    {
                        result.Remove(0, 1);
                    }
                    return "[" + result.ToString() + "]";
                default:
                    // Covers the Null type.
                    return "null";
            }
        }
    }
}
