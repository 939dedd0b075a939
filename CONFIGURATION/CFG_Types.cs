/*
 * Declares plain data types for the configuration code: delegates for posting text, a packet
 * header, a schedule record, and mutable holders for card handling and downloads. None of them
 * carries logic, so every rule on their values lives in the code that reads and writes their
 * public fields.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace CONFIGURATION
{
    public delegate void SetTextCallback(string str, string color);
    public delegate void SetTextCallback2(string str);

    // Same 8-byte layout as the header ARCONN sends.
    public struct PacketHeader
    {
        public ushort Type;
        public ushort Index;
        /// <summary>
        /// Two 2-byte fields followed by a 4-byte int keep the default sequential layout at 8 bytes
        /// with no padding.
        /// </summary>
        public int Size;
    }

    /// <summary>
    /// StartTime and str_StartTime are assigned separately, and nothing here keeps the two in step.
    /// </summary>
    public struct SchduleTime
    {
        public DateTime StartTime;
        public string str_StartTime;
        public string str_DAQRate;
        public ushort DAQTime;
        public byte DAQRateIdx;
    }

    public class SDMMC
    {
        public bool Status;
        public bool GetDriveFileInfoRun;
        public bool GetDriveFileInfoOK;
        public bool IsDriveFileRecu;
        public bool OverWriteSD_SwitchStatus;
        public bool AutoDelSD_SwitchStatus;
        public bool ConvertRun;
        public bool ConvertAR2DocuOK;
        public bool Click_Download;
        public bool Click_Delete;
        public string str_Drive;
        public int ConvCnt;
        public int dt_myid;
        public DirectoryInfo dt_dir;
    }

    /// <summary>
    /// Reference fields such as dt, uClient and databuffer stay null until a caller assigns them.
    /// </summary>
    public class DownloadList
    {
        public DataTable dt;
        public int DLFileCnt;
        public int DLTotalFileCnt;
        public int DirNum;
        public int DirIdx;
        public int FileIdx;
        public string Foldername;
        public string Filename;
        public uint Size;
        public double percent;

        public Socket uClient;
        public IPEndPoint uIPEnd;
        public EndPoint uIP;

        public uint stopaddr;
        public uint SampleDataCnt;
        public int pktdatalen;
        public int TotalFileCnt;
        public int FileCnt;
        public int PerFileSize;
        public int LastFileSize;
        public bool[] RecvIdxList;
        public byte[] databuffer;
        public bool WorkerComplete;
        public int errcnt;
    }
}
