// Stand-in for iikoFront, the plugin's host. Its licence server grants no module.
#:project ../../src/Plugin.csproj
using Plugin;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using System.Reflection;

PluginContext.Log = new ConsoleLog();
PluginContext.Operations = new HostOperations { Name = Environment.MachineName };
var moduleId = typeof(EntryPoint).GetCustomAttribute<PluginLicenseModuleIdAttribute>()!.ModuleId;
if (!IsLicensed(moduleId))
{
	PluginContext.Log.Error($"Module {moduleId} is not licensed: the plugin is not started.");
	return;
}
using (new EntryPoint())
{
	Console.ReadLine();
}

static bool IsLicensed(int moduleId) => false;
