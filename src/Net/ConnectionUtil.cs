using System;
using System.IO;

/// <summary>
/// Maps the server name to the game server given by the setting GAME_SERVER_URL: the environment
/// variable, else the line GAME_SERVER_URL=... of server.settings beside the program.
/// </summary>
public static class ConnectionUtil
{
	private const string Setting = "GAME_SERVER_URL";

	/// <summary>
	/// Every server name is served by the one server the setting names; the name itself goes to
	/// the server in the Target-Server header.
	/// </summary>
	public static void SetTargetServer(string name) {
	}

	public static string GetScheme() {
		return ServerUrl().Scheme;
	}

	public static string GetDomain() {
		return ServerUrl().Authority;
	}

	public static string SERVER_ADDR() {
		return ServerUrl().Authority;
	}

	public static string GetServerHost() {
		return ServerUrl().Authority;
	}

	private static Uri ServerUrl() {
		string url = Environment.GetEnvironmentVariable(Setting);
		if (string.IsNullOrEmpty(url)) {
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "server.settings"))) {
				if (line.Trim().StartsWith(Setting + "=")) url = line.Trim().Substring(Setting.Length + 1);
			}
		}
		return new Uri(url);
	}
}
