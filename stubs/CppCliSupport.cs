// Stand-in for the C++/CLI module support (vcclr, msclr): the CrtImplementationDetails types of the module's start-up
// and shut-down, the gcroot StringRoot, the __native_* states and Module1's helpers HasPerProcess ... GetTarget.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.VisualC
{
}

namespace CrtImplementationDetails
{
    /// <summary>The module's load support object: its first member is the message gcroot.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LanguageSupport
    {
        public StringRoot m_message;
    }

    /// <summary>Runs the registered unload handlers, newest first, when the process exits.</summary>
    public class ModuleUninitializer
    {
        public static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        private readonly List<EventHandler> m_handlers = new List<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.ProcessExit += Uninitialize;
        }

        public void AddHandler(EventHandler handler)
        {
            lock (m_handlers)
            {
                m_handlers.Add(handler);
            }
        }

        public void Uninitialize(object source, EventArgs arguments)
        {
            EventHandler[] handlers;
            lock (m_handlers)
            {
                handlers = m_handlers.ToArray();
            }
            for (int i = handlers.Length - 1; i >= 0; i--)
            {
                handlers[i](source, arguments);
            }
        }
    }

    public class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message)
            : base(message)
        {
        }

        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>A failure during the rollback of a failed load, kept with the first failure.</summary>
    public class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException { get; }
    }

    public class Progress
    {
        public enum State
        {
            NotStarted = 0
        }
    }
}

/// <summary>A gcroot: a slot holding a GCHandle (pointer-wide).</summary>
[StructLayout(LayoutKind.Sequential)]
public struct StringRoot
{
    public nint m_handle;
}

internal enum __enative_startup_state
{
    __uninitialized,
    __initializing,
    __initialized
}

internal unsafe partial class Module1
{
    /// <summary>The native DllMain and vcclrit reasons; uint.MaxValue when none is recorded.</summary>
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;

    /// <summary>defaultDomainInitializedPerProcess: default-domain start-up done; defaultDomainInitializedNative: native start-up done; initializedNativeFromCctor: this module started the C runtime.</summary>
    internal static bool defaultDomainInitializedPerProcess;
    internal static bool defaultDomainEntered;
    internal static bool defaultDomainInitializedNative;
    internal static bool isDefaultDomain;
    internal static bool initializedNativeFromCctor;

    /// <summary>currentDomainInitialized: initialization begun; currentDomainUninitialized: the unload handler has run; allDomainsCount: modules in use.</summary>
    internal static int currentDomainInitialized;
    internal static int currentDomainUninitialized;
    internal static int allDomainsCount;

    internal static CrtImplementationDetails.Progress.State initializedPerAppDomain;
    internal static CrtImplementationDetails.Progress.State initializedNative;
    internal static CrtImplementationDetails.Progress.State initializedVtables;
    internal static CrtImplementationDetails.Progress.State initializedPerProcess;

    /// <summary>The default-domain start-up path applies: the current domain is the default one.</summary>
    internal static bool HasPerProcess()
    {
        return AppDomain.CurrentDomain.IsDefaultAppDomain();
    }

    /// <summary>The native start-up path applies: a native DllMain reason is recorded.</summary>
    internal static bool HasNative()
    {
        return IsInDllMain();
    }

    /// <summary>Initializes the default domain: marks that start-up path done and the default domain entered (defaultDomainEntered, NeedsUninitialization).</summary>
    internal static void InitializeDefaultDomain()
    {
        defaultDomainInitializedPerProcess = true;
        defaultDomainEntered = true;
    }

    /// <summary>The module's initialization: begun, the default domain, then the unload handler.</summary>
    internal static void _Initialize(CrtImplementationDetails.LanguageSupport* support)
    {
        currentDomainInitialized = 1;
        InitializeDefaultAppDomain(support);
        InitializeUninitializer(support);
    }

    /// <summary>The last module's teardown: the domain exit callback, when the default domain was entered (NeedsUninitialization).</summary>
    internal static void UninitializeDefaultDomain()
    {
        if (NeedsUninitialization())
        {
            _UninitializeDefaultDomain(null);
        }
    }

    /// <summary>Frees the gcroot's handle.</summary>
    internal static void Destruct(StringRoot* root)
    {
        if (root->m_handle != 0)
        {
            GCHandle.FromIntPtr(root->m_handle).Free();
            root->m_handle = 0;
        }
    }

    /// <summary>Puts the message in the gcroot (allocating its handle when Construct has not).</summary>
    internal static void Assign(StringRoot* root, string message)
    {
        if (root->m_handle == 0)
        {
            root->m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(message));
            return;
        }
        GCHandle handle = GCHandle.FromIntPtr(root->m_handle);
        handle.Target = message;
    }

    /// <summary>The gcroot's message, or null.</summary>
    internal static string GetTarget(StringRoot* root)
    {
        return root->m_handle == 0 ? null : (string)GCHandle.FromIntPtr(root->m_handle).Target;
    }
}
