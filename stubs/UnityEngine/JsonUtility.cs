// Stand-in for Unity's JsonUtility, on Newtonsoft.Json with Unity's serialization rules: public fields and
// [SerializeField] private fields (of the class and its bases), no properties, no constructors run on reading,
// enums as numbers, ISerializationCallbackReceiver called before writing and after reading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private class UnityContractResolver : DefaultContractResolver
		{
			protected override JsonContract CreateContract(Type objectType)
			{
				if (IsUnityObject(objectType)) {
					return CreateObjectContract(objectType);
				}
				return base.CreateContract(objectType);
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				contract.Properties.Clear();
				foreach (FieldInfo field in SerializedFields(objectType)) {
					JsonProperty property = CreateProperty(field, MemberSerialization.Fields);
					property.Readable = true;
					property.Writable = true;
					contract.Properties.Add(property);
				}
				bool isCollection = typeof(IEnumerable).IsAssignableFrom(objectType);
				contract.DefaultCreator = isCollection ? () => Activator.CreateInstance(objectType, true) : () => RuntimeHelpers.GetUninitializedObject(objectType);
				contract.DefaultCreatorNonPublic = false;
				contract.OverrideCreator = null;
				contract.CreatorParameters.Clear();
				if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType)) {
					contract.OnSerializingCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
					contract.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
				}
				return contract;
			}

			private static bool IsUnityObject(Type type)
			{
				return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !type.IsArray
					&& (type.IsDefined(typeof(SerializableAttribute), false) || typeof(ISerializationCallbackReceiver).IsAssignableFrom(type))
					&& !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
			}

			private static IEnumerable<FieldInfo> SerializedFields(Type type)
			{
				var chain = new List<Type>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
					chain.Insert(0, t);
				}
				return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					.Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& IsSerializableType(f.FieldType));
			}

			private static bool IsSerializableType(Type type)
			{
				if (type.IsArray) {
					return IsSerializableType(type.GetElementType());
				}
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
					return IsSerializableType(type.GetGenericArguments()[0]);
				}
				return type.IsPrimitive || type.IsEnum || type == typeof(string)
					|| (!typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericTypeDefinition
						&& (type.Namespace == null || !type.Namespace.StartsWith("System")));
			}
		}

		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new UnityContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Error
		};

		public static string ToJson(object obj, bool prettyPrint = false)
		{
			return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

		/// <summary>
		/// Types derived from UnityEngine.Object, such as scripts, are not rejected here. Unity's
		/// FromJson throws an ArgumentException for them instead of creating a new instance.
		/// </summary>
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) {
				return null;
			}
			return JsonConvert.DeserializeObject(json, type, settings);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, settings);
		}
	}
}
