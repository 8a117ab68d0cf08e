/*
 * Parses a JSON array held in a text asset into a List<T> with LitJson.
 */
using System.Collections.Generic;

using LitJson;
using UnityEngine;

public class ArrayJson<T> {
    public List<T> list;

    public ArrayJson (TextAsset jsonFile) {
        list = JsonMapper.ToObject<List<T>> (jsonFile.text);
    }
}
