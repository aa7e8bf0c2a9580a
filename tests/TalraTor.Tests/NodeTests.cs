/*
 * Exercises Node as a tree. It is built with chained calls, where scalar setters return the same
 * node, SetArray, SetObject, AddArray and AddObject return the new container, and Return climbs
 * back to the parent. Values are read by key, index and path, and the tree is edited with
 * SetChild, Remove, CopyOf and DetachFromParent. Missing keys and indexes read as null nodes and
 * leave the tree unchanged.
 */
using LANVELIN.Json;
using System.Globalization;
using System.Linq;
using Xunit;

namespace TalraTor.Tests
{
    // building, reading, finding in and editing a tree
    public class NodeTests
    {
        [Fact]
        public void BuildsATreeInCode()
        {
            // AddBool() with no argument adds false. AddArray().Return() adds an empty array and
            // comes back to "a". The two Return calls after SetNumber climb from the inner object
            // to "a" and then to root.
            Node root = Node.NewObject()
                .SetString("s", "x").SetNumber("n", 2).SetBool("b", true).SetNull("z")
                .SetArray("a").AddNumber(1).AddString("y").AddNull().AddBool().AddArray().Return()
                    .AddObject().SetNumber("k", 3).Return().Return()
                .SetObject("o").Return();

            Assert.Equal("{\"s\":\"x\",\"n\":2,\"b\":true,\"z\":null,\"a\":[1,\"y\",null,false,[],{\"k\":3}],\"o\":{}}", root.ToString());
        }

        [Fact]
        public void SetChildReplacesAKeyAndGrowsAnArray()
        {
            Node obj = Node.NewObject().SetNumber("k", 1);
            obj.SetChild("k", Node.NewNumber(2));
            Node arr = Node.NewArray().AddNumber(1);
            arr.SetChild("0", Node.NewNumber(5));
            // With zeroBasedIndexing false, "3" means index 2, so the array grows with a null at
            // index 1 and ends as [5,null,7].
            arr.SetChild("3", Node.NewNumber(7), zeroBasedIndexing: false);

            Assert.Equal("{\"k\":2}", obj.ToString());
            Assert.Equal("[5,null,7]", arr.ToString());
        }

        [Fact]
        public void NewValueReadsTheTextAsTheType()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so reading "2.5" as 2.5 shows NewValue
            // does not parse with the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(Node.NewValue("Bool", "1").BoolValue);
                Assert.Equal(2.5M, Node.NewValue("Number", "2.5").NumberValue);
                Assert.Equal("7", Node.NewValue("String", "7").StringValue);
                // Type name "Null" with numeric text still reads -3 through NumberValue.
                Assert.Equal(-3M, Node.NewValue("Null", "-3").NumberValue);
                Assert.Equal("abc", Node.NewAutoValue("abc").StringValue);
                Assert.Equal(1.5M, Node.NewAutoValue("1.5").NumberValue);
                // Empty text auto-reads as null, "abc" stays a string, and "1.5" becomes a number.
                Assert.True(Node.NewAutoValue("").IsNull);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ReadsValues()
        {
            Node root = Parser.Parse("{\"b\":true,\"n\":2.5,\"s\":\"x\",\"a\":[1,2]}");

            // A node converts implicitly to bool, and by cast to decimal and string.
            Assert.True(root["b"]);
            Assert.Equal(2.5M, (decimal)root.Get("n"));
            Assert.Equal("x", (string)root.GetChild("s"));
            Assert.Equal(2M, root["a"][1].NumberValue);
            Assert.Equal(1M, root["a"].Get(0).NumberValue);
            Assert.True(root.GetBoolValue("b"));
            Assert.Equal(2M, root["a"].GetNumberValue(1));
            // "n" holds a number, not a string, so GetString returns the default "d".
            Assert.Equal("d", root.GetString("n", "d"));
            Assert.True(root.Contains("a"));
            Assert.Equal(4, root.Count);
            Assert.True(root["a"].IsArray);
            // GetMembers keeps insertion order, and passing true sorts the keys ordinally.
            Assert.Equal(new[] { "b", "n", "s", "a" }, root.GetMembers());
            Assert.Equal(new[] { "a", "b", "n", "s" }, root.GetMembers(true));
            Assert.Equal(new[] { 1M, 2M }, root["a"].TranslateArray(n => n.NumberValue));
            Assert.Equal(new[] { "x" }, root.Where(n => n.IsString).Select(n => n.StringValue));
        }

