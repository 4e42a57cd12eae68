/*
 * Compile-time settings shared by the plugin: the license module id checked on the entry point,
 * the logging destinations, and release tags attached to log output.
 */
namespace Plugin
{
	public static class Consts
	{
		public const int PluginLicenseModuleId = 21016318;
		public const string SentryDsn = "http://public@localhost:9000/1";
		public const string ElkUrl = "http://localhost:9200/";
		public const string ReleaseVersion = "1.6.1.1";
		public const string ReleaseType = "dev";
		public const string ProjectName = "iiko-sailplay";
		public const string SourceName = "plugin";
		public const string PluginName = "SailPlayPlugin";
	}
}
