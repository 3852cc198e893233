/*
 * Initialize only writes one Serilog information message carrying Consts.PluginName and sets
 * nothing.
 */
using Plugin.Extension;
using Serilog;

namespace Plugin.Ixtano
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information("{PluginName}: plugin context initialized", Consts.PluginName);
        }
    }
}
