/*
 * Holds a JSON object as a case-insensitive map from property names to JsonProperty values, and
 * converts between that map and JSON text. Parse walks the text between the outer braces one
 * character at a time. It splits the text into name/value pairs using a quote stack and a bracket
 * stack, registers each name through the indexer and hands the raw value text to
 * JsonProperty.Parse. The indexer creates the dictionary lazily, so IsNull stays true until a
 * property is read or written. ToString rebuilds the text from the stored properties and passes
 * each value to JsonProperty.ToString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Robot.Json
{
    /// <summary>
    /// 该类表示一个Json对象，通过索引器来获取/设置对象属性
    /// 
    /// 有二种方法实现解析一个Json
    /// 
    /// 使用方法1:
    /// JsonObject root = new JsonObject();
    /// root["A"].Set("b");
    /// </summary>
    public class JsonObject
    {
        /// <summary>
        /// Once created, keys compare with OrdinalIgnoreCase, so "Name" and "name" are one
        /// property. The field stays null until the first indexer access.
        /// </summary>
        private Dictionary<string, JsonProperty> m_properties;

        public JsonObject()
        {
            m_properties = null;
        }

        /// <summary>
        /// 构造一个JsonObject对象，允许通过lambda表达式来为对象属性赋值
        /// JsonObject jObj = new JsonObject
        ///     (
        ///         p=>p["A"]="B"
        ///     );
        /// 等同于
        /// JosnOjbect jObj=new JsonObject();jObj["A"].Set("B");
        /// </summary>
        /// <param name="callback">由props声明的匿名方法，或方法的委托 如果设置为null，则不作任何操作</param>
        public JsonObject(SetProperties callback)
        {
            if (callback != null)
            {
                // The callback runs before the dictionary exists, and any indexer use inside it
                // creates the dictionary.
                callback(this);
            }
        }


        /// <summary>
        /// 判断节点是否为空节点
        /// </summary>
        /// <returns>真假</returns>
        public bool IsNull()
        {
            // Becomes false after any indexer call; a created but empty dictionary still counts as
            // non-null.
            return m_properties == null;
        }

        /// <summary>
        /// 解析一个Json串
        /// </summary>
        /// <param name="jsonString"></param>
        public void Parse(ref string jsonString)
        {
            int maxlen = jsonString.Length;

            #region 判断字符串是否符合Json串格式
            // Only the first and last characters are checked, so leading or trailing whitespace
            // makes the text fail here.
            if ((string.IsNullOrEmpty(jsonString) || jsonString.Substring(0, 1) != "{") || jsonString.Substring(jsonString.Length - 1, 1) != "}")
            {
                throw new ArgumentException("传入文本不符合Json格式!" + jsonString);
            }
            #endregion

            #region 声明用于标记括弧，双引号对的栈对象
            // quoteChars tracks an open property name. parenthesesChars holds the expected closing
            // bracket for each nested [ or { inside a value, so commas inside them don't end the
            // value.
            Stack<char> quoteChars = new Stack<char>();
            Stack<char> parenthesesChars = new Stack<char>();
            StringBuilder buffer = new StringBuilder();
            #endregion

            #region  声明用于标记状态的变量
            bool inQuote = false;
            // True from the colon after a name until the comma that ends its value; it decides
            // whether characters build a name or a value.
            bool inPropertyValue = false;
            // True inside a quoted string within a value, so brackets and commas there are copied
            // as plain text.
            bool inQuoteEx = false;

            JsonProperty current = null;

            #endregion

            #region 循环逐行读取Json串
            // Runs from 1 to length-2 to skip the outer braces. Example {"a":1,"b":"x"}: the
            // quotes around a open and close the name, the colon registers a, 1 is buffered and
            // the comma parses it. Then b is registered, and "x" with its quotes is still in the
            // buffer when the loop ends.
            for (int i = 1; i <= maxlen - 2; i++)
            {

                char ch = jsonString[i];
                // Whitespace is dropped only between tokens; inside a value it falls through to
                // the final branch and stays in the buffered text.
                if (inPropertyValue == false && char.IsWhiteSpace(ch) &&
                    quoteChars.Count == 0 && parenthesesChars.Count == 0)
                {
                    continue;
                }
                else if (inPropertyValue == false && ch == '"' && inQuote == false && quoteChars.Count == 0)
                {
                    buffer.Length = 0;
                    quoteChars.Push(ch);
                }
                else if (inPropertyValue == false && ch == '"' && inQuote == false && quoteChars.Count > 0 &&
                    quoteChars.Peek() == ch)
                {
                    quoteChars.Pop();
                }
                else if (inPropertyValue == true && inQuoteEx == false && (ch == '[' || ch == '{') && quoteChars.Count == 0)
                {
                    // Pushes the matching closer so the branch below can pair each closer with the
                    // latest opener.
                    parenthesesChars.Push(ch == '[' ? ']' : '}');
                    buffer.Append(ch);
                }
                else if (inPropertyValue == true && inQuoteEx == false && (ch == ']' || ch == '}') && quoteChars.Count == 0 && parenthesesChars.Peek() == ch)
                {
                    parenthesesChars.Pop();
                    buffer.Append(ch);
                }
                else if (inPropertyValue == false && ch == ':' && quoteChars.Count == 0 && parenthesesChars.Count == 0)
                {
                    current = new JsonProperty();
                    // Registers the property as soon as its name is complete, through the indexer
                    // setter, so a repeated name (compared case-insensitively) replaces the
                    // earlier entry.
                    this[buffer.ToString()] = current;
                    inPropertyValue = true;
                    buffer.Length = 0;
                }
                else if (inPropertyValue == true && inQuoteEx == false && ch == '"')
                {
                    inQuoteEx = true;
                    buffer.Append(ch);
                }
                else if (inPropertyValue == true && inQuoteEx == true && ch == '\\')
                {
                    // Copies the backslash and the next character together and advances i, so an
                    // escaped quote doesn't end the string.
                    buffer.Append(ch).Append(jsonString[++i]);
                }
                else if (inPropertyValue == true && inQuoteEx == true && ch == '"')
                {
                    inQuoteEx = false;
                    buffer.Append(ch);
                }
                else if (inPropertyValue == true && inQuoteEx == false &&
                    ch == ',' && quoteChars.Count == 0 && parenthesesChars.Count == 0)
                {
                    if (current != null)
                    {
                        // The raw text, quotes and brackets included, is passed as is to
                        // JsonProperty.Parse.
                        string value = buffer.ToString();
                        current.Parse(ref value);
                    }
                    inPropertyValue = false;
                    buffer.Length = 0;
                }
                else
                {
                    buffer.Append(ch);
                }
            }

            // end的条件: end有值; 并且 有属性对象 并且value为null.
            if (buffer.Length > 0 && current != null && current.Type == JsonType.Null)//处理最后一个Property
            {
                string value = buffer.ToString();
                current.Parse(ref value);
            }
            #endregion

        }

        /// <summary>
        /// 解析字符创为为一个Json对象
        /// </summary>
        /// <param name="jsonString">Json字符串</param>
        /// <returns>Json的Root节点</returns>
        public static JsonObject Parse(string jsonString)
        {
            // Builds a fresh root and runs the instance Parse on it; the ArgumentException for
            // malformed input propagates to the caller.
            JsonObject root = new JsonObject();
            root.Parse(ref jsonString);
            return root;
        }



        /// <summary>
        /// 索引器
        /// 1. 当get时 如果属性不存在则创建属性对象
        /// 2. 当set时 如果属性为空时 设置为JSONNull
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <returns></returns>
        public JsonProperty this[string propertyName]
        {
            get
            {
                // Reading also creates the dictionary, so a plain read makes IsNull return false.
                if (m_properties == null)
                {
                    m_properties = new Dictionary<string, JsonProperty>(StringComparer.OrdinalIgnoreCase);
                }

                JsonProperty result = null;

                if (m_properties.ContainsKey(propertyName))
                {
                    result = m_properties[propertyName];
                }
                else
                {
                    // A missing name is added with a new JsonProperty, so reading an absent
                    // property makes HasProperty true afterwards and makes ToString emit it.
                    result = new JsonProperty();
                    m_properties.Add(propertyName, result);
                }

                return result;
            }
            set
            {
                if (m_properties == null)
                {
                    m_properties = new Dictionary<string, JsonProperty>(StringComparer.OrdinalIgnoreCase);
                }

                if (m_properties.ContainsKey(propertyName))
                {
                    // Storing JsonProperty.Null instead of null keeps the entry present for
                    // HasProperty and ToString.
                    m_properties[propertyName] = value != null ? value : JsonProperty.Null;
                }
                else
                {
                    m_properties.Add(propertyName, (value != null ? value : JsonProperty.Null));
                }

            }
        }


        /// <summary>
        /// 通过属性名字获取对象内属性的值,可多重调用直到需要的值
        /// 如obj.Properties<JsonObject>("student", "Student1").Properties<int>("La");
        /// 其中，通过"student"和"Student1"两个参数得到Json对象
        /// Student1:
        /// {"Name":"张三","Age":27,"Class":1,"La":200,"Mark":{"Sec1":50,"Sec2":100,"Sec3":50,"Sec4":200}}
        /// 通过该Json对象，继续获取"La"的值
        /// </summary>
        /// <typeparam name="T">返回想要得到属性类型</typeparam>
        /// <param name="propertyName">属性名</param>
        /// <returns></returns>
        public virtual T Properties<T>(string propertyName) where T : class
        {
            // Goes through the indexer getter, so asking for an absent name adds it as a new
            // property before GetValue<T> runs.
            JsonProperty temp = this[propertyName];
            if (temp != null)
            {
                return temp.GetValue<T>();
            }
            else
            {
                return default(T);
            }
           
        }

        /// <summary>
        /// 列出所有属性名
        /// </summary>
        /// <returns></returns>
        public string[] GetPropertyNames()
        {
            if (m_properties == null)
            {
                // Returns null both before the dictionary exists and when it is empty, never an
                // empty array.
                return null;
            }
            else
            {
                string[] result = null;
                if (m_properties.Count > 0)
                {
                    result = new string[m_properties.Count];
                    m_properties.Keys.CopyTo(result, 0);
                }

                return result;
            }

        }

        /// <summary>
        /// 检测对象是否包含属性
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <returns>真假</returns>
        public bool HasProperty(string propertyName)
        {
            return (m_properties != null && m_properties.ContainsKey(propertyName));

        }

        /// <summary>
        /// 移除节点 没找到时 返回null
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <returns>属性对象</returns>
        public JsonProperty RemoveProperty(string propertyName)
        {
            if (m_properties != null && m_properties.ContainsKey(propertyName))
            {
                JsonProperty result = m_properties[propertyName];
                // Returns the removed property; null means the name was absent or no property was
                // ever added.
                m_properties.Remove(propertyName);
                return result;
            }
            else
            {
                return null;
            }
        }

        public override string ToString()
        {
            return this.ToString("");
        }

        public virtual string ToString(string format)
        {
            if (IsNull())
            {
                // An object never touched through the indexer prints as {}.
                return "{}";
            }
            else
            {
                StringBuilder result = new StringBuilder();
                foreach (string name in m_properties.Keys)
                {
                    // Every pair gets a leading comma and the first comma is removed afterwards,
                    // giving {"a":...,"b":...}. Names are written as stored, without escaping.
                    result.Append(",");
                    result.Append("\"").Append(name).Append("\"").Append(":");
                    result.Append(m_properties[name].ToString(format));
                }

                // The guard stops an empty dictionary from losing a character, so an empty
                // dictionary also prints as {}.
                if (m_properties.Count > 0)
                {
                    result.Remove(0, 1);
                }

                result.Insert(0, "{");
                result.Append("}");

                return result.ToString();
            }
        }
    }
}
