using System;
using System.Resources;

namespace TransitionCommon
{
  /// <summary>
  /// The library's own strings, from LibraryStrings.resx, for the current UI culture.
  /// </summary>
  public static class LibraryStringManager
  {
    static readonly ResourceManager strings = new ResourceManager("TransitionCommon.LibraryStrings", typeof(LibraryStringManager).Assembly);

    public static string GetStringByName(string name)
    {
      return strings.GetString(name);
    }
  }
}
