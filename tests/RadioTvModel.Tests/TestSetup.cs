using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The app keeps its state in statics (its settings, its database, one App), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RadioTvModel.Tests
{
    internal static class TestSetup
    {
        /// <summary>
        /// Every run gets its own data folder, so the settings and the database start empty.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            var folder = Path.Combine(Path.GetTempPath(), "radiotv-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }
    }
}
