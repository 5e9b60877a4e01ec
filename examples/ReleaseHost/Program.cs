// Does the Kofax Capture host's part, which can't be had here: its administration's setup and action
// events, and its release step, over the interop stand-in's batch class file.
using System;
using System.Linq;
using DradeLio;
using Kofax.ReleaseLib;

namespace ReleaseHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            string command = args.Length < 2 ? string.Empty : args[0];
            switch (command)
            {
                case "setup":
                    Setup(args[1]);
                    return 0;
                case "action":
                    if (args.Length >= 3)
                    {
                        // One administration session: each action in turn to the same loaded connector.
                        var setup = new ExporterSetup { SetupData = new ReleaseSetupData(args[1]) };
                        foreach (string name in args.Skip(2))
                        {
                            var action = (KfxActionValue)Enum.Parse(typeof(KfxActionValue), name);
                            string data1 = string.Empty, data2 = string.Empty;
                            Console.WriteLine("ActionEvent: " + setup.ActionEvent(ref action, ref data1, ref data2));
                        }
                        return 0;
                    }
                    break;
                case "release":
                    Release(args[1], args.Skip(2).ToArray());
                    return 0;
            }
            Console.Error.WriteLine("usage: ReleaseHost setup BATCHCLASS | action BATCHCLASS KFX_REL_... ... | release BATCHCLASS image-file;Field=Value;... ...");
            return 2;
        }

        /// <summary>
        /// As the administration does: the setup dialog opens, and OK stores the setup through Apply.
        /// </summary>
        static void Setup(string batchClass)
        {
            var setup = new ExporterSetup { SetupData = new ReleaseSetupData(batchClass) };
            Console.WriteLine("OpenScript: " + setup.OpenScript());
            Console.WriteLine("RunUI: " + setup.RunUI());
            try
            {
                Console.WriteLine("CloseScript: " + setup.CloseScript());
            }
            catch (Exception e)
            {
                // Mono has no COM: Marshal.FinalReleaseComObject refuses the stand-in's objects.
                Console.WriteLine("CloseScript threw: " + e.Message);
            }
        }

        /// <summary>
        /// As the release step does: one ReleaseDoc per document, unique document ids 1, 2, ...
        /// </summary>
        static void Release(string batchClass, string[] documents)
        {
            var export = new ExporterExport();
            Console.WriteLine("OpenScript: " + export.OpenScript());
            for (int i = 0; i < documents.Length; ++i)
            {
                string[] parts = documents[i].Split(';');
                var values = parts.Skip(1).Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : string.Empty);
                export.DocumentData = new ReleaseData(batchClass, i + 1, parts[0], values);
                Console.WriteLine("ReleaseDoc " + (i + 1) + ": " + export.ReleaseDoc());
            }
            Console.WriteLine("CloseScript: " + export.CloseScript());
        }
    }
}
