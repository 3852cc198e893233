/*
 * Starts and stops a front-office plugin. The constructor sets up a Serilog logger that writes to
 * Sentry and an iiko sink, initializes the plugin context and the view session, and then runs Main
 * with a shared stack of subscriptions. Dispose undoes this in reverse: it stops Main, pops and
 * disposes each subscription, shuts the view session and flushes the logger. Startup failures are
 * caught and written to the host's log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Ixtano;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Organization;
using Sentry.Serilog;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Disposables handed to Main.Run. A stack is used so that Dispose releases them in the
        /// reverse order from which they were pushed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            // A failure at any step leaves the plugin constructed with only the steps before it
            // done. The error goes to the host log because the failure may have happened before or
            // during logger setup.
            try
            {
                // This runs first so that Log.Logger is configured before the later steps and the
                // start message below.
                InitializeComponents();
                ViewSession.Initialize();
                Main.Run(subscriptions);
                // This is logged at Warning because MinimumEventLevel is Warning, so the start
                // message reaches Sentry as an event and not only as a breadcrumb.
                Log.Warning(
                    "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName,
                    Consts.ReleaseVersion,
                    Consts.ReleaseType
                );
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            Ixtano.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(InitializeSentryOptions).WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Information and Warning-or-higher split the output: Information and above become
        /// breadcrumbs, keeping up to 300, and Warning and above are sent as events.
        /// </summary>
        private static void InitializeSentryOptions(SentrySerilogOptions item)
        {
            item.Dsn = "https://00000000000000000000000000000000@sentry.example/1";
            item.SendDefaultPii = true;
            item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
            item.MaxBreadcrumbs = 300;
            item.Environment = Consts.ReleaseType;
            item.Release = Consts.ReleaseVersion;
            item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
            item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

            item.DefaultTags.Add("ProjectName", Consts.ProjectName);
            item.DefaultTags.Add("SourceName", Consts.SourceName);
            item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
            item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
            AddIikoTags(item);
        }

        /// <summary>
        /// This queries the host terminal and restaurant while the logger is being built, so host
        /// operations must already be available at that point.
        /// </summary>
        private static void AddIikoTags(SentrySerilogOptions item)
        {
            ITerminal terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            IRestaurant restaurant = Resto.Front.Api.PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        /// <summary>
        /// Each shutdown step has its own try block, so a failure in one step does not skip the
        /// ones after it.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Main.Stop();
            }
            catch (InvalidComObjectException)
            {
                //ignore cause already removed
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }
            // InvalidComObjectException is ignored for subscriptions whose objects the host has
            // already removed, and other errors are logged. Either way, the loop keeps popping
            // until the stack is empty.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                    //ignore cause already removed
                }
                catch (Exception e)
                {
                    Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }

            // The flush comes last so that Serilog events raised by the earlier shutdown steps are
            // still delivered.
            Log.CloseAndFlush();
            Resto.Front.Api.PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
