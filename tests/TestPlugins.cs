/*
 * Test plug-ins exported through MEF. Each one serves only itself, both as its service and as its
 * tile layer manager, and its fixed Guid and dependency lists set the load order that PluginTests
 * expects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Workflow;
using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Tests
{
    /// <summary>
    /// Plug-ins that this test assembly exports, loaded where a plug-in XML file names it: A needs
    /// B, B needs C, C is initialized after the offline plug-in and serves its own tile layers, and
    /// D needs a plug-in that is not there, and E gives no dependency list and is initialized
    /// after D.
    /// </summary>
    public abstract class TestPlugin : IPluginFactory, IServiceLocator, IPluginDependencies, ITileLayerManager
    {
        public static readonly Guid A = new Guid("00000000-0000-0000-0000-00000000000a");
        public static readonly Guid B = new Guid("00000000-0000-0000-0000-00000000000b");
        public static readonly Guid C = new Guid("00000000-0000-0000-0000-00000000000c");
        public static readonly Guid D = new Guid("00000000-0000-0000-0000-00000000000d");
        public static readonly Guid E = new Guid("00000000-0000-0000-0000-00000000000e");

        public abstract Guid PluginGuid { get; }

        /// <summary>
        /// The class name, such as "PluginD", is how the missing-dependency message names a
        /// plug-in.
        /// </summary>
        public string DisplayName => GetType().Name;

        public Version Version => new Version(1, 0);

        /// <summary>
        /// By default an empty array rather than null; PluginE overrides this with null to test
        /// that case.
        /// </summary>
        public virtual IList<Guid> PluginDependencies => new Guid[0];

        public virtual IEnumerable<Guid> InitializationDependencies => new Guid[0];

        public bool IsUserCreatable => true;

        /// <summary>
        /// Serves only tile layers that carry this plug-in's own Guid.
        /// </summary>
        public bool CanServe(ITileLayer tileLayer) => tileLayer.PluginGuid == PluginGuid;

        public void Initialize(IServiceContainer serviceContainer)
        {
        }

        public T GetService<T>() where T : class => GetServices<T>().FirstOrDefault();

        /// <summary>
        /// Yields the plug-in itself when it implements T, and nothing otherwise, in which case
        /// GetService returns null.
        /// </summary>
        public IEnumerable<T> GetServices<T>() where T : class => new object[] { this }.OfType<T>();

        public IEnumerable<IWorkflow> GetWorkflows() => Enumerable.Empty<IWorkflow>();

        public void Close()
        {
        }
    }

    [Export(typeof(IPluginFactory))]
    public class PluginA : TestPlugin
    {
        public override Guid PluginGuid => A;

        public override IList<Guid> PluginDependencies => new[] { B };
    }

    [Export(typeof(IPluginFactory))]
    public class PluginB : TestPlugin
    {
        public override Guid PluginGuid => B;

        public override IList<Guid> PluginDependencies => new[] { C };
    }

    [Export(typeof(IPluginFactory))]
    public class PluginC : TestPlugin
    {
        public override Guid PluginGuid => C;

        /// <summary>
        /// C has no plug-in dependencies, so it can be accepted first, but it must be initialized
        /// after the offline plug-in.
        /// </summary>
        public override IEnumerable<Guid> InitializationDependencies => new[] { new Guid(ProgramRun.OfflinePluginGuid) };
    }

    [Export(typeof(IPluginFactory))]
    public class PluginD : TestPlugin
    {
        public override Guid PluginGuid => D;

        /// <summary>
        /// Guid.Empty names no plug-in, so D is never accepted.
        /// </summary>
        public override IList<Guid> PluginDependencies => new[] { Guid.Empty };
    }

    [Export(typeof(IPluginFactory))]
    public class PluginE : TestPlugin
    {
        public override Guid PluginGuid => E;

        /// <summary>
        /// Null instead of a list; E is still accepted, so the container must treat null as no
        /// dependencies.
        /// </summary>
        public override IList<Guid> PluginDependencies => null;

        /// <summary>
        /// D is never loaded, so this names an absent plug-in, which initialization skips.
        /// </summary>
        public override IEnumerable<Guid> InitializationDependencies => new[] { D };
    }
}