        [Fact]
        public void AMissingKeyOrIndexReadsAsNullAndAddsNothing()
        {
            Node root = Parser.Parse("{\"a\":[1]}");

            Assert.True(root["x"].IsNull);
            Assert.True(root["a"][5].IsNull);
            // "-1" read as an index gives null, as index 5 past the end does.
            Assert.True(root.GetChild("a").GetChild("-1").IsNull);
            Assert.True(root.GetBoolValue("x", true));
            // None of the reads above added a key or an element.
            Assert.Equal("{\"a\":[1]}", root.ToString());
        }

        [Fact]
        public void FindsByPath()
        {
            Node root = Parser.Parse("{\"a\":{\"b\":[10,20]}}");

            Assert.Equal(10M, root.Find("a.b[0]").NumberValue);
        }

        [Fact]
        public void FindReadsOneBasedIndexesDoubledSeparatorsAndPathsThatLeadNowhere()
        {
            Node root = Parser.Parse("{\"a\":{\"b\":[10,{\"c.d\":20}]}}");

            // With zeroBasedIndexing false, angle brackets hold a one-based index, so <1> is the
            // first element, 10.
            Assert.Equal(10M, root.Find("a.b<1>", zeroBasedIndexing: false).NumberValue);
            // A doubled dot stands for a dot inside a key, so c..d finds the member "c.d".
            Assert.Equal(20M, root.Find("a.b[1].c..d").NumberValue);
            // A path through a missing key gives a null node instead of throwing.
            Assert.True(root.Find("a.x[3].y").IsNull);
        }

        [Fact]
        public void EditsATree()
        {
            Node root = Parser.Parse("{\"a\":[1,2,3],\"b\":{\"c\":1,\"d\":2},\"e\":true}");
            Node a = root["a"];

            // Remove returns the removed node, or a null node when the index is out of range.
            Assert.Equal(2M, a.Remove(1).NumberValue);
            Assert.True(a.Remove(9).IsNull);
            Assert.Equal(1M, root["b"].Remove("c").NumberValue);
            Assert.True(root.RemoveChild("e").BoolValue);
            // After the first removal "a" is [1,3], so one-based "2" removes 3.
            Assert.Equal(3M, a.RemoveChild("2", zeroBasedIndexing: false).NumberValue);
            Assert.Equal("{\"a\":[1],\"b\":{\"d\":2}}", root.ToString());

            Node copy = Node.NewNull();
            copy.CopyOf(root["b"]);
            Assert.Equal("{\"d\":2}", copy.ToString());
            // Copying root twice and then copying copy onto itself still leaves one plain copy of
            // root.
            copy.CopyOf(root);
            copy.CopyOf(root);
            copy.CopyOf(copy);
            copy["a"].AddNumber(9);
            // Adding to the copy leaves root unchanged, so the copy shares no child nodes with
            // root.
            Assert.Equal("{\"a\":[1,9],\"b\":{\"d\":2}}", copy.ToString());
            Assert.Equal("{\"a\":[1],\"b\":{\"d\":2}}", root.ToString());
            // Children of the copy return to the copy, not to root.
            Assert.Same(copy, copy["b"].Return());

            Assert.Same(root, a.Return());
            a.DetachFromParent();
            // Once detached, Return gives the shared Node.Null instead of root.
            Assert.Same(Node.Null, a.Return());

            // Clear removes every member of root.
            root.Clear();
            Assert.Equal(0, root.Count);
        }
    }
}
