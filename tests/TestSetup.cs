// The engine stand-in keeps static state, so tests run one at a time, each on a fresh engine and
// its own PlayerPrefs file.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

        protected EngineTest()
        {
            Engine.Reset();
            PlayerPrefs.FilePath = PrefsFile;
            Debug.Sink = (t, s) => { };
        }

        public void Dispose()
        {
            Engine.Reset();
            if (File.Exists(PrefsFile)) File.Delete(PrefsFile);
        }
    }
}
