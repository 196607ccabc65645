/// <summary>
/// Provides information about the Git build.
/// </summary>
internal static class BuildInfo
{
  /// <summary>
  /// The Git build identifier.
  /// </summary>
  internal const string Build = "1604";

  /// <summary>
  /// The Git commit identifier.
  /// </summary>
  internal const string Revision = "31";
}
