/*
 * Defines compile-time constants for the plugin: a numeric module id, a PIN, two endpoint URLs,
 * release version and type, and project, source and plugin names.
 */
namespace Plugin.Extension
{
    public static class Consts
    {
        /// <summary>
        /// Const values are copied into any assembly that uses them at compile time, so a change
        /// needs those assemblies rebuilt.
        /// </summary>
        public const int PluginLicenseModuleId = 21016318;

        public const string IikoUserPin = "<iiko-user-pin>";

        public const string SentryDsn = "https://<sentry-key>@sentry.example/49";
        public const string ElkUrl = "https://logs.example";
        public const string ReleaseVersion = "0.4.1";
        public const string ReleaseType = "dev";

        public const string ProjectName = "iiko-ixtano";
        public const string SourceName = "plugin";

        public const string PluginName = "IxtanoPlugin";
    }
}
