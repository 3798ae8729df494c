namespace Jaltelio.Common.CommonCore.Consts
{
  /// <summary>
  /// Process state shown to the test infrastructure: the application will start or is running
  /// </summary>
  public enum DisplayCodes
  {
    Start,
    Running
  }
}
