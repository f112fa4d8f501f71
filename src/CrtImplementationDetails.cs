using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
    /// <summary>
    /// The start-up of the module: it holds the error-message slot (a gcroot_string) at offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct LanguageSupport
    {
    }

    internal enum Progress
    {
        NotStarted,
        Started,
        Finished
    }

    /// <summary>
    /// An empty class of this module, so that its module can be found.
    /// </summary>
    internal class ThisModule
    {
    }

    /// <summary>
    /// The module failed to start; the message names the stage that failed.
    /// </summary>
    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message) : base(message)
        {
        }

        internal ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The cleanup after a failed start failed too: the start's error is the inner exception, the
    /// cleanup's the nested one.
    /// </summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        internal Exception NestedException { get; }
    }

    /// <summary>
    /// Runs the modules' unload handlers, the last added first, when the domain unloads or the process
    /// exits.
    /// </summary>
    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += SingletonDomainUnload;
            AppDomain.CurrentDomain.ProcessExit += SingletonDomainUnload;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (handlers)
            {
                handlers.Push(handler);
            }
        }

        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            lock (handlers)
            {
                // A stack enumerates from the last pushed.
                foreach (var handler in handlers)
                {
                    handler(source, arguments);
                }
            }
        }
    }
}
