/*
 * Parses a text asset's JSON into a single object of type T with LitJson.
 */
using LitJson;
using UnityEngine;

public class ObjectJson<T> {
    public T obj;

    public ObjectJson(TextAsset jsonFile ) {
        obj = JsonMapper.ToObject<T>(jsonFile.text);
    }
}
