/*
 * Just an early implementation of some performance checking code.
 * This basically was used to measure timings.
 */
using System;
using System.Windows.Browser;

namespace TransitionCommon
{
  /// <summary>
  /// This is used to check performance and trace timings.
  /// </summary>
  public class PerfCheck
  {

    private TimeSpan lastDiff;
    private TimeSpan firstDiff;
    private DateTime startTime;
    /// <summary>
    /// The start time is taken from this field when the object is built, so both measurements begin
    /// at construction.
    /// </summary>
    private DateTime lastTime = DateTime.Now;
    private string name = "Performance";
    private int checkPoint = 1;


    public PerfCheck(string theName)
    {
      name = theName;
      startTime = lastTime;
    }

    ~PerfCheck()
    {
      lastDiff = DateTime.Now.Subtract(startTime);
    }

    /// <summary>
    /// This returns the milliseconds since the previous checkpoint, or since construction for the
    /// first one.
    /// </summary>
    public double CheckPoint(string thePlace)
    {
      lastDiff = DateTime.Now.Subtract(lastTime);
      firstDiff = DateTime.Now.Subtract(startTime);
      lastTime=DateTime.Now;
      return lastDiff.TotalMilliseconds;
    }
    /// <summary>
    /// Each unnamed checkpoint uses the next number as its label, starting at 1.
    /// </summary>
    public double CheckPoint()
    {
      double result = CheckPoint(checkPoint.ToString());
      checkPoint++;
      return result;
    }

    public static string GetMemStr()
    {
      string res = "";
      double mem = GC.GetTotalMemory(false);// false = Gets an estimate of how many bytes are currently allocated to the application.

      // get everything to show up to 1/100th decimals
      if (mem < 1024)
        res = mem.ToString("F2") + " bytes";
      else if (mem < 1024 * 1024)
      {
        mem = mem / 1024;
        res = mem.ToString("F2") + " KB";
      }
      else // mem >= 1024 * 1024
      {
        mem = mem / (1024 * 1024);
        res = mem.ToString("F2") + " MB";
      }

      return res;

    }



  }
}
