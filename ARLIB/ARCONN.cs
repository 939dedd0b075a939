/*
 * Drives a data logger over TCP: each public static method builds a request, exchanges it through
 * Cmd_send_recv as an 8-byte header (type, index, payload size) plus an optional payload, and
 * turns the reply into an int status. Transport errors give -2, and most readers return -1 when
 * the reply text reports an unsupported or failed command. SD-card listing, file and clock
 * operations bracket their exchanges with Switch_LWIP_HANDLER on and off. File listing and
 * downloading are multi-call sessions kept in static fields, so only one such session runs at a
 * time across all sockets. A download streams over a second socket into temporary chunk files,
 * which are merged at the end.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text;

namespace ARLIB
{
    /// <summary>
    /// All members are static and share one Sub_Function helper. Every public method works on
    /// whatever Socket the caller passes, while paging, download and data-socket state lives in
    /// class-level fields. A caller opens a command socket with AR_Connection_Create, passes it to
    /// the AR_Device_, AR_SdCard_ and AR_TriggerMode_ methods, and frees it with
    /// AR_Connection_Release. AR_Device_Reboot and AR_Device_FactorySetting release the socket
    /// themselves.
    /// </summary>
    public class ARCONN
    {
        // Socket handle
        private static Socket DataSkt;
        #region private data type
        /// <summary>
        /// Integer results returned by the public methods. The negative values are errors, 10 to 17
        /// name the acquisition state read by AR_Device_GetDaqStatus, 1 to 5 cover battery and
        /// SD-card answers, and 0 is plain success. The groups reuse small numbers, so a result
        /// must be read against the method that produced it: 1 is BatteryNormal from the battery
        /// query but a channel count from AR_Device_GetChannelCount.
        /// </summary>
        public enum ARStatusCode
        {
            NoneSupportFunction = -1,
            ErrCommunication    = -2,
            ErrParameter        = -3,

            /// <summary>
            /// AR_Device_GetDaqStatus maps the first reply byte onto these values; the device byte
            /// is not the enum value itself, so device code 0x06 becomes DAQ_SavingData (17).
            /// </summary>
            DAQ_Idle            = 10,
            DAQ_PushBtn         = 11,
            DAQ_Schedule        = 12,
            DAQ_Thresshold      = 13,
            DAQ_Remote          = 14,
            DAQ_DI              = 15,
            DAQ_Modbus          = 16,
            DAQ_SavingData      = 17,

            /// <summary>
            /// BatteryNormal and BatteryAbnormal come from AR_Device_GetBatteryStatus, the SD-card
            /// values from AR_SdCard_CardDetection and AR_SdCard_FormatStatus.
            /// </summary>
            BatteryNormal       = 1,
            BatteryAbnormal     = 2,
            SdCardFormatting    = 3,
            NoSdCardDetected    = 4,
            SdCardDetected      = 5,
            NoneError           = 0
        }

        /// <summary>
        /// Index byte the device uses for a sampling rate. SendDevSettings turns a rate of 125 or
        /// 200 into index 0, and 100, 50, 20, 10 and 5 into 1 to 5. AR_TriggerMode_GetParameters
        /// reverses the mapping, choosing 200 for index 0 on devices with fewer than three channels
        /// and 125 otherwise. Any other rate is not written, which leaves the zero the buffer was
        /// created with, so it reads back as index 0.
        /// </summary>
        private enum SamplingRateIdx
        {
            khz_125_200 = 0, khz_100, khz_50, khz_20, khz_10, khz_5,
        }

        //TriggerModeParameter type
        public struct TriggerModeParameter
        {
            /// <summary>
            /// One 16-bit sensitivity word per channel, sent and read high byte first from offset 9
            /// of the settings block, two bytes per channel. The block reserves offsets 9 to 16
            /// before the schedule groups start at 17, so at most four channels fit.
            /// </summary>
            public ushort[] Sensitivity_ch;  // ch1, ch2, ch3, ch4
            /// <summary>
            /// Only the low byte is sent, at offset 2 of the settings block, and reading fills the
            /// field from that single byte, so values above 255 do not survive a round trip.
            /// </summary>
            public ushort CurrentMode;

            // 누름버튼
            public ushort PushBtn_SamplingRate;
            /// <summary>
            /// Period word at offsets 3 and 4, high byte first. The rate that follows at offset 5
            /// is stored as a SamplingRateIdx byte, not as the number itself.
            /// </summary>
            public ushort PushBtn_SamplingPeriod;

            // DI
            public ushort DI_SamplingRate;
            /// <summary>
            /// Same shape as the push-button pair: the period at offsets 6 and 7 and the rate index
            /// at 8.
            /// </summary>
            public ushort DI_SamplingPeriod;

            // 스케쥴
            public int Schedule_Count;
            /// <summary>
            /// The three schedule arrays are parallel: entry i of each describes one schedule
            /// point, and only the first Schedule_Count entries are meaningful.
            /// AR_TriggerMode_SetParameterSchedule reorders all three together when it sorts by
            /// time.
            /// </summary>
            public ushort[] Schedule_SamplingRate;
            public ushort[] Schedule_SamplingPeriod;
            /// <summary>
            /// Each value is split into value / 100 and value % 100, giving two bytes on the wire;
            /// 1330 becomes 13 and 30. The schedule spacing check reads the two parts as hour and
            /// minute.
            /// </summary>
            public ushort[] Schedule_Timehhss;

            /// <summary>
            /// Chcnt sizes Sensitivity_ch. Zero, which AR_Device_GetChannelCount returns for an
            /// empty reply, still yields four entries, the most the settings block holds. A
            /// negative Chcnt makes the array allocation throw.
            /// </summary>
            public TriggerModeParameter(int Chcnt)
            {
                this.CurrentMode = 0;
                this.PushBtn_SamplingRate = 0;
                this.PushBtn_SamplingPeriod = 0;
                this.DI_SamplingRate = 0;
                this.DI_SamplingPeriod = 0;
                if (Chcnt == 0)
                {
                    this.Sensitivity_ch = new ushort[4];
                }
                else
                    this.Sensitivity_ch = new ushort[Chcnt];
                this.Schedule_Count = 0;
                // 144 slots equal six schedule groups of 24 entries, the limit SendDevSettings and
                // AR_TriggerMode_GetParameters both use. Schedule_Count must stay at or below 144,
                // because both of them index these arrays up to Schedule_Count - 1.
                this.Schedule_SamplingRate = new ushort[144];
                this.Schedule_SamplingPeriod = new ushort[144];
                this.Schedule_Timehhss = new ushort[144];
            }
        }

        // sd card space info
        public struct SdCardInfo
        {
            /// <summary>
            /// AR_SdCard_GetSpaceInfo fills these from two big-endian 32-bit words of the reply and
            /// computes UsedSpace locally as total minus free. All three stay -1 when the query
            /// fails. The unit is whatever the device reports.
            /// </summary>
            public int TotalSpace;
            public int FreeSpace;
            public int UsedSpace;
        }
        #endregion
        
        #region private functions
        /// <summary>
        /// Protocol and file helpers, shared through the single static subfc instance.
        /// Cmd_send_recv is the request/response path for the command socket. The other methods
        /// build payloads for it or post-process its replies, and the temp-file pair stores and
        /// merges downloaded chunks.
        /// </summary>
        class Sub_Function
        {
            // packet header type
            public struct PacketHeader
            {
                /// <summary>
                /// Header sent before every request and read before every reply. Marshal.SizeOf
                /// gives 8 bytes: two 16-bit fields followed by a 32-bit field at offset 4. The
                /// marshaller copies the fields in host byte order, unlike the payloads, which
                /// callers pack high byte first. Size is the length of the payload that follows.
                /// </summary>
                public ushort Type;
                public ushort Index;
                public int Size;
            }

            public bool IsIP(string ip)
            {
                // Accepts exactly four dot-separated decimal octets, each 0 to 255, with optional
                // leading zeros such as 010. Host names, IPv6 and surrounding spaces fail.
                // AR_Connection_Create uses this check to return null before any network call.
                return System.Text.RegularExpressions.Regex.IsMatch(ip, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
            }

            /// <summary>
            /// Probe connection made before the real connect. BeginConnect starts the attempt and
            /// the loop polls for completion every 100 ms, so the wait can run past timeOut by
            /// about one poll interval. A timeout, a refused connection or any error from
            /// EndConnect lands in the catch and gives false. The probe client is closed on both
            /// paths and is never reused.
            /// </summary>
            public bool IsIPConnectable(string host, int port, double timeOut)
            {
                //製造一個指定超時時間的TcpClient
                TcpClient costomTimeOutTcpClient = new TcpClient();
                //記錄一下當前時間  
                DateTime start = DateTime.Now;

                try
                {
                    //負責在背景試著連線某個遠端主機
                    //http://msdn.microsoft.com/zh-tw/library/system.net.sockets.tcpclient.beginconnect.aspx
                    IAsyncResult result = costomTimeOutTcpClient.BeginConnect(host, port, null, null);

                    // 確認目前連線狀態 如果還沒有成功且超過指定時間 就丟出 TimeOut 例外
                    while (!result.IsCompleted)
                    {

                        // timeOut is in seconds; AR_Connection_Create passes 2, so the probe gives
                        // up after a little over two seconds.
                        if (DateTime.Now > start.AddSeconds(timeOut))
                        {
                            throw new Exception("Connection timeout!");
                        }

                        //暫停100毫秒意思一下  
                        Thread.Sleep(100);
                    }

                    //接受非同步要求 如果有endpoint資訊，還是可以照常endConnect
                    //http://msdn.microsoft.com/zh-tw/library/system.net.sockets.tcpclient.endconnect.aspx
                    costomTimeOutTcpClient.EndConnect(result);

                    //關閉連線
                    costomTimeOutTcpClient.Close();

                    //如果沒有執行到 throw 例外表示連線成功 reurn true
                    return true;
                }
                catch
                {
                    costomTimeOutTcpClient.Close();
                    return false;
                }
            }

            /// <summary>
            /// Sends one request and reads its reply on the command socket, in a fixed order:
            /// header, payload only when send_len is above zero, reply header, then exactly
            /// _recv.Size reply bytes. A short send, a short read, or a reply whose Type differs
            /// from cmd_type returns false. On success recv_buf is replaced by a new array of
            /// exactly the reply length, and recv_buf_len holds that length. A reply with Size 0
            /// leaves recv_buf as the caller passed it and recv_buf_len at 0.
            /// </summary>
            public bool Cmd_send_recv(Socket _skt, bool showerrmsg, ushort cmd_type, ushort cmd_index, byte[] send_buf, int send_len, ref byte[] recv_buf, ref int recv_buf_len)
            {
                PacketHeader _send, _recv;
                _send = new PacketHeader();

                int idx, result;
                // 8 for PacketHeader; this length is used both for the header sent and for the
                // reply header expected.
                int szheader = Marshal.SizeOf(_send);
                int szbuf;
                byte[] ptr;
                int _timeout = 15000;   // set timeout: 15secs

                szbuf = send_len;
                // Cleared first, so every false return and every reply without payload reports
                // zero length; callers test this length rather than the buffer contents.
                recv_buf_len = 0;

                // send header
                _send.Type = cmd_type;
                _send.Index = cmd_index;
                _send.Size = szbuf;
                // Example: type 0xA017, index 1 and no payload give a header whose Size field is
                // 0. On a little-endian host its bytes are 17 A0 01 00 00 00 00 00, and no second
                // send follows.
                ptr = StructureToByteArray(_send);
                result = Sock_send(_skt, ptr, szheader);
                if (result != szheader)
                {
                    // send error
                    return false;
                }

                // send data
                if (szbuf > 0)
                {
                    // Only the first send_len bytes of send_buf are copied, so the caller's array
                    // may be longer than the declared length but not shorter.
                    ptr = new byte[szbuf];
                    for (idx = 0; idx < szbuf; idx++)
                        ptr[idx] = send_buf[idx];
                    result = Sock_send(_skt, ptr, szbuf);
                    if (result != szbuf)
                    {
                        return false;
                    }
                }

                // recv response header
                _recv = new PacketHeader();
                ptr = new byte[szheader];
                // Each read waits up to 15 seconds, counted separately for the header and for the
                // payload.
                result = Sock_recv(_skt, ref ptr, szheader, _timeout);
                if (result != szheader)
                {
                    return false;
                }
                ByteArrayToStructure(ptr, ref _recv);

                // A reply for a different command type is treated as failure, and its payload, if
                // any, is not read here.
                if (_recv.Type != cmd_type)
                {
                    return false;
                }

                // recv response data
                if (_recv.Size > 0)
                {
                    ptr = new byte[_recv.Size];
                    result = Sock_recv(_skt, ref ptr, _recv.Size, _timeout);
                    if (result != _recv.Size)
                    {
                        return false;
                    }
                    recv_buf_len = result;
                    // The caller's preallocated buffer is dropped here, so the sizes callers pass
                    // in (8, 50, 1443 and so on) never limit the reply. Any later indexing must
                    // stay within the actual reply length instead.
                    recv_buf = new byte[result];

                    for (idx = 0; idx < result; idx++)
                    {
                        recv_buf[idx] = ptr[idx];
                    }
                }

                return true;
            }

            /// <summary>
            /// Makes a single Send call with no retry loop and returns the count, so Cmd_send_recv
            /// can compare it with the requested length. Any exception is swallowed and gives 0,
            /// including a WouldBlock on the non-blocking sockets from AR_Connection_Create and a
            /// null socket.
            /// </summary>
            public int Sock_send(Socket _skt, byte[] byData, int len)
            {
                int ret = 0;
                try
                {
                    ret = _skt.Send(byData, len, SocketFlags.None);
                }
                catch (Exception)
                {
                }
                return ret;
            }

            /// <summary>
            /// Collects exactly len bytes into byData by polling Available about every millisecond,
            /// which suits the non-blocking sockets this class creates. The loop ends when len
            /// bytes have arrived, when a Receive throws, or when timeout milliseconds have passed
            /// with nothing pending; data still arriving after the deadline keeps it going. The
            /// return value is the number of bytes stored, which callers compare with len to detect
            /// a short read. byData must already hold at least len bytes.
            /// </summary>
            public int Sock_recv(Socket _skt, ref byte[] byData, int len, int timeout)
            {
                int ret;
                int rcvLen = 0;
                int totalLen = 0;
                byte[] recvbuf = new byte[2048];

                int tickcount = Environment.TickCount;
                while (true)
                {
                    // The deadline is measured with Environment.TickCount in milliseconds from the
                    // start of the call, not from the last byte received, so 15000 allows 15 s in
                    // total.
                    if (Environment.TickCount > (tickcount + timeout))
                    {
                        if (_skt.Available <= 0)
                            break;
                    }

                    try
                    {
                        if (_skt.Available > 0)
                        {
                            // Requests no more than the bytes still missing, so data that follows
                            // the expected reply is not consumed. The request must also fit the
                            // 2048-byte staging buffer, or Receive throws and the loop ends with
                            // the bytes gathered so far.
                            rcvLen = _skt.Receive(recvbuf, len - totalLen, SocketFlags.None);

                            for (ret = 0; ret < rcvLen; ret++)
                                byData[totalLen + ret] = recvbuf[ret];

                            totalLen += rcvLen;
                            if (totalLen >= len)
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    Thread.Sleep(1);
                }
                return totalLen;
            }

            //////////////////////////////////////////////////////////////////////
            // structure <--> byte array converter
            //////////////////////////////////////////////////////////////////////
            public byte[] StructureToByteArray(PacketHeader obj)
            {
                // Copies the header's marshalled bytes into a managed array through a temporary
                // unmanaged block, which is freed before returning.
                int len = Marshal.SizeOf(obj);
                byte[] arr = new byte[len];
                IntPtr ptr = Marshal.AllocHGlobal(len);
                Marshal.StructureToPtr(obj, ptr, true);
                Marshal.Copy(ptr, arr, 0, len);
                Marshal.FreeHGlobal(ptr);
                return arr;
            }
            /// <summary>
            /// Reverse of StructureToByteArray: reads the first 8 bytes of bytearray, which must
            /// hold at least that many, back into obj in host byte order.
            /// </summary>
            public void ByteArrayToStructure(byte[] bytearray, ref PacketHeader obj)
            {
                int len = Marshal.SizeOf(obj);
                IntPtr i = Marshal.AllocHGlobal(len);
                Marshal.Copy(bytearray, 0, i, len);
                obj = (PacketHeader)Marshal.PtrToStructure(i, obj.GetType());
                Marshal.FreeHGlobal(i);
            }

            /// <summary>
            /// Sends command 0xFFF0 with index 0 and no payload. Its result is not used, so the
            /// caller goes on to shut the socket down whether or not the device answered.
            /// </summary>
            public void CloseConnection(Socket _skt)
            {
                int datalen = 0;
                byte[] buf = new byte[4];
                if (!Cmd_send_recv(_skt, false, 0xFFF0, 0, null, 0, ref buf, ref datalen))
                {
                    return;
                }
            }

            /// <summary>
            /// Sends command 0xFFFF with onoff in the header index (this class passes 1 or 0). The
            /// SD-card listing, file and clock operations call it with 1 before their own commands
            /// and with 0 afterwards. The one-second sleep runs whether or not the exchange worked,
            /// so every on/off pair adds at least two seconds.
            /// </summary>
            public bool Switch_LWIP_HANDLER(Socket _skt, int onoff)
            {
                bool ret = true;
                int datalen = 0;
                byte[] buf = new byte[8];

                if (!Cmd_send_recv(_skt, false, 0xFFFF, (ushort)onoff, null, 0, ref buf, ref datalen))
                {
                    ret = false;
                }
                else
                    ret = true;
                Thread.Sleep(1000);
                return ret;
            }

            /// <summary>
            /// Reads the device status block and reports in IsCard whether an SD card is present,
            /// judged only by byte 1 of the reply. A transport failure, an empty reply or an error
            /// text returns false and leaves IsCard unchanged, so callers must check the return
            /// value first. A reply shorter than two bytes throws at the byte 1 read.
            /// </summary>
            public bool IsSdCard(Socket _skt, ref bool IsCard)
            {
                bool ret = false;
                int datalen = 0;
                byte[] buf = new byte[8];
                string retstr = "";

                if (!Cmd_send_recv(_skt, false, (ushort)ARConsts.Commands.GET_DEVICE_STATUS, 0, null, 0, ref buf, ref datalen))
                {
                    return false;
                }
                if (datalen != 0)
                {
                    // The whole reply is decoded in the system default code page only to search
                    // for the device's error strings. A match ends the call before any byte is
                    // read as status; this pattern recurs throughout the class.
                    retstr = System.Text.Encoding.Default.GetString(buf);
                    if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return false;
                    if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return false;
                    ret = true;
                }
                if (ret)
                {
                    if (buf[1] == 0x07)                 //SD Card Connection Error.
                        IsCard = false;
                    else
                        IsCard = true;
                }
                return ret;
            }

            // check recordings list from data-logger

            public bool StartFileList(Socket _skt, int folderidx, ref int count)
            {
                // Opens a file listing for one folder and returns its file count. The folder index
                // travels in the header index as 0xE000 + folderidx, so folder 3 sends 0xE003, and
                // folderidx must stay below 0x2000 for the sum to fit a ushort. The reply is a
                // 5-byte frame: length word, count word, XOR checksum. An accepted command that
                // returns no payload leaves ret true and count unchanged.
                bool ret = true;
                int datalen = 0;
                string retstr = "";
                ushort retval = 5;
                byte[] buf = new byte[retval];
                int idx = 0;

                ushort datapos = (ushort)(0xE000 + folderidx);
                if (!Cmd_send_recv(_skt, true, 0xC020, datapos, null, 0, ref buf, ref datalen))
                {
                    ret = false;
                }
                if (datalen > 0)
                {
                    retstr = System.Text.Encoding.Default.GetString(buf);
                    if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        ret = false;
                    }
                    else
                    {
                        // size checksum
                        if ((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)) != datalen)
                        {
                            // The first two reply bytes must equal the received length; for the
                            // expected 5-byte reply they are 0x00 0x05.
                            ret = false;
                        }
                        else
                        {
                            // The XOR of every byte except the last must equal the last byte.
                            // Example: 00 05 00 0C followed by 09 passes, because 0x00 ^ 0x05 ^
                            // 0x00 ^ 0x0C = 0x09, and gives a count of 12.
                            int checksum = 0;
                            for (int i = 0; i < datalen - 1; i++)
                                checksum ^= buf[i];

                            if (checksum != buf[datalen - 1])
                            {
                                ret = false;
                            }
                        }
                        // operation check
                        if (ret)
                        {
                            idx = 2;
                            count = ((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff);		// total file count.
                        }
                    }
                }
                return ret;
            }

            /// <summary>
            /// Asks the device to prepare one file for download. The payload is a length word, two
            /// fixed words 50 and 30, the folder and file indexes, a zero word, the two name
            /// lengths, the names in the default code page, and an XOR checksum. That is 14 bytes
            /// around the names plus one checksum byte: folder "F01" and file "A.bin" give
            /// packetlen 15 + 3 + 5 = 23. Success requires a reply containing "command ok";
            /// anything else, including an empty reply, gives false.
            /// </summary>
            public bool SetDownloadFile(Socket _skt, int folderidx, int fileidx, string foldername, string filename)
            {
                bool ret = true;
                int datalen = 0;
                byte[] buf = new byte[50];
                string retstr = "";

                // The length bytes and copy counts come from string.Length, so names must encode
                // to one byte per character and be at most 255 characters long.
                byte foldernamelen = (byte)foldername.Length;
                byte filenamelen = (byte)filename.Length;
                ushort packetlen = (ushort)(15 + foldernamelen + filenamelen);
                byte[] packet = new byte[packetlen];
                int pidx = 0;

                packet[0] = (byte)((packetlen & 0xFF00) >> 8);
                packet[1] = (byte)(packetlen & 0x00FF);
                pidx = 2;
                //Packet Start
                ushort param = 50;
                packet[pidx] = (byte)((param & 0xFF00) >> 8);
                packet[pidx + 1] = (byte)(param & 0x00FF);
                ushort startidx = 30;
                pidx += 2;
                packet[pidx] = (byte)((startidx & 0xFF00) >> 8);
                packet[pidx + 1] = (byte)(startidx & 0x00FF);
                pidx += 2;
                // Indexes are written high byte first, and only their low 16 bits are kept.
                packet[pidx] = (byte)((folderidx & 0x00FF00) >> 8);
                packet[pidx + 1] = (byte)(folderidx & 0x0000FF);
                pidx += 2;
                packet[pidx] = (byte)((fileidx & 0x00FF00) >> 8);
                packet[pidx + 1] = (byte)(fileidx & 0x0000FF);
                pidx += 2;
                int nUse = 0;
                packet[pidx] = (byte)((nUse & 0x00FF00) >> 8);
                packet[pidx + 1] = (byte)(nUse & 0x0000FF);
                pidx += 2;
                packet[pidx] = (byte)foldername.Length;
                pidx += 1;
                packet[pidx] = (byte)filename.Length;
                pidx += 1;

                byte[] data;
                //foldername
                data = System.Text.Encoding.Default.GetBytes(foldername);
                Array.Copy(data, 0, packet, pidx, foldernamelen);
                pidx += foldernamelen;
                data = System.Text.Encoding.Default.GetBytes(filename);
                Array.Copy(data, 0, packet, pidx, filenamelen);

                // The checksum byte starts at 0 because the array is new, so XORing every earlier
                // byte into it leaves the XOR of the frame body. Every payload this class builds
                // ends the same way.
                for (int j = 0; j < packetlen - 1; j++)
                    packet[packetlen - 1] ^= packet[j];

                if (!Cmd_send_recv(_skt, false, 0xD005, 0, packet, packetlen, ref buf, ref datalen))
                {
                    ret = false;
                }
                if (datalen > 0)
                {
                    retstr = System.Text.Encoding.Default.GetString(buf);
                    if (retstr.IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1) ret = true;
                    else ret = false;
                }
                else ret = false;
                return ret;
            }

            /// <summary>
            /// Polls command 0xD002 until the first reply byte is 0x03. Any other non-empty reply
            /// waits 500 ms and asks again with no limit. Empty replies, including transport
            /// failures because Cmd_send_recv then reports length 0, are retried at once. The
            /// counter is never reset, so the sixth empty reply in one call returns false.
            /// </summary>
            public bool WaitforFile(Socket _skt)
            {
                bool ret = true;
                int datalen = 0;
                byte[] buf = new byte[32];

                int rep = 0;
                while (true)
                {
                    if (!Cmd_send_recv(_skt, false, 0xD002, 0, null, 0, ref buf, ref datalen))
                    {
                        ret = false;
                    }
                    if (datalen > 0)
                    {
                        if (buf[0] == 0x03)         //ready for download
                            ret = true;
                        else
                        {
                            Thread.Sleep(500);
                            continue;
                        }
                    }
                    else
                    {
                        if (rep++ < 5) continue;
                        ret = false;
                    }
                    break;
                }
                return ret;
            }

            /// <summary>
            /// Sends 0xD100 with onoff as the header index. When the reply has a payload, its first
            /// two bytes, high byte first, are stored in pktcnt, so 0x01 0x2C gives 300. Only a
            /// transport failure returns false; an empty reply leaves pktcnt unchanged and still
            /// returns true. The one-second sleep follows every call.
            /// </summary>
            public bool DownloadPacketCount(Socket _skt, int onoff, ref int pktcnt)
            {
                bool ret = true;
                int datalen = 0;
                byte[] buf = new byte[8];

                if (!Cmd_send_recv(_skt, false, 0xD100, (ushort)onoff, null, 0, ref buf, ref datalen))
                {
                    ret = false;
                }

                if (datalen > 0)
                {
                    pktcnt = ((buf[0] << 8) & 0xff00) | (buf[1] & 0xff);		// total packet count.
                }

                Thread.Sleep(1000);
                return ret;
            }

            /// <summary>
            /// Writes one downloaded chunk as &lt;filename&gt;_&lt;cnt&gt;.artmp in the hidden
            /// artmpfile folder under the application base directory. cnt 7 gives
            /// "name_0007.artmp", and numbers past 9999 grow a fifth digit. A cnt of 0 first
            /// deletes the whole folder, so a new download discards chunks left from an earlier
            /// one. The name must resolve inside that folder, or CheckInsideFolder throws before
            /// the file is created.
            /// </summary>
            public void SaveBinaryTmpFile(byte[] databuf, int len, string filename, int cnt)
            {
                if (cnt == 0)
                {
                    if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\artmpfile"))
                        Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + "\\artmpfile", true);
                }

                string filepath = AppDomain.CurrentDomain.BaseDirectory + "\\artmpfile";
                // 디렉토리가 없으면
                if (!Directory.Exists(filepath))
                {
                    // 디렉토리 생성한다.
                    Directory.CreateDirectory(filepath);
                }
                // 히든 속성을 추가하기 위해 DirectoryInfo 객체를 생성자에 상위 폴더를 넣어준다.
                DirectoryInfo dir = new DirectoryInfo(filepath);

                // FileAttributes 의 속성을 Hidden 을 사용하여 숨김 속성으로 부여
                dir.Attributes = FileAttributes.Hidden;

                String SaveFile = filepath + "\\" + filename + "_" + cnt.ToString("D4") + ".artmp";
                CheckInsideFolder(filepath, SaveFile);
                // FileMode.Create replaces an existing chunk with the same number; closing the
                // writer also closes fs.
                FileStream fs = new FileStream(SaveFile, FileMode.Create);
                BinaryWriter binWriter = new BinaryWriter(fs);
                binWriter.Write(databuf, 0, len);
                binWriter.Flush();
                binWriter.Close();
            }

            /// <summary>
            /// Joins chunks 0 to cnt-1 in numeric order into artmpfile\SaveName, deleting each
            /// chunk once it is copied. It then moves the result to SavePath\SaveName, replacing
            /// any file already there, and deletes the temp folder. Every chunk number below cnt
            /// must exist; otherwise opening it throws, the exception reaches the caller, and the
            /// partial file stays in the temp folder. Both SaveName paths are checked against their
            /// folders before use.
            /// </summary>
            public void SaveTmpFile2ARFile(string SavePath, string SaveName, string filename, int cnt)
            {
                // Built without the backslash SaveBinaryTmpFile uses; the two spellings name the
                // same folder when BaseDirectory ends with a separator.
                string orgfilepath = AppDomain.CurrentDomain.BaseDirectory + "artmpfile";
                DirectoryInfo dir = new DirectoryInfo(orgfilepath);
                // FileAttributes 의 속성을 Hidden 을 사용하여 숨김 속성으로 부여
                dir.Attributes = FileAttributes.Hidden;

                String OrgFile = orgfilepath + "\\" + SaveName;
                CheckInsideFolder(orgfilepath, OrgFile);

                if (File.Exists(OrgFile)) File.Delete(OrgFile);
                FileStream fs = new FileStream(OrgFile, FileMode.OpenOrCreate);
                BinaryWriter binWriter = new BinaryWriter(fs);

                // combine file
                string filepath;
                for (int i = 0; i < cnt; i++)
                {
                    filepath = AppDomain.CurrentDomain.BaseDirectory + "\\artmpfile\\" + filename + "_" + i.ToString("D4") + ".artmp";
                    CheckInsideFolder(orgfilepath, filepath);
                    FileStream fstmp = new FileStream(filepath, FileMode.Open);
                    BinaryReader readbin = new BinaryReader(fstmp);
                    // Each chunk is read whole into memory and appended, so the merged file is the
                    // plain concatenation of the chunks in order.
                    binWriter.Write(readbin.ReadBytes((int)fstmp.Length));
                    readbin.Close();
                    fstmp.Close();
                    File.Delete(filepath);
                }

                binWriter.Close();
                fs.Close();

                filepath = SavePath;
                // 디렉토리가 없으면
                if (!Directory.Exists(filepath))
                {
                    // 디렉토리 생성한다.
                    Directory.CreateDirectory(filepath);
                }
                filepath = SavePath + "\\" + SaveName;
                CheckInsideFolder(SavePath, filepath);
                if (File.Exists(filepath)) File.Delete(filepath);
                // File.Move needs a free destination, which is why an existing file is deleted
                // just before.
                File.Move(OrgFile, filepath);

                if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\artmpfile"))
                    Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + "\\artmpfile", true);
            }
            /// <summary>
            /// Scales a value by 1000 / 312.5, a factor of 3.2, truncated toward zero. Mode 0 adds
            /// 1 to results for positive input and subtracts 3 otherwise; mode 1 adds 3 or
            /// subtracts 1; any other mode returns 0. Example: euval 10 gives 32, then 33 in mode 0
            /// and 35 in mode 1. euval -10 gives -32, which is 65504 as ushort, then 65501 or
            /// 65503. euval 0 counts as non-positive, giving 65533 in mode 0. tHex fits a short
            /// only for euval from -10239 to 10239.
            /// </summary>
            public ushort ConvEU2HEX(short euval, int mode)
            {
                ushort hexval = 0;
                short tHex = 0;
                double adu = 312.5;             // mv
                tHex = (short)((euval * 1000) / adu);
                if (mode == 0)
                {
                    if (euval > 0)
                    {
                        hexval = (ushort)((ushort)tHex + 1);
                    }
                    else
                    {
                        hexval = (ushort)((ushort)tHex - 3);
                    }
                }
                else if (mode == 1)
                {
                    if (euval > 0)
                    {
                        hexval = (ushort)((ushort)tHex + 3);
                    }
                    else
                    {
                        hexval = (ushort)((ushort)tHex - 1);
                    }
                }
                return hexval;
            }
            /// <summary>
            /// Inverse scaling: the raw value is reinterpreted as signed, multiplied by 312.5,
            /// divided by 1000 and truncated. So 32 gives 10 and 65504 (-32 as short) gives -10,
            /// and 33 and 35, the two encodings of 10, both decode back to 10.
            /// </summary>
            public short ConvHEX2EU(ushort hexval)
            {
                short euval = 0;
                double adu = 312.5;             // mv
                euval = (short)(((short)hexval * adu) / 1000);
                return euval;
            }

            /// <summary>
            /// Serialises a full TriggerModeParameter into the settings block and sends it with
            /// command 0xC001. Layout: length word (0-1), mode (2), push-button period and rate
            /// index (3-5), DI period and rate index (6-8), Chcnt sensitivity words from 9, then
            /// six schedule groups from 17. Each group is a count byte followed by five bytes per
            /// entry, and a final XOR checksum closes the block. Success needs a reply containing
            /// "command ok".
            /// </summary>
            public bool SendDevSettings(Socket _skt, TriggerModeParameter prm, int Chcnt)
            {
                bool ret = false;
                int datalen = 0;
                byte[] buf = new byte[50];
                string retstr = "";

                int total_modecnt = 6;
                int total_schedulecnt_pergroup = 24;
                int tc = prm.Schedule_Count;
                // 23 fixed bytes, five per schedule entry and one checksum byte; 30 entries give
                // 23 + 150 + 1 = 174 bytes, with the checksum at offset 173.
                ushort writelen = (ushort)(23 + 5 * tc + 1);
                byte[] writebuf = new byte[writelen];
                int idx = 0;

                writebuf[0] = (byte)((writelen & 0xFF00) >> 8);
                writebuf[1] = (byte)(writelen & 0x00FF);
                idx = 2;

                // Trigger Mode
                //   - Mode : 0=Normal 1=Schedule 2=Threshold 3=Remote 6=Push-Button 7=DI
                writebuf[idx] = (byte)(prm.CurrentMode & 0x00FF);

                // Trigger Mode
                //   - Push-Button Local Mode
                //       = h:Hertz,m:minute
                //       = AR3/4: 125,100,50,20,10,5,125min-1-5kHZ,max60min-1-5kHZ
                //       = AR1/2: 200,100,50,20,10,5,(200)min-1-5kHZ,max60min-1-5kHZ
                idx = 3;
                writebuf[idx] = (byte)((prm.PushBtn_SamplingPeriod & 0xFF00) >> 8);
                writebuf[idx + 1] = (byte)(prm.PushBtn_SamplingPeriod & 0x00FF);
                if (prm.PushBtn_SamplingRate == 125 || prm.PushBtn_SamplingRate == 200)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_125_200;
                else if (prm.PushBtn_SamplingRate == 100)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_100;
                else if (prm.PushBtn_SamplingRate == 50)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_50;
                else if (prm.PushBtn_SamplingRate == 20)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_20;
                else if (prm.PushBtn_SamplingRate == 10)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_10;
                else if (prm.PushBtn_SamplingRate == 5)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_5;

                // Trigger Mode
                //   - DI Local Mode
                //       = h:Hertz,m:minute
                //       = AR3/4: 125,100,50,20,10,5,125min-1-5kHZ,max60min-1-5kHZ
                //       = AR1/2: 200,100,50,20,10,5,(200)min-1-5kHZ,max60min-1-5kHZ
                idx = 6;
                writebuf[idx] = (byte)((prm.DI_SamplingPeriod & 0xFF00) >> 8);
                writebuf[idx + 1] = (byte)(prm.DI_SamplingPeriod & 0x00FF);

                if (prm.DI_SamplingRate == 125 || prm.DI_SamplingRate == 200)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_125_200;
                else if (prm.DI_SamplingRate == 100)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_100;
                else if (prm.DI_SamplingRate == 50)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_50;
                else if (prm.DI_SamplingRate == 20)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_20;
                else if (prm.DI_SamplingRate == 10)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_10;
                else if (prm.DI_SamplingRate == 5)
                    writebuf[idx + 2] = (byte)SamplingRateIdx.khz_5;

                // Trigger Mode
                //   - Functional Mode
                //       = CH1 ~ CHn
                idx = 9;
                // Chcnt must not exceed four, and Sensitivity_ch must hold at least Chcnt entries;
                // a fifth channel would write into offsets 17 and 18, where the first schedule
                // group begins.
                for (int _ch = 0; _ch < Chcnt; _ch++)
                {
                    writebuf[idx + _ch * 2] = (byte)((prm.Sensitivity_ch[_ch] & 0xFF00) >> 8);
                    writebuf[idx + 1 + _ch * 2] = (byte)(prm.Sensitivity_ch[_ch] & 0x00FF);
                }

                // Trigger Mode
                //   - Schedule Mode
                //       = Time: h,s
                //       = Sampling Rate: h:Hertz,m:minute
                //         = AR3/4: 125,100,50,20,10,5
                //         = AR1/2: 200,100,50,20,10,5
                int RemainCount = 0;
                for (int g = 0; g < total_modecnt; g++)
                {
                    // Group g's count byte sits after g earlier count bytes and the RemainCount
                    // entries already written. Trace for 30 entries: group 0 gets 24 at offset 17,
                    // with entries from 18. Group 1 gets 6 at 17 + 120 + 1 = 138, with entries
                    // from 139. Groups 2 to 5 get 0 at offsets 169, 170, 171 and 172.
                    idx = 17 + RemainCount * 5 + g;//group
                    int ScedCount = 0; //current gropu

                    if (tc / total_schedulecnt_pergroup > g)				// 24개씩 끊어 넣음
                        writebuf[idx] = (byte)(total_schedulecnt_pergroup);
                    else if (tc / total_schedulecnt_pergroup == g)
                        writebuf[idx] = (byte)(tc % total_schedulecnt_pergroup);
                    else
                        writebuf[idx] = 0;

                    // Read back from the buffer, so the entry loop below uses exactly the count
                    // that was sent.
                    ScedCount = writebuf[idx];

                    idx = 18 + RemainCount * 5 + g;//group
                    for (int i = 0; i < ScedCount; i++)
                    {
                        // Each entry is time / 100, time % 100, period high byte, period low byte
                        // and rate index. The values come from the parallel arrays at RemainCount
                        // + i, so each group continues where the previous one stopped.
                        writebuf[idx] = (byte)(prm.Schedule_Timehhss[RemainCount + i] / 100);
                        writebuf[idx + 1] = (byte)(prm.Schedule_Timehhss[RemainCount + i] - writebuf[idx] * 100);
                        writebuf[idx + 2] = (byte)((prm.Schedule_SamplingPeriod[RemainCount + i] & 0xFF00) >> 8);
                        writebuf[idx + 3] = (byte)(prm.Schedule_SamplingPeriod[RemainCount + i] & 0x00FF);

                        if (prm.Schedule_SamplingRate[RemainCount + i] == 125 || prm.Schedule_SamplingRate[RemainCount + i] == 200)
                            writebuf[idx + 4] = (byte)SamplingRateIdx.khz_125_200;
                        else if (prm.Schedule_SamplingRate[RemainCount + i] == 100)
                            writebuf[idx + 4] = (byte)SamplingRateIdx.khz_100;
                        else if (prm.Schedule_SamplingRate[RemainCount + i] == 50)
                            writebuf[idx + 4] = (byte)SamplingRateIdx.khz_50;
                        else if (prm.Schedule_SamplingRate[RemainCount + i] == 20)
                            writebuf[idx + 4] = (byte)SamplingRateIdx.khz_20;
                        else if (prm.Schedule_SamplingRate[RemainCount + i] == 10)
                            writebuf[idx + 4] = (byte)SamplingRateIdx.khz_10;
                        else if (prm.Schedule_SamplingRate[RemainCount + i] == 5)
                            writebuf[idx + 4] = (byte)SamplingRateIdx.khz_5;

                        idx += 5;
                    }
                    RemainCount += ScedCount;
                }

                // The XOR covers every byte before the checksum, including the zero count bytes of
                // empty groups.
                for (int i = 0; i < writelen - 1; i++)
                    writebuf[writelen - 1] ^= writebuf[i];

                // A failed exchange sets ret false, and the reply check below decides again from
                // the text. A failed exchange leaves datalen at 0, so both paths end in false.
                if (!Cmd_send_recv(_skt, true, 0xC001, 0, writebuf, writelen, ref buf, ref datalen))
                {
                    ret = false;
                }
                if (datalen > 0)
                {
                    retstr = System.Text.Encoding.Default.GetString(buf);
                    if (retstr.IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1) ret = true;
                    else ret = false;
                }
                else ret = false;
                return ret;
            }
        }
        #endregion

        /// <summary>
        /// Single helper instance used by every static method; Sub_Function has no fields, so
        /// sharing it carries no state.
        /// </summary>
        private static Sub_Function subfc = new Sub_Function();

        /// <summary>
        /// Marks an open file-listing session for AR_SdCard_GetFileNames; both at -1 means none.
        /// The folder-count, folder-name, folder-names and file-count calls reset them to -1.
        /// Calling any of those in the middle of paging therefore makes the next
        /// AR_SdCard_GetFileNames call start a new session instead of returning names.
        /// </summary>
        private static int FolderIndexBackUp = -1;
        private static int StartIndexBackUp = -1;
        /// <summary>
        /// Non-empty while AR_SdCard_DownloadFile is part-way through a download. They are set only
        /// after the first chunk is saved and cleared when progress reaches 100, and they decide
        /// which branch the next call takes.
        /// </summary>
        private static string FolderNameBackUp = "";
        private static string FileNameBackUp = "";
        /// <summary>
        /// Folder and file counts and the indexes found for the current download, -1 between
        /// downloads. g_filecnt is also written by AR_SdCard_GetFileNames as the total for its
        /// listing session.
        /// </summary>
        private static int g_dircnt = 0;
        private static int g_diridx = 0;
        private static int g_filecnt = 0;
        private static int g_fileidx = 0;
        /// <summary>
        /// Names and sizes of every file in the download's folder, resized to g_filecnt by
        /// AR_SdCard_DownloadFile. filesz[g_fileidx] is the byte total that progress is measured
        /// against.
        /// </summary>
        private static string[] filenames = new string[1];
        private static uint[] filesz = new uint[1];

        /// <summary>
        /// Throws IOException unless path resolves strictly inside folder. Both are expanded with
        /// Path.GetFullPath, so ".." segments are applied first. The folder gets exactly one
        /// trailing separator, so a sibling such as artmpfile2 does not pass as artmpfile. Example:
        /// folder C:\app\artmpfile with path C:\app\artmpfile\..\x.bin resolves to C:\app\x.bin and
        /// is rejected. The folder itself also fails, and the comparison ignores case.
        /// </summary>
        private static void CheckInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Path is outside of folder " + folder + ": " + path);
        }

        /// <summary>
        /// Download counters: totalrecvlen sums the bytes received so far, totalpktcnt is the chunk
        /// count reported by the device and later given to the merge, and nowpktcnt numbers the
        /// next chunk file.
        /// </summary>
        private static uint totalrecvlen = 0;
        private static int totalpktcnt = 0;
        private static int nowpktcnt = 0;
        /// <summary>
        /// Length of the last data-socket read; the next AR_SdCard_DownloadFile call sends it back
        /// as the acknowledgement.
        /// </summary>
        private static int packet_recvlen = 0;

        #region export functions
        /// <summary>
        /// Create CONNECTION
        ///   - connect(ip)
        /// </summary>
        /// <param name="ip">ARIoLogger IP address</param>
        /// <returns>Socket handle</returns>
        public static Socket AR_Connection_Create(string ip)
        {
            IPAddress    _addr;
            IPEndPoint   _endpoint;
            Socket    _skt;
            // Command port for this overload. The other overload takes any port and is used for
            // the download data socket on 51123.
            int       _ardatacmdport = 51122;

            // Every failure on this path, from a malformed address to a refused connection,
            // returns null rather than throwing, so callers must test the result.
            if (ip == null || ip == "" || !subfc.IsIP(ip))
            {
                return null;
            }
            // The probe opens and closes its own connection first, so a reachable device sees two
            // connects in a row.
            if (!subfc.IsIPConnectable(ip, _ardatacmdport, 2))
            {
                return null;
            }

            try
            {
                _addr       = IPAddress.Parse(ip);
                _endpoint   = new IPEndPoint(_addr, _ardatacmdport);
                _skt        = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _skt.Connect(_endpoint);
                // In non-blocking mode replies are read only through Sock_recv's Available
                // polling. A Send that cannot complete at once throws, and Sock_send turns that
                // into a 0 count.
                _skt.Blocking = false;
                _skt.SendTimeout = 10000;
                _skt.ReceiveTimeout = 10000;

                int tmp = 0;
                // Initial 0xD100 exchange with index 0. Its result is ignored, but
                // DownloadPacketCount sleeps afterwards, which adds about one second to every
                // connect made through this overload.
                subfc.DownloadPacketCount(_skt, 0, ref tmp);
            }
            catch (Exception)
            {
                return null;
            }
            return _skt;
        }

        /// <summary>
        /// Create CONNECTION
        ///   - connect(ip, port)
        /// </summary>
        /// <param name="ip">ARIoLogger IP address</param>
        /// <param name="port">ARIoLogger port</param>
        /// <returns>Socket handle</returns>
        public static Socket AR_Connection_Create(string ip, int port)
        {
            // Same as the other overload, but without the initial 0xD100 exchange and the
            // one-second wait that comes with it.
            IPAddress    _addr;
            IPEndPoint   _endpoint;
            Socket    _skt;

            if (ip == null || ip == "" || !subfc.IsIP(ip))
            {
                return null;
            }
            if (!subfc.IsIPConnectable(ip, port, 2))
            {
                return null;
            }

            try
            {
                _addr = IPAddress.Parse(ip);
                _endpoint = new IPEndPoint(_addr, port);
                _skt = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _skt.Connect(_endpoint);
                _skt.Blocking = false;
                _skt.SendTimeout = 10000;
                _skt.ReceiveTimeout = 10000;
            }
            catch (Exception)
            {
                return null;
            }
            return _skt;
        }

        /// <summary>
        /// Release CONNECTION
        /// </summary>
        /// <param name="skt">Socket handle</param>
        public static void AR_Connection_Release(Socket skt)
        {
            // A null socket is ignored; the close command and the one-second pause run only while
            // the socket still reports Connected.
            if (skt != null)
            {
                if (skt.Connected)
                {
                    // A close command is sent and given one second before the socket is shut down.
                    // A socket that is already disconnected is only closed.
                    subfc.CloseConnection(skt);
                    Thread.Sleep(1000);
                    skt.Shutdown(SocketShutdown.Both);
                    skt.Close();
                }
                else skt.Close();
            }
        }
        #endregion

        #region control device function
        /// <summary>
        /// 장치모델명 읽기
        ///   - 장치모델명 읽기(예 ARIo-CH2RC-P)
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="name">The convention model name</param>
        /// <returns>
        /// -2 : Error Communication
        /// </returns>
        public static int AR_Device_GetModuleName(Socket skt, ref string name)
        {
            bool ret = false;
            int datalen = 0;
            byte[] buf = new byte[64];
            string retstr = "";

            // GET_DEVICE_INFO with index 4 selects the module name. This class also uses index 1
            // for the channel count, 2 for the scale factor, 3 for the MAC address and 5 for the
            // alias.
            if (!subfc.Cmd_send_recv(skt, false, (ushort)ARConsts.Commands.GET_DEVICE_INFO, 4, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            // An empty reply skips parsing and still returns 0 with name unchanged, so 0 alone
            // does not prove that name was filled.
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;
            }
            if (ret)
            {
                //33		Model			Variable			16		16					String of Module ID
                //						size 16, refer to length, Do not extend

                int idx = 0;
                int al = 0;
                // The name ends at the first zero byte, or at the end of the reply if there is
                // none. It is decoded as UTF-8, while the error check above used the default code
                // page.
                for (al = idx; al < buf.Length; al++)
                {
                    if (buf[al] == 0x00)
                    {
                        break;
                    }
                }
                name = System.Text.Encoding.UTF8.GetString(buf, idx, al - idx);
            }
            return 0;
        }

        /// <summary>
        /// 장치이름 읽기
        ///   - 사용자 지정 장치이름
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="name">The alias name of device</param>
        /// <returns>
        /// -2 : Error Communication
        /// </returns>
        public static int AR_Device_GetAlias(Socket skt, ref string name)
        {
            bool ret = false;
            int datalen = 0;
            byte[] buf = new byte[64];
            string retstr = "";

            // Same exchange and parsing as AR_Device_GetModuleName, but with index 5.
            if (!subfc.Cmd_send_recv(skt, false, (ushort)ARConsts.Commands.GET_DEVICE_INFO, 5, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;
            }
            if (ret)
            {
                int idx = 0;
                int al = 0;
                for (al = idx; al < buf.Length; al++)
                {
                    if (buf[al] == 0x00)
                    {
                        break;
                    }
                }
                name = System.Text.Encoding.UTF8.GetString(buf, idx, al - idx);
            }
            return 0;
        }

        /// <summary>
        /// MAC주소 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="addr">MAC address</param>
        /// <returns>
        /// 0  : Success
        /// -1 : No support
        /// -2 : Error Communication
        /// </returns>
        public static int AR_Device_GetMACaddress(Socket skt, ref string addr)
        {
            bool ret = false;
            int datalen = 0;
            byte[] buf = new byte[64];
            string retstr = "";

            if (!subfc.Cmd_send_recv(skt, false, (ushort)ARConsts.Commands.GET_DEVICE_INFO, 3, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;

            }
            if (ret)
            {
                //34		MAC addr		variable			6		6				MAC Address
                int idx = 0;
                // Each of the first six reply bytes becomes two upper-case hex digits, joined by
                // colons into 17 characters; the reply must carry at least six bytes.
                addr = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                    buf[idx + 0], buf[idx + 1], buf[idx + 2], buf[idx + 3], buf[idx + 4], buf[idx + 5]);
            }
            return 0;
        }

        /// <summary>
        /// extract LSB
        ///   - 센서 GAIN 스케일(센서 LSB)
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="lsb">sensor gain(=sensor lsb)</param>
        /// <returns>
        /// 0  : Success
        /// -1 : No support
        /// -2 : Error Communication
        /// </returns>
        public static int AR_Device_GetLSB(Socket skt, ref double lsb)
        {
            bool ret = false;
            int datalen = 0;
            byte[] buf = new byte[64];
            string retstr = "";

            if (!subfc.Cmd_send_recv(skt, false, (ushort)ARConsts.Commands.GET_DEVICE_INFO, 2, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;
            }
            if (ret)
            {
                //35		ScaleFactor		Word				2		2			Scale Factor[nn]
                int idx = 0;
                // Big-endian word in hundredths: 0x01 0xF4 is 500, giving 5.00.
                ushort sf = (ushort)((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)));
                lsb = sf / 100.0;
            }
            return 0;
        }

        /// <summary>
        /// 채널수 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <returns>
        /// 1    : 1-Channel
        /// 2    : 2-Channel
        /// 3    : 3-Channel
        /// 4    : 4-Channel
        /// -1   : No support
        /// -2   : Error Communication
        /// </returns>
        public static int AR_Device_GetChannelCount(Socket skt)
        {
            bool ret = false;
            int datalen = 0;
            byte[] buf = new byte[64];
            string retstr = "";

            int Chcnt = 0;

            // Index 1 selects the channel count, which arrives in the first reply byte.
            if (!subfc.Cmd_send_recv(skt, false, (ushort)ARConsts.Commands.GET_DEVICE_INFO, 1, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;
            }
            if (ret)
            {
                int idx = 0;
                Chcnt = buf[idx];
            }
            // An empty reply returns 0. The trigger-mode methods accept 0 because they reject only
            // negative counts.
            return (Chcnt);
        }

        /// <summary>
        /// 내부온도 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="temperature">internal temperature</param>
        /// <returns>
        /// 0  : Success
        /// -1 : No support
        /// -2 : Error Communication
        /// </returns>
        public static int AR_Device_GetTemperature(Socket skt, ref double temperature)
        {
            bool ret = false;
            int datalen = 0;
            byte[] buf = new byte[64];
            string retstr = "";

            // Temperature uses its own command, 0xD101, rather than GET_DEVICE_INFO.
            if (!subfc.Cmd_send_recv(skt, false, 0xD101, 0, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;
            }
            if (ret)
            {
                //37		Device temp.		Word				2		2					Internal Temp.
                int idx = 0;
                // Big-endian word in tenths, read as unsigned: 0x00 0xFA is 250, giving 25.0.
                ushort temp = (ushort)((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)));
                temperature = (temp / 10.0);
            }
            return 0;
        }

        /// <summary>
        /// DAQ 상태 확인
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <returns>
        /// 10	        DAQ Idle
        /// 11	        설정-누름버튼 DAQ중
        /// 12	        설정-스케줄 DAQ중
        /// 13	        설정-스레숄드 DAQ중
        /// 14	        설정-원격모드 DAQ중
        /// 15          설정-DI_START DAQ중
        /// 16          설정-Modbus DAQ중
        /// 17          Data 저장중
        /// -1          No support
        /// -2          Error Communication
        /// </returns>
        public static int AR_Device_GetDaqStatus(Socket skt)
        {
            bool ret = false;
            int datalen = 0;
            byte[] buf = new byte[8];
            string retstr = "";

            // Starts at -2, so an empty reply or a status byte not listed in the switch also
            // returns -2.
            int retval = (int)ARStatusCode.ErrCommunication;

            if (!subfc.Cmd_send_recv(skt, false, (ushort)ARConsts.Commands.GET_DEVICE_STATUS, 0, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;
            }
            if (ret)
            {
                // Device codes are translated, not passed through: 0x00 to 0x06, 0x14 and 0x15 map
                // onto the 10 to 17 range of ARStatusCode.
                switch (buf[0])
                {
                    case 0x00:	// idle
                        {
                            retval = (int)ARStatusCode.DAQ_Idle;
                        }
                        break;
                    case 0x06:	// saving data
                        {
                            retval = (int)ARStatusCode.DAQ_SavingData;
                        }
                        break;
                    case 0x01:	// push-button
                        {
                            retval = (int)ARStatusCode.DAQ_PushBtn;
                        }
                        break;
                    case 0x2:	// schedule
                        {
                            retval = (int)ARStatusCode.DAQ_Schedule;
                        }
                        break;
                    case 0x03:	// threshold
                        {
                            retval = (int)ARStatusCode.DAQ_Thresshold;
                        }
                        break;
                    // 0x04 and 0x14 both report remote acquisition.
                    case 0x04:
                    case 0x14:		// remote
                        {
                            retval = (int)ARStatusCode.DAQ_Remote;
                        }
                        break;
                    case 0x05:		// DI
                        {
                            retval = (int)ARStatusCode.DAQ_DI;
                        }
                        break;
                    case 0x15:		// Modbus
                        {
                            retval = (int)ARStatusCode.DAQ_Modbus;
                        }
                        break;

                }
            }
            return retval;
        }

        /// <summary>
        /// 배터리 상태 확인
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <returns>
        /// 1	        배터리 정상
        /// 2	        배터리 공급상태 이상
        /// -1          No support
        /// -2          Error Communication
        /// </returns>
        public static int AR_Device_GetBatteryStatus(Socket skt)
        {
            bool ret = false;
            int datalen = 0;
            byte[] buf = new byte[8];
            string retstr = "";

            int retval = (int)ARStatusCode.ErrCommunication;

            if (!subfc.Cmd_send_recv(skt, false, (ushort)ARConsts.Commands.GET_DEVICE_STATUS, 0, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;
            }
            if (ret)
            {
                // The battery level is the big-endian word at reply bytes 2 and 3, so the reply
                // must hold at least four bytes.
                ushort Val = (ushort)((((buf[2] << 8) & 0xff00) | (buf[3] & 0xff)));
                // 0 maps to -1, 1 to 2500 to BatteryAbnormal, and anything above 2500 to
                // BatteryNormal; 0x09 0xC4 (2500) is abnormal and 0x0A 0x28 (2600) normal. This -1
                // has the same value as NoneSupportFunction, so callers cannot tell the two apart
                // from the number.
                if (Val == 0)
                {
                    retval = -1;
                }
                else if (Val > 0 && !(Val > 2500))
                {
                    retval = (int)ARStatusCode.BatteryAbnormal;
                }
                else if (Val > 2500)
                {
                    retval = (int)ARStatusCode.BatteryNormal;
                }
            }
            return retval;
        }

        /// <summary>
        /// RTC 캘리브레이션
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <returns>
        /// 0	        Success 
        /// -1	        배터리 문제
        /// -2	        소켓 연결 문제
        /// </returns>
        public static int AR_Device_RealTimeClockCalibraion(Socket skt)
        {
            // battery check
            int retval = AR_Device_GetBatteryStatus(skt);
            // Only -1 stops the calibration; a -2 from a failed status read lets it continue to
            // the clock write.
            if (retval == -1) return -1;

            // The handler stays on for the 0xA009 exchange and is switched off afterwards. A
            // transport failure of 0xA009 returns before the switch-off.
            retval = subfc.Switch_LWIP_HANDLER(skt, 1) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            // send current time
            bool ret = false;
            int datalen = 0;
            byte[] buf = new byte[64];

            ushort send_size = 9;
            byte[] send_buf = new byte[send_size];
            int idx = 0;
            // The 9-byte payload is a length word, six one-byte clock fields and a checksum.
            send_buf[0] = (byte)((send_size & 0xFF00) >> 8);
            send_buf[1] = (byte)(send_size & 0x00FF);
            // Each field is the two-digit decimal text of the local clock converted to a plain
            // binary byte, so 59 seconds is sent as 0x3B, not 0x59; the year has two digits.
            idx = 2;

            // encode time
            send_buf[idx + 0] = Convert.ToByte(DateTime.Now.ToString("yy"));
            send_buf[idx + 1] = Convert.ToByte(DateTime.Now.ToString("MM"));
            send_buf[idx + 2] = Convert.ToByte(DateTime.Now.ToString("dd"));
            send_buf[idx + 3] = Convert.ToByte(DateTime.Now.ToString("HH"));
            send_buf[idx + 4] = Convert.ToByte(DateTime.Now.ToString("mm"));
            send_buf[idx + 5] = Convert.ToByte(DateTime.Now.ToString("ss"));

            // XOR of bytes 0 to 7, written into byte 8.
            for (int i = 0; i < send_size - 1; i++)
                send_buf[send_size - 1] ^= send_buf[i];

            if (!subfc.Cmd_send_recv(skt, false, 0xA009, 0, send_buf, send_size, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }

            if (datalen > 0)
            {
                string RetStr = System.Text.Encoding.Default.GetString(buf);
                if (RetStr.IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1) ret = true;
            }

            // The result needs both a "command ok" reply and a successful switch-off; either
            // failure gives -2.
            retval = subfc.Switch_LWIP_HANDLER(skt, 0) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            if (ret)
                return 0;
            else
                return (int)ARStatusCode.ErrCommunication;
        }

        /// <summary>
        /// 리부팅
        /// </summary>
        /// <param name="skt">ARIo logger socket</param>
        /// <returns>
        /// 0	        Success
        /// -2	        통신 문제
        /// </returns>
        public static int AR_Device_Reboot(Socket skt)
        {
            bool ret = true;
            int datalen = 0;
            byte[] buf = new byte[8];

            // Payload 00 05 00 01 plus the checksum 0x00 ^ 0x05 ^ 0x00 ^ 0x01 = 0x04.
            ushort send_size = 5;
            byte[] send_buf = new byte[send_size];
            int idx = 0;
            send_buf[0] = (byte)((send_size & 0xFF00) >> 8);
            send_buf[1] = (byte)(send_size & 0x00FF);
            idx = 2;

            // Reboot command
            send_buf[idx + 0] = 0x00;
            send_buf[idx + 1] = 0x01;

            for (int i = 0; i < send_size - 1; i++)
                send_buf[send_size - 1] ^= send_buf[i];

            if (!subfc.Cmd_send_recv(skt, true, 0xD105, 0, send_buf, send_size, ref buf, ref datalen))
            {
                ret = false;
            }

            // The socket is released here even when the command failed, so it is closed when this
            // method returns and must be recreated with AR_Connection_Create.
            AR_Connection_Release(skt);
            if (ret)
                return 0;
            else
                return (int)ARStatusCode.ErrCommunication;
        }


        /// <summary>
        /// 공장초기화
        /// </summary>
        /// <param name="skt">ARIo logger socket</param>
        /// <returns>
        /// 0	        Success
        /// -2	        통신 문제
        /// </returns>
        public static int AR_Device_FactorySetting(Socket skt)
        {
            bool ret = true;
            int datalen = 0;
            byte[] buf = new byte[8];

            ushort send_size = 5;
            byte[] send_buf = new byte[send_size];
            int idx = 0;
            send_buf[0] = (byte)((send_size & 0xFF00) >> 8);
            send_buf[1] = (byte)(send_size & 0x00FF);
            idx = 2;

            // Factory Setting command
            send_buf[idx + 0] = 0x01;
            // Same frame as AR_Device_Reboot with 01 01 instead of 00 01; the checksum becomes
            // 0x00 ^ 0x05 ^ 0x01 ^ 0x01 = 0x05.
            send_buf[idx + 1] = 0x01;

            for (int i = 0; i < send_size - 1; i++)
                send_buf[send_size - 1] ^= send_buf[i];

            if (!subfc.Cmd_send_recv(skt, true, 0xD105, 0, send_buf, send_size, ref buf, ref datalen))
            {
                ret = false;
            }

            // As with reboot, the socket is released here whatever the outcome.
            AR_Connection_Release(skt);
            if (ret)
                return 0;
            else
                return (int)ARStatusCode.ErrCommunication;
        }
        #endregion

        #region control SD Card function
        /// <summary>
        /// SD카드 연결상태 확인
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <returns>
        /// 4	        SD카드 미연결
        /// 5	        SD카드 연결확인
        /// -1          No support
        /// -2          Error Communication
        /// </returns>
        public static int AR_SdCard_CardDetection(Socket skt)
        {
            bool ret = false;
            int retval = (int)ARStatusCode.ErrCommunication;

            // A false result from IsSdCard covers transport failures, empty replies and error
            // texts alike, and all of them are reported as -2.
            if (!subfc.IsSdCard(skt, ref ret))
            {
                return retval;
            }
            if (ret)
                retval = (int)ARStatusCode.SdCardDetected;
            else
                retval = (int)ARStatusCode.NoSdCardDetected;

            return retval;
        }

        /// <summary>
        /// 파일덮어쓰기 설정
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="IsEnable">true=활성 false=비활성</param>
        /// <returns>
        /// 0  : Success
        /// -2 : Error Communication
        /// </returns>
        public static int AR_SdCard_SetPrmFileOverWrite(Socket skt, bool IsEnable)
        {
            #region Recv Data
            //1			RecFile Overwrite		1		Byte		1		1			0: No 1:YES
            #endregion

            int datalen = 0;
            byte[] buf = new byte[50];
            string retstr = "";

            // Frame: length word 00 05, flag byte, a constant 1, checksum. Enabling sends 00 05 01
            // 01 05 and disabling 00 05 00 01 04. The same frame with header index 2 sets the
            // file-delete option.
            ushort writelen = 5;
            byte[] writebuf = new byte[writelen];
            int idx = 0;

            writebuf[0] = (byte)((writelen & 0xFF00) >> 8);
            writebuf[1] = (byte)(writelen & 0x00FF);

            idx = 2;
            if (IsEnable) writebuf[idx] = 1;
            else if (!IsEnable) writebuf[idx] = 0;
            idx = 3;
            writebuf[idx] = 1;

            for (int i = 0; i < writelen - 1; i++)
                writebuf[writelen - 1] ^= writebuf[i];


            // Command 0xA018 with index 1 selects the overwrite option. A reply without "command
            // ok", or with no payload, gives -2.
            if (!subfc.Cmd_send_recv(skt, true, 0xA018, 1, writebuf, writelen, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen > 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) == -1) return ((int)ARStatusCode.ErrCommunication);
            }
            else
                return ((int)ARStatusCode.ErrCommunication);

            return 0;
        }

        /// <summary>
        /// 파일덮어쓰기 설정 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="IsEnable">true=활성 false=비활성</param>
        /// <returns>
        /// 0  : Success
        /// -1 : No support
        /// -2 : Error Communication
        /// </returns>
        public static int AR_SdCard_GetPrmFileOverWrite(Socket skt, ref bool IsEnable)
        {
            int datalen = 0;
            byte[] buf = new byte[16];
            bool ret = false;
            string retstr = "";

            // 0xA017 reads the option chosen by the index, 1 here. A first reply byte of 0 or 1
            // becomes the flag; any other value returns 0 with IsEnable unchanged.
            if (!subfc.Cmd_send_recv(skt, false, 0xA017, 1, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;
            }
            if (ret)
            {
                if (buf[0] == 0)
                {
                    IsEnable = false;
                }
                else if (buf[0] == 1)
                {
                    IsEnable = true;
                }
            }
            else
                return ((int)ARStatusCode.ErrCommunication);

            return 0;
        }

        /// <summary>
        /// 파일삭제후종료 설정
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="IsEnable">true=활성 false=비활성</param>
        /// <returns>
        /// 0  : Success
        /// -2 : Error Communication
        /// </returns>
        public static int AR_SdCard_SetPrmFileDelete(Socket skt, bool IsEnable)
        {
            int datalen = 0;
            byte[] buf = new byte[50];
            string retstr = "";

            ushort writelen = 5;
            byte[] writebuf = new byte[writelen];
            int idx = 0;

            writebuf[0] = (byte)((writelen & 0xFF00) >> 8);
            writebuf[1] = (byte)(writelen & 0x00FF);

            idx = 2;
            if (IsEnable) writebuf[idx] = 1;
            else if (!IsEnable) writebuf[idx] = 0;
            idx = 3;
            writebuf[idx] = 1;

            for (int i = 0; i < writelen - 1; i++)
                writebuf[writelen - 1] ^= writebuf[i];

            // Index 2 selects the delete option; the payload layout matches
            // AR_SdCard_SetPrmFileOverWrite.
            if (!subfc.Cmd_send_recv(skt, true, 0xA018, 2, writebuf, writelen, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen > 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) == -1) return ((int)ARStatusCode.ErrCommunication);
            }
            else
                return ((int)ARStatusCode.ErrCommunication);

            return 0;
        }

        /// <summary>
        /// 파일삭제후종료 설정 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="IsEnable">true=활성 false=비활성</param>
        /// <returns>
        /// 0  : Success
        /// -1 : No support
        /// -2 : Error Communication
        /// </returns>
        public static int AR_SdCard_GetPrmFileDelete(Socket skt, ref bool IsEnable)
        {
            int datalen = 0;
            byte[] buf = new byte[16];
            bool ret = false;
            string retstr = "";

            // Reads option 2 with 0xA017. Decoding matches AR_SdCard_GetPrmFileOverWrite,
            // including -2 for an empty reply.
            if (!subfc.Cmd_send_recv(skt, false, 0xA017, 2, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }

            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                ret = true;
            }
            if (ret)
            {
                if (buf[0] == 0)
                {
                    IsEnable = false;
                }
                else if (buf[0] == 1)
                {
                    IsEnable = true;
                }
            }
            else
                return ((int)ARStatusCode.ErrCommunication);

            return 0;
        }

        /// <summary>
        /// 사용가능한 공간 구하기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="si">FreeSpace, TotalSpace, UsedSpace</param>
        /// <returns>
        /// 0  : Success
        /// -1 : No support
        /// -2 : Error Communication
        /// </returns>
        public static int AR_SdCard_GetSpaceInfo(Socket skt, ref SdCardInfo si)
        {
            int datalen = 0;
            byte[] buf = new byte[9];
            string retstr = "";

            // Set to -1 before any exchange, so every failure path leaves si marked as not filled.
            si.TotalSpace = -1;
            si.FreeSpace = -1;
            si.UsedSpace = -1;
            bool ret = false;

            // No card and a failed status read both return -2 before the space query is sent.
            if (!subfc.IsSdCard(skt, ref ret))
            {
                return (int)(ARStatusCode.ErrCommunication);
            }
            if (!ret)
                return (int)(ARStatusCode.ErrCommunication);

            if (!subfc.Cmd_send_recv(skt, true, 0xA002, 0, null, 0, ref buf, ref datalen))
            {
                return (int)(ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return (int)(ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return (int)(ARStatusCode.NoneSupportFunction);

                // Two big-endian 32-bit words, total then free, so the reply needs at least eight
                // bytes. Example: 00 00 10 00 and 00 00 04 00 give total 4096, free 1024 and used
                // 3072. Values above int.MaxValue come out negative after the casts below.
                uint uiTotalSpace = (uint)(((buf[0] << 24) & 0xff000000) | ((buf[1] << 16) & 0xff0000) | ((buf[2] << 8) & 0xff00) | (buf[3] & 0xff));
                uint uiFreeSpace = (uint)(((buf[4] << 24) & 0xff000000) | ((buf[5] << 16) & 0xff0000) | ((buf[6] << 8) & 0xff00) | (buf[7] & 0xff));

                si.TotalSpace = (int)uiTotalSpace;
                si.FreeSpace = (int)uiFreeSpace;
                si.UsedSpace = (int)(uiTotalSpace - uiFreeSpace);
                return 0;
            }
            return (int)(ARStatusCode.ErrCommunication);
        }

        /// <summary>
        /// 카드 포맷시작
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <returns>
        /// 0  : Success
        /// -2 : Error Communication
        /// </returns>
        public static int AR_SdCard_FormatStart(Socket skt)
        {
            bool ret = false;
            // Formatting is requested only when a card is detected; otherwise the result is -2.
            if (!subfc.IsSdCard(skt, ref ret))
            {
                return (int)(ARStatusCode.ErrCommunication);
            }
            if (!ret)
                return (int)(ARStatusCode.ErrCommunication);

            bool retval = false;
            int datalen = 0;
            byte[] buf = new byte[9];
            string retstr = "";

            // Returns 0 once the device accepts the request with "command ok"; progress is then
            // read with AR_SdCard_FormatStatus.
            if (!subfc.Cmd_send_recv(skt, true, 0xA003, 0, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1) retval = true;
                else retval = false;
            }
            else retval = false;

            return (retval ? 0 : (int)(ARStatusCode.ErrCommunication));
        }

        /// <summary>
        /// 카드 포맷상태 확인
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <returns>
        /// 0	        Idle
        /// 3	        SD카드 포맷중
        /// -1	        No support
        /// -2	        Error Communication
        /// </returns>
        public static int AR_SdCard_FormatStatus(Socket skt)
        {
            int datalen = 0;
            byte[] buf = new byte[9];
            string retstr = "";

            int retval = ((int)ARStatusCode.ErrCommunication);

            if (!subfc.Cmd_send_recv(skt, true, 0xA004, 0, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen != 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);

                // A first byte of 0 means idle, 5 or 6 is reported as SdCardFormatting (3), and
                // any other value returns -2, as an empty reply does.
                if (buf[0] == 0) // 0x00: Idle
                {
                    retval = 0;
                }
                else if (buf[0] == 5 || buf[0] == 6)
                {
                    retval = ((int)ARStatusCode.SdCardFormatting);
                }
            }
            return retval;
        }
        #endregion

        #region control folder and file function
        /// <summary>
        /// AR3/4-IoLogger의 폴더개수 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="count">count of folder</param>
        /// <returns>
        /// 0    : Success
        /// -2   : Error Communication
        /// </returns>
        public static int AR_SdCard_GetFolderCount(Socket skt, ref int count)
        {
            // Resets the AR_SdCard_GetFileNames session markers, as described at
            // FolderIndexBackUp.
            FolderIndexBackUp = StartIndexBackUp = -1;
            
            int retval = subfc.Switch_LWIP_HANDLER(skt, 1) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            bool ret = true;
            int datalen = 0;
            string retstr = "";
            ushort packetsz = 5;
            byte[] buf = new byte[packetsz];
            // The request sends command 0xC010 with the fixed index 0x5566 to get the count;
            // AR_SdCard_GetFolderName uses the same command with a folder index. The reply is a
            // 5-byte frame: length word, count word, XOR checksum.
            int idx = 0;

            #region Recv Data
            /*
            55		Folder size		Word				2		2					Total Folder count
            57		Folder Name 1	Variable				32		32,B+2*N			Last Folder name
            58		Index			Word				2		0x00~
                                                                        The index of folder name
            55		Folder size		Word				2		2					Total Folder count
            57		Folder Name 2	Variable				32		32,B+2*N			Last Folder name
            58		Index			Word				2		0x00~
                                                                        The index of folder name
            */
            #endregion

            if (!subfc.Cmd_send_recv(skt, true, 0xC010, 0x5566, null, 0, ref buf, ref datalen))
            {
                // Early returns from here on exit without the Switch_LWIP_HANDLER(skt, 0) call
                // below, which only the normal path reaches.
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen > 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                //		size checksum
                if ((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)) != datalen)
                {
                    // The length word must equal the received byte count and the checksum must
                    // match; otherwise the result is -2.
                    return ((int)ARStatusCode.ErrCommunication);
                }
                else
                {
                    int checksum = 0;
                    for (int i = 0; i < datalen - 1; i++)
                        checksum ^= buf[i];

                    if (checksum != buf[datalen - 1])
                    {
                        return ((int)ARStatusCode.ErrCommunication);
                    }
                }
                if (ret)
                {
                    idx = 2;
                    count = ((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff);		// total folder count.
                }
            }
            else return ((int)ARStatusCode.ErrCommunication);

            // The caller gets 0 only after the handler has been switched off again.
            retval = subfc.Switch_LWIP_HANDLER(skt, 0) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            return ret ? 0 : ((int)ARStatusCode.ErrCommunication);
        }

        /// <summary>
        /// AR3/4-IoLogger의 폴더명 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="index">index of folder</param>
        /// <param name="name">foldername</param>
        /// <returns>
        /// 0    : Success
        /// -2   : Error Communication
        /// </returns>
        public static int AR_SdCard_GetFolderName(Socket skt, int index, ref string name)
        {
            // Clears the listing session, as the other folder calls do.
            FolderIndexBackUp = StartIndexBackUp = -1;

            int retval = subfc.Switch_LWIP_HANDLER(skt, 1) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            bool ret = true;
            int datalen = 0;
            string retstr = "";
            ushort packetsz = 35;
            byte[] buf = new byte[packetsz];
            // The reply frame is length word, folder name, checksum; Cmd_send_recv replaces this
            // 35-byte buffer with the actual reply.
            int idx = 0;

            #region Recv Data
            /*
            55		Folder size		Word				2		2					Total Folder count
            57		Folder Name 1	Variable				32		32,B+2*N			Last Folder name
            58		Index			Word				2		0x00~
                                                                        The index of folder name
            55		Folder size		Word				2		2					Total Folder count
            57		Folder Name 2	Variable				32		32,B+2*N			Last Folder name
            58		Index			Word				2		0x00~
                                                                        The index of folder name
            */
            #endregion

            if (!subfc.Cmd_send_recv(skt, true, 0xC010, (ushort)index, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen > 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                //		size checksum
                if ((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)) != datalen)
                {
                    return ((int)ARStatusCode.ErrCommunication);
                }
                else
                {
                    int checksum = 0;
                    for (int i = 0; i < datalen - 1; i++)
                        checksum ^= buf[i];

                    if (checksum != buf[datalen - 1])
                    {
                        return ((int)ARStatusCode.ErrCommunication);
                    }
                }
                if (ret)
                {
                    idx = 2;
                    // The name is every byte between the length word and the checksum, datalen - 3
                    // bytes, decoded in the default code page; a 12-byte reply gives a 9-byte
                    // name.
                    name = System.Text.Encoding.Default.GetString(buf, idx, datalen - 3);
                }
            }
            else return ((int)ARStatusCode.ErrCommunication);

            retval = subfc.Switch_LWIP_HANDLER(skt, 0) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            return ret ? 0 : ((int)ARStatusCode.ErrCommunication);
        }

        /// <summary>
        /// AR3/4-IoLogger의 폴더명 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="StartIndex">start index</param>
        /// <param name="Length">Foldername Array size</param>
        /// <param name="name">foldername</param>
        /// <returns>
        /// 0    : Success
        /// -2   : Error Communication
        /// </returns>
        public static int AR_SdCard_GetFolderNames(Socket skt, int StartIndex, int Length, ref string[] name)
        {
            // The handler is switched on here and then on and off again by each nested call, and
            // every switch sleeps one second, so reading N names takes roughly 2N + 4 seconds.
            FolderIndexBackUp = StartIndexBackUp = -1;

            int retval = subfc.Switch_LWIP_HANDLER(skt, 1) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            int dircnt = 0;
            // Either negative result of the count call, -1 or -2, becomes -2.
            if (AR_SdCard_GetFolderCount(skt, ref dircnt) < 0) return (int)ARStatusCode.ErrCommunication;

            // Length is clamped to the folder count and then to the folders left after StartIndex.
            // Example: 10 folders, StartIndex 8 and Length 5 give Length 2, filling name[0] and
            // name[1] with folders 8 and 9. A StartIndex at or past the count makes Length zero or
            // negative, and the loop is skipped. name must already hold Length entries.
            if ((Length == 0) || (Length > dircnt))
                Length = dircnt;

            if ((StartIndex + Length) > dircnt)
                Length = dircnt - StartIndex;

            string fn = "";
            for (int i = 0; i < Length; i++)
            {
                fn = "";
                // The first failing lookup returns -2, with the entries before it already stored
                // in name.
                if (AR_SdCard_GetFolderName(skt, (StartIndex + i), ref fn) < 0) return (int)ARStatusCode.ErrCommunication;
                name[i] = fn;
            }

            retval = subfc.Switch_LWIP_HANDLER(skt, 0) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            return 0;
        }

        /// <summary>
        /// AR3/4-IoLogger의 파일수 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="index">index of folder</param>
        /// <param name="count">count of filename</param>
        /// <returns>
        /// 0    : Success
        /// -2   : Error Communication
        /// </returns>
        public static int AR_SdCard_GetFileCount(Socket skt, int index, ref int count)
        {
            // Clears the listing session, so a paging run in AR_SdCard_GetFileNames must finish
            // before this is called.
            FolderIndexBackUp = StartIndexBackUp = -1;

            int retval = subfc.Switch_LWIP_HANDLER(skt, 1) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            bool ret = true;
            int datalen = 0;
            string retstr = "";
            ushort packetsz = 5;
            byte[] buf = new byte[packetsz];
            int idx = 0;

            #region Recv Data
            /*
            60		File size		Word				2		2					Total File count in folder
             * */
            #endregion
            ushort writelen = (ushort)(index + 0xF000);

            // The header index is 0xF000 + index, so folder 2 sends 0xF002 and index must be below
            // 0x1000. The reply uses the same 5-byte frame as the folder count.
            if (!subfc.Cmd_send_recv(skt, true, 0xC020, writelen, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen > 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                //		size checksum
                if ((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)) != datalen)
                {
                    return ((int)ARStatusCode.ErrCommunication);
                }
                else
                {
                    int checksum = 0;
                    for (int i = 0; i < datalen - 1; i++)
                        checksum ^= buf[i];

                    if (checksum != buf[datalen - 1])
                    {
                        return ((int)ARStatusCode.ErrCommunication);
                    }
                }
                if (ret)
                {
                    idx = 2;
                    count = ((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff);		// total file count.
                }
            }
            else return ((int)ARStatusCode.ErrCommunication);

            retval = subfc.Switch_LWIP_HANDLER(skt, 0) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            return ret ? 0 : ((int)ARStatusCode.ErrCommunication);
        }

        /// <summary>
        /// AR3/4-IoLogger의 파일명 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="FolderIndex">index of folder</param>
        /// <param name="StartIndex">index of filename</param>
        /// <param name="Length">filename array size</param>
        /// <param name="names">file name array</param>
        /// <param name="sizes">file size array</param>
        /// <returns>
        /// 0    : Success
        /// -2   : Error Communication
        /// </returns>
        public static int AR_SdCard_GetFileNames(Socket skt, int FolderIndex, int StartIndex, ref int Length, ref string[] names, ref uint[] sizes)
        {
            // First call of a listing session: switches the handler on, opens the folder with
            // StartFileList, stores the file total in g_filecnt and waits until WaitforFile
            // succeeds. It then records the session and returns 0 without filling names, sizes or
            // Length, so the caller must call again to receive entries. Later calls only test that
            // a session exists and do not use their FolderIndex. The session ends, and the handler
            // is switched off, once StartIndex + Length reaches g_filecnt.
            if (FolderIndexBackUp == -1 && StartIndexBackUp == -1)
            {
                int retval = subfc.Switch_LWIP_HANDLER(skt, 1) ? 0 : (int)ARStatusCode.ErrCommunication;
                if (retval != 0) return retval;

                int count = 0;
                if (!subfc.StartFileList(skt, FolderIndex, ref count)) return (int)ARStatusCode.ErrCommunication;

                g_filecnt = count;

                if (!subfc.WaitforFile(skt)) return (int)ARStatusCode.ErrCommunication;

                FolderIndexBackUp = FolderIndex;
                StartIndexBackUp = StartIndex;
                return 0;
            }

            bool ret = true;
            int datalen = 0;
            string retstr = "";
            ushort packetsz = 1443;
            byte[] buf = new byte[packetsz];
            int idx = 0;

            int param = 0;

            try
            {
                // Each later call fetches one page starting at StartIndex, which is sent as the
                // header index of 0xC020.
                if (!subfc.Cmd_send_recv(skt, true, 0xC020, (ushort)StartIndex, null, 0, ref buf, ref datalen))
                {
                    return ((int)ARStatusCode.ErrCommunication);
                }
                if (datalen > 0)
                {
                    retstr = System.Text.Encoding.Default.GetString(buf);
                    if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                    if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                    //		size checksum
                    if ((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)) != datalen)
                    {
                        // Pages are checked only by their length word; the trailing byte is
                        // skipped when the text is extracted.
                        return ((int)ARStatusCode.ErrCommunication);
                    }
                    if (ret)
                    {
                        // The text between the length word and the last byte is a list of entries
                        // separated by '@'. Each entry is a hexadecimal size, '#', then the name,
                        // followed by '*' and further text that is ignored.
                        string filelist = System.Text.Encoding.Default.GetString(buf, 2, datalen - 3);
                        string[] recvfile = filelist.Split('@');

                        {
                            param = recvfile.Length;

                            string[] tmp1 = new string[param];
                            uint[] tmp2 = new uint[param];

                            // A trailing '@' yields an empty last element, which is dropped.
                            // Example: "1F4#A.dat*@20#B.dat*@" splits into three parts, param
                            // becomes 2, and the page holds A.dat of 500 bytes and B.dat of 32
                            // bytes.
                            if (recvfile[recvfile.Length - 1] == "")
                                param--;

                            for (int i = 0; i < param; i++)
                            {
                                // An entry without '#', or with a size that is not hexadecimal,
                                // throws; the catch below turns that into -2 and leaves the
                                // session open.
                                string[] hexnf = recvfile[i].Split('#');
                                string[] fn = hexnf[1].Split('*');
                                tmp1[i] = fn[0];
                                tmp2[i] = Convert.ToUInt32(hexnf[0], 16);
                            }

                            // Length is clamped to the entries on this page, then to g_filecnt,
                            // then to the files left after StartIndex. names and sizes must hold
                            // Length entries, or Array.Copy throws, which also ends as -2.
                            if ((Length == 0) || (Length > param))
                                Length = param;

                            if (Length > g_filecnt)
                                Length = g_filecnt;

                            if ((StartIndex + Length) > g_filecnt)
                                Length = g_filecnt - StartIndex;

                            Array.Copy(tmp1, names, Length);
                            Array.Copy(tmp2, sizes, Length);
                        }
                    }
                }
                else return ((int)ARStatusCode.ErrCommunication);

            }
            catch (Exception)
            {
                return (int)ARStatusCode.ErrCommunication;
            }

            // Reaching the last file closes the session; otherwise the markers stay set for the
            // next page.
            if ((StartIndex + Length) >= g_filecnt)
            {
                FolderIndexBackUp = -1;
                StartIndexBackUp = -1;

                int retval = subfc.Switch_LWIP_HANDLER(skt, 0) ? 0 : (int)ARStatusCode.ErrCommunication;
                if (retval != 0) return retval;
            }

            return 0;
        }

        /// <summary>
        /// AR3/4-IoLogger의 파일 삭제
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="FolderName">foldername</param>
        /// <param name="FileName">filename</param>
        /// <returns>
        /// 0    : Success
        /// -2   : Error Communication
        /// </returns>
        public static int AR_SdCard_DeleteFile(Socket skt, string FolderName, string FileName)
        {
            // Open TCP communication handler
            int retval = subfc.Switch_LWIP_HANDLER(skt, 1) ? 0 : (int)ARStatusCode.ErrCommunication;
            // The handler is on for the delete and switched off after it. A transport failure or a
            // missing "command ok" still runs the switch-off before -2 is returned.
            if (retval != 0) return retval;

            bool ret = true;
            int datalen = 0;
            byte[] buf = new byte[50];
            string retstr = "";

            byte foldernamelen = (byte)FolderName.Length;
            byte filenamelen = (byte)FileName.Length;

            // Frame: length word, folder-name length, file-name length, both names in the default
            // code page, and an XOR checksum, so 5 bytes plus the names; "F01" and "A.bin" give 13
            // bytes. Names are copied by character count, so each character must encode to one
            // byte.
            ushort packetlen = (ushort)(5 + foldernamelen + filenamelen);
            byte[] packet = new byte[packetlen];
            int pidx = 0;

            packet[0] = (byte)((packetlen & 0xFF00) >> 8);
            packet[1] = (byte)(packetlen & 0x00FF);
            pidx = 2;
            packet[pidx] = (byte)FolderName.Length;
            pidx = 3;
            packet[pidx] = (byte)FileName.Length;
            pidx = 4;

            byte[] data;

            // foldername
            data = System.Text.Encoding.Default.GetBytes(FolderName);
            Array.Copy(data, 0, packet, pidx, foldernamelen);
            pidx = 4 + foldernamelen;

            // filename
            data = System.Text.Encoding.Default.GetBytes(FileName);
            Array.Copy(data, 0, packet, pidx, filenamelen);

            for (int j = 0; j < packetlen - 1; j++)
                packet[packetlen - 1] ^= packet[j];

            // Command 0xD004 carries the delete request, and success is judged only by "command
            // ok" in the reply.
            if (!subfc.Cmd_send_recv(skt, false, 0xD004, 0, packet, packetlen, ref buf, ref datalen))
            {
                ret = false;
            }

            if (datalen > 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1) ret = true;
                else ret = false;
            }
            else
                ret = false;

            // Close TCP communication handler
            retval = subfc.Switch_LWIP_HANDLER(skt, 0) ? 0 : (int)ARStatusCode.ErrCommunication;
            if (retval != 0) return retval;

            if (ret) return 0;
            return ((int)ARStatusCode.ErrCommunication);
        }

        /// <summary>
        /// AR3/4-IoLogger의 파일 다운로드
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="FolderName">foldername</param>
        /// <param name="FileName">filename</param>
        /// <param name="DownloadProgress">download progress</param>
        /// <returns>
        /// 0    : Success
        /// -2   : Error Communication
        /// </returns>
        public static int AR_SdCard_DownloadFile(Socket skt, string FolderName, string FileName,
            string SaveFilePath, string SaveFileName, ref int DownloadProgress)
        {
            // Downloads one file in steps. Each call moves one packet of at most 1460 bytes,
            // updates DownloadProgress and returns 0; the caller repeats until progress reaches
            // 100 and the file is assembled. The first call finds the folder and file, prepares
            // the device and reads the first packet. Later calls acknowledge the previous packet
            // and read the next one. The two-byte packet array is reused for the start request and
            // for the acknowledgements.
            byte[] packet = new byte[] { 0x00, 0x01 };
            byte[] buf = new byte[1460];
            const int max_packet_size = 1460;
            int progress = -1;

            // 1st check
            if (FolderNameBackUp == "" && FileNameBackUp == "")
            {
                // First call of a download: all counters restart, so progress and chunk numbering
                // begin at zero.
                totalrecvlen = 0;
                g_dircnt = -1;
                g_diridx = -1;
                g_filecnt = -1;
                g_fileidx = -1;
                totalpktcnt = 0;
                nowpktcnt = 0;
                DownloadProgress = 0;

                // Open TCP communication handler
                int retval = subfc.Switch_LWIP_HANDLER(skt, 1) ? 0 : (int)ARStatusCode.ErrCommunication;
                // Any error return during the first call leaves the download inactive, because the
                // backup names are set only at its end, so the next call starts over.
                if (retval != 0) return retval;

                // IoLogger folder name check
                if (AR_SdCard_GetFolderCount(skt, ref g_dircnt) < 0) return (int)ARStatusCode.ErrCommunication;
                // The first folder whose listed name occurs anywhere inside FolderName, ignoring
                // case, is chosen, so a listed name that is a substring of the request also
                // matches; "LOG1" matches a request for "LOG10" if it is listed first. With no
                // match the loop leaves g_diridx equal to g_dircnt, and that index is still used
                // for the file count.
                g_diridx = 0;
                for (; g_diridx < g_dircnt; g_diridx++)
                {
                    string fn = "";
                    if (AR_SdCard_GetFolderName(skt, g_diridx, ref fn) < 0) return (int)ARStatusCode.ErrCommunication;
                    if (FolderName.IndexOf(fn, StringComparison.OrdinalIgnoreCase) >= 0)
                        break;
                }

                // IoLogger filename check
                if (AR_SdCard_GetFileCount(skt, g_diridx, ref g_filecnt) < 0) return (int)ARStatusCode.ErrCommunication;
                // The shared name and size arrays are resized to the folder's file count before
                // the listing fills them.
                Array.Clear(filenames, 0, filenames.Length);
                Array.Clear(filesz, 0, filesz.Length);
                Array.Resize(ref filenames, g_filecnt);
                Array.Resize(ref filesz, g_filecnt);
                int remain = g_filecnt;
                int startidx = 0;
                // Pages come from AR_SdCard_GetFileNames. Its first pass only opens the listing
                // session and returns 0 with getcnt still 0, so the loop runs again without
                // advancing. Later passes copy getcnt entries to startidx. Each page must fit the
                // 60-slot arrays, and any error ends the loop early.
                while (remain > 0)
                {
                    string[] fname = new string[60];
                    uint[] fsize = new uint[60];
                    int getcnt = 0;

                    if (AR_SdCard_GetFileNames(skt, g_diridx, startidx, ref getcnt, ref fname, ref fsize) >= 0)
                    {
                        Array.Copy(fname, 0, filenames, startidx, getcnt);
                        Array.Copy(fsize, 0, filesz, startidx, getcnt);
                        Thread.Sleep(50);
                        remain -= getcnt;
                        startidx += getcnt;
                    }
                    else
                    {
                        break;
                    }
                }
                // File matching uses the same substring test against FileName as the folder
                // search; no match returns -2.
                g_fileidx = 0;
                for (; g_fileidx < g_filecnt; g_fileidx++)
                {
                    if (FileName.IndexOf(filenames[g_fileidx], StringComparison.OrdinalIgnoreCase) >= 0)
                        break;
                }
                if (g_fileidx == g_filecnt) return (int)ARStatusCode.ErrCommunication;

                // Packet Count Request
                if (!subfc.SetDownloadFile(skt, g_diridx, g_fileidx, FolderName, FileName)) return (int)ARStatusCode.ErrCommunication;
                // WaitforFile returns false after repeated empty replies or failed commands.
                if (!subfc.WaitforFile(skt)) return (int)ARStatusCode.ErrCommunication;

                // Switches packet counting on and stores the device's count in totalpktcnt. The
                // merge later joins exactly that many chunk files, so it must equal the number of
                // packets received.
                if (!subfc.DownloadPacketCount(skt, 1, ref totalpktcnt)) return (int)ARStatusCode.ErrCommunication;

                // launch tcp client for data
                string ip = ((IPEndPoint)skt.RemoteEndPoint).Address.ToString();
                // The data stream uses a second connection on port 51123 of the same device. It is
                // held in the static DataSkt until the download ends or the next one replaces it.
                if (DataSkt != null) DataSkt.Close();
                // Uses the command socket's remote address and the two-argument overload, so the
                // data socket skips the 0xD100 exchange but still goes through the reachability
                // probe. A failed connect leaves DataSkt null.
                DataSkt = AR_Connection_Create(ip, 51123);

                // send start packet, 1460
                packet[0] = 0x05;
                // Start request 0x05 0xB4, which is 1460 high byte first and equals
                // max_packet_size.
                packet[1] = 0xB4;
                subfc.Sock_send(DataSkt, packet, packet.Length);

                packet_recvlen = 0;
                // The first packet is read with a 5-second limit and saved as chunk 0, which also
                // clears any old temp folder.
                packet_recvlen = subfc.Sock_recv(DataSkt, ref buf, max_packet_size, 5000);

                subfc.SaveBinaryTmpFile(buf, packet_recvlen, FileName, nowpktcnt++);

                // Set only now, so a first call that fails above starts over on the next call.
                FolderNameBackUp = FolderName;
                // Recording the names marks the download active. Later calls only test that these
                // are non-empty and do not compare them with their arguments. FileName still names
                // the chunk files, so the same FileName must be passed on every call.
                FileNameBackUp = FileName;
            }
            else
            {
                // The acknowledgement echoes the previous read length low byte first, the opposite
                // order to the start request, so 1460 is sent as 0xB4 0x05.
                packet[0] = (byte)(packet_recvlen & 0x00ff);	// recv_len low
                packet[1] = (byte)((packet_recvlen & 0xff00) >> 8);	// recv_len high

                // ACK
                subfc.Sock_send(DataSkt, packet, packet.Length);

                // Requests the smaller of 1460 and the bytes still missing; a 3000-byte file is
                // read as 1460, 1460 and then 80.
                int leftsz = (int)(filesz[g_fileidx] - totalrecvlen);
                if (leftsz >= 1460)
                    leftsz = 1460;

                // Array.Resize gives buf exactly leftsz bytes, which is both the size of the read
                // request and the size written to the chunk file.
                Array.Resize(ref buf, leftsz);

                packet_recvlen = subfc.Sock_recv(DataSkt, ref buf, leftsz, 5000);

                subfc.SaveBinaryTmpFile(buf, buf.Length, FileName, nowpktcnt++);
            }

            Thread.Sleep(2);
            // Progress is an integer percentage of filesz[g_fileidx]. Continuing the 3000-byte
            // example: 1460 bytes give 48, 2920 give 97 and 3000 give 100, and the final step runs
            // only at exactly 100.
            totalrecvlen += (uint)packet_recvlen;
            progress = (int)((ulong)totalrecvlen * 100 / filesz[g_fileidx]);
            DownloadProgress = progress;

            // end of file download
            if (progress == 100)
            {
                // A missing SaveFilePath defaults to a folder named after FolderName under the
                // application base directory, and it must stay inside that directory. A missing
                // SaveFileName defaults to FileName.
                if (SaveFilePath == "" || SaveFilePath == null)
                {
                    SaveFilePath = AppDomain.CurrentDomain.BaseDirectory + FolderName;
                    CheckInsideFolder(AppDomain.CurrentDomain.BaseDirectory, SaveFilePath);
                }
                if (SaveFileName == "" || SaveFileName == null)
                    SaveFileName = FileName;

                // Combine tmp file
                subfc.SaveTmpFile2ARFile(SaveFilePath, SaveFileName, FileName, totalpktcnt);
                // The data socket closes after the merge. The counters are reset before the last
                // two exchanges, so a failure in DownloadPacketCount or in the switch-off returns
                // -2 with the file already saved and no download active.
                DataSkt.Close();

                /////// Initialize values ////////
                FolderNameBackUp = "";
                FileNameBackUp = "";

                totalrecvlen = 0;
                g_dircnt = -1;
                g_diridx = -1;
                g_filecnt = -1;
                g_fileidx = -1;
                totalpktcnt = 0;
                nowpktcnt = 0;
                /////// Initialize values ////////

                if (!subfc.DownloadPacketCount(skt, 0, ref totalpktcnt)) return (int)ARStatusCode.ErrCommunication;

                // Close TCP communication handler
                int retval = subfc.Switch_LWIP_HANDLER(skt, 0) ? 0 : (int)ARStatusCode.ErrCommunication;
                if (retval != 0) return retval;
            }

            return 0;
        }
        #endregion

        #region control triggermode function
        /// <summary>
        /// AR3/4-IoLogger의 TriggerMode Parameter 읽기
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="Prm">TriggerModeParameter</param>
        /// <returns>
        /// 0    : Success
        /// -1   : No support
        /// -2   : Error Communication
        /// </returns>
        public static int AR_TriggerMode_GetParameters(Socket skt, ref TriggerModeParameter Prm)
        {
            // Reads the whole settings block with 0xC002 and decodes it into Prm, using the layout
            // described at SendDevSettings. The channel count decides how many sensitivity words
            // are read and how rate index 0 is interpreted. Prm's arrays must be at least as large
            // as TriggerModeParameter(Chcnt) makes them. An empty reply returns 0 with Prm
            // unchanged.
            int Chcnt = AR_Device_GetChannelCount(skt);
            if (Chcnt < 0) return (int)ARStatusCode.ErrCommunication;

            bool ret = true;
            int datalen = 0;
            string retstr = "";
            int schedulegroup_cnt = 6;
            int schedule_cnt = 24;
            int total_schedulecnt = schedulegroup_cnt * schedule_cnt;
            // Sized for a full six-group schedule; Cmd_send_recv replaces the array with the
            // actual reply.
            ushort packetsz = (ushort)(24 + total_schedulecnt * 5 + 1);
            // scan count = 24, scan groups = 6
            byte[] buf = new byte[packetsz];
            int idx = 0;

            if (!subfc.Cmd_send_recv(skt, true, 0xC002, 0, null, 0, ref buf, ref datalen))
            {
                return ((int)ARStatusCode.ErrCommunication);
            }
            if (datalen > 0)
            {
                retstr = System.Text.Encoding.Default.GetString(buf);
                if (retstr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                if (retstr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1) return ((int)ARStatusCode.NoneSupportFunction);
                // Both the length word and the XOR checksum are verified before any field is
                // decoded.
                if ((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)) != datalen)
                {
                    return (int)(ARStatusCode.ErrCommunication);
                }
                else
                {
                    int checksum = 0;
                    for (int i = 0; i < datalen - 1; i++)
                        checksum ^= buf[i];

                    if (checksum != buf[datalen - 1])
                    {
                        return (int)(ARStatusCode.ErrCommunication);
                    }
                }
                if (ret)
                {
                    idx = 2;
                    Prm.CurrentMode = buf[idx];

                    idx = 3;
                    Prm.PushBtn_SamplingPeriod = (ushort)((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)));
                    // Rate index 0 reads as 125 on devices with three or more channels and as 200
                    // on those with fewer, and an unknown index leaves the field as it was. The DI
                    // and schedule rates below follow the same rule.
                    if (buf[idx + 2] == (byte)SamplingRateIdx.khz_125_200 && !(Chcnt < 3)) Prm.PushBtn_SamplingRate = 125;	// AR-3/4와 AR-1/2 샘플링주파수 다름
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_125_200 && Chcnt < 3) Prm.PushBtn_SamplingRate = 200;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_100) Prm.PushBtn_SamplingRate = 100;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_50) Prm.PushBtn_SamplingRate = 50;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_20) Prm.PushBtn_SamplingRate = 20;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_10) Prm.PushBtn_SamplingRate = 10;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_5) Prm.PushBtn_SamplingRate = 5;

                    idx = 6;
                    Prm.DI_SamplingPeriod = (ushort)((((buf[idx] << 8) & 0xff00) | (buf[idx + 1] & 0xff)));
                    if (buf[idx + 2] == (byte)SamplingRateIdx.khz_125_200 && !(Chcnt < 3)) Prm.DI_SamplingRate = 125;	// AR-3/4와 AR-1/2 샘플링주파수 다름
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_125_200 && Chcnt < 3) Prm.DI_SamplingRate = 200;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_100) Prm.DI_SamplingRate = 100;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_50) Prm.DI_SamplingRate = 50;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_20) Prm.DI_SamplingRate = 20;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_10) Prm.DI_SamplingRate = 10;
                    else if (buf[idx + 2] == (byte)SamplingRateIdx.khz_5) Prm.DI_SamplingRate = 5;

                    idx = 9;
                    // Reads Chcnt words from offset 9; a Chcnt of zero reads none.
                    for (int _ch = 0; _ch < Chcnt; _ch++)
                        Prm.Sensitivity_ch[_ch] = (ushort)((((buf[idx + _ch * 2] << 8) & 0xff00) | (buf[idx + 1 + _ch * 2] & 0xff)));

                    int total_schedulecnt_pergroup = 0;
                    int group_idx = 0;
                    for (int i = 0; i < schedulegroup_cnt; i++)
                    {
                        // Offsets mirror the encoder: group i's count byte follows i earlier count
                        // bytes and group_idx entries of five bytes, and its entries start right
                        // after it. Each entry is stored at group_idx + j, so the groups append to
                        // one flat list.
                        idx = 17 + group_idx * 5 + i;
                        total_schedulecnt_pergroup = buf[idx];

                        idx = 18 + group_idx * 5 + i;
                        for (int j = 0; j < total_schedulecnt_pergroup; j++)
                        {
                            {
                                // Bytes 13 and 30 become 1330, the inverse of the split in
                                // SendDevSettings.
                                Prm.Schedule_Timehhss[group_idx + j] = (ushort)(buf[idx] * 100 + buf[idx + 1]);
                                Prm.Schedule_SamplingPeriod[group_idx + j] = (ushort)((((buf[idx + 2] << 8) & 0xff00) | (buf[idx + 3] & 0xff)));

                                if (buf[idx + 4] == (byte)SamplingRateIdx.khz_125_200 && !(Chcnt < 3)) Prm.Schedule_SamplingRate[group_idx + j] = 125;	// AR-3/4와 AR-1/2 샘플링주파수 다름
                                else if (buf[idx + 4] == (byte)SamplingRateIdx.khz_125_200 && Chcnt < 3) Prm.Schedule_SamplingRate[group_idx + j] = 200;
                                else if (buf[idx + 4] == (byte)SamplingRateIdx.khz_100) Prm.Schedule_SamplingRate[group_idx + j] = 100;
                                else if (buf[idx + 4] == (byte)SamplingRateIdx.khz_50) Prm.Schedule_SamplingRate[group_idx + j] = 50;
                                else if (buf[idx + 4] == (byte)SamplingRateIdx.khz_20) Prm.Schedule_SamplingRate[group_idx + j] = 20;
                                else if (buf[idx + 4] == (byte)SamplingRateIdx.khz_10) Prm.Schedule_SamplingRate[group_idx + j] = 10;
                                else if (buf[idx + 4] == (byte)SamplingRateIdx.khz_5) Prm.Schedule_SamplingRate[group_idx + j] = 5;
                            }
                            idx += 5;
                        }
                        group_idx += total_schedulecnt_pergroup;
                    }

                    // Sum of all group counts, at most 6 × 24 = 144.
                    Prm.Schedule_Count = group_idx;
                }
            }
            return 0;
        }


        /// <summary>
        /// AR3/4-IoLogger의 TriggerMode CurrentMode Parameter 설정
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="Prm">TriggerModeParameter</param>
        /// <returns>
        /// 0	        Success
        /// -1	        No support
        /// -2	        Error Communication
        /// -3	        Error Parameter
        ///  More than one channel is enabled in the force TIR mode.
        /// </returns>
        public static int AR_TriggerMode_SetParameterCurrentMode(Socket skt, TriggerModeParameter Prm)
        {
            // Changes only the trigger mode: reads the current block, replaces CurrentMode and
            // writes the whole block back with SendDevSettings, so every other setting is sent
            // back as it was read. Any failure along the way returns -2, including a -1 from the
            // read.
            int Chcnt = AR_Device_GetChannelCount(skt);
            if (Chcnt < 0) return (int)ARStatusCode.ErrCommunication;

            // Sized by the channel count just read, so both the decoder and the encoder have room
            // for every channel.
            TriggerModeParameter ModeSetting = new TriggerModeParameter(Chcnt);

            #region Check current setting 
            if (AR_TriggerMode_GetParameters(skt, ref ModeSetting) < 0) return (int)ARStatusCode.ErrCommunication;

            ModeSetting.CurrentMode = Prm.CurrentMode;
            #endregion

            // Save Setting
            if (!subfc.SendDevSettings(skt, ModeSetting, Chcnt)) return (int)ARStatusCode.ErrCommunication;

            return 0;
        }


        /// <summary>
        /// AR3/4-IoLogger의 TriggerMode PushBtn Parameter 설정
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="Prm">TriggerModeParameter</param>
        /// <returns>
        /// 0	        Success
        /// -1	        No support
        /// -2	        Error Communication
        /// -3	        Error Parameter
        /// </returns>
        public static int AR_TriggerMode_SetParameterPushBtn(Socket skt, TriggerModeParameter Prm)
        {
            int Chcnt = AR_Device_GetChannelCount(skt);
            if (Chcnt < 0) return (int)ARStatusCode.ErrCommunication;

            TriggerModeParameter ModeSetting = new TriggerModeParameter(Chcnt);

            #region Check current setting 
            if (AR_TriggerMode_GetParameters(skt, ref ModeSetting) < 0) return (int)ARStatusCode.ErrCommunication;

            // Same read-modify-write as AR_TriggerMode_SetParameterCurrentMode, replacing only the
            // push-button rate and period. The rate must be 125, 200, 100, 50, 20, 10 or 5 to be
            // encoded as its own index.
            ModeSetting.PushBtn_SamplingRate = Prm.PushBtn_SamplingRate;
            ModeSetting.PushBtn_SamplingPeriod = Prm.PushBtn_SamplingPeriod;
            #endregion

            // Save Setting
            if (!subfc.SendDevSettings(skt, ModeSetting, Chcnt)) return (int)ARStatusCode.ErrCommunication;

            return 0;
        }

        /// <summary>
        /// AR3/4-IoLogger의 TriggerMode DI Parameter 설정
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="Prm">TriggerModeParameter</param>
        /// <returns>
        /// 0	        Success
        /// -1	        No support
        /// -2	        Error Communication
        /// -3	        Error Parameter
        /// </returns>
        public static int AR_TriggerMode_SetParameterDI(Socket skt, TriggerModeParameter Prm)
        {
            int Chcnt = AR_Device_GetChannelCount(skt);
            if (Chcnt < 0) return (int)ARStatusCode.ErrCommunication;

            TriggerModeParameter ModeSetting = new TriggerModeParameter(Chcnt);

            #region Check current setting 
            if (AR_TriggerMode_GetParameters(skt, ref ModeSetting) < 0) return (int)ARStatusCode.ErrCommunication;

            // Replaces only the DI rate and period before the whole block is written back; the
            // rate follows the same list of values as the push-button rate.
            ModeSetting.DI_SamplingRate = Prm.DI_SamplingRate;
            ModeSetting.DI_SamplingPeriod = Prm.DI_SamplingPeriod;
            #endregion

            // Save Setting
            if (!subfc.SendDevSettings(skt, ModeSetting, Chcnt)) return (int)ARStatusCode.ErrCommunication;

            return 0;
        }

        /// <summary>
        /// AR3/4-IoLogger의 TriggerMode Parameter 설정
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="Prm">TriggerModeParameter</param>
        /// <returns>
        /// 0	        Success
        /// -1	        No support
        /// -2	        Error Communication
        /// -3	        Error Parameter
        ///  More than one channel is enabled in the force TIR mode.
        /// </returns>
        public static int AR_TriggerMode_SetParameterSensitivity(Socket skt, TriggerModeParameter Prm)
        {
            int Chcnt = AR_Device_GetChannelCount(skt);
            if (Chcnt < 0) return (int)ARStatusCode.ErrCommunication;

            TriggerModeParameter ModeSetting = new TriggerModeParameter(Chcnt);

            #region Check current setting 
            if (AR_TriggerMode_GetParameters(skt, ref ModeSetting) < 0) return (int)ARStatusCode.ErrCommunication;

            // Copies the first Chcnt sensitivities from Prm, which must hold at least that many.
            for (int _ch = 0; _ch < Chcnt; _ch++)
                ModeSetting.Sensitivity_ch[_ch] = Prm.Sensitivity_ch[_ch];
            #endregion

            // Save Setting
            if (!subfc.SendDevSettings(skt, ModeSetting, Chcnt)) return (int)ARStatusCode.ErrCommunication;

            return 0;
        }

        /// <summary>
        /// AR3/4-IoLogger의 TriggerMode Parameter 설정
        /// </summary>
        /// <param name="skt">Socket handle</param>
        /// <param name="Prm">TriggerModeParameter</param>
        /// <returns>
        /// 0	        Success
        /// -1	        No support
        /// -2	        Error Communication
        /// -3	        Error Parameter
        /// </returns>
        public static int AR_TriggerMode_SetParameterSchedule(Socket skt, TriggerModeParameter Prm)
        {
            int Chcnt = AR_Device_GetChannelCount(skt);
            if (Chcnt < 0) return (int)ARStatusCode.ErrCommunication;

            TriggerModeParameter ModeSetting = new TriggerModeParameter(Chcnt);

            #region Check current setting 
            if (AR_TriggerMode_GetParameters(skt, ref ModeSetting) < 0) return (int)ARStatusCode.ErrCommunication;

            // Copies the caller's first Schedule_Count entries (0 to 144) into the freshly read
            // block, replacing the device's schedule entirely.
            ModeSetting.Schedule_Count = Prm.Schedule_Count;
            for (int idx = 0; idx < Prm.Schedule_Count; idx++)
            {
                ModeSetting.Schedule_SamplingPeriod[idx] = Prm.Schedule_SamplingPeriod[idx];
                ModeSetting.Schedule_SamplingRate[idx] = Prm.Schedule_SamplingRate[idx];
                ModeSetting.Schedule_Timehhss[idx] = Prm.Schedule_Timehhss[idx];
            }

            #endregion

            // Sorting Schedule Time
            for (int i = 0; i <= ModeSetting.Schedule_Count; i++)
            {
                // Bubble sort by time value, moving period and rate along with it; Schedule_Count
                // + 1 passes over adjacent pairs leave the list in ascending order.
                for (int j = 0; j < ModeSetting.Schedule_Count - 1; j++)
                {
                    if (ModeSetting.Schedule_Timehhss[j] > ModeSetting.Schedule_Timehhss[j + 1])
                    {
                        ushort tmp, tmp1, tmp2;
                        tmp = ModeSetting.Schedule_Timehhss[j];
                        tmp1 = ModeSetting.Schedule_SamplingPeriod[j];
                        tmp2 = ModeSetting.Schedule_SamplingRate[j];

                        ModeSetting.Schedule_Timehhss[j] = ModeSetting.Schedule_Timehhss[j + 1];
                        ModeSetting.Schedule_SamplingPeriod[j] = ModeSetting.Schedule_SamplingPeriod[j + 1];
                        ModeSetting.Schedule_SamplingRate[j] = ModeSetting.Schedule_SamplingRate[j + 1];

                        ModeSetting.Schedule_Timehhss[j + 1] = tmp;
                        ModeSetting.Schedule_SamplingPeriod[j + 1] = tmp1;
                        ModeSetting.Schedule_SamplingRate[j + 1] = tmp2;
                    }
                }
            }

            #region Check Schedule Period to more than 10minutes
            // After sorting, each pair of neighbouring times must be at least 10 minutes apart, or
            // -3 is returned before anything is sent. Example: 900 and 905 are 5 minutes apart and
            // fail, while 900 and 910 pass. Equal times give 0 minutes and also fail.
            double standminute = 10.0;

            for (int g = 0; g < Prm.Schedule_Count - 1; g++)
            {
                int hour1 = ModeSetting.Schedule_Timehhss[g] / 100;
                int minute1 = ModeSetting.Schedule_Timehhss[g] - hour1 * 100;
                // The value is split into value / 100 and the remainder and parsed as hours and
                // minutes. The first part must be 0 to 23 and the second 0 to 59, or
                // Convert.ToDateTime throws out of this method.
                DateTime time1 = Convert.ToDateTime(string.Format("{0:D2}:{1:D2}", hour1, minute1));

                int hour2 = ModeSetting.Schedule_Timehhss[g + 1] / 100;
                int minute2 = ModeSetting.Schedule_Timehhss[g + 1] - hour2 * 100;
                DateTime time2 = Convert.ToDateTime(string.Format("{0:D2}:{1:D2}", hour2, minute2));

                TimeSpan time;
                // Both times fall on the same day, so the absolute difference is taken whichever
                // comes first; after the sort, time2 is never earlier.
                if (DateTime.Compare(time1, time2) > 0)
                    time = new TimeSpan(time1.Ticks - time2.Ticks);
                else
                    time = new TimeSpan(time2.Ticks - time1.Ticks);

                if (time.TotalMinutes < standminute)
                    return (int)ARStatusCode.ErrParameter;
            }
            #endregion

            // Save Setting
            if (!subfc.SendDevSettings(skt, ModeSetting, Chcnt)) return (int)ARStatusCode.ErrCommunication;

            return 0;
        }
        #endregion
    }
}
