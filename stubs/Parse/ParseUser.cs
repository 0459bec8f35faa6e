// Stand-in for the Parse SDK's ParseUser (namespace Parse): users are objects of class "_User" in
// the in-process store. The password is kept only as a SHA-256 hash beside the record; a wrong
// username or password faults the log-in task.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseUser : ParseObject
	{
		internal const string UserClassName = "_User";

		private string password;

		public ParseUser() : base(UserClassName)
		{
		}

		public string Username
		{
			get { return ContainsKey("username") ? Get<string>("username") : null; }
			set { this["username"] = value; }
		}

		public string Password
		{
			set { password = value; }
		}

		public string Email
		{
			get { return ContainsKey("email") ? Get<string>("email") : null; }
			set { this["email"] = value; }
		}

		private static string Hash(string text)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
		}

		public Task SignUpAsync()
		{
			try
			{
				if (string.IsNullOrEmpty(Username))
				{
					throw new ParseException(ParseException.ErrorCode.UsernameMissing, "Cannot sign up user with an empty name.");
				}
				if (string.IsNullOrEmpty(password))
				{
					throw new ParseException(ParseException.ErrorCode.PasswordMissing, "Cannot sign up user with an empty password.");
				}
				if (ParseStore.Records(UserClassName).Any(r => ParseStore.Matches(r, "username", Username)))
				{
					throw new ParseException(ParseException.ErrorCode.UsernameTaken, "Account already exists for this username.");
				}
				ParseStore.Save(this, Hash(password));
				password = null;
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				return Task.FromException(e);
			}
		}

		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			// Unlike the Parse SDK, which sends the credentials to the server, this checks them
			// against the local store. A null password is hashed as an empty one, so it matches no
			// account made by SignUpAsync, which refuses empty passwords.
			string hash = Hash(password ?? string.Empty);
			var record = ParseStore.Records(UserClassName)
				.FirstOrDefault(r => ParseStore.Matches(r, "username", username) && (string)r["password"] == hash);
			if (record == null)
			{
				return Task.FromException<ParseUser>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "Invalid username/password."));
			}
			return Task.FromResult((ParseUser)ParseStore.Materialize(UserClassName, record));
		}
	}
}
