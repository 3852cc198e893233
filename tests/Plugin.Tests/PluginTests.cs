/*
 * Tests the plug-in entry point and the IikoSink Serilog sink against one fake Host that serves as
 * the POS log, operations, terminal and restaurant at once. Every assertion reads Host.Log, the
 * ordered lines and exceptions the code under test sent to the host.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Serilog;
using Xunit;

// PluginContext, Serilog's Log.Logger and Sentry are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests
{
    public class PluginTests
    {
        private readonly Host host = new Host();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets an empty Host, which
        /// overwrites the static context left by the previous test.
        /// </summary>
        public PluginTests()
        {
            PluginContext.Log = host;
            PluginContext.Operations = host;
        }

        [Fact]
        public void StartLogsItsStepsAndWarningThenStops()
        {
            var plugin = new EntryPoint();
            // Constructing EntryPoint performs the whole start; the plug-in name appears quoted
            // because Serilog renders string properties in quotes.
            Assert.Equal(new[]
            {
                "Info \"IxtanoPlugin\": plugin context initialized",
                "Info \"IxtanoPlugin\": view session initialized",
                "Info \"IxtanoPlugin\": started",
                "Warn Start project:\"iiko-ixtano\", version:\"0.4.1\", env:\"dev\"",
            }, host.Lines());

            plugin.Dispose();
            Assert.Equal("Info Plugin stopped.", host.Lines()[^1]);
            Assert.DoesNotContain(host.Log, entry => entry.Line.StartsWith("Error"));
        }

        [Fact]
        public void FailingStartIsLoggedAndStopStillRuns()
        {
            host.Failure = new InvalidOperationException("no terminal");
            var plugin = new EntryPoint();
            // The failure must be the only line, with no start messages, and the same exception
            // object must reach the host's two-argument Error.
            Assert.Equal(new[] { ("Error no terminal", host.Failure) }, host.Log);

            plugin.Dispose();
            Assert.Equal("Info Plugin stopped.", host.Lines()[^1]);
        }

        [Fact]
        public void SinkRoutesEachLevelToTheHostLog()
        {
            var failure = new Exception("x");
            var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger();
            logger.Error(failure, "e1");
            logger.Error("e2");
            logger.Information("i");
            logger.Warning("w");
            logger.Debug("d");
            logger.Fatal(failure, "f");
            logger.Fatal("g");
            // Error and Fatal map to Error, keeping the exception only when one was logged;
            // Information maps to Info; Warning and Debug both map to Warn.
            Assert.Equal(new[]
            {
                ("Error e1", failure), ("Error e2", null), ("Info i", null), ("Warn w", null), ("Warn d", null), ("Error f", failure), ("Error g", null),
            }, host.Log);
        }

        [Fact]
        public void SinkRendersWithItsFormatProvider()
        {
            var format = new NumberFormatInfo { NumberDecimalSeparator = "," };
            // The comma separator turns 1.5 into 1,5, so the sink renders with the provider it was
            // given.
            new LoggerConfiguration().WriteTo.IikoSink(format).CreateLogger().Information("{Value}", 1.5);
            Assert.Equal(new[] { "Info 1,5" }, host.Lines());
        }

        private sealed class Host : ILog, IOperations, ITerminal, IRestaurant
        {
            public readonly List<(string Line, Exception Exception)> Log = new();
            public Exception Failure;

            public Guid Id => Guid.Empty;
            public string Name => "Host";
            public string DepartmentCode => "D1";

            public string[] Lines() => Log.ConvertAll(entry => entry.Line).ToArray();
            public void Error(string message, Exception exception) => Log.Add(("Error " + message, exception));
            public void Error(string message) => Log.Add(("Error " + message, null));
            public void Info(string message) => Log.Add(("Info " + message, null));
            public void Warn(string message) => Log.Add(("Warn " + message, null));
            /// <summary>
            /// Throws the very object set in Failure, so a test can match it by reference.
            /// </summary>
            public ITerminal GetHostTerminal() => Failure == null ? this : throw Failure;
            public IRestaurant GetHostRestaurant() => this;
        }
    }
}
