/*
 * Stand-in for the game's web service, the arcade back end that the game reaches at
 * Arcade.apiAddress/v1/<api token>/... (Arcade.Mode.Local: http://localhost, so port 80).
 * It listens on http://127.0.0.1:80 unless --urls (or ASPNETCORE_URLS) names another address, and
 * keeps everything in memory (Store). The token path segment must be the MD5 of the game's
 * "YOUR-API-TOKEN" in hex, as the game computes it (either letter case); any other gets 401.
 * Routes under /v1/<token>:
 *   GET    users|worlds|plays/           the records matching ?conditions={...} (JSON), ordered by
 *                                        ?sort=, at most ?limit=; with ?count=true their number
 *   GET    users|worlds|plays/<id>       the record, 404 if absent or if ?conditions= rules it out
 *   POST   users|worlds|plays/           stores the JSON body as a new record, 201 with it (a user
 *                                        whose e-mail or name is taken gets 409)
 *   PUT    users|worlds|plays/<id>       sets the body's fields on the record, 200 with it
 *   DELETE users|worlds|plays/<id>       removes the record, 200 with the number removed
 *   POST   worlds/upload/<project uuid>  a multipart form: the text field worldData is the world
 *                                        record (JSON); each file part is kept and served back at
 *                                        /files/<uuid>/<file name>, its URL set on the record under
 *                                        the part's name; the project's world is made (201) or
 *                                        updated (200) and returned
 *   POST   tokens                        {"userEmail": ...}: 201 with a token record for the user
 *                                        with that address (_user), 404 if there is none
 *   GET    report/<world id>/<reason>    ?details=...: keeps the report, 404 for an unknown world
 * ?cache and ?comment are accepted and change nothing. Other query or body errors answer 400.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

public static class ArcadeServer
{
	static readonly string apiToken = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("YOUR-API-TOKEN")));
	static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly Store store = new Store();

	public static void Main(string[] args)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
		if (string.IsNullOrEmpty(builder.Configuration["urls"]))
		{
			builder.WebHost.UseUrls("http://127.0.0.1:80");
		}
		WebApplication app = builder.Build();

		app.Use(async (context, next) =>
		{
			string[] path = context.Request.Path.Value.Split('/');
			if (path.Length > 2 && path[1] == "v1" && !string.Equals(path[2], apiToken, StringComparison.OrdinalIgnoreCase))
			{
				context.Response.StatusCode = 401;
				await context.Response.WriteAsync("unknown api token");
				return;
			}
			try
			{
				await next(context);
			}
			catch (Exception e) when (e is JsonException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
			{
				context.Response.StatusCode = 400;
				await context.Response.WriteAsync(e.Message);
			}
		});

		app.MapGet("/v1/{token}/{collection}/{id?}", (string collection, string id, HttpRequest request) => Get(collection, id, request.Query));
		app.MapPost("/v1/{token}/{collection}", async (string collection, HttpRequest request) =>
		{
			if (!Store.IsCollection(collection))
			{
				return Results.NotFound();
			}
			string error;
			JsonObject created = store.Insert(collection, await ReadBody(request), out error);
			return created == null ? Results.Text(error, statusCode: 409) : Json(created, 201);
		});
		app.MapPut("/v1/{token}/{collection}/{id}", async (string collection, string id, HttpRequest request) =>
		{
			JsonObject updated = Store.IsCollection(collection) ? store.Update(collection, id, await ReadBody(request)) : null;
			return updated == null ? Results.NotFound() : Json(updated, 200);
		});
		app.MapDelete("/v1/{token}/{collection}/{id}", (string collection, string id) =>
		{
			int removed = Store.IsCollection(collection) ? store.Remove(collection, id) : 0;
			return removed == 0 ? Results.NotFound() : Json(removed, 200);
		});
		app.MapPost("/v1/{token}/worlds/upload/{uuid}", Upload);
		app.MapPost("/v1/{token}/tokens", async (HttpRequest request) =>
		{
			JsonObject body = await ReadBody(request);
			JsonObject user = store.FirstWhere("users", "userEmail", Store.Text(body["userEmail"]));
			if (user == null)
			{
				return Results.Text("no user with that email address", statusCode: 404);
			}
			body["_user"] = Store.Text(user["_id"]);
			string error;
			return Json(store.Insert("tokens", body, out error), 201);
		});
		app.MapGet("/v1/{token}/report/{world}/{reason}", (string world, string reason, HttpRequest request) =>
		{
			if (store.FindOne("worlds", world, null) == null)
			{
				return Results.NotFound();
			}
			JsonObject report = new JsonObject { ["world"] = world, ["reason"] = reason, ["details"] = (string)request.Query["details"] };
			string error;
			return Json(store.Insert("reports", report, out error), 200);
		});
		app.MapGet("/files/{uuid}/{name}", (string uuid, string name) =>
		{
			Tuple<byte[], string> file = store.GetFile(uuid, name);
			return file == null ? Results.NotFound() : Results.Bytes(file.Item1, file.Item2);
		});

		app.Run();
	}

	static IResult Get(string collection, string id, IQueryCollection query)
	{
		if (!Store.IsCollection(collection))
		{
			return Results.NotFound();
		}
		string conditionsText = query["conditions"];
		using (JsonDocument conditions = string.IsNullOrEmpty(conditionsText) ? null : JsonDocument.Parse(conditionsText))
		{
			JsonElement? where = conditions == null ? (JsonElement?)null : conditions.RootElement;
			if (!string.IsNullOrEmpty(id))
			{
				JsonObject found = store.FindOne(collection, id, where);
				return found == null ? Results.NotFound() : Json(found, 200);
			}
			string limitText = query["limit"];
			int limit = string.IsNullOrEmpty(limitText) ? 0 : int.Parse(limitText);
			List<JsonObject> records = store.Find(collection, where, query["sort"], limit);
			if (query["count"] == "true")
			{
				return Json(records.Count, 200);
			}
			return Json(new JsonArray(records.ToArray()), 200);
		}
	}

	static async Task<IResult> Upload(string uuid, HttpRequest request)
	{
		if (!request.HasFormContentType)
		{
			return Results.BadRequest();
		}
		IFormCollection form = await request.ReadFormAsync();
		string recordText = form["worldData"];
		JsonObject record = string.IsNullOrEmpty(recordText) ? new JsonObject() : JsonNode.Parse(recordText).AsObject();
		string baseUrl = request.Scheme + "://" + request.Host + "/files/" + Uri.EscapeDataString(uuid) + "/";
		foreach (IFormFile file in form.Files)
		{
			using (MemoryStream bytes = new MemoryStream())
			{
				await file.CopyToAsync(bytes);
				store.PutFile(uuid, file.FileName, bytes.ToArray(), file.ContentType);
			}
			record[file.Name] = baseUrl + Uri.EscapeDataString(file.FileName);
		}
		bool created;
		JsonObject world = store.Publish(uuid, record, out created);
		return Json(world, created ? 201 : 200);
	}

	static async Task<JsonObject> ReadBody(HttpRequest request)
	{
		using (StreamReader reader = new StreamReader(request.Body, Encoding.UTF8))
		{
			return JsonNode.Parse(await reader.ReadToEndAsync()).AsObject();
		}
	}

	static IResult Json(JsonNode node, int status)
	{
		return Results.Text(node.ToJsonString(writeOptions), "application/json", Encoding.UTF8, status);
	}
}
