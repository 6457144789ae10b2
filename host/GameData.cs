using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Stands in for the ScriptableObject assets the Unity editor held (ranks, tasks, cases, guns,
/// upgrades, achievements): reads them from the JSON files in Data/ beside Host.exe. Sprite fields
/// are given by sprite name.
/// </summary>
public static class GameData
{
    static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings {
        Converters = { new SpriteConverter() },
        MissingMemberHandling = MissingMemberHandling.Error
    });

    public static List<T> Load<T>(string fileName) where T : ScriptableObject
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        JArray items = JArray.Parse(File.ReadAllText(Path.Combine(Path.Combine(folder, "Data"), fileName)));
        List<T> list = new List<T>();
        foreach (JToken item in items) {
            T obj = ScriptableObject.CreateInstance<T>();
            using (JsonReader reader = item.CreateReader()) {
                serializer.Populate(reader, obj);
            }
            list.Add(obj);
        }
        return list;
    }

    class SpriteConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Sprite);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? null : Placeholders.Sprite((string)reader.Value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((Sprite)value).name);
        }
    }
}
