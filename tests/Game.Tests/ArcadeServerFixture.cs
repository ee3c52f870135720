/*
 * Starts the web service stand-in (stubs/ArcadeServer, built beside the tests) once for the arcade
 * tests, on http://127.0.0.1:80 where the game's Local mode looks (http://localhost), waits until it
 * answers and stops it when the run ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using Xunit;

public class ArcadeServerFixture : IDisposable
{
	readonly Process server;

	public ArcadeServerFixture()
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "ArcadeServer.dll") + "\" --urls http://127.0.0.1:80")
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true
		};
		start.Environment["Logging__LogLevel__Default"] = "Warning";
		server = Process.Start(start);
		server.BeginOutputReadLine();
		server.BeginErrorReadLine();
		using (HttpClient client = new HttpClient())
		{
			Stopwatch waited = Stopwatch.StartNew();
			while (true)
			{
				try
				{
					client.GetAsync("http://127.0.0.1/files/none/none").Result.Dispose();
					return;
				}
				catch (AggregateException) when (waited.Elapsed < TimeSpan.FromSeconds(30))
				{
					Thread.Sleep(100);
				}
			}
		}
	}

	public void Dispose()
	{
		if (!server.HasExited)
		{
			server.Kill(true);
			server.WaitForExit();
		}
		server.Dispose();
	}
}

[CollectionDefinition("ArcadeServer")]
public class ArcadeServerCollection : ICollectionFixture<ArcadeServerFixture>
{
}
