// Stand-in for the Parse SDK's ParseQuery<T> (namespace Parse): equality filters over the in-process
// store. Results are new objects holding copies of the stored values, in the order they were first
// saved. Tasks come back already completed or faulted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		private readonly string className;
		private readonly List<KeyValuePair<string, object>> constraints;

		internal ParseQuery(string className) : this(className, new List<KeyValuePair<string, object>>())
		{
		}

		private ParseQuery(string className, List<KeyValuePair<string, object>> constraints)
		{
			this.className = className;
			this.constraints = constraints;
		}

		/// <summary>A new query that also requires key to equal value.</summary>
		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			List<KeyValuePair<string, object>> more = new List<KeyValuePair<string, object>>(constraints);
			more.Add(new KeyValuePair<string, object>(key, value));
			return new ParseQuery<T>(className, more);
		}

		private List<T> Run()
		{
			return ParseStore.Records(className)
				.Where(r => constraints.All(c => ParseStore.Matches(r, c.Key, c.Value)))
				.Select(r => (T)ParseStore.Materialize(className, r))
				.ToList();
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			try
			{
				return Task.FromResult<IEnumerable<T>>(Run());
			}
			catch (Exception e)
			{
				return Task.FromException<IEnumerable<T>>(e);
			}
		}

		/// <summary>Faults with ParseException ObjectNotFound when nothing matches.</summary>
		public Task<T> FirstAsync()
		{
			try
			{
				T first = Run().FirstOrDefault();
				if (first == null)
				{
					return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "No results matched the query."));
				}
				return Task.FromResult(first);
			}
			catch (Exception e)
			{
				return Task.FromException<T>(e);
			}
		}

		/// <summary>Null when nothing matches.</summary>
		public Task<T> FirstOrDefaultAsync()
		{
			try
			{
				return Task.FromResult(Run().FirstOrDefault());
			}
			catch (Exception e)
			{
				return Task.FromException<T>(e);
			}
		}

		/// <summary>Faults with ParseException ObjectNotFound when no such object exists.</summary>
		public Task<T> GetAsync(string objectId)
		{
			try
			{
				T found = WhereEqualTo("objectId", objectId).Run().FirstOrDefault();
				if (found == null)
				{
					return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found."));
				}
				return Task.FromResult(found);
			}
			catch (Exception e)
			{
				return Task.FromException<T>(e);
			}
		}
	}
}
