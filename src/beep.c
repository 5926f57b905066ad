/* beep: a HALCON extension package whose operators sound a beep of a frequency (Hz) for a time (ms). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define BEEPS 64

static int offset = -1;
static long beeps[BEEPS][2];

static int number(const char *text, long least, long *value)
{
  char *end;
  if (!text)
    return 0;
  *value = strtol(text, &end, 10);
  return end != text && !*end && *value >= least;
}

int HbeepGetOffset(void)
{
  return offset;
}

int HInitPackage(int first)
{
  offset = first;
  return 5;
}

int HCallOperator(int localIndex, const char **input, long *output)
{
  long handle, value, sample, *beep;
  int param;
  FILE *device;
  if (localIndex == 4)
  {
    long made[2];
    for (param = 0; param < 2; param++)
      if (!number(input[param], param == 0, &made[param]))
        return 1301 + param;
    for (handle = 0; handle < BEEPS && beeps[handle][0]; handle++);
    if (handle == BEEPS)
      return 6001;
    memcpy(beeps[handle], made, sizeof made);
    output[0] = handle + 1;
    return 2;
  }
  if (!number(input[0], 1, &handle) || handle > BEEPS || !beeps[handle - 1][0])
    return 1301;
  beep = beeps[handle - 1];
  if (localIndex == 0)
    beep[0] = 0;
  if (localIndex == 1)
  {
    device = fopen(getenv("BEEP_DEVICE") ? getenv("BEEP_DEVICE") : "/dev/dsp", "wb");
    if (!device)
      return 5001;
    for (sample = 0; sample < beep[1] * 8; sample++)
      fputc(sample * beep[0] / 4000 % 2 ? 255 : 0, device);
    fclose(device);
  }
  if (localIndex < 2)
    return 2;
  if (!input[1] || (strcmp(input[1], "frequency") && strcmp(input[1], "time")))
    return 1302;
  param = !strcmp(input[1], "time");
  if (localIndex == 2)
    output[0] = beep[param];
  else if (!number(input[2], param == 0, &value))
    return 1303;
  else
    beep[param] = value;
  return 2;
}
