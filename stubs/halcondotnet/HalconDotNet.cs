// Stand-in for MVTec's HALCON/.NET, which no registry serves: only what the beep package's interfaces call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
namespace HalconDotNet
{
  public enum HTupleType
  {
    INTEGER
  }
  public class HTuple
  {
    internal object[] values;
    public HTuple(params object[] values)
    {
      this.values = values;
    }
    public int I
    {
      get { return Convert.ToInt32(values[0]); }
    }
    /// <summary>
    /// Does nothing in this stub, while HALCON's HTuple unpins data it pinned for a native call.
    /// </summary>
    public void UnPinTuple()
    {
    }
    public static int LoadNew(IntPtr proc, int parIndex, HTupleType type, int err, out HTuple tuple)
    {
      tuple = err == 2 ? new HTuple(HalconAPI.Get(proc).Output[parIndex]) : new HTuple();
      return err;
    }
  }
  public class HOperatorException : Exception
  {
    public HOperatorException(int err) : base("HALCON error " + err)
    {
      HResult = err;
    }
    /// <summary>
    /// This stub ignores procName, while HALCON names the operator in the exception it throws.
    /// </summary>
    public static void throwInfo(int err, string procName)
    {
      throw new HOperatorException(err);
    }
  }
  public static class HalconAPI
  {
    delegate int InitPackage(int offset);
    delegate int CallOperator(int localIndex, string[] input, long[] output);
    internal class Procedure
    {
      public int Index;
      public string[] Input = new string[3];
      public long[] Output = new long[1];
    }
    static List<(int Offset, int Count, CallOperator Call)> packages;
    internal static Procedure Get(IntPtr proc)
    {
      return (Procedure)GCHandle.FromIntPtr(proc).Target;
    }
    public static IntPtr PreCall(int procIndex)
    {
      if (packages == null)
      {
        packages = new List<(int, int, CallOperator)>();
        int next = 1;
        foreach (string name in (Environment.GetEnvironmentVariable("HALCONEXTENSIONS") + "").Split(':', StringSplitOptions.RemoveEmptyEntries))
        {
          IntPtr library = NativeLibrary.Load(name);
          int count = Marshal.GetDelegateForFunctionPointer<InitPackage>(NativeLibrary.GetExport(library, "HInitPackage"))(next);
          packages.Add((next, count, Marshal.GetDelegateForFunctionPointer<CallOperator>(NativeLibrary.GetExport(library, "HCallOperator"))));
          next += count;
        }
      }
      return GCHandle.ToIntPtr(GCHandle.Alloc(new Procedure { Index = procIndex }));
    }
    public static void Store(IntPtr proc, int parIndex, HTuple tuple)
    {
      Get(proc).Input[parIndex] = tuple.values.Length == 0 ? null : Convert.ToString(tuple.values[0], CultureInfo.InvariantCulture);
    }
    public static void InitOCT(IntPtr proc, int parIndex)
    {
      Get(proc).Output[parIndex] = 0;
    }
    public static int CallProcedure(IntPtr proc)
    {
      Procedure procedure = Get(proc);
      foreach (var package in packages)
        if (procedure.Index >= package.Offset && procedure.Index < package.Offset + package.Count)
          return package.Call(procedure.Index - package.Offset, procedure.Input, procedure.Output);
      return 2205;
    }
    public static void PostCall(IntPtr proc, int err)
    {
      GCHandle.FromIntPtr(proc).Free();
      if (err != 2)
        throw new HOperatorException(err);
    }
  }
}
