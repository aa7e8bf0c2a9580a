/*
 * The six kinds of JSON value a node can hold.
 */
namespace LANVELIN.Json
{
    public enum NodeType
    {
        NullNode,
        BooleanNode,
        NumberNode,
        StringNode,
        ArrayNode,
        ObjectNode
    }
}
