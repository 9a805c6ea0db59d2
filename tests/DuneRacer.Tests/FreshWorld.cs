using System;
using System.IO;
using UnityEngine;

namespace DuneRacer.Tests
{
    /// <summary>
    /// A clean engine world for each test, with the saves in a fresh folder of their own.
    /// </summary>
    public abstract class FreshWorld : IDisposable
    {
        private readonly string saveDirectory = Path.Combine(Path.GetTempPath(), "DuneRacer.Rules." + Guid.NewGuid().ToString("N"));

        protected FreshWorld()
        {
            EngineHost.Reset();
            EngineHost.SetPersistentDataPath(saveDirectory);
        }

        public void Dispose()
        {
            EngineHost.Reset();
            if (Directory.Exists(saveDirectory))
            {
                Directory.Delete(saveDirectory, true);
            }
        }
    }
}
