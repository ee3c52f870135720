/*
 * Wraps the server's world collection in static coroutines that each build a URL, send one HTTP
 * request and hand the outcome to a callback: parsed WorldRecord objects, a count, a play count or
 * a success flag, with null, zero or false standing for failure. Every URL starts from the shared
 * url field, and most reads pass it through Arcade.activeOnly before sending. Nothing is sent
 * until a caller runs the coroutine, for example through StartCoroutine. PublishProject reads a
 * project's saved files from persistent storage, zips them, uploads them with a JSON record, and
 * then links the local project to the new server id.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class ArcadeWorld : Arcade {
    private static string rootKey = "world";
    private static string collectionKey = "worlds";
    /// <summary>
    /// The static initializer builds this once, so it keeps the Arcade address, version and token
    /// values it read at that moment. It ends in a slash, ready for an id or a query to be
    /// appended.
    /// </summary>
    private static string url = Arcade.apiAddress + "/" + Arcade.apiVersion + "/" + Arcade.apiToken + "/" + collectionKey + "/";
    public string worldTitle;
 
    /// <summary>
    /// Chooses a query by type: Featured and FeaturedTitle ask for at most three featured worlds,
    /// and Search asks for titles matching the terms. Every other type, MostPopular included,
    /// fetches the unfiltered collection. Any status below 400 counts as success, and on failure
    /// the callback gets null.
    /// </summary>
    public static IEnumerator findAll(System.Action<WorldRecord> callback, ArcadeController.WorldType type = default(ArcadeController.WorldType), string searchTerms = "blank") {
        string findUrl = url;

        if (type == ArcadeController.WorldType.Featured || type == ArcadeController.WorldType.FeaturedTitle) {
            findUrl = url + "?conditions={\"worldFeatured\":\"featured\"}&limit=3";
        }
        else if (type == ArcadeController.WorldType.Search) {
            Debug.Log("search terms: " + searchTerms);
            // Backslashes are doubled before quotes are escaped, so the backslashes added for
            // quotes are not doubled again. For example a"b becomes a\"b, while the reverse order
            // would give a\\"b and close the JSON string early. Null terms become an empty
            // pattern.
            string safeTerms = (searchTerms ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
            // The terms become a case-insensitive regular-expression condition on worldTitle, so
            // plain text matches anywhere in a title, and regex symbols in the terms keep their
            // regex meaning.
            findUrl = url + "?conditions={\"worldTitle\":{\"$regex\":\"" + safeTerms + "\",\"$options\":\"i\"}}";
        }
        else if (type == ArcadeController.WorldType.MostPopular) {
            Debug.Log("fetching most popular");
        }

        HTTP.Request req = new HTTP.Request("GET", Arcade.activeOnly(findUrl));
        yield return req.Send();

        if(req.exception == null && req.response.status < 400)
        {
            WorldRecord worlds = new WorldRecord(req.response.Text);
            callback (worlds);
        }
        else
        {
            callback (null);
			Debug.Log(req.exception + " code: " + req.response.status);
        }
    }

    /// <summary>
    /// queryString is expected to start the query itself: "?conditions={...}" becomes
    /// ".../worlds/?conditions={...}&amp;limit=27&amp;count=true". When it is null, the plain
    /// collection URL is sent with no limit or count flag.
    /// </summary>
    public static IEnumerator getCount(string queryString, System.Action<int> callback)
    {
        string urlString = url;

        if(queryString != null)
        {
            urlString += queryString + "&limit=27&count=true";
        }

        HTTP.Request req = new HTTP.Request("GET", Arcade.activeOnly(urlString));
        yield return req.Send();

        if(req.exception == null && req.response.status < 400)
        {
            // An empty JSON array means no matches and maps to 0. Any other successful body is
            // read as a plain integer, so a body of 42 yields 42. Failures also report 0.
            if(req.response.Text == "[]")
            {
                callback (0);
            }
            else
            {
				Debug.LogError("received: " + req.response.Text);
            callback (System.Convert.ToInt32(req.response.Text));
            }
        }
        else
        {
            callback (0);
        }
    }

    /// <summary>
    /// Builds the URL the same way as getCount but without the count flag, returning up to 27
    /// records. Only a transport exception counts as failure here, and the body is parsed whatever
    /// the status.
    /// </summary>
    public static IEnumerator find27Worlds(string queryString, System.Action<WorldRecord> callback)
    {
        string urlString = url;

        if(queryString != null)
        {
            urlString += queryString + "&limit=27";
        }

        HTTP.Request req = new HTTP.Request("GET", Arcade.activeOnly(urlString));
        yield return req.Send();

        if(req.exception == null)
        {
            WorldRecord worlds = new WorldRecord(req.response.Text);
            callback (worlds);
        }
        else
        {
            callback (null);
        }
    }

    /// <summary>
    /// activeOnly decides whether the URL goes through Arcade.activeOnly, and queryString is
    /// appended verbatim. Only status 200 counts as success, so any other code gives null.
    /// </summary>
    public static IEnumerator findWorlds(string queryString, bool activeOnly, System.Action<WorldRecord> callback)
    {
        string urlString = url;

        if(queryString != null)
        {
            urlString += queryString;
        }
        HTTP.Request req;

        if(activeOnly)
        {
            req = new HTTP.Request("GET", Arcade.activeOnly(urlString));
        }
        else
        {
            req = new HTTP.Request("GET", urlString);
        }

        yield return req.Send();

        if(req.exception == null && req.response.status == 200)
        {
            WorldRecord worlds = new WorldRecord(req.response.Text);
            callback (worlds);
        }
        else
        {
            callback(null);
        }
    }

    /// <summary>
    /// Delivers its result as the enumerator's last yielded value rather than through a callback: a
    /// WorldRecord on status 200, otherwise null. The cache=false query is added after the id.
    /// </summary>
    public static IEnumerator getOne(string id)
    {
        HTTP.Request req = new HTTP.Request("GET", Arcade.activeOnly(url + id + "?cache=false"));
        yield return req.Send();

        if(req.exception == null && req.response.status == 200)
        {
            WorldRecord world = new WorldRecord(req.response.Text);
            yield return world;
        }
        else
        {
            Debug.Log("no world");
            yield return null;
        }
    }
    
    /// <summary>
    /// Fetches one world by id. Only status 200 counts as success, and anything else gives the
    /// callback null.
    /// </summary>
    public static IEnumerator findOne(string id, System.Action<WorldRecord> callback)
    {
        HTTP.Request req = new HTTP.Request("GET", Arcade.activeOnly(url + id));
        yield return req.Send();
        
        if(req.exception == null && req.response.status == 200)
        {
            string jsonString = req.response.Text;
            // Trimming every leading and trailing bracket turns a one-element array such as
            // [{...}] into the bare object {...} before parsing.
            jsonString = jsonString.Trim(new char[]{']', '['});
            WorldRecord world = new WorldRecord(jsonString);
            callback(world);
        }
        else
        {
            Debug.Log("no world");
            callback (null);
        }
    }

    /// <summary>
    /// Fetches the world as findOne does, but without Arcade.activeOnly, and passes on only its
    /// worldPlayCount. Failure reports 0.
    /// </summary>
    public static IEnumerator playCountForWorld(string id, System.Action<int> callback)
    {
        HTTP.Request req = new HTTP.Request("GET", url + id);
        yield return req.Send();

        if(req.exception == null && req.response.status == 200)
        {
            string jsonString = req.response.Text;
            jsonString = jsonString.Trim(new char[]{']', '['});
            WorldRecord world = new WorldRecord(jsonString);
            int plays = world.worldPlayCount;
            callback(plays);
        }
        else
        {
            Debug.Log("no world");
            callback(0);
        }
    }

    //////////////////////////////////////////////
    // PUBLISH
    // - uhh... publish...
    //////////////////////////////////////////////
    public static IEnumerator PublishProject(HANProject project, System.Action<bool> callback) {
        System.Random random = new System.Random();
        int randomNumber   = random.Next(0,100);
        // The project's UUID names both its local folder under persistentDataPath/Worlds and the
        // upload endpoint. Directory.GetFiles throws if that folder or its Screenshots or
        // AllSheetThumbnails subfolders are missing.
        string projectUUID = project.ProjectID();
        
        string uploadUrl   = url + "upload/" + projectUUID;
		string worldDirectoryPath = Application.persistentDataPath + "/Worlds/" + projectUUID;
		string screenshotsDirectoryPath = Application.persistentDataPath + "/Worlds/" + projectUUID + "/Screenshots";
		string thumbnailsDirectoryPath = Application.persistentDataPath + "/Worlds/" + projectUUID + "/AllSheetThumbnails";

		string[] glyphSheets = System.IO.Directory.GetFiles(worldDirectoryPath, "*.ppgsheet");
		string[] worldSheets = System.IO.Directory.GetFiles(worldDirectoryPath, "*.ppsheet");
		string[] world = System.IO.Directory.GetFiles(worldDirectoryPath, "*.ppworld");
		string[] glyphWorld = System.IO.Directory.GetFiles(worldDirectoryPath, "*.ppgworld");

		// Glyph sheets and the glyph world file go into one in-memory zip, and ordinary sheets and
		// the world file go into another.
		string[] glyphPack = PPUtil.MergeArrays(glyphSheets, glyphWorld);
		string[] worldPack = PPUtil.MergeArrays(worldSheets, world);

		byte[] glyphData = Zipper.GetZip(glyphPack);
		byte[] worldData = Zipper.GetZip(worldPack);

		string[] thumbNailFiles = System.IO.Directory.GetFiles(thumbnailsDirectoryPath, "thumbnail*");

		byte[] thumbNailData = Zipper.GetZip(thumbNailFiles);
		// Only the first thumbnail* and banner* screenshots are uploaded, read raw as PNG, so at
		// least one of each must exist for the indexing below to succeed.
		string[] thumbData = System.IO.Directory.GetFiles(screenshotsDirectoryPath, "thumbnail*");
		string[] bannerData = System.IO.Directory.GetFiles(screenshotsDirectoryPath, "banner*");

        WorldRecord record = new WorldRecord();
        record.worldProject = projectUUID;
        record._creator = AppStateManager.loggedInUserRecord;
        // The title is upper-cased before upload, and a starting character of NONE is sent as
        // Finn.
        record.worldTitle = project.worldTitle().ToUpper();
        string worldCharacter = project.GetStartingCharacter().ToString();
        record.worldCharacter = worldCharacter == "NONE" ? "Finn" : worldCharacter;
        record.worldSheetCount = project.numberOfPositionedSheets();
        // The theme comes from the sheet with id 1, so the project must contain that sheet.
        HAN.Sheet startSheet = project.SheetWithID(1);
        record.worldTheme = startSheet.themeChoices.landTheme.theme.ToString();
        record.hasScannedSheet = project.getScannedSheetStatus();

        WWWForm form = new WWWForm();
        // The record JSON and the world zip are both added under the form name worldData, one as a
        // text field and one as a file part.
        form.AddField("worldData", record.ToJSON());
		form.AddBinaryData("glyphData", glyphData, "glyphData.zip", "application/zip");
		form.AddBinaryData("worldData", worldData, "worldData.zip", "application/zip");
		form.AddBinaryData("thumbNailData", thumbNailData, "thumbNailData.zip", "application/zip");

		form.AddBinaryData("worldThumb", System.IO.File.ReadAllBytes(thumbData[0]), "thumbData.png", "image/png");
        form.AddBinaryData("worldBanner", System.IO.File.ReadAllBytes(bannerData[0]), "bannerData.png", "image/png");

        WWW w = new WWW(uploadUrl, form);
        yield return w;

        // The upload counts as failed on a transport error or when the STATUS response header is
        // FAIL.
        if (!string.IsNullOrEmpty(w.error) || w.responseHeaders["STATUS"] == "FAIL") {
            callback(false);
        }
        else {
            string projectID =
              (string)JSON.Parse(w.text)["_id"];
              // Only when the response JSON carries an _id is the local project marked as
              // published under that server id and success reported.
              if (projectID != null) {
                  HANProject.ProjectWasPublishedAsWorld(projectUUID, projectID);
                  callback(true);
              } else {
                  callback(false);
              }
        }
    }

    //////////////////////////////////////////////
    // SAVE
    // - Saves a world
    //////////////////////////////////////////////
    public static IEnumerator SaveWorld(string worldJSON, System.Action<WorldRecord> callback) {
        // The id is read from the record being saved. SimpleJSON's ToString wraps a string value
        // in quotes, so {"_id":"abc"} gives "abc" with quotes, which is trimmed to abc for the URL
        // .../worlds/abc.
        string saveURL = url + JSON.Parse(worldJSON)["_id"].ToString().Trim(new char[]{'"'});

        // Sends the whole JSON as a PUT body. On any status below 400, the callback gets the
        // server's reply parsed as a new WorldRecord, not the input.
        HTTP.Request req = new HTTP.Request("PUT", saveURL);
        req.Text = worldJSON;
        req.headers.Add("Content-Type", "application/json");

        yield return req.Send();

        if (req.exception == null && req.response.status < 400) {
            callback(new WorldRecord(req.response.Text));
            
        }
        else {
            callback(null);
         
        }
    }

    //////////////////////////////////////////////
    // DELETE
    // - Deletes a world from the database
    //////////////////////////////////////////////
    public static IEnumerator DeleteWorld(string worldID, System.Action<bool> callback) {
        // Deletes by id with cache=false, and any status below 400 reports true.
        string saveURL = url + worldID + "?cache=false";
        
        HTTP.Request req = new HTTP.Request("DELETE", saveURL);
        req.headers.Add("Content-Type", "application/json");
        
        yield return req.Send();
        
        if (req.exception == null && req.response.status < 400) {
            callback(true);
        }
        else {
            callback(false);
        }
    }

    //////////////////////////////////////////////
    // REPORT
    // - Reports a world with a reason and details
    //////////////////////////////////////////////
    public static IEnumerator ReportWorld(string worldID, string reason, string message, System.Action<bool> callback) {
        
        // Reports go to a separate report path rather than the worlds collection. The reason and
        // the free-text details are URL-encoded, while worldID goes into the path as given.
        string saveURL = Arcade.apiAddress + "/" + Arcade.apiVersion + "/" + Arcade.apiToken + "/report/" + worldID + "/" + System.Uri.EscapeDataString(reason) + "?details=" + System.Uri.EscapeDataString(message);
        
        HTTP.Request req = new HTTP.Request("GET", saveURL);
        req.headers.Add("Content-Type", "application/json");
        
        yield return req.Send();
        
        if (req.exception == null && req.response.status < 400) {
            callback(true);
        }
        else {
            callback(false);
        }
    }

    /// <summary>
    /// Posts already-serialized world pieces as plain text fields to the same upload endpoint as
    /// PublishProject, and the coroutine ends once the request completes.
    /// </summary>
    public static IEnumerator publish(string thumbID, string projectUUID, string glyphData, string worldData, string worldBanner, string worldThumb, 
                                      string worldTitle, string worldCharacter, System.Action<bool> callback) {

        WWWForm form = new WWWForm();
        form.AddField("glyphData", glyphData);
        form.AddField("worldData", worldData);
        form.AddField("worldThumb", worldThumb);
        form.AddField("worldBanner", worldBanner);
        form.AddField("worldTitle", worldTitle);
        form.AddField("worldCharacter", worldCharacter);

        WWW w = new WWW(url + "upload/" + projectUUID, form);
        yield return w;
    }
}
