using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace TransitionCommon
{
  /// <summary>
  /// The library's settings: where icons come from and how long sequence steps wait by default.
  /// </summary>
  public static class ConfigManager
  {
    public static ConfigMetaData MetaData = new ConfigMetaData();

    /// <summary>
    /// The icon at the given path, relative to the application.
    /// </summary>
    public static BitmapImage GetIcon(string path)
    {
      return new BitmapImage(new Uri(path, UriKind.Relative));
    }

    /// <summary>
    /// Replaces MetaData with the settings in the XML.
    /// </summary>
    public static void LoadXML(Stream stream)
    {
      string xml = "";
      using (StreamReader reader = new StreamReader(stream))
      {
        xml = reader.ReadToEnd();
      }
      MetaData = Utility.DeserializeFromString(xml, typeof(ConfigMetaData)) as ConfigMetaData;
    }
  }

  /// <summary>
  /// The default waits, in ms, after an Activate and after an Animate step whose Delay is 0.
  /// </summary>
  public class ConfigMetaData
  {
    public ConfigMetaData()
    {
      ActivationDelay = 500;
      AnimationDelay = 1500;
    }

    public int ActivationDelay { get; set; }
    public int AnimationDelay { get; set; }
  }
}
