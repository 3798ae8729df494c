using System.IO;
using System.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Jaltelio.Common.Utils.Logging
{
  /// <summary>
  /// Creates NLog loggers that write to their own file and to shared files under the logs folder
  /// </summary>
  public static class NLogHelper
  {
    private static readonly object _lock = new object();

    /// <summary>
    /// Returns the logger name, configured once: it writes to a file named after it (in folder where
    /// it is not empty) and to each of the shared files
    /// </summary>
    public static ILogger CreateOrGetMultiLogger(string name, string folder, params string[] sharedFileNames)
    {
      // Checking and adding rules must not interleave, or two callers could add the same rules
      // twice.
      lock (_lock)
      {
        var config = LogManager.Configuration ?? new LoggingConfiguration();
        // A rule for the name means it is configured: later calls with another folder or other
        // shared files change nothing.
        if (!config.LoggingRules.Any(r => r.LoggerNamePattern == name))
        {
          config.AddRuleForAllLevels(GetFileTarget(config, Path.Combine(folder, SafeFileName(name))), name);
          // Distinct, so a shared file named twice gets one rule and not every message twice.
          foreach (var sharedFileName in sharedFileNames.Distinct())
          {
            config.AddRuleForAllLevels(GetFileTarget(config, SafeFileName(sharedFileName)), name);
          }
          // Assigning the configuration again makes NLog apply the new rules to loggers already
          // handed out.
          LogManager.Configuration = config;
        }
        return LogManager.GetLogger(name);
      }
    }

    private static Target GetFileTarget(LoggingConfiguration config, string file)
    {
      // Targets are named by file, so loggers writing the same file share one target.
      return config.FindTargetByName(file) ??
             new FileTarget(file) { FileName = Path.GetFullPath(Path.Combine("logs", file + ".log")) };
    }

    private static string SafeFileName(string name)
    {
      // Also replaces characters invalid only on other platforms, so a name maps to the same file
      // name everywhere.
      foreach (var c in Path.GetInvalidFileNameChars().Concat(":*?\"<>|\\"))
      {
        name = name.Replace(c, '_');
      }
      return name;
    }
  }
}
