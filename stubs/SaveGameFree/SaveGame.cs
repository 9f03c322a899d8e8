// Working replacement for BayatGames.SaveGameFree: each key is a JSON file under Application.persistentDataPath.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
	public static class SaveGame
	{
		static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier + ".json");

		public static void Save<T>(string identifier, T obj)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(obj));
		}

		public static T Load<T>(string identifier) => Load(identifier, default(T));

		/// <summary>A missing key, or one that does not read as T, loads as defaultValue.</summary>
		public static T Load<T>(string identifier, T defaultValue)
		{
			if (!Exists(identifier)) return defaultValue;
			try { return JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(identifier))); }
			catch (Exception) { return defaultValue; }
		}

		public static bool Exists(string identifier) => File.Exists(PathOf(identifier));
	}
}
