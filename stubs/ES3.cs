// Stand-in for Easy Save 3 (ES3, a paid save asset, global namespace). Not Easy Save's code: a plain C#
// stand-in on Newtonsoft.Json. A save file is a JSON object of key -> value. A relative path is taken under
// Application.persistentDataPath. What is saved is what Unity serialises: public fields and [SerializeField]
// ones, not [NonSerialized] (nor readonly/static); properties are not saved. A Sprite is saved by its
// resource path and loaded back through Resources; other engine objects are not saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class ES3
{
    public static void Save<T>(string key, T value, string filePath)
    {
        string path = FullPath(filePath);
        JObject root = ReadFile(path) ?? new JObject();
        root[key] = JToken.FromObject(value, Serializer);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        string tmp = path + ".tmp";
        File.WriteAllText(tmp, root.ToString(Formatting.Indented));
        File.Move(tmp, path, true);
    }

    public static T Load<T>(string key, string filePath)
    {
        string path = FullPath(filePath);
        JObject root = ReadFile(path);
        if (root == null)
            throw new FileNotFoundException("File \"" + path + "\" could not be found.", path);
        JToken token;
        if (!root.TryGetValue(key, out token))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + path + "\".");
        return token.ToObject<T>(Serializer);
    }

    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        if (!KeyExists(key, filePath))
            return defaultValue;
        return Load<T>(key, filePath);
    }

    public static bool KeyExists(string key, string filePath)
    {
        JObject root = ReadFile(FullPath(filePath));
        return root != null && root.ContainsKey(key);
    }

    public static bool FileExists(string filePath)
    {
        return File.Exists(FullPath(filePath));
    }

    public static bool DirectoryExists(string directoryPath)
    {
        return Directory.Exists(FullPath(directoryPath));
    }

    public static void DeleteFile(string filePath)
    {
        string path = FullPath(filePath);
        if (File.Exists(path))
            File.Delete(path);
    }

    // Names of the files in a folder (relative paths under Application.persistentDataPath).
    public static string[] GetFiles(string directoryPath)
    {
        string path = FullPath(directoryPath);
        if (!Directory.Exists(path))
            return new string[0];
        return Directory.GetFiles(path).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
    }

    static string FullPath(string filePath)
    {
        return Path.IsPathRooted(filePath) ? filePath : Path.Combine(Application.persistentDataPath, filePath);
    }

    static JObject ReadFile(string path)
    {
        if (!File.Exists(path))
            return null;
        string text = File.ReadAllText(path);
        if (string.IsNullOrWhiteSpace(text))
            return null;
        using (JsonTextReader reader = new JsonTextReader(new StringReader(text)))
        {
            reader.DateParseHandling = DateParseHandling.None;
            reader.FloatParseHandling = FloatParseHandling.Double;
            return JObject.Load(reader);
        }
    }

    static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        ContractResolver = new UnityFieldsResolver(),
        TypeNameHandling = TypeNameHandling.Auto,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        FloatParseHandling = FloatParseHandling.Double,
        Converters = { new EngineObjectConverter() }
    });

    // Fields as Unity serialises them, declared on the type or its base types.
    sealed class UnityFieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            HashSet<string> names = new HashSet<string>();
            for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    if (names.Add(f.Name))
                        members.Add(f);
                }
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty p = base.CreateProperty(member, memberSerialization);
            p.Readable = true;
            p.Writable = true;
            return p;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract c = base.CreateObjectContract(objectType);
            // no parameterless constructor: the object is made without one, its saved fields then filled in
            if (!objectType.IsValueType && !objectType.IsAbstract && !objectType.IsInterface
                && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                c.OverrideCreator = args => RuntimeHelpers.GetUninitializedObject(objectType);
                c.CreatorParameters.Clear();
            }
            return c;
        }
    }

    sealed class EngineObjectConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(UnityEngine.Object).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Anything but a Sprite with a resource path is written as null here, so other
            // engine-object references load back as null; Easy Save itself stores references to
            // scene objects by ID and restores them through its reference manager.
            Sprite s = value as Sprite;
            if (s != null && s.m_ResourcePath != null)
                writer.WriteValue(s.m_ResourcePath);
            else
                writer.WriteNull();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.String && objectType.IsAssignableFrom(typeof(Sprite)))
                return Resources.Load<Sprite>((string)reader.Value);
            if (reader.TokenType != JsonToken.Null)
                reader.Skip();
            return null;
        }
    }
}
