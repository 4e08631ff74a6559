// Stand-in for BayatGames.SaveGamePro: each identifier's value kept as a JSON file under
// Application.persistentDataPath/SaveGame, read back as the type asked for (lists, dictionaries with int or
// enum keys, nested classes with public fields, DateTime).
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    public static class SaveGame
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };

        static string Folder => Path.Combine(Application.persistentDataPath, "SaveGame");
        static string FileOf(string identifier) => Path.Combine(Folder, identifier + ".json");

        public static void Save<T>(string identifier, T value)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FileOf(identifier), JsonSerializer.Serialize(value, typeof(T), options));
        }

        public static T Load<T>(string identifier) => Load(identifier, default(T));

        public static T Load<T>(string identifier, T defaultValue)
        {
            var file = FileOf(identifier);
            if (!File.Exists(file)) return defaultValue;
            return JsonSerializer.Deserialize<T>(File.ReadAllText(file), options);
        }

        public static void Clear()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        }
    }
}
