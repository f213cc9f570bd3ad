// Replacement for the JSONObject library (not part of this project), handing on to Newtonsoft's
// JToken. ToString() is JSON text: strings keep their quotes; a missing key gives null.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    readonly JToken token;

    public JSONObject() { token = new JObject(); }

    public JSONObject(string json)
    {
        try
        {
            token = JToken.Parse(json);
        }
        catch (JsonException)
        {
            token = JValue.CreateNull();
        }
    }

    /// <summary>
    /// The depth, excess-level and strict arguments are ignored here; the JSONObject library uses
    /// them while parsing.
    /// </summary>
    public JSONObject(string json, int maxDepth, bool storeExcessLevels, bool strict) : this(json) { }

    JSONObject(JToken token) { this.token = token; }

    public JSONObject this[string key] { get { return token is JObject o && o.TryGetValue(key, out JToken v) ? new JSONObject(v) : null; } }
    public JSONObject this[int index] { get { return new JSONObject(token[index]); } }

    public bool IsNull { get { return token.Type == JTokenType.Null; } }
    public int Count { get { return token is JContainer c ? c.Count : 0; } }
    public List<JSONObject> list { get { return (token is JObject o ? o.PropertyValues() : token.Children()).Select(t => new JSONObject(t)).ToList(); } }
    public long i { get { return (long)token; } }
    public float f { get { return (float)token; } }
    public string str { get { return token.Type == JTokenType.String ? (string)token : null; } }

    public int ToInt() { return (int)token; }
    public float ToFloat() { return (float)token; }
    public bool HasField(string name) { return token is JObject o && o.ContainsKey(name); }

    public void AddField(string name, string value) { token[name] = value; }
    public void AddField(string name, int value) { token[name] = value; }
    public void AddField(string name, float value) { token[name] = value; }
    public void AddField(string name, bool value) { token[name] = value; }
    public void AddField(string name, JSONObject value) { token[name] = value.token; }

    public override string ToString() { return token.ToString(Formatting.None); }
}
