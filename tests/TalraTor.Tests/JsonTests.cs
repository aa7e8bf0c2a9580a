/*
 * Checks Parser.Parse and Node's writers against exact text: escapes, signed and exponent numbers,
 * missing values, trailing commas, and the Pretty, DropNulls, EscapeSolidus and SortMembers
 * options, where pretty output ends lines with \r\n.
 */
using LANVELIN.Json;
using Xunit;

// Parser keeps its state in static fields: tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalraTor.Tests
{
    // parsing and writing JSON text
    public class JsonTests
    {
        [Fact]
        public void ParsesJsonText()
        {
            Node root = Parser.Parse("{ \"s\": \"q\\\"\\\\\\/\\n\\u00e9\",\r\n\t\"n\": [-1.5e2, 0.25, +3E+1], \"v\": [true, false, null], \"o\": {\"e\": {}, \"a\": []} }");

            Assert.Equal("q\"\\/\n\u00e9", root["s"].StringValue);
            // Numbers come back as decimal: -1.5e2 gives -150 and +3E+1 gives 30.
            Assert.Equal(new[] { -150M, 0.25M, 30M }, root["n"].TranslateArray(n => n.NumberValue));
            Assert.True(root["v"][0].BoolValue);
            Assert.True(root["v"][1].IsBool);
            Assert.True(root["v"][2].IsNull);
            Assert.Equal(3, root["v"].Count);
            // ToString writes compact JSON with no spaces and keeps empty objects and arrays.
            Assert.Equal("{\"e\":{},\"a\":[]}", root["o"].ToString());
        }

        [Theory]
        [InlineData("{\"a\":}", "{\"a\":null}")]
        [InlineData("{\"a\":1,}", "{\"a\":1}")]
        [InlineData(" ", "null")]
        public void ParsesMissingValuesTrailingCommasAndNoValue(string text, string json)
        {
            // A member with no value reads as null, a trailing comma is dropped, and
            // whitespace-only text parses to a null root.
            Assert.Equal(json, Parser.Parse(text).ToString());
        }

        [Fact]
        public void WritesCompactJson()
        {
            Node root = Parser.Parse("{\"a\": [1, true, null], \"b\": {\"c\": \"x/y\"}}");

            Assert.Equal("{\"a\":[1,true,null],\"b\":{\"c\":\"x/y\"}}", root.ToString());
        }

        [Fact]
        public void EscapesStringsAndSolidusOnRequest()
        {
            Node s = Node.NewString("q\"b\\\t\u0001/");

            Assert.Equal("\"q\\\"b\\\\\\t\\u0001/\"", s.ToString());
            // EscapeSolidus adds only the \/ escape and changes nothing else.
            Assert.Equal("\"q\\\"b\\\\\\t\\u0001\\/\"", s.ToJson(JsonOptions.EscapeSolidus));

            Node o = Node.NewObject().SetNumber("k\"\\\n", 1);
            Assert.Equal("{\"k\\\"\\\\\\n\":1}", o.ToString());
            // The second argument is the indent width, so 1 puts one space before the key, and the
            // key is escaped the same way as a string value.
            Assert.Equal("{\r\n \"k\\\"\\\\\\n\": 1\r\n}", o.ToJson(JsonOptions.Pretty, 1));
        }

        [Fact]
        public void DropNullsLeavesNullMembersAndElementsOutWhole()
        {
            Node root = Parser.Parse("{\"a\":1,\"c\":null,\"b\":[null,2]}");

            Assert.Equal("{\"a\":1,\"b\":[2]}", root.ToJson(JsonOptions.DropNulls));
            // The null member and the null element go out together with their commas, so no empty
            // line or stray separator is left.
            Assert.Equal("{\r\n  \"a\": 1,\r\n  \"b\": [\r\n    2\r\n  ]\r\n}", root.ToJson(JsonOptions.Pretty | JsonOptions.DropNulls, 2));
        }

        [Fact]
        public void WritesPrettyJson()
        {
            Node root = Parser.Parse("{\"b\":[1,\"x\"],\"a\":null}");

            // Each member and each element gets its own line, two spaces deeper per level, and
            // members keep their input order.
            Assert.Equal("{\r\n  \"b\": [\r\n    1,\r\n    \"x\"\r\n  ],\r\n  \"a\": null\r\n}", root.ToJson(JsonOptions.Pretty, 2));
        }

        [Fact]
        public void SortMembersOrdersKeys()
        {
            Node root = Parser.Parse("{\"b\":1,\"a\":2}");

            // "a" is written before "b" even though "b" was parsed first.
            Assert.Equal("{\r\n \"a\": 2,\r\n \"b\": 1\r\n}", root.ToJson(JsonOptions.Pretty | JsonOptions.SortMembers, 1));
        }
    }
}
