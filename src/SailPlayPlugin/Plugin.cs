/*
 * Logs through Serilog's static Log when the plugin runs, naming the project, release type and
 * release version, and again when it stops.
 */
using Serilog;
using System;
using System.Collections.Generic;

namespace SailPlayPlugin
{
	public static class Plugin
	{
		public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
		{
			Log.Information("{ProjectName} {ReleaseType} {ReleaseVersion} started.", projectName, releaseType, releaseVersion);
		}

		public static void Stop()
		{
			Log.Information("SailPlay plugin stopped.");
		}
	}
}
