/*
 * Configures Windows Error Reporting to keep local crash dumps of pol.exe in a "dumps" folder
 * under the current directory, writing the same settings into both the 32-bit and 64-bit registry
 * views. Main must set the shared DumpFolder field before it calls AdjustRegistry, which reads it.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace DumpSetup
{
    internal class Program
    {
        private static string DumpFolder;

        private static void AdjustRegistry(RegistryView View)
        {
            using (RegistryKey LocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, View))
            using (RegistryKey Wer = LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\Windows Error Reporting", true))
            using (RegistryKey Dumps = Wer.CreateSubKey("LocalDumps"))
            {
                // Keeps any existing global DumpCount and writes 0 only when the value is missing.
                Dumps.SetValue("DumpCount", Dumps.GetValue("DumpCount") ?? 0);

                using (RegistryKey Process = Dumps.CreateSubKey("pol.exe"))
                {
                    // DumpCount 4 caps the dumps kept for this process at four, and DumpType 1
                    // below asks WER for mini dumps.
                    Process.SetValue("DumpCount", 4);
                    Process.SetValue("DumpFolder", DumpFolder);
                    Process.SetValue("DumpType", 1);
                }
            }
        }

        private static void Main()
        {
            DumpFolder = Path.Combine(Environment.CurrentDirectory, "dumps");

            AdjustRegistry(RegistryView.Registry32);
            AdjustRegistry(RegistryView.Registry64);

            Console.WriteLine("Successfully adjusted the registry settings.");
            Console.WriteLine("Crash dumps will now be stored in {0}.", DumpFolder);

            Console.Write("Press any key to exit... ");
            Console.ReadKey();
        }
    }
}
