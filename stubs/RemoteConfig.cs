// Stand-in for the Unity Remote Config service (Unity.RemoteConfig), which can't be reached here: it answers
// from a local settings file of its own, RemoteConfig.json under Application.persistentDataPath (a JSON object
// of setting names and values). Origin Remote when the file exists, Default (no settings) when it does not.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Unity.RemoteConfig
{
	public enum ConfigOrigin { Default, Cached, Remote }

	public struct ConfigResponse
	{
		public ConfigOrigin requestOrigin;
	}

	public class RuntimeConfig
	{
		private readonly Dictionary<string, object> settings;

		internal RuntimeConfig(Dictionary<string, object> settings) => this.settings = settings;

		public string GetString(string key, string defaultValue = "") => settings.TryGetValue(key, out object value) ? Convert.ToString(value) : defaultValue;

		public int GetInt(string key, int defaultValue = 0) => settings.TryGetValue(key, out object value) ? Convert.ToInt32(value) : defaultValue;
	}

	public static class ConfigManager
	{
		public static string SettingsFile => Path.Combine(Application.persistentDataPath, "RemoteConfig.json");

		public static event Action<ConfigResponse> FetchCompleted;

		public static RuntimeConfig appConfig { get; private set; } = new RuntimeConfig(new Dictionary<string, object>());

		public static string EnvironmentID { get; private set; }

		public static void SetEnvironmentID(string environmentID) => EnvironmentID = environmentID;

		public static void FetchConfigs<T, T2>(T userAttributes, T2 appAttributes) where T : struct where T2 : struct
		{
			var response = new ConfigResponse { requestOrigin = ConfigOrigin.Default };
			if (File.Exists(SettingsFile)) {
				appConfig = new RuntimeConfig(JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(SettingsFile)));
				response.requestOrigin = ConfigOrigin.Remote;
			}
			FetchCompleted?.Invoke(response);
		}
	}
}
