namespace Jalvaro
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using Microsoft.Win32;

  /// <summary>
  /// Provides methods for constructing stub services against assemblies.
  /// </summary>
  public static class Stub
  {
    /// <summary>
    /// The name of the primary Jalvaro DLL file.
    /// </summary>
    private const string JalvaroDllName = "Jalvaro.dll";

    /// <summary>
    /// Constructs a stub service against the specified assembly.
    /// </summary>
    /// 
    /// <remarks>
    /// This method uses a type name convention
    /// to construct the service and does not
    /// provide an option to override
    /// the type name to construct.
    /// </remarks>
    /// 
    /// <param name="name">The service name.</param>
    /// 
    /// <returns>The constructed service or <c>null</c>.</returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Null argument exception is thrown by an internal method.")]
    public static object Construct(string name)
    {
      object service = null;
      string load = null;

      load = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format("Jalvaro.{0}.dll", name));
      Assembly assembly = Stub.LoadAssembly(load);

      if (assembly == null)
      {
        load = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Stub.JalvaroDllName);
        assembly = Stub.LoadAssembly(load);

        if (assembly == null)
        {
          load = Registry.GetValue(string.Format(@"HKEY_CURRENT_USER\Software\Jalvaro\Panels"), "InstallPath", string.Empty) as string;

          if (!string.IsNullOrEmpty(load))
            assembly = Stub.LoadAssembly(Path.Combine(load, Stub.JalvaroDllName));
        }

        if (assembly != null)
          Stub.InstallLocator(load);
      }

      if (assembly != null)
      {
        Type clr = assembly.GetType(string.Format("Jalvaro.{0}Factory", name));

        if (clr != null)
          service = Activator.CreateInstance(clr);
      }

      return service;
    }

    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Method may fail silently.")]
    [SuppressMessage("Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Method may fail silently.")]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static Assembly LoadAssembly(string path)
    {
      Assembly assembly = null;

      if (File.Exists(path))
      {
        try
        {
          assembly = Assembly.LoadFrom(path);
        }
        catch
        {
        }
      }

      return assembly;
    }

    /// <summary>
    /// Installs an assembly locator for dependent assemblies.
    /// </summary>
    /// <param name="path">The assembly locator path.</param>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    [SuppressMessage("Microsoft.CodeQuality", "CA1851:PossibleMultipleEnumerations")]
    private static void InstallLocator(string path)
    {
      string[] JalvaroAssemblies = new string[]
      {
        "FirstFloor.ModernUI.dll",
        "Jalvaro.Core.Interface.dll",
        "Jalvaro.UI.Component.Interface.dll",
        "Jalvaro.UI.WPF.dll",
        "Microsoft.Expression.Interactions.dll",
        "Microsoft.Toolkit.Wpf.UI.Controls.WebView.dll",
        "Microsoft.Windows.Shell.dll",
        "System.Windows.Interactivity.dll"
      };

      AppDomain.CurrentDomain.AssemblyResolve += (object sender, ResolveEventArgs args) =>
      {
        string name = args.Name.Contains(",") ? args.Name.Substring(0, args.Name.IndexOf(',')) : args.Name;
        name += ".dll";

        if (!JalvaroAssemblies.Any(name.Contains))
          return null;

        return Stub.LoadAssembly(Path.Combine(path, name));
      };
    }
  }
}
