/* The native part of the library: the baud rate of a client's serial params (wclClientSerialParams). */

typedef struct
{
  int m_eBaudRate;
  unsigned m_nBaudRateValue;
  int m_eByteSize;
  int m_eParity;
  int m_nPort;
  int m_eStopBits;
} CwclClientSerialParams;

/* the rate of each wclBaudRate, br110 to br256000; brCustom (15) has none */
static const unsigned Rates[] = { 110, 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400,
  56000, 57600, 115200, 128000, 256000 };
#define CUSTOM 15

/* Sets the baud rate, and with a standard one its value. */
void bcs(CwclClientSerialParams *This, int Value)
{
  This->m_eBaudRate = Value;
  if (Value >= 0 && Value < CUSTOM)
    This->m_nBaudRateValue = Rates[Value];
}

/* Sets the baud rate's value, and the baud rate: its member when standard, else brCustom. */
void bct(CwclClientSerialParams *This, unsigned Value)
{
  int i;
  This->m_nBaudRateValue = Value;
  This->m_eBaudRate = CUSTOM;
  for (i = 0; i < CUSTOM; i++)
    if (Rates[i] == Value)
      This->m_eBaudRate = i;
}
