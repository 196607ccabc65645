namespace Jalvaro.Tests
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using Microsoft.Win32;
  using Xunit;

  /// <summary>
  /// Starts the launcher as a child process and checks what it printed and its exit code.
  /// </summary>
  public class PanelsStubTests : IDisposable
  {
    /// <summary>
    /// The registry key that names the install folder.
    /// </summary>
    private const string PanelsKey = @"Software\Jalvaro\Panels";

    /// <summary>
    /// The install folder that was set before the test.
    /// </summary>
    private readonly object installPath = Registry.GetValue(@"HKEY_CURRENT_USER\" + PanelsStubTests.PanelsKey, "InstallPath", null);

    /// <summary>
    /// Restores the install folder that was set before the test.
    /// </summary>
    public void Dispose()
    {
      PanelsStubTests.SetInstallPath(this.installPath);
    }

    /// <summary>
    /// With no component anywhere, the launcher prints nothing and exits with ~0.
    /// </summary>
    [Fact]
    public void NoComponentExits255()
    {
      string folder = PanelsStubTests.Folder(null);
      PanelsStubTests.SetInstallPath(PanelsStubTests.Folder(null));

      PanelsStubTests.AssertRun(folder, "x", string.Empty, 255);
    }

    /// <summary>
    /// The component beside the exe runs under either file name.
    /// </summary>
    [Theory]
    [InlineData("Jalvaro.Panels.dll")]
    [InlineData("Jalvaro.dll")]
    public void RunsComponentBesideExe(string fileName)
    {
      string folder = PanelsStubTests.Folder(fileName);
      PanelsStubTests.SetInstallPath(PanelsStubTests.Folder(null));

      PanelsStubTests.AssertRun(folder, "a b", "Jalvaro Panels: a b\n", 2);
    }

    /// <summary>
    /// A file beside the exe that is no assembly is passed over for the install folder.
    /// </summary>
    [Fact]
    public void RunsComponentFromInstallPath()
    {
      string folder = PanelsStubTests.Folder(null);
      File.WriteAllText(Path.Combine(folder, "Jalvaro.Panels.dll"), "not an assembly");
      PanelsStubTests.SetInstallPath(PanelsStubTests.Folder("Jalvaro.dll"));

      PanelsStubTests.AssertRun(folder, "a b c", "Jalvaro Panels: a b c\n", 3);
    }

    /// <summary>
    /// Makes a new folder with the launcher and, when named, the stand-in component under that file name.
    /// </summary>
    private static string Folder(string componentName)
    {
      string built = AppDomain.CurrentDomain.BaseDirectory;
      string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
      Directory.CreateDirectory(folder);
      File.Copy(Path.Combine(built, "PanelsStub.exe"), Path.Combine(folder, "PanelsStub.exe"));

      if (componentName != null)
        File.Copy(Path.Combine(built, "Jalvaro.dll"), Path.Combine(folder, componentName));

      return folder;
    }

    /// <summary>
    /// Sets the install folder, or removes it for <c>null</c>, and flushes it for the child process.
    /// </summary>
    private static void SetInstallPath(object path)
    {
      using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PanelsStubTests.PanelsKey))
      {
        if (path == null)
          key.DeleteValue("InstallPath", false);
        else
          key.SetValue("InstallPath", path);

        key.Flush();
      }
    }

    private static void AssertRun(string folder, string args, string output, int exitCode)
    {
      ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(folder, "PanelsStub.exe") + " " + args)
      {
        UseShellExecute = false,
        RedirectStandardOutput = true,
        WorkingDirectory = Path.GetTempPath()
      };

      using (Process process = Process.Start(start))
      {
        Assert.Equal(output, process.StandardOutput.ReadToEnd());
        process.WaitForExit();
        Assert.Equal(exitCode, process.ExitCode);
      }
    }
  }
}
