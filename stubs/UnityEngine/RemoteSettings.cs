// Stand-in for UnityEngine.RemoteSettings (Unity's remote config server): values come from a local JSON file
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    // The "server" is the JSON object in the file named by REMOTE_SETTINGS_FILE (default stubs/remote-settings.json).
    // A fetch runs on the first engine frame and on the frame after each ForceUpdate; it raises
    // Completed(true, changed, 200). Without the file a fetch never answers.
    public static class RemoteSettings
    {
        static Dictionary<string, JsonElement> s_Values = new Dictionary<string, JsonElement>();
        static bool s_FetchPending = true;

        public static event Action<bool, bool, int> Completed;

        static RemoteSettings()
        {
            Engine.FrameTick += (dt, unscaledDt) => { if (s_FetchPending) Fetch(); };
            Engine.WorldReset += () => { s_Values.Clear(); s_FetchPending = true; Completed = null; };
        }

        public static void ForceUpdate() => s_FetchPending = true;

        static void Fetch()
        {
            s_FetchPending = false;
            string path = Environment.GetEnvironmentVariable("REMOTE_SETTINGS_FILE") ?? "stubs/remote-settings.json";
            if (!File.Exists(path)) return;
            Dictionary<string, JsonElement> values;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                values = doc.RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.Clone());
            bool changed = values.Count != s_Values.Count
                || values.Any(p => !s_Values.TryGetValue(p.Key, out JsonElement old) || old.GetRawText() != p.Value.GetRawText());
            s_Values = values;
            Completed?.Invoke(true, changed, 200);
        }

        public static bool GetBool(string key, bool defaultValue = false) =>
            s_Values.TryGetValue(key, out JsonElement v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
                ? v.GetBoolean() : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) =>
            s_Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i)
                ? i : defaultValue;
    }
}
