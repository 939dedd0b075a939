// Example of the library: connects to the logger at the given address, shows its information,
// status, card space, folders and files, and releases the connection.
//   ARLIB_Example.exe <address>
using System;
using System.Net.Sockets;
using ARLIB;

namespace ARLIB_Example
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ARLIB_Example.exe <address>");
                return 2;
            }
            Socket skt = ARCONN.AR_Connection_Create(args[0]);
            if (skt == null)
            {
                Console.WriteLine("No logger answers at " + args[0]);
                return 1;
            }

            string name = "", alias = "", mac = "";
            double temperature = 0;
            ARCONN.SdCardInfo space = new ARCONN.SdCardInfo();
            ARCONN.AR_Device_GetModuleName(skt, ref name);
            ARCONN.AR_Device_GetAlias(skt, ref alias);
            ARCONN.AR_Device_GetMACaddress(skt, ref mac);
            ARCONN.AR_Device_GetTemperature(skt, ref temperature);
            ARCONN.AR_SdCard_GetSpaceInfo(skt, ref space);
            Console.WriteLine("Device name: " + name);
            Console.WriteLine("Alias:       " + alias);
            Console.WriteLine("MAC:         " + mac);
            Console.WriteLine("Channels:    " + ARCONN.AR_Device_GetChannelCount(skt));
            Console.WriteLine("Temperature: " + temperature.ToString("0.0") + " C");
            Console.WriteLine("DAQ status:  " + (ARCONN.ARStatusCode)ARCONN.AR_Device_GetDaqStatus(skt));
            Console.WriteLine("Battery:     " + (ARCONN.ARStatusCode)ARCONN.AR_Device_GetBatteryStatus(skt));
            Console.WriteLine("Card space:  " + space.TotalSpace + " KB, " + space.FreeSpace + " KB free, " + space.UsedSpace + " KB used");

            // The caller sizes the arrays: first the count, then the names.
            int count = 0;
            ARCONN.AR_SdCard_GetFolderCount(skt, ref count);
            string[] folders = new string[count];
            if (ARCONN.AR_SdCard_GetFolderNames(skt, 0, 0, ref folders) < 0)
            {
                Console.WriteLine("Folders could not be read");
            }
            else
            {
                for (int f = 0; f < count; f++)
                {
                    int files = 0, got = 0, n = 0;
                    ARCONN.AR_SdCard_GetFileCount(skt, f, ref files);
                    Console.WriteLine("Folder " + folders[f] + ", file count " + files);
                    string[] names = new string[files];
                    uint[] sizes = new uint[files];
                    // The first call only starts the listing; each later call returns the next
                    // names from the given start, as many as the reply holds when Length is 0.
                    bool ok = files == 0 || ARCONN.AR_SdCard_GetFileNames(skt, f, 0, ref n, ref names, ref sizes) == 0;
                    while (ok && got < files && ARCONN.AR_SdCard_GetFileNames(skt, f, got, ref n, ref names, ref sizes) == 0 && n > 0)
                    {
                        for (int i = 0; i < n; i++)
                        {
                            Console.WriteLine("    " + names[i] + " (" + sizes[i] + " bytes)");
                        }
                        got += n;
                        n = 0;
                    }
                }
            }
            ARCONN.AR_Connection_Release(skt);
            return 0;
        }
    }
}
