// Stand-in for the Umeng SDK's JSONNode: the parsed tree, handed on to System.Text.Json.
using System.Text.Json.Nodes;

namespace Umeng
{
    public class JSONNode
    {
        public JsonNode Node { get; private set; }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode { Node = JsonNode.Parse(aJSON) };
        }

        public override string ToString() { return Node == null ? "null" : Node.ToJsonString(); }
    }
}
