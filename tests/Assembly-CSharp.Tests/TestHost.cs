using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Sets the engine stand-in up as the player does, with fresh folders for what a run writes.
    public static class TestHost
    {
        public static readonly string Root = FindRoot();

        public static string Init(string dataPath = null)
        {
            // A new folder per call keeps one test's persistent data away from the next.
            string temp = Path.Combine(Path.GetTempPath(), "wedding-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            EngineHost.Init(dataPath ?? Path.Combine(Root, "src", "Assets"), Path.Combine(temp, "persistent"),
                Path.Combine(Root, "src", "Assets", "StreamingAssets"), 1920, 1080);
            return temp;
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // At the filesystem root GetDirectoryName returns null and Path.Combine throws, so a
            // missing solution file ends in an exception.
            while (!File.Exists(Path.Combine(dir, "WeddingDesigner.sln")))
            {
                // Trimming first matters: for "a/b/" GetDirectoryName returns "a/b" and the loop
                // would never climb.
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }
}
