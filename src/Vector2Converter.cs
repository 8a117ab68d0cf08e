/*
 * Json.NET converter that writes a Vector2 as an object holding only x and y, instead of letting
 * the serializer walk every public member of the struct. It is write-only.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class Vector2Converter : JsonConverter
{
   public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
   {
      Vector2 vector = (Vector2)value;
      writer.WriteStartObject();
      writer.WritePropertyName("x");
      writer.WriteValue(vector.x);
      writer.WritePropertyName("y");
      writer.WriteValue(vector.y);
      writer.WriteEndObject();
   }

   public override bool CanConvert(Type objectType)
   {
      // Matches only the exact Vector2 type.
      return objectType == typeof(Vector2);
   }

   public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
   {
      // Never called, because CanRead is false and Json.NET reads such values without this
      // converter.
      throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
   }
   public override bool CanRead
   {
      get { return false; }
   }
}
