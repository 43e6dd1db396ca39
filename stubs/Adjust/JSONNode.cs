// Stand-in for the Adjust SDK's JSON node base types, which src/com/adjust/sdk/JSONArray.cs derives from:
// the virtual members that JSONArray overrides, the lazy creator it returns, and the binary tag it writes.
using System.Collections.Generic;
using System.IO;

namespace com.adjust.sdk
{
    public enum JSONBinaryTag
    {
        Array = 1
    }

    public class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get => null; set { } }
        public virtual JSONNode this[string aKey] { get => null; set { } }
        public virtual int Count => 0;
        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual JSONNode Remove(int aIndex) => null;
        public virtual JSONNode Remove(JSONNode aNode) => aNode;
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public override string ToString() => "JSONNode";
        public virtual string ToString(string aPrefix) => ToString();
        public virtual void Serialize(BinaryWriter aWriter) { }
    }

    /// <summary>Stands for a missing element of its parent node.</summary>
    public class JSONLazyCreator : JSONNode
    {
        public JSONLazyCreator(JSONNode aNode) { }

        public override string ToString() => "";
    }
}
