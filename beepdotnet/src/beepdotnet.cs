/*
 * Exposes five native beep operators to .NET as static wrappers around one HalconAPI calling
 * sequence. Each wrapper gets a procedure handle from PreCallUser for its local index, stores
 * input tuples, initializes any output slot, calls the procedure, unpins the inputs and loads the
 * output. The final error code then goes to PostCall. The base offset is shared static state,
 * resolved on first use.
 */
using System;
using System.Runtime.InteropServices;
namespace HalconDotNet
{
  public class HBeep
  {
    /// <summary>
    /// Base procedure index reported by the native library; -1 means it has not been resolved yet.
    /// </summary>
    static int offset = -1;
    [DllImport("beep", EntryPoint="HbeepGetOffset")]
    static extern int HbeepGetOffset();
    static IntPtr PreCallUser(int localProcIndex)
    {
      if (offset < 0)
      {
        offset = HbeepGetOffset();
        // On a negative result, one empty PreCall/PostCall round on procedure 0 runs before the
        // offset is queried again, and a second failure throws.
        if (offset < 0)
        {
          HalconAPI.PostCall(HalconAPI.PreCall(0), 2);
          offset = HbeepGetOffset();
          if (offset < 0)
            HOperatorException.throwInfo(2205, "<unknown>");
        }
      }
      // For example, with offset 500, SoundBeep's local index 1 selects procedure 501.
      return HalconAPI.PreCall(offset+localProcIndex);
    }
    public static void CloseBeep(HTuple beepHandle)
    {
      IntPtr proc = PreCallUser(0);
      HalconAPI.Store(proc, 0, beepHandle);
      int err = HalconAPI.CallProcedure(proc);
      beepHandle.UnPinTuple();
      HalconAPI.PostCall(proc,err);
    }
    public static void SoundBeep(HTuple beepHandle)
    {
      IntPtr proc = PreCallUser(1);
      HalconAPI.Store(proc, 0, beepHandle);
      int err = HalconAPI.CallProcedure(proc);
      beepHandle.UnPinTuple();
      HalconAPI.PostCall(proc,err);
    }
    public static void GetBeepParam(HTuple beepHandle, HTuple param, out HTuple value)
    {
      IntPtr proc = PreCallUser(2);
      HalconAPI.Store(proc, 0, beepHandle);
      HalconAPI.Store(proc, 1, param);
      HalconAPI.InitOCT(proc, 0);
      int err = HalconAPI.CallProcedure(proc);
      beepHandle.UnPinTuple();
      param.UnPinTuple();
      // LoadNew receives the call's error code, and its result replaces err before PostCall.
      err = HTuple.LoadNew(proc, 0, HTupleType.INTEGER, err, out value);
      HalconAPI.PostCall(proc, err);
    }
    public static void SetBeepParam(HTuple beepHandle, HTuple param, HTuple value)
    {
      IntPtr proc = PreCallUser(3);
      HalconAPI.Store(proc, 0, beepHandle);
      HalconAPI.Store(proc, 1, param);
      HalconAPI.Store(proc, 2, value);
      int err = HalconAPI.CallProcedure(proc);
      beepHandle.UnPinTuple();
      param.UnPinTuple();
      value.UnPinTuple();
      HalconAPI.PostCall(proc,err);
    }
    public static void CreateBeep(HTuple frequency, HTuple time, out HTuple beepHandle)
    {
      IntPtr proc = PreCallUser(4);
      HalconAPI.Store(proc, 0, frequency);
      HalconAPI.Store(proc, 1, time);
      HalconAPI.InitOCT(proc, 0);
      int err = HalconAPI.CallProcedure(proc);
      frequency.UnPinTuple();
      time.UnPinTuple();
      err = HTuple.LoadNew(proc, 0, HTupleType.INTEGER, err, out beepHandle);
      HalconAPI.PostCall(proc, err);
    }
  }
}
