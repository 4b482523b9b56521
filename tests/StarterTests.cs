/*
 * Copies this test assembly and the PluginAPI contract into an empty folder and checks that
 * Starter.Program.LoadPlugins creates an instance of each concrete IPlugin type found there,
 * ordered by InitIndex.
 */
using System;
using System.IO;
using System.Linq;
using PluginAPI;
using Xunit;

namespace Tests
{
    public class StarterTests
    {
        /// <summary>
        /// Abstract, so no instance is created from it; only its two subclasses count.
        /// </summary>
        public abstract class BasePlugin : IPlugin
        {
            public string Name => GetType().Name;
            public abstract int InitIndex { get; }
            public void Init() { }
            public void Started() { }
        }

        public class LatePlugin : BasePlugin
        {
            public override int InitIndex => 9;
        }

        public class EarlyPlugin : BasePlugin
        {
            public override int InitIndex => -1;
        }

        [Fact]
        public void PluginsBesideTheProgramAreCreatedInInitIndexOrder()
        {
            // A folder of plug-ins without WPF types, which Mono cannot load: this assembly's, and
            // the contract, which references no PluginAPI and is passed over.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (var assembly in new[] { typeof(StarterTests).Assembly, typeof(IPlugin).Assembly })
            {
                File.Copy(assembly.Location, Path.Combine(folder, Path.GetFileName(assembly.Location)));
            }

            var plugins = Starter.Program.LoadPlugins(folder);

            // EarlyPlugin (-1) comes before LatePlugin (9), and the contract assembly adds
            // nothing.
            Assert.Equal(new[] { "EarlyPlugin", "LatePlugin" }, plugins.Select(p => p.GetType().Name));
        }
    }
}
