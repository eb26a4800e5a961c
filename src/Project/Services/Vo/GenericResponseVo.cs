using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Assets.Scripts.Project.Services.Vo
{
	/// <summary>
	/// The envelope of every backend answer. The entity is kept as its raw JSON text, whether the
	/// server sends it as an object or as an encoded string, and GetData parses it.
	/// </summary>
	[Serializable]
	public class GenericResponseVo
	{
		public int responseCode;
		public bool success;
		public string errorMessage;
		[JsonConverter(typeof(RawJsonConverter))]
		public string entity;

		/// <summary>
		/// A missing or null entity gives default(T).
		/// </summary>
		public T GetData<T>()
		{
			return entity == null ? default(T) : JsonConvert.DeserializeObject<T>(entity);
		}

		private class RawJsonConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(string);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				var token = JToken.Load(reader);
				if (token.Type == JTokenType.Null)
				{
					return null;
				}

				return token.Type == JTokenType.String ? (string) token : token.ToString(Formatting.None);
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				if (value == null)
				{
					writer.WriteNull();
					return;
				}

				try
				{
					JToken.Parse((string) value).WriteTo(writer);
				}
				catch (JsonReaderException)
				{
					writer.WriteValue((string) value);
				}
			}
		}
	}
}
