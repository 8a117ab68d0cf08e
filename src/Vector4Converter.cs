/*
 * Json.NET converter that writes a Vector4 as an object holding only w, x, y and z, instead of
 * letting the serializer walk every public member of the struct. It is write-only.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class Vector4Converter : JsonConverter
{
   public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
   {
      Vector4 vector = (Vector4)value;
      writer.WriteStartObject();
      // w is written first, which does not matter to readers that match properties by name.
      writer.WritePropertyName("w");
      writer.WriteValue(vector.w);
      writer.WritePropertyName("x");
      writer.WriteValue(vector.x);
      writer.WritePropertyName("y");
      writer.WriteValue(vector.y);
      writer.WritePropertyName("z");
      writer.WriteValue(vector.z);
      writer.WriteEndObject();
   }

   public override bool CanConvert(Type objectType)
   {
      // Matches only the exact Vector4 type.
      return objectType == typeof(Vector4);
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
