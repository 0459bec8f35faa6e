// Stand-in for the Parse Server behind the Parse SDK: an in-process store of objects by class name,
// kept in files <persistentDataPath>/parse/<ClassName>.json and loaded lazily per class, so data
// saved by one start loads in the next. Values are kept as the server keeps them: numbers come back
// as long or double, maps as Dictionary<string, object>, lists as List<object>, dates as UTC
// DateTime; ParseObject.Get<T> converts them to what the caller asks. A class with no file yet
// starts with the server's rows shipped in stubs/Parse/ServerData/ (VersionData).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Parse
{
	internal static class ParseStore
	{
		// One record: {"objectId":..,"createdAt":..,"updatedAt":..,"data":{..}} (+"password" for users).
		private static readonly Dictionary<string, List<JsonObject>> classes = new Dictionary<string, List<JsonObject>>();

		private static string FilePath(string className)
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, "parse", className + ".json");
		}

		internal static List<JsonObject> Records(string className)
		{
			string path = Path.GetFullPath(FilePath(className));
			// The cache stands while it agrees with the file (a file removed or written from outside reloads).
			if (classes.TryGetValue(path, out List<JsonObject> list) && File.Exists(path) == (list.Count > 0))
			{
				return list;
			}
			list = new List<JsonObject>();
			// A class never written here starts with the rows the server holds (ServerData/).
			string seed = Path.Combine(AppContext.BaseDirectory, "Parse", "ServerData", className + ".json");
			string source = File.Exists(path) ? path : seed;
			if (File.Exists(source))
			{
				foreach (JsonNode node in JsonNode.Parse(File.ReadAllText(source)).AsArray())
				{
					list.Add(node.AsObject());
				}
			}
			classes[path] = list;
			return list;
		}

		private static void Write(string className)
		{
			string path = Path.GetFullPath(FilePath(className));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			JsonArray array = new JsonArray(classes[path].Select(r => (JsonNode)r.DeepClone()).ToArray());
			File.WriteAllText(path, array.ToJsonString());
		}

		/// <summary>
		/// Stores a deep copy of the object's values (merged into its record when it has one) and
		/// gives it an objectId on its first save.
		/// </summary>
		internal static void Save(ParseObject obj, string passwordHash = null)
		{
			JsonObject data = new JsonObject();
			foreach (KeyValuePair<string, object> pair in obj.Values)
			{
				data[pair.Key] = Encode(pair.Value);
			}

			List<JsonObject> records = Records(obj.ClassName);
			string now = FormatDate(UnityEngine.Engine.Now);
			if (obj.ObjectId == null)
			{
				string id = NewObjectId();
				JsonObject record = new JsonObject { ["objectId"] = id, ["createdAt"] = now, ["updatedAt"] = now, ["data"] = data };
				if (passwordHash != null)
				{
					record["password"] = passwordHash;
				}
				records.Add(record);
				Write(obj.ClassName);
				obj.ObjectId = id;
				return;
			}

			JsonObject existing = Find(obj.ClassName, obj.ObjectId);
			if (existing == null)
			{
				throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found.");
			}
			JsonObject stored = existing["data"].AsObject();
			foreach (KeyValuePair<string, JsonNode> pair in data.ToList())
			{
				data.Remove(pair.Key);
				stored[pair.Key] = pair.Value;
			}
			existing["updatedAt"] = now;
			Write(obj.ClassName);
		}

		internal static JsonObject Find(string className, string objectId)
		{
			return Records(className).FirstOrDefault(r => (string)r["objectId"] == objectId);
		}

		/// <summary>A new object holding a copy of a stored record.</summary>
		internal static ParseObject Materialize(string className, JsonObject record)
		{
			ParseObject obj = className == ParseUser.UserClassName ? new ParseUser() : new ParseObject(className);
			obj.ObjectId = (string)record["objectId"];
			foreach (KeyValuePair<string, JsonNode> pair in record["data"].AsObject())
			{
				obj.Values[pair.Key] = Decode(pair.Value);
			}
			return obj;
		}

		/// <summary>Parse's equalTo: numbers compare by value, other values by their JSON form.</summary>
		internal static bool Matches(JsonObject record, string key, object value)
		{
			JsonNode wanted = Encode(value);
			JsonNode actual;
			if (key == "objectId")
			{
				actual = JsonValue.Create((string)record["objectId"]);
			}
			else if (!record["data"].AsObject().TryGetPropertyValue(key, out actual))
			{
				return false;
			}
			if (IsNumber(wanted) && IsNumber(actual))
			{
				return ToDouble(wanted) == ToDouble(actual);
			}
			return JsonNode.DeepEquals(wanted, actual);
		}

		private static bool IsNumber(JsonNode node)
		{
			return node is JsonValue v && v.GetValueKind() == System.Text.Json.JsonValueKind.Number;
		}

		private static double ToDouble(JsonNode node)
		{
			return double.Parse(node.ToJsonString(), CultureInfo.InvariantCulture);
		}

		private static string NewObjectId()
		{
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			char[] id = new char[10];
			for (int i = 0; i < id.Length; i++)
			{
				id[i] = chars[Random.Shared.Next(chars.Length)];
			}
			return new string(id);
		}

		private static string FormatDate(DateTime date)
		{
			if (date.Kind == DateTimeKind.Local)
			{
				date = date.ToUniversalTime();
			}
			return date.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
		}

		/// <summary>A value as the server would store it; a type the server cannot hold throws.</summary>
		internal static JsonNode Encode(object value)
		{
			switch (value)
			{
				case null: return null;
				case string s: return JsonValue.Create(s);
				case bool b: return JsonValue.Create(b);
				case int or long or short or byte or sbyte or uint or ushort or ulong:
					return JsonNode.Parse(Convert.ToString(value, CultureInfo.InvariantCulture));
				case float f: return JsonNode.Parse(((decimal)f).ToString(CultureInfo.InvariantCulture));
				case double d: return JsonNode.Parse(d.ToString("R", CultureInfo.InvariantCulture));
				case decimal m: return JsonNode.Parse(m.ToString(CultureInfo.InvariantCulture));
				case DateTime date: return new JsonObject { ["__type"] = "Date", ["iso"] = FormatDate(date) };
				case IDictionary dict:
					JsonObject obj = new JsonObject();
					foreach (DictionaryEntry entry in dict)
					{
						obj[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = Encode(entry.Value);
					}
					return obj;
				case IEnumerable list:
					JsonArray array = new JsonArray();
					foreach (object item in list)
					{
						array.Add(Encode(item));
					}
					return array;
				default:
					throw new ArgumentException("Invalid type for value: " + value.GetType());
			}
		}

		internal static object Decode(JsonNode node)
		{
			switch (node)
			{
				case null: return null;
				case JsonArray array: return array.Select(Decode).ToList();
				case JsonObject obj:
					if ((string)obj["__type"] == "Date")
					{
						return DateTime.Parse((string)obj["iso"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
					}
					return obj.ToDictionary(p => p.Key, p => Decode(p.Value));
				default:
					JsonValue value = node.AsValue();
					switch (value.GetValueKind())
					{
						case System.Text.Json.JsonValueKind.String: return value.GetValue<string>();
						case System.Text.Json.JsonValueKind.True: return true;
						case System.Text.Json.JsonValueKind.False: return false;
					}
					string text = value.ToJsonString();
					if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long l))
					{
						return l;
					}
					return double.Parse(text, CultureInfo.InvariantCulture);
			}
		}
	}
}
