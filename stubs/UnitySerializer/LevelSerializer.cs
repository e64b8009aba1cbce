// Small working replacement of the level serializer: saves an object's name and the public fields of the
// components its PrefabIdentifier lists as JSON, and rebuilds such an object from that JSON.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class LevelSerializer
{
	public static string PlayerName = "";
}

public class PrefabIdentifier : MonoBehaviour
{
	public List<string> Components = new List<string>();
}

public class JSONLevelLoader
{
	public GameObject Last;
}

public static class JSONLevelSerializer
{
	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	static IEnumerable<FieldInfo> Saved(Type type)
	{
		foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (!f.IsNotSerialized && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) yield return f;
	}

	public static string SaveObjectTree(GameObject go)
	{
		JsonObject components = new JsonObject();
		foreach (string name in go.GetComponent<PrefabIdentifier>().Components)
		{
			Component c = go.GetComponent(Type.GetType(name));
			JsonObject fields = new JsonObject();
			foreach (FieldInfo f in Saved(c.GetType()))
				fields[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(c), f.FieldType, options);
			components[name] = fields;
		}
		return new JsonObject { ["name"] = go.name, ["components"] = components }.ToJsonString();
	}

	public static void LoadObjectTree(string json, Action<JSONLevelLoader> onComplete)
	{
		JsonNode tree = JsonNode.Parse(json);
		GameObject go = new GameObject((string)tree["name"]);
		PrefabIdentifier id = go.AddComponent<PrefabIdentifier>();
		foreach (var pair in tree["components"].AsObject())
		{
			id.Components.Add(pair.Key);
			Component c = go.AddComponent(pair.Key);
			foreach (FieldInfo f in Saved(c.GetType()))
				if (pair.Value[f.Name] != null) f.SetValue(c, pair.Value[f.Name].Deserialize(f.FieldType, options));
		}
		onComplete(new JSONLevelLoader { Last = go });
	}
}

public static class Radical
{
	/// <summary>Removes the component at once, so a new one of that type can take its place in the same frame.</summary>
	public static void RemoveComponent(GameObject go, Type type)
	{
		Component c = go.GetComponent(type);
		c.destroyed = true;
		go.components.Remove(c);
	}
}
