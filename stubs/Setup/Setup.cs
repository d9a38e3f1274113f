// Stand-in for the setup's custom action: what Windows Installer does with an installer class.
// Usage: Setup.exe [/u] <installer assembly>
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

class Setup
{
    static int Main(string[] args)
    {
        string path = Path.GetFullPath(args[args.Length - 1]);
        // Mono's Installer.Install and Uninstall are empty, so the events are raised directly.
        string[] steps = args[0] == "/u" ? new[] { "OnBeforeUninstall", "OnAfterUninstall" } : new[] { "OnBeforeInstall", "OnAfterInstall" };
        try
        {
            foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes())
            {
                RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (!type.IsSubclassOf(typeof(Installer)) || run == null || !run.RunInstaller)
                    continue;
                Installer installer = (Installer)Activator.CreateInstance(type);
                installer.Context = new InstallContext();
                installer.Context.Parameters["assemblypath"] = path;
                IDictionary savedState = new Hashtable();
                foreach (string step in steps)
                    typeof(Installer).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(installer, new object[] { savedState });
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.GetBaseException().Message);
            return 1;
        }
        return 0;
    }
}
