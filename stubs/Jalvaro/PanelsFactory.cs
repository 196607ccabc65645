// Stand-in for the installed Jalvaro Panels component (a WPF application that is not rebuilt here).
namespace Jalvaro
{
  using System;

  /// <summary>
  /// Stands in for the component that the launcher constructs and runs.
  /// </summary>
  public class PanelsFactory
  {
    /// <summary>
    /// Runs the component.
    /// </summary>
    /// <param name="args">The array of application arguments.</param>
    /// <returns>The number of arguments.</returns>
    public int Run(string[] args)
    {
      Console.WriteLine("Jalvaro Panels: " + string.Join(" ", args));
      return args.Length;
    }
  }
}
