/*
 * Stand-in for the game's web service: the in-memory store behind it. It keeps users, worlds,
 * plays, tokens and reports as JSON objects with the fields as the game sent them, plus the
 * server's own _id, createdAt and updatedAt, and the uploaded files. Reads answer the query
 * forms the game sends: conditions (plain equality, $in, $ne, $regex with $options, $gte, $lt;
 * an array field matches when one of its items does), sort ("-field" for descending, numbers
 * compared as numbers) and limit. Answers are computed from what is stored: a world carries
 * _plays_count (the plays stored for it) and its _creator user record in place of the id; a user
 * carries _world_relationships.created (the ids of the worlds it created) and _plays (its plays,
 * newest first). A written _creator object is kept as its _id, and the computed fields are never
 * stored. A user's password is the password field that registration and a change of password send;
 * no answer shows it, and a condition on a user's _creator is checked against it. A user who
 * registers is marked registered ("True", as the game writes its booleans).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

public class Store
{
	static readonly string[] serverFields = { "_id", "createdAt", "updatedAt", "_plays_count", "_world_relationships", "_plays" };

	readonly object gate = new object();
	readonly Dictionary<string, List<JsonObject>> data = new Dictionary<string, List<JsonObject>>();
	readonly Dictionary<string, Tuple<byte[], string>> files = new Dictionary<string, Tuple<byte[], string>>();

	public Store()
	{
		foreach (string name in new[] { "users", "worlds", "plays", "tokens", "reports" })
		{
			data[name] = new List<JsonObject>();
		}
	}

	public static bool IsCollection(string name)
	{
		return name == "users" || name == "worlds" || name == "plays";
	}

	public List<JsonObject> Find(string collection, JsonElement? conditions, string sort, int limit)
	{
		lock (gate)
		{
			IEnumerable<JsonObject> found = data[collection].Select(doc => View(collection, doc));
			if (conditions.HasValue)
			{
				found = found.Where(view => Matches(view, conditions.Value));
			}
			if (!string.IsNullOrEmpty(sort))
			{
				found = Sort(found, sort);
			}
			if (limit > 0)
			{
				found = found.Take(limit);
			}
			return found.Select(view => Populate(collection, view)).ToList();
		}
	}

	public JsonObject FindOne(string collection, string id, JsonElement? conditions)
	{
		lock (gate)
		{
			JsonObject doc = data[collection].FirstOrDefault(d => Text(d["_id"]) == id);
			if (doc == null)
			{
				return null;
			}
			JsonObject view = View(collection, doc);
			if (conditions.HasValue && !Matches(view, conditions.Value))
			{
				return null;
			}
			return Populate(collection, view);
		}
	}

	/// <summary>
	/// Adds a record and returns it as read back. Users must have an e-mail address and a user name
	/// that no other user has; otherwise nothing is stored and the reason comes back in error.
	/// </summary>
	public JsonObject Insert(string collection, JsonObject body, out string error)
	{
		lock (gate)
		{
			JsonObject fields = Accept(body);
			error = null;
			if (collection == "users")
			{
				if (Taken("userEmail", fields))
				{
					error = "email address already registered";
				}
				else if (Taken("userName", fields))
				{
					error = "username already taken";
				}
				if (error != null)
				{
					return null;
				}
			}
			string now = Now();
			JsonObject doc = new JsonObject { ["_id"] = NewId() };
			foreach (KeyValuePair<string, JsonNode> field in fields.ToList())
			{
				fields.Remove(field.Key);
				doc[field.Key] = field.Value;
			}
			doc["createdAt"] = now;
			doc["updatedAt"] = now;
			if (collection == "users")
			{
				doc["registered"] = "True";
			}
			data[collection].Add(doc);
			return Populate(collection, View(collection, doc));
		}
	}

	/// <summary>
	/// Sets the given fields on the stored record (the others stay) and returns it as read back,
	/// or null when there is no record with that id.
	/// </summary>
	public JsonObject Update(string collection, string id, JsonObject body)
	{
		lock (gate)
		{
			JsonObject doc = data[collection].FirstOrDefault(d => Text(d["_id"]) == id);
			if (doc == null)
			{
				return null;
			}
			JsonObject fields = Accept(body);
			foreach (KeyValuePair<string, JsonNode> field in fields.ToList())
			{
				fields.Remove(field.Key);
				doc[field.Key] = field.Value;
			}
			doc["updatedAt"] = Now();
			return Populate(collection, View(collection, doc));
		}
	}

	public int Remove(string collection, string id)
	{
		lock (gate)
		{
			return data[collection].RemoveAll(d => Text(d["_id"]) == id);
		}
	}

	public JsonObject FirstWhere(string collection, string field, string value)
	{
		lock (gate)
		{
			JsonObject doc = data[collection].FirstOrDefault(d => Text(d[field]) == value);
			return doc == null ? null : Populate(collection, View(collection, doc));
		}
	}

	/// <summary>
	/// A project's upload makes its world, or updates the world already published from that project.
	/// </summary>
	public JsonObject Publish(string projectUUID, JsonObject record, out bool created)
	{
		lock (gate)
		{
			JsonObject existing = data["worlds"].FirstOrDefault(w => Text(w["worldProject"]) == projectUUID);
			created = existing == null;
			string error;
			return created ? Insert("worlds", record, out error) : Update("worlds", Text(existing["_id"]), record);
		}
	}

	public void PutFile(string folder, string name, byte[] bytes, string contentType)
	{
		lock (gate)
		{
			files[folder + "/" + name] = Tuple.Create(bytes, contentType);
		}
	}

	public Tuple<byte[], string> GetFile(string folder, string name)
	{
		lock (gate)
		{
			Tuple<byte[], string> file;
			return files.TryGetValue(folder + "/" + name, out file) ? file : null;
		}
	}

	bool Taken(string field, JsonObject fields)
	{
		string value = Text(fields[field]);
		return value != null && data["users"].Any(u => Text(u[field]) == value);
	}

	static JsonObject Accept(JsonObject body)
	{
		JsonObject fields = new JsonObject();
		foreach (KeyValuePair<string, JsonNode> pair in body)
		{
			if (Array.IndexOf(serverFields, pair.Key) >= 0)
			{
				continue;
			}
			JsonNode value = pair.Value == null ? null : pair.Value.DeepClone();
			if (pair.Key == "_creator" && value is JsonObject)
			{
				value = Text(value["_id"]);
			}
			fields[pair.Key] = value;
		}
		return fields;
	}

	JsonObject View(string collection, JsonObject doc)
	{
		JsonObject view = (JsonObject)doc.DeepClone();
		string id = Text(doc["_id"]);
		if (collection == "worlds")
		{
			view["_plays_count"] = data["plays"].Count(p => Text(p["world"]) == id);
		}
		else if (collection == "users")
		{
			JsonNode[] created = data["worlds"].Where(w => Text(w["_creator"]) == id).Select(w => (JsonNode)Text(w["_id"])).ToArray();
			view["_world_relationships"] = new JsonObject { ["created"] = new JsonArray(created) };
			JsonNode[] plays = data["plays"].Where(p => Text(p["user"]) == id).Reverse().Select(p => p.DeepClone()).ToArray();
			view["_plays"] = new JsonArray(plays);
			JsonNode password = view["password"];
			view.Remove("password");
			view["_creator"] = password;
		}
		return view;
	}

	JsonObject Populate(string collection, JsonObject view)
	{
		if (collection == "worlds")
		{
			string creator = Text(view["_creator"]);
			JsonObject user = creator == null ? null : data["users"].FirstOrDefault(u => Text(u["_id"]) == creator);
			view["_creator"] = user == null ? null : Populate("users", View("users", user));
		}
		else if (collection == "users")
		{
			view.Remove("_creator");
		}
		return view;
	}

	static bool Matches(JsonObject view, JsonElement conditions)
	{
		foreach (JsonProperty condition in conditions.EnumerateObject())
		{
			if (!MatchField(view[condition.Name], condition.Value))
			{
				return false;
			}
		}
		return true;
	}

	static bool MatchField(JsonNode field, JsonElement condition)
	{
		bool operators = condition.ValueKind == JsonValueKind.Object && condition.EnumerateObject().Any(p => p.Name.StartsWith("$"));
		if (!operators)
		{
			return Equal(field, condition);
		}
		foreach (JsonProperty op in condition.EnumerateObject())
		{
			bool ok;
			switch (op.Name)
			{
				case "$in":
					ok = op.Value.EnumerateArray().Any(item => Equal(field, item));
					break;
				case "$ne":
					ok = !Equal(field, op.Value);
					break;
				case "$regex":
					JsonElement options;
					bool ignoreCase = condition.TryGetProperty("$options", out options) && Text(options).Contains('i');
					Regex regex = new Regex(Text(op.Value), ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
					ok = Values(field).Any(v => v != null && regex.IsMatch(v));
					break;
				case "$options":
					ok = true;
					break;
				case "$gte":
					ok = Values(field).Any(v => v != null && CompareValues(v, Text(op.Value)) >= 0);
					break;
				case "$lt":
					ok = Values(field).Any(v => v != null && CompareValues(v, Text(op.Value)) < 0);
					break;
				default:
					throw new FormatException("unknown operator " + op.Name);
			}
			if (!ok)
			{
				return false;
			}
		}
		return true;
	}

	static bool Equal(JsonNode field, JsonElement value)
	{
		string wanted = Text(value);
		return Values(field).Any(v => Same(v, wanted));
	}

	static IEnumerable<string> Values(JsonNode field)
	{
		if (field is JsonArray)
		{
			return ((JsonArray)field).Select(Text).ToList();
		}
		return new[] { Text(field) };
	}

	static bool Same(string a, string b)
	{
		if (a == null || b == null)
		{
			return a == b;
		}
		double x, y;
		return a == b || (Number(a, out x) && Number(b, out y) && x == y);
	}

	static int CompareValues(string a, string b)
	{
		if (a == null || b == null)
		{
			return a == null ? (b == null ? 0 : -1) : 1;
		}
		double x, y;
		if (Number(a, out x) && Number(b, out y))
		{
			return x.CompareTo(y);
		}
		return string.CompareOrdinal(a, b);
	}

	static bool Number(string text, out double value)
	{
		return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static IEnumerable<JsonObject> Sort(IEnumerable<JsonObject> docs, string sort)
	{
		IOrderedEnumerable<JsonObject> ordered = null;
		foreach (string key in sort.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			bool descending = key.StartsWith("-");
			string field = key.TrimStart('-', '+');
			Comparer<JsonObject> byField = Comparer<JsonObject>.Create((a, b) => CompareValues(Text(a[field]), Text(b[field])));
			if (ordered == null)
			{
				ordered = descending ? docs.OrderByDescending(d => d, byField) : docs.OrderBy(d => d, byField);
			}
			else
			{
				ordered = descending ? ordered.ThenByDescending(d => d, byField) : ordered.ThenBy(d => d, byField);
			}
		}
		return ordered ?? docs;
	}

	/// <summary>
	/// A value as text: a string as itself, a number or true/false as written, null as null.
	/// </summary>
	public static string Text(JsonNode node)
	{
		if (node == null)
		{
			return null;
		}
		string text;
		if (node is JsonValue && ((JsonValue)node).TryGetValue(out text))
		{
			return text;
		}
		return node.ToJsonString();
	}

	static string Text(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Null:
				return null;
			default:
				return element.GetRawText();
		}
	}

	static string NewId()
	{
		return Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
	}

	static string Now()
	{
		return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ", CultureInfo.InvariantCulture);
	}
}
