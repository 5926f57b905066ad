using System;
using System.Runtime.InteropServices;
namespace HalconDotNet
{
  public class HBeep
  {
    static int offset = -1;
    [DllImport("beep", EntryPoint="HbeepGetOffset")]
    static extern int HbeepGetOffset();
    static IntPtr PreCallUser(int localProcIndex)
    {
      if (offset < 0)
      {
        offset = HbeepGetOffset();
        if (offset < 0)
        {
          IntPtr preCallInstRoot = HalconAPI.PreCall(0);
          HalconAPI.PostCall(preCallInstRoot, 2);
          offset = HbeepGetOffset();
          if (offset < 0)
            HOperatorException.throwInfo(2205, "<unknown>");
        }
      }
      return HalconAPI.PreCall(offset+localProcIndex);
    }
    public static void CloseBeep(HTuple beepHandle)
    {
      IntPtr procedureInst = PreCallUser(0);
      HalconAPI.Store(procedureInst, 0, beepHandle);
      int returnValues = HalconAPI.CallProcedure(procedureInst);
      beepHandle.UnPinTuple();
      HalconAPI.PostCall(procedureInst,returnValues);
    }
    public static void SoundBeep(HTuple beepHandle)
    {
      IntPtr procedureInst = PreCallUser(1);
      HalconAPI.Store(procedureInst, 0, beepHandle);
      int returnValues = HalconAPI.CallProcedure(procedureInst);
      beepHandle.UnPinTuple();
      HalconAPI.PostCall(procedureInst,returnValues);
    }
    public static void GetBeepParam(HTuple beepHandle, HTuple param, out HTuple value)
    {
      IntPtr preCallInstRoot = PreCallUser(2);
      HalconAPI.Store(preCallInstRoot, 0, beepHandle);
      HalconAPI.Store(preCallInstRoot, 1, param);
      HalconAPI.InitOCT(preCallInstRoot, 0);
      int returnValues = HalconAPI.CallProcedure(preCallInstRoot);
      beepHandle.UnPinTuple();
      param.UnPinTuple();
      returnValues = HTuple.LoadNew(preCallInstRoot, 0, HTupleType.INTEGER, returnValues, out value);
      HalconAPI.PostCall(preCallInstRoot, returnValues);
    }
    public static void SetBeepParam(HTuple beepHandle, HTuple param, HTuple value)
    {
      IntPtr procedureInst = PreCallUser(3);
      HalconAPI.Store(procedureInst, 0, beepHandle);
      HalconAPI.Store(procedureInst, 1, param);
      HalconAPI.Store(procedureInst, 2, value);
      int returnValues = HalconAPI.CallProcedure(procedureInst);
      beepHandle.UnPinTuple();
      param.UnPinTuple();
      value.UnPinTuple();
      HalconAPI.PostCall(procedureInst,returnValues);
    }
    public static void CreateBeep(HTuple frequency, HTuple time, out HTuple beepHandle)
    {
      IntPtr preCallInstRoot = PreCallUser(4);
      HalconAPI.Store(preCallInstRoot, 0, frequency);
      HalconAPI.Store(preCallInstRoot, 1, time);
      HalconAPI.InitOCT(preCallInstRoot, 0);
      int returnValues = HalconAPI.CallProcedure(preCallInstRoot);
      frequency.UnPinTuple();
      time.UnPinTuple();
      returnValues = HTuple.LoadNew(preCallInstRoot, 0, HTupleType.INTEGER, returnValues, out beepHandle);
      HalconAPI.PostCall(preCallInstRoot, returnValues);
    }
  }
}
