/*
 * Logs through Serilog the name of the host terminal reported by iikoFront's operation service.
 */
using Serilog;

namespace SailPlayPlugin
{
	public static class PluginContext
	{
		public static void Initialize()
		{
			var terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
			Log.Information("SailPlay plugin initialized on terminal {TerminalName}.", terminal.Name);
		}
	}
}
