/*
 * Writes one Serilog information message carrying Consts.PluginName when Run starts the plug-in
 * and another when Stop stops it.
 */
using System;
using System.Collections.Generic;
using Plugin.Extension;
using Serilog;

namespace Plugin.Ixtano
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            Log.Information("{PluginName}: started", Consts.PluginName);
        }

        public static void Stop()
        {
            Log.Information("{PluginName}: stopped", Consts.PluginName);
        }
    }
}
