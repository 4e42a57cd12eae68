// Stand-in for iikoFront's plugin API: what the plugin calls, and the host's ConsoleLog and HostOperations.
using Resto.Front.Api.Data.Organization;
using System;

namespace Resto.Front.Api
{
	public interface IFrontPlugin : IDisposable
	{
	}

	public interface ILog
	{
		void Info(string message);
		void Warn(string message);
		void Error(string message);
		void Error(string message, Exception exception);
	}

	public interface IOperationService
	{
		ITerminal GetHostTerminal();
		IRestaurant GetHostRestaurant();
	}

	public static class PluginContext
	{
		public static ILog Log { get; set; }
		public static IOperationService Operations { get; set; }
	}

	public class ConsoleLog : ILog
	{
		public void Info(string message) => Console.WriteLine("INFO " + message);
		public void Warn(string message) => Console.WriteLine("WARN " + message);
		public void Error(string message) => Console.WriteLine("ERROR " + message);
		public void Error(string message, Exception exception) => Error(message + " " + exception);
	}

	public class HostOperations : IOperationService, ITerminal, IRestaurant
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string RestaurantName { get; set; }
		public string DepartmentCode { get; set; }
		string IRestaurant.Name => RestaurantName;
		public ITerminal GetHostTerminal() => this;
		public IRestaurant GetHostRestaurant() => this;
	}
}

namespace Resto.Front.Api.Attributes
{
	public sealed class PluginLicenseModuleIdAttribute : Attribute
	{
		public PluginLicenseModuleIdAttribute(int moduleId)
		{
			ModuleId = moduleId;
		}

		public int ModuleId { get; }
	}
}

namespace Resto.Front.Api.Attributes.JetBrains
{
	public sealed class UsedImplicitlyAttribute : Attribute
	{
	}
}

namespace Resto.Front.Api.Data.Organization
{
	public interface ITerminal
	{
		Guid Id { get; }
		string Name { get; }
	}

	public interface IRestaurant
	{
		string Name { get; }
		string DepartmentCode { get; }
	}
}
