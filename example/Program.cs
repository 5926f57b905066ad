/*
 * Creates a beep from the first two command-line arguments (frequency, then time), sounds it,
 * reads both back, closes it and prints them.
 */
using System;
using HalconDotNet;

HTuple beepHandle, frequency, time;
HBeep.CreateBeep(new HTuple(int.Parse(args[0])), new HTuple(int.Parse(args[1])), out beepHandle);
HBeep.SoundBeep(beepHandle);
HBeep.GetBeepParam(beepHandle, new HTuple("frequency"), out frequency);
HBeep.GetBeepParam(beepHandle, new HTuple("time"), out time);
HBeep.CloseBeep(beepHandle);
Console.WriteLine("Sounded " + frequency.I + " Hz for " + time.I + " ms");
