/*
 * Adds an IikoSink method to Serilog's sink configuration, so the sink can be registered fluently,
 * as in WriteTo.IikoSink().
 */
using System;

using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Plugin.Extension.LogEventSinks;

namespace Plugin.Extension
{
    public static class LoggerSinkConfigurationExtensions
    {
		/// <summary>
		/// Returns the LoggerConfiguration from Sink, so more configuration calls can be chained.
		/// </summary>
		public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration, IFormatProvider formatProvider = null)
		{
			return loggerConfiguration.Sink(new IikoSink(formatProvider));
		}
	}
}
