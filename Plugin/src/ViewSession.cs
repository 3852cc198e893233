/*
 * Initialize and Shutdown each write one Serilog information message carrying Consts.PluginName;
 * the class keeps no state between them.
 */
using Plugin.Extension;
using Serilog;

namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
            Log.Information("{PluginName}: view session initialized", Consts.PluginName);
        }

        public static void Shutdown()
        {
            Log.Information("{PluginName}: view session shut down", Consts.PluginName);
        }
    }
}
