using UnityEngine;
using FullSerializer;
using System;
using System.Xml.Serialization;

/// <summary>
/// Wraps FullSerializer to convert objects to and from compact JSON with one shared serializer.
/// </summary>
public static class MyFullSerializer
{
	static readonly fsSerializer _serializer = new fsSerializer();

	public static string Serialize(Type type, object value) 
	{
		// serialize the data
		fsData data;
		// AssertSuccessWithoutWarnings throws on any failure or warning, so callers never get
		// partial output.
		_serializer.TrySerialize(type, value, out data).AssertSuccessWithoutWarnings();

		// emit the data via compact JSON
		return fsJsonPrinter.CompressedJson (data);
	}

	public static object Deserialize(Type type, string serializedState) 
	{
		// step 1: parse the JSON data
		fsData data = fsJsonParser.Parse(serializedState);

		// step 2: deserialize the data
		object deserialized = null;
		// The result is typed as object; callers must cast it to the requested type.
		_serializer.TryDeserialize(data, type, ref deserialized).AssertSuccessWithoutWarnings();

		return deserialized;
	}
}
