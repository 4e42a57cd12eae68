// Plain stand-in for the library that shows the plugin's windows in iikoFront: no window can show here.
namespace Awesome.Iiko.ViewSession
{
	public static class ViewSession
	{
		public static void Initialize()
		{
		}

		public static void Shutdown()
		{
		}
	}
}
