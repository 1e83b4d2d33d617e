/*
 * Stands in for the JsonFx 1.x plugin (JsonFx.Json): JsonReader.Deserialize<T> and
 * JsonWriter.Serialize, the forms the game calls, doing the work with Newtonsoft.Json under
 * JsonFx's rules: an object is its public fields and public get+set properties by name (get-only
 * properties are left out), enums are written as their names, and JSON read into an untyped place
 * (object) becomes Dictionary<string, object> for objects, an array (typed when all items share
 * one type) for arrays, and int, long, double, string or bool for values. Output is compact.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, JsonWriter.Settings);
		}
	}

	public class JsonWriter
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new MemberRule(),
			Converters = { new StringEnumConverter(), new UntypedConverter() },
		};

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Settings);
		}

		class MemberRule : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				PropertyInfo info = member as PropertyInfo;
				if (info != null && (info.GetGetMethod() == null || info.GetSetMethod() == null))
					property.Ignored = true;
				return property;
			}
		}

		class UntypedConverter : JsonConverter
		{
			public override bool CanWrite { get { return false; } }

			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(object);
			}

			public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return ToValue(JToken.Load(reader));
			}

			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}

			static object ToValue(JToken token)
			{
				switch (token.Type)
				{
					case JTokenType.Object:
						var dict = new Dictionary<string, object>();
						foreach (JProperty p in ((JObject)token).Properties())
							dict[p.Name] = ToValue(p.Value);
						return dict;
					case JTokenType.Array:
						var items = new List<object>();
						Type common = null;
						foreach (JToken item in (JArray)token)
						{
							object v = ToValue(item);
							items.Add(v);
							Type t = v == null ? typeof(object) : v.GetType();
							common = common == null || common == t ? t : typeof(object);
						}
						Array array = Array.CreateInstance(common ?? typeof(object), items.Count);
						for (int i = 0; i < items.Count; ++i)
							array.SetValue(items[i], i);
						return array;
					case JTokenType.Integer:
						long n = token.Value<long>();
						return n >= int.MinValue && n <= int.MaxValue ? (object)(int)n : n;
					case JTokenType.Float:
						return token.Value<double>();
					default:
						return ((JValue)token).Value;
				}
			}
		}
	}
}
