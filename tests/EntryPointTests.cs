/*
 * Checks that an EntryPoint routes Serilog events to the iikoFront console log and to HTTP
 * listeners on ports 9000 and 9200, and that it logs a stop line when disposed. A background loop
 * collects request bodies by port and unzips the gzip ones. The asserts run after disposal.
 */
using Resto.Front.Api;
using Serilog;
using Xunit;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;

namespace Plugin.Tests
{
	public class EntryPointTests
	{
		[Fact]
		public void StartLogsToIikoElkAndSentryAndDisposeStops()
		{
			var console = new StringWriter();
			Console.SetOut(console);
			PluginContext.Log = new ConsoleLog();
			PluginContext.Operations = new HostOperations { Name = "Till 1", RestaurantName = "Cafe", DepartmentCode = "D7" };
			// Both keys exist up front so the loop's += appends instead of throwing on a missing
			// key.
			var bodies = new Dictionary<int, string> { [9000] = "", [9200] = "" };
			var listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:9000/");
			listener.Prefixes.Add("http://localhost:9200/");
			listener.Start();
			Task.Run(() =>
			{
				while(true)
				{
					var context = listener.GetContext();
					var body = context.Request.InputStream;
					if (context.Request.Headers["Content-Encoding"] == "gzip")
					{
						body = new GZipStream(body, CompressionMode.Decompress);
					}
					lock(bodies)
					{
						bodies[context.Request.Url.Port] += new StreamReader(body).ReadToEnd();
					}
					context.Response.Close();
				}
			});

			using (new EntryPoint())
			{
				Log.Warning("Bonus {Points} points", 42);
				Log.Error("Card not found");
				Log.Error(new InvalidOperationException("SailPlay down"), "Order not sent");
			}
			listener.Stop();

			// TrimEnd drops the final newline, so lines[^1] is the last message written.
			var lines = console.ToString().TrimEnd().Split(Environment.NewLine);
			// Serilog renders string property values in quotes, hence "iiko-sailplay" with its
			// quotation marks.
			Assert.Contains("INFO \"iiko-sailplay\" \"dev\" \"1.6.1.1\" started.", lines);
			Assert.Contains("WARN Bonus 42 points", lines);
			Assert.Contains("ERROR Card not found", lines);
			// ConsoleLog appends the exception's ToString after the message, so the line begins
			// with the exception's type and message.
			Assert.Contains(lines, line => line.StartsWith("ERROR Order not sent System.InvalidOperationException: SailPlay down"));
			Assert.Equal("INFO Plugin stopped.", lines[^1]);
			Assert.Contains("\"MessageTemplate\":\"Bonus {Points} points\",\"Properties\":{\"Points\":42,\"ProjectName\":\"iiko-sailplay\",\"SourceName\":\"plugin\",\"ReleaseVersion\":\"1.6.1.1\",\"ReleaseType\":\"dev\"}", bodies[9200]);
			Assert.Contains("\"TerminalName\":\"Till 1\",\"RestaurantName\":\"Cafe\",\"DepartmentCode\":\"D7\"", bodies[9000]);
		}
	}
}
