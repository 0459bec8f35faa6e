// Stand-in for the Parse SDK's ParseObject (namespace Parse): a bag of values with a class name,
// saved to and loaded from the in-process store (ParseStore). Tasks come back already completed or
// faulted; the caller's ContinueWith runs on the engine's scheduler on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			ClassName = className;
		}

		public string ClassName { get; private set; }

		/// <summary>Null until the first save.</summary>
		public string ObjectId { get; internal set; }

		/// <summary>A missing key throws KeyNotFoundException, as the SDK does.</summary>
		public object this[string key]
		{
			get
			{
				if (!Values.TryGetValue(key, out object value))
				{
					throw new KeyNotFoundException("Key " + key + " not found in " + ClassName);
				}
				return value;
			}
			set { Values[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return Values.ContainsKey(key);
		}

		/// <summary>
		/// The value converted to T: numbers between the numeric types, lists to IList&lt;X&gt; and
		/// maps to IDictionary&lt;string, X&gt; with each element converted. Anything else must already
		/// be a T (InvalidCastException otherwise).
		/// </summary>
		public T Get<T>(string key)
		{
			object value = this[key];
			if (value == null)
			{
				return default(T);
			}
			return (T)ConvertTo(value, typeof(T));
		}

		private static object ConvertTo(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			if ((type.IsPrimitive || type == typeof(decimal)) && value is IConvertible)
			{
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			if (type.IsGenericType && !(value is string))
			{
				Type def = type.GetGenericTypeDefinition();
				Type[] args = type.GetGenericArguments();
				if (value is IDictionary map && args.Length == 2 && args[0] == typeof(string)
					&& (def == typeof(IDictionary<,>) || def == typeof(Dictionary<,>)))
				{
					IDictionary result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(args));
					foreach (DictionaryEntry entry in map)
					{
						result[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ConvertTo(entry.Value, args[1]);
					}
					return result;
				}
				if (value is IEnumerable items && args.Length == 1
					&& (def == typeof(IList<>) || def == typeof(List<>) || def == typeof(IEnumerable<>)))
				{
					IList result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(args));
					foreach (object item in items)
					{
						result.Add(ConvertTo(item, args[0]));
					}
					return result;
				}
			}
			return value;
		}

		public Task SaveAsync()
		{
			try
			{
				ParseStore.Save(this);
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				return Task.FromException(e);
			}
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}
	}
}
