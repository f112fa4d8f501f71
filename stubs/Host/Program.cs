// Stand-in for the native plug-in host, and for the native half of the bridge: it loads the plug-in
// as the host does and prints each result. Its first argument names the logger that it takes.
using System;

unsafe
{
    // The first call starts the module.
    Console.WriteLine($"plug-in interfaces: {Module1.weldavikGetNumPluginInterfaces()}");
    Console.WriteLine($"plug-in helper version: {Module1.PluginHelperGetVersion(null)}");

    var wrapper = (weldavik.bridge.archiver.details.ArchiverModuleWrapper*)Module1.@new(8);
    Module1.ArchiverModuleWrapperConstruct(wrapper);
    std.wrapper_ptr owner;
    Module1.WrapperPointerConstruct(&owner, wrapper);
    Console.WriteLine($"archiver module: {Module1.ArchiverModuleWrapperGetModule(Module1.WrapperPointerGet(&owner)).GetType()}");
    Module1.WrapperPointerDestruct(&owner);

    std.logger_shared_ptr logger;
    fixed (char* chars = args[0])
    {
        std.wstring_view name;
        *(char**)&name = chars;
        *(ulong*)((byte*)&name + 8) = (ulong)args[0].Length;
        Module1.GetLogger(Module1.GetLogManager(), &logger, name);
    }

    Console.WriteLine($"logger {args[0]} taken: {Module1.LoggerPointerGet(&logger) != null}");
    Module1.LoggerSharedPointerDestruct(&logger);
}
