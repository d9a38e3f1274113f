using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace InstallScript_Win8.Tests
{
    // Jobs 2 and 3 begin behind the Quavilor check: this subclass raises AfterInstall with the
    // Context that the setup gives.
    class BehindTheCheck : Installer
    {
        public BehindTheCheck(string folder)
        {
            Context = new InstallContext();
            Context.Parameters["assemblypath"] = Path.Combine(folder, "InstallScript_Win8.dll");
            OnAfterInstall(new Hashtable());
        }
    }

    public class InstallerTests
    {
        static string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static string Task = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Quavilor Settings");

        static InstallerTests()
        {
            Environment.SetEnvironmentVariable("TASKS_DIR", Path.GetDirectoryName(Task));
        }

        static string Setup(string args, out int exitCode)
        {
            Process setup = Process.Start(new ProcessStartInfo("mono", "Setup.exe " + args + " InstallScript_Win8.dll")
            {
                WorkingDirectory = Bin,
                UseShellExecute = false,
                RedirectStandardError = true
            });
            string error = setup.StandardError.ReadToEnd().Trim();
            setup.WaitForExit();
            exitCode = setup.ExitCode;
            return error;
        }

        [Fact]
        public void InstallIsRefusedOnAComputerThatIsNotQuavilor()
        {
            Assert.Equal("This setup is only available on Quavilor Computer.", Setup("", out int exitCode));
            Assert.Equal(1, exitCode);
        }

        [Fact]
        public void AfterInstallAddsTheTaskAndCopiesTheHotkeySettings()
        {
            string source = "/Program Files/Quavilor/Settings/QuavilorHotkey";
            Directory.CreateDirectory(source + "/Keys");
            File.WriteAllText(source + "/Hotkey.xml", "hotkey");
            File.WriteAllText(source + "/Keys/Key.xml", "key");
            try
            {
                new BehindTheCheck(Bin);
                Assert.Equal("\"" + Path.Combine(Bin, "QuavilorSettings.exe") + "\"", File.ReadAllText(Task).Trim());
                Assert.Equal("hotkey", File.ReadAllText("/ProgramData/Quavilor/QuavilorHotkey/Hotkey.xml"));
                Assert.Equal("key", File.ReadAllText("/ProgramData/Quavilor/QuavilorHotkey/Keys/Key.xml"));
            }
            finally
            {
                Directory.Delete("/Program Files/Quavilor", true);
                Directory.Delete("/ProgramData/Quavilor", true);
            }
        }

        [Fact]
        public void UninstallDeletesTheTask()
        {
            new BehindTheCheck(Bin);
            Assert.True(File.Exists(Task));
            Assert.Equal("", Setup("/u", out int exitCode));
            Assert.Equal(0, exitCode);
            Assert.False(File.Exists(Task));
        }

        [Fact]
        public void OnlyA32BitProcessOn64BitWindowsRunsSSTaskAdd64()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(Bin, "SSTaskAdd64.bat"), Path.Combine(folder, "SSTaskAdd64.bat"));
            File.Delete(Task);
            // With no SSTaskAdd.bat beside the assembly, AfterInstall stays silent.
            new BehindTheCheck(folder);
            Assert.False(File.Exists(Task));
            Environment.SetEnvironmentVariable("PROCESSOR_ARCHITEW6432", "AMD64");
            try
            {
                new BehindTheCheck(folder);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITEW6432", null);
            }
            Assert.Equal("\"" + Path.Combine(folder, "QuavilorSettings.exe") + "\"", File.ReadAllText(Task).Trim());
        }
    }
}
