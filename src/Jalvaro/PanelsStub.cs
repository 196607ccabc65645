namespace Jalvaro
{
  using System;

  /// <summary>
  /// Provides an entry point against a component.
  /// </summary>
  public class PanelsStub
  {
    /// <summary>
    /// The application entry point.
    /// </summary>
    /// <param name="args">The array of application arguments.</param>
    /// <returns>The application exit code.</returns>
    [STAThread]
    [LoaderOptimization(LoaderOptimization.MultiDomainHost)]
    private static int Main(string[] args)
    {
      object component = Stub.Construct("Panels");

      if (component != null)
        return (int)component.GetType().GetMethod("Run").Invoke(component, new object[] { args });

      return ~0;
    }
  }
}
