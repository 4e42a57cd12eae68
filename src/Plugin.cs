/*
 * Entry point of the Front plugin. The constructor configures Serilog with HTTP, Sentry and
 * host-log sinks, initializes the view session, and starts SailPlayPlugin.Plugin, handing it the
 * subscriptions stack. Dispose undoes this in reverse: it stops the plugin, disposes the
 * subscriptions, shuts down the view session and flushes the logger. Startup failures are written
 * to the host log instead of being thrown.
 */
using Awesome.Iiko.ViewSession;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Resto.Front.Api.Data.Organization;
using Serilog;
using Plugin.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Plugin
{
	[UsedImplicitly]
	[PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
	public sealed class EntryPoint : IFrontPlugin
	{
		/// <summary>
		/// A stack, so that Dispose releases subscriptions in the reverse order of registration.
		/// </summary>
		private readonly Stack<IDisposable> subscriptions = new Stack<IDisposable>();

		public EntryPoint()
		{
			try
			{
				// Runs first, so the Serilog logger exists before the view session and the plugin
				// start.
				InitializeComponents();

				ViewSession.Initialize();
				SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
			}
			catch(Exception exception)
			{
				PluginContext.Log.Error(exception.Message, exception);
			}
		}

		private void InitializeComponents()
		{
			InitializeLogger();
			SailPlayPlugin.PluginContext.Initialize();
		}

		/// <summary>
		/// Инициализация логгера.
		/// </summary>
		private static void InitializeLogger()
		{
			Log.Logger = new LoggerConfiguration()
				.Enrich.WithProperty("ProjectName", Consts.ProjectName)
				.Enrich.WithProperty("SourceName", Consts.SourceName)
				.Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
				.Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
				.WriteTo.Http(requestUri: Consts.ElkUrl)
				.WriteTo.Sentry(options =>
				{
					options.Dsn = Consts.SentryDsn;
					options.SendDefaultPii = true;
					options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
					options.MaxBreadcrumbs = 100;
					options.Environment = Consts.ReleaseType;
					options.Release = Consts.ReleaseVersion;
					options.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
					// Information and above become breadcrumbs, but only Warning and above are
					// sent as Sentry events.
					options.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
					options.DefaultTags.Add("ProjectName", Consts.ProjectName);
					options.DefaultTags.Add("SourceName", Consts.SourceName);
					options.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
					options.DefaultTags.Add("ReleaseType", Consts.ReleaseType);

					AddIikoTags(options);
				})
				.WriteTo.IikoSink()
				.CreateLogger();
		}

		/// <summary>
		/// Queries the terminal and restaurant once, while the logger is built, so these tags keep
		/// their startup values. If either query throws, logger creation fails and the
		/// constructor's catch skips the plugin start.
		/// </summary>
		private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions options)
		{
			var terminal = PluginContext.Operations.GetHostTerminal();
			options.DefaultTags.Add("TerminalId", terminal.Id.ToString());
			options.DefaultTags.Add("TerminalName", terminal.Name);

			var restaurant = PluginContext.Operations.GetHostRestaurant();
			options.DefaultTags.Add("RestaurantName", restaurant.Name);
			options.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
		}

		#region Implementation of IDisposable

		public void Dispose()
		{
			try
			{
				// InvalidComObjectException is ignored during teardown. Other errors are logged,
				// and disposal still continues with the next step.
				SailPlayPlugin.Plugin.Stop();
			}
			catch(InvalidComObjectException)
			{ }
			catch(Exception exception)
			{
				PluginContext.Log.Error(exception.Message, exception);
			}

			while(subscriptions.Any())
			{
				try
				{
					subscriptions.Pop().Dispose();
				}
				catch(InvalidComObjectException)
				{ }
				catch(Exception exception)
				{
					PluginContext.Log.Error(exception.Message, exception);
				}
			}

			try
			{
				ViewSession.Shutdown();
			}
			catch(Exception exception)
			{
				PluginContext.Log.Error(exception.Message, exception);
			}

			// Flushes the buffered sinks. The final message goes straight to PluginContext.Log,
			// not through Serilog.
			Log.CloseAndFlush();
			PluginContext.Log.Info("Plugin stopped.");
		}

		#endregion
	}
}
