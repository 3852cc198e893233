// Stand-in for the POS host: it loads a built plug-in assembly, finds its IFrontPlugin class and
// checks the licence module that the class names. No licence can be had here, so that check always
// refuses and the plug-in is never created.
using System;
using System.Linq;
using System.Reflection;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;

var plugin = Assembly.LoadFrom(args[0]).GetExportedTypes().First(typeof(IFrontPlugin).IsAssignableFrom);
var moduleId = plugin.GetCustomAttribute<PluginLicenseModuleIdAttribute>().ModuleId;
Console.WriteLine($"Plug-in {plugin.FullName} needs licence module {moduleId}.");
Console.WriteLine($"Licence module {moduleId} is not licensed: the plug-in was not started.");
