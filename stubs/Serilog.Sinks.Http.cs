// Replacement for Serilog.Sinks.Http: posts each batch of events to a URL as JSON lines.
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Serilog
{
	public static class HttpSinkExtensions
	{
		/// <summary>
		/// Only the URL is taken; the library's Http sink also accepts a batch formatter and an
		/// HTTP client.
		/// </summary>
		public static LoggerConfiguration Http(this LoggerSinkConfiguration configuration, string requestUri)
		{
			return configuration.Sink(new HttpSink(requestUri), new BatchingOptions());
		}
	}

	public class HttpSink : IBatchedLogEventSink
	{
		private static readonly HttpClient Client = new HttpClient();
		private readonly string _requestUri;

		public HttpSink(string requestUri)
		{
			_requestUri = requestUri;
		}

		public async Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
		{
			var lines = new StringWriter();
			var formatter = new JsonFormatter();
			foreach(var logEvent in batch)
			{
				formatter.Format(logEvent, lines);
			}
			var content = new StringContent(lines.ToString(), Encoding.UTF8, "application/json");
			(await Client.PostAsync(_requestUri, content)).EnsureSuccessStatusCode();
		}
	}
}
