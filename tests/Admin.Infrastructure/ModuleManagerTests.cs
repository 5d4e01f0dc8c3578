/*
 * Tests the bookkeeping in ModuleManager.LoadModule using registrations whose types can't be
 * loaded. A key of names joined by '|' calls back once per name, in order, and a load failure is
 * reported on the ModuleInfo, with Error set and IsLoaded false. An unregistered name throws
 * KeyNotFoundException carrying the whole key, but only after the names before it were handled. A
 * module that failed reports its error again on every later load.
 */
using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    public class ModuleManagerTests
    {
        /// <summary>
        /// Registers A and B under the same keys that their ModuleInfo carries.
        /// </summary>
        private static ModuleManager CreateManager()
        {
            var manager = new ModuleManager();
            // Types that don't exist, so loading fails and only the bookkeeping runs.
            manager.Register("A", new ModuleInfo("A", "Module A", "Missing.ModuleA, Missing.Assembly"));
            manager.Register("B", new ModuleInfo("B", "Module B", "Missing.ModuleB, Missing.Assembly"));
            return manager;
        }

        [Fact]
        public void LoadModule_KeyWithSeveralNames_CallsBackForEachInOrder()
        {
            var loaded = new List<ModuleInfo>();

            CreateManager().LoadModule("A|B", loaded.Add);

            Assert.Equal(new[] { "A", "B" }, loaded.ConvertAll(m => (string)m.Key));
            // A type that can't be found is reported on the module, not thrown.
            Assert.All(loaded, m => Assert.IsType<TypeLoadException>(m.Error));
            Assert.All(loaded, m => Assert.False(m.IsLoaded));
        }

        [Fact]
        public void LoadModule_UnknownName_ThrowsWithTheWholeKeyAfterTheKnownOnes()
        {
            var loaded = new List<ModuleInfo>();

            // A is handled before X turns out to be missing, so exactly one module reaches the
            // callback before the throw.
            var ex = Assert.Throws<KeyNotFoundException>(() => CreateManager().LoadModule("A|X", loaded.Add));

            Assert.Equal("A|X", ex.Message);
            Assert.Equal("A", (string)Assert.Single(loaded).Key);
        }

        [Fact]
        public void LoadModule_AfterAFailedInitialization_ReportsTheErrorAgain()
        {
            var manager = new ModuleManager();
            // The type exists, but its assembly exports no module under this key.
            manager.Register("C", new ModuleInfo("C", "Module C", typeof(Assert).AssemblyQualifiedName));
            var errors = new List<Exception>();

            // Loading the same failed module twice must call back both times with a non-null
            // error, rather than skip the second load.
            manager.LoadModule("C", m => errors.Add(m.Error));
            manager.LoadModule("C", m => errors.Add(m.Error));

            Assert.Equal(2, errors.Count);
            Assert.All(errors, Assert.NotNull);
        }
    }
}
