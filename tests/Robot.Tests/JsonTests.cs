/*
 * xUnit facts covering the JSON classes: reading every kind of value from one dense sample,
 * rejecting malformed text, and building an object in code and then serializing and reparsing it.
 */
using System;
using System.Collections.Generic;
using Robot.Json;
using Xunit;

namespace Robot.Tests
{
    public class JsonTests
    {
        [Fact]
        public void ReadsEveryKindOfValue()
        {
            // The sample packs in commas and a brace inside strings, nested arrays and objects,
            // escaped quotes and backslashes, and an exponent number, which covers every branch of
            // the element splitting.
            JsonObject obj = JsonObject.Parse("{\"Name\": \"张三, 李四\", \"Age\":27, \"Ok\":true, \"None\":null, " +
                "\"Mark\":{\"Sec1\":50,\"Sec2\":\"a}b\"}, \"List\":[1, \"x,y\", [], {\"La\":200}, \"x\\\",y\"], \"Say\": \"1\\\" tall, \\\\\", \"Last\": -1.5e2 }");

            Assert.Equal(new[] { "Name", "Age", "Ok", "None", "Mark", "List", "Say", "Last" }, obj.GetPropertyNames());
            // The key is written "Name" but looked up as "name", so Properties matches it
            // regardless of case.
            Assert.Equal("张三, 李四", obj.Properties<string>("name"));
            Assert.Equal("27", obj["Age"].GetValue<string>());
            Assert.Equal(JsonType.Number, obj["Age"].Type);
            Assert.Equal("true", obj.Properties<string>("Ok"));
            Assert.Equal(JsonType.Bool, obj["Ok"].Type);
            Assert.Null(obj.Properties<string>("None"));
            Assert.Equal(JsonType.Null, obj["None"].Type);
            Assert.Equal("a}b", obj.Properties<JsonObject>("Mark").Properties<string>("Sec2"));
            // Escape sequences stay exactly as in the source text and are not decoded.
            Assert.Equal("1\\\" tall, \\\\", obj.Properties<string>("Say"));
            Assert.Equal("-1.5e2", obj.Properties<string>("Last"));

            List<JsonProperty> list = obj.Properties<List<JsonProperty>>("List");
            Assert.Equal(5, list.Count);
            Assert.Equal("x,y", list[1].GetValue<string>());
            // The nested [] parses to an empty list, not a single failed element.
            Assert.Empty(list[2].GetValue<List<JsonProperty>>());
            Assert.Equal("x\\\",y", list[4].GetValue<string>());
            Assert.Equal("200", list[3].GetValue<JsonObject>().Properties<string>("La"));

            Assert.True(obj.HasProperty("Mark"));
            Assert.NotNull(obj.RemoveProperty("Mark"));
            Assert.False(obj.HasProperty("Mark"));
            Assert.True(new JsonObject().IsNull());
        }

        [Fact]
        public void RejectsWhatIsNoJson()
        {
            Assert.Throws<ArgumentException>(() => JsonObject.Parse(""));
            // A top-level array is rejected even though it is valid JSON; only an object is
            // accepted as the root.
            Assert.Throws<ArgumentException>(() => JsonObject.Parse("[1,2]"));
            Assert.Throws<ArgumentException>(() => JsonObject.Parse("{\"a\":abc}"));
            Assert.Throws<ArgumentException>(() => JsonObject.Parse("{\"a\":[1,x]}"));
        }

        [Fact]
        public void WritesAndReadsBack()
        {
            JsonObject obj = new JsonObject(p => p["A"] = "B");
            obj["N"].Set(3.14159);
            obj["Ok"].Set(false);
            obj["Empty"].Set(null);
            obj["Sub"].Set(new JsonObject(p => p["C"] = "D"));
            obj["List"].Set(new List<JsonProperty> { "x", JsonProperty.Null });
            // Assigning null keeps the key, and it serializes as null.
            obj["Gone"] = null;

            string text = obj.ToString();
            // Properties come out in insertion order with no whitespace.
            Assert.Equal("{\"A\":\"B\",\"N\":3.14159,\"Ok\":false,\"Empty\":null,\"Sub\":{\"C\":\"D\"},\"List\":[\"x\",null],\"Gone\":null}", text);
            // The format changes only numbers.
            Assert.Equal("{\"A\":\"B\",\"N\":3.14,\"Ok\":false,\"Empty\":null,\"Sub\":{\"C\":\"D\"},\"List\":[\"x\",null],\"Gone\":null}", obj.ToString("0.00"));
            // Reparsing the output and writing it again reproduces the same text.
            Assert.Equal(text, JsonObject.Parse(text).ToString());
            Assert.Equal("{}", new JsonObject().ToString());
        }
    }
}
