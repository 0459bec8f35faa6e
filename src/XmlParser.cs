using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads a data table written as a serialized List of its row class: root element ArrayOf{Row},
/// one {Row} element per row and one child element per property.
/// </summary>
public static class XmlParser
{
	/// <summary>
	/// Bundled table under Resources, e.g. "DataXML/Mission/MissionData". A missing table is
	/// logged and read as an empty list.
	/// </summary>
	public static List<T> Read<T>(string path)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		if( textAsset == null )
		{
			Debug.LogError(string.Format("XmlParser: no table at {0}", path));
			return new List<T>();
		}
		return Parse<T>(textAsset.text);
	}

	/// <summary>
	/// Downloads a table (debug builds). The callback runs only for a table that arrived, so a
	/// table that fails is not counted by the loaders and CheckData loads again.
	/// </summary>
	public static IEnumerator ReadFromUrl<T>(string url, Action<List<T>> callback)
	{
		WWW www = new WWW(url);
		while( !www.isDone )
		{
			yield return null;
		}

		if( !string.IsNullOrEmpty(www.error) )
		{
			Debug.LogError(string.Format("XmlParser: {0} {1}", url, www.error));
			yield break;
		}

		callback(Parse<T>(www.text));
	}

	private static List<T> Parse<T>(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
		using( StringReader reader = new StringReader(xml) )
		{
			return (List<T>)serializer.Deserialize(reader);
		}
	}
}
