/*
 * Runs the HBeep operators end to end under xUnit. Small helpers create a beep, read one parameter
 * as an int, and assert that a call throws HOperatorException with a given code. Sounded output is
 * checked by reading the file named by BEEP_DEVICE. One test runs the same sequence through the
 * HBeep of the assembly aliased xl.
 */
extern alias xl;
using System;
using System.IO;
using System.Linq;
using HalconDotNet;
using Xunit;

public class BeepTests
{
  static HTuple Create(int frequency, int time)
  {
    HTuple beepHandle;
    HBeep.CreateBeep(new HTuple(frequency), new HTuple(time), out beepHandle);
    return beepHandle;
  }

  static int Get(HTuple beepHandle, string param)
  {
    HTuple value;
    HBeep.GetBeepParam(beepHandle, new HTuple(param), out value);
    return value.I;
  }

  /// <summary>
  /// Passes only when the call throws HOperatorException whose HResult equals err, which is where
  /// that exception keeps the error code.
  /// </summary>
  static void Fails(int err, Action call)
  {
    Assert.Equal(err, Assert.Throws<HOperatorException>(call).HResult);
  }

  static void AssertSounded(int frequency, int time)
  {
    byte[] samples = File.ReadAllBytes(Environment.GetEnvironmentVariable("BEEP_DEVICE"));
    // The file must hold 8 bytes per millisecond. Each rise above 128 counts as one cycle: 880 Hz
    // for 250 ms gives 2000 bytes and 880*250/1000 = 220 cycles. A previous sample of exactly 128
    // doesn't start a cycle.
    Assert.Equal(time * 8, samples.Length);
    Assert.Equal(frequency * time / 1000, samples.Where((sample, i) => sample > 128 && (i == 0 || samples[i - 1] < 128)).Count());
  }

  [Fact]
  public void CreateKeepsEachBeepsParameters()
  {
    HTuple low = Create(440, 100), high = Create(880, 250);
    Assert.Equal(new[] { 440, 100, 880, 250 }, new[] { Get(low, "frequency"), Get(low, "time"), Get(high, "frequency"), Get(high, "time") });
  }

  [Fact]
  public void SetChangesOnlyTheNamedParameter()
  {
    HTuple beepHandle = Create(440, 100);
    HBeep.SetBeepParam(beepHandle, new HTuple("time"), new HTuple(300));
    Assert.Equal(new[] { 440, 300 }, new[] { Get(beepHandle, "frequency"), Get(beepHandle, "time") });
  }

  [Fact]
  public void SoundWritesTheSquareWave()
  {
    HBeep.SoundBeep(Create(880, 250));
    AssertSounded(880, 250);
  }

  [Fact]
  public void ClosedHandleIsWrong()
  {
    HTuple beepHandle = Create(440, 100);
    HBeep.CloseBeep(beepHandle);
    Fails(1301, () => HBeep.SoundBeep(beepHandle));
  }

  [Fact]
  public void HalconXlInterfaceRunsEveryOperator()
  {
    HTuple beepHandle, value;
    xl::HalconDotNet.HBeep.CreateBeep(new HTuple(440), new HTuple(100), out beepHandle);
    xl::HalconDotNet.HBeep.SetBeepParam(beepHandle, new HTuple("frequency"), new HTuple(1000));
    xl::HalconDotNet.HBeep.GetBeepParam(beepHandle, new HTuple("frequency"), out value);
    Assert.Equal(1000, value.I);
    xl::HalconDotNet.HBeep.SoundBeep(beepHandle);
    AssertSounded(1000, 100);
    xl::HalconDotNet.HBeep.CloseBeep(beepHandle);
    Fails(1301, () => xl::HalconDotNet.HBeep.SoundBeep(beepHandle));
  }

  [Fact]
  public void WrongValuesNameTheirParameter()
  {
    HTuple beepHandle = Create(440, 100), value;
    // The code gives the failing parameter's position. 1301 is for the first one (frequency,
    // handle) and 1302 for the second (time, parameter name). The handle 99 was never created.
    Fails(1301, () => Create(0, 100));
    Fails(1302, () => Create(440, -1));
    Fails(1302, () => HBeep.GetBeepParam(beepHandle, new HTuple("volume"), out value));
    Fails(1301, () => HBeep.SoundBeep(new HTuple(99)));
  }
}
