// Stand-in for the Parse SDK and its server (Parse; the game's server: not rebuilt). Objects are kept
// in memory by class, with an ObjectId given on their first save; queries find all of a class or get
// one by id (an unknown id gives a faulted task); users sign up and log in (a wrong password or an
// unknown user faults); analytics events are recorded for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		static readonly Dictionary<string, List<ParseObject>> store = new Dictionary<string, List<ParseObject>>();
		static int nextId;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className) { ClassName = className; }

		string ClassName { get; set; }
		public string ObjectId { get; private set; }

		public object this[string key]
		{
			get { lock (store) return fields[key]; }
			set { lock (store) fields[key] = value; }
		}

		public T Get<T>(string key) { return (T)Convert.ChangeType(this[key], typeof(T)); }

		internal static void Restart() { lock (store) { store.Clear(); nextId = 0; } }

		public Task SaveAsync()
		{
			lock (store)
			{
				if (ObjectId == null)
				{
					// Ids come from one counter shared by all classes, so the first save anywhere
					// gives obj000001; the Parse server gives random ten-character ids instead.
					ObjectId = "obj" + (++nextId).ToString("D6");
					if (!store.ContainsKey(ClassName)) store[ClassName] = new List<ParseObject>();
					store[ClassName].Add(this);
				}
			}
			return Task.CompletedTask;
		}

		internal static List<ParseObject> All(string className)
		{
			lock (store) return store.TryGetValue(className, out List<ParseObject> list) ? list.ToList() : new List<ParseObject>();
		}

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className); }
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;

		public ParseQuery(string className) { this.className = className; }

		public Task<IEnumerable<T>> FindAsync() { return Task.FromResult(ParseObject.All(className).Cast<T>().ToList().AsEnumerable()); }

		public Task<T> GetAsync(string objectId)
		{
			T found = ParseObject.All(className).Cast<T>().FirstOrDefault(o => o.ObjectId == objectId);
			// The failure here is an InvalidOperationException, whereas the Parse SDK faults with
			// a ParseException carrying an error code.
			return found != null ? Task.FromResult(found) : Task.FromException<T>(new InvalidOperationException("Object not found."));
		}
	}

	public class ParseUser : ParseObject
	{
		public ParseUser() : base("_User") { }

		public static ParseUser CurrentUser { get; private set; }
		public string Username { get { return Field("username"); } set { this["username"] = value; } }
		public string Password { get { return Field("password"); } set { this["password"] = value; } }
		public string Email { get { return Field("email"); } set { this["email"] = value; } }

		string Field(string key) { try { return (string)this[key]; } catch (KeyNotFoundException) { return null; } }

		internal static void Restart() { CurrentUser = null; }

		public static void LogOut() { CurrentUser = null; }

		public Task SignUpAsync()
		{
			// Only a taken username is refused; an empty username or password is not checked here,
			// though the Parse SDK refuses to sign up without them.
			if (All("_User").Cast<ParseUser>().Any(u => u.Username == Username)) return Task.FromException(new InvalidOperationException("Username taken."));
			CurrentUser = this;
			return SaveAsync();
		}

		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			ParseUser user = All("_User").Cast<ParseUser>().FirstOrDefault(u => u.Username == username && u.Password == password);
			if (user == null) return Task.FromException<ParseUser>(new InvalidOperationException("Invalid login credentials."));
			CurrentUser = user;
			return Task.FromResult(user);
		}
	}

	public static class ParseAnalytics
	{
		public static readonly List<(string name, IDictionary<string, string> dimensions)> events = new List<(string, IDictionary<string, string>)>();

		public static Task TrackEventAsync(string name, IDictionary<string, string> dimensions)
		{
			lock (events) events.Add((name, dimensions));
			return Task.CompletedTask;
		}
	}
}
