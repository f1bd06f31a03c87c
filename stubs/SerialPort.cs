// 替身：代替 System.IO.Ports.SerialPort（Mono 的 SerialPort 打不开伪终端——SetSignal 报 "Inappropriate ioctl
// for device"——也从不引发 DataReceived，而程序的整条接收路径 Com_DataRecived 靠它）。
// 只有程序用到的成员。用 libc 的 open/poll/read/write/close 打开设备（如 stubs/radar-device.sh 建的 /dev/ttyUSB0），
// 设为原始模式并清掉残留字节；后台线程 poll（50 ms 超时）读取，有字节等待时在该线程上引发 DataReceived。
// Close 先让读线程停下再关描述符，反复打开、关闭时旧线程不会读走之后的字节。
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace TorvoLor
{
    /// <summary>
    /// One Session object holds everything for a single open, and a null session field means the
    /// port is closed. Its Queue is both the lock and the Monitor signal between the reader thread
    /// and Read. Exited and ReaderCloses decide whether Close or the exiting reader closes the
    /// descriptor.
    /// </summary>
    public class SerialPort
    {
        /// <summary>
        /// The default here is /dev/ttyUSB0, while the library class defaults to COM1.
        /// </summary>
        public string PortName { get; set; } = "/dev/ttyUSB0";
        public int BaudRate { get; set; } = 9600;
        public Parity Parity { get; set; } = Parity.None;
        /// <summary>
        /// DataBits is never read, so the port always keeps the 8 data bits that cfmakeraw sets;
        /// the library class applies this value when it opens.
        /// </summary>
        public int DataBits { get; set; } = 8;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Encoding Encoding { get; set; } = Encoding.ASCII;
        public event SerialDataReceivedEventHandler DataReceived;

        // 每次 Open 一个会话：描述符、停止标志、接收队列、读线程只属于这一次打开
        class Session
        {
            public int Fd;
            public volatile bool Stop;
            public bool ReaderCloses, Exited;
            public readonly Queue<byte> Queue = new Queue<byte>();
            public Thread Reader;
        }
        volatile Session session;

        public bool IsOpen { get { return session != null; } }

        public int BytesToRead
        {
            get { Session s = Current(); lock (s.Queue) return s.Queue.Count; }
        }

        // 只列出用户会选的 USB 串口名（/dev/ttyS* 是本机真实 UART，会卡住或失败）
        public static string[] GetPortNames()
        {
            // Only ttyUSB and ttyACM entries are listed, whereas the library class on Linux also
            // lists ttyS devices.
            var names = new List<string>();
            try
            {
                foreach (string path in Directory.GetFileSystemEntries("/dev"))
                {
                    string name = Path.GetFileName(path);
                    if (name.StartsWith("ttyUSB") || name.StartsWith("ttyACM")) names.Add(path);
                }
            }
            catch (Exception) { }
            names.Sort(StringComparer.Ordinal);
            return names.ToArray();
        }

        public void Open()
        {
            if (session != null) throw new InvalidOperationException("The port is already open.");
            int fd = open(PortName, O_RDWR | O_NOCTTY | O_NONBLOCK);
            if (fd < 0) throw new IOException("Cannot open " + PortName + " (errno " + Marshal.GetLastWin32Error() + ")");
            SetRaw(fd);
            tcflush(fd, TCIOFLUSH);
            var s = new Session { Fd = fd };
            s.Reader = new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "SerialPort " + PortName };
            session = s;
            s.Reader.Start();
        }

        public void Close()
        {
            Session s = session;
            if (s == null) return;
            session = null;
            s.Stop = true;
            lock (s.Queue) Monitor.PulseAll(s.Queue);
            // 读线程退出后才关描述符；它若卡在事件处理里没能及时退出，就由它退出时自己关
            if (Thread.CurrentThread != s.Reader) s.Reader.Join(2000);
            lock (s.Queue)
            {
                if (!s.Exited) { s.ReaderCloses = true; return; }
            }
            close(s.Fd);
        }

        public int ReadByte()
        {
            byte[] one = new byte[1];
            Read(one, 0, 1);
            return one[0];
        }

        // 至少等到一个字节，返回已到的字节（最多 count 个）
        public int Read(byte[] buffer, int offset, int count)
        {
            Session s = Current();
            lock (s.Queue)
            {
                while (s.Queue.Count == 0)
                {
                    if (s.Stop) throw new InvalidOperationException("The port is closed.");
                    Monitor.Wait(s.Queue, 100);
                }
                int n = 0;
                while (n < count && s.Queue.Count > 0) buffer[offset + n++] = s.Queue.Dequeue();
                return n;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            Session s = Current();
            int done = 0;
            while (done < count)
            {
                byte[] rest = new byte[count - done];
                Array.Copy(buffer, offset + done, rest, 0, rest.Length);
                long n = (long)write(s.Fd, rest, (IntPtr)rest.Length);
                if (n > 0) { done += (int)n; continue; }
                int errno = Marshal.GetLastWin32Error();
                if (n < 0 && errno != EAGAIN && errno != EINTR) throw new IOException("Write to " + PortName + " failed (errno " + errno + ")");
                var p = new PollFd[] { new PollFd { fd = s.Fd, events = POLLOUT } };
                // A write that makes no progress for 1 s throws TimeoutException here, while the
                // library class's default WriteTimeout is infinite.
                if (poll(p, (UIntPtr)1u, 1000) == 0) throw new TimeoutException("Write to " + PortName + " timed out");
            }
        }

        Session Current()
        {
            Session s = session;
            if (s == null) throw new InvalidOperationException("The port is closed.");
            return s;
        }

        void ReadLoop(Session s)
        {
            byte[] buf = new byte[4096];
            var p = new PollFd[1];
            SerialDataReceivedEventArgs args = MakeArgs();
            while (!s.Stop)
            {
                p[0] = new PollFd { fd = s.Fd, events = POLLIN };
                int r = poll(p, (UIntPtr)1u, 50);
                if (s.Stop) break;
                if (r <= 0) continue;
                if ((p[0].revents & POLLIN) == 0) { Thread.Sleep(50); continue; }   // 对端挂断等：别空转
                long n = (long)read(s.Fd, buf, (IntPtr)buf.Length);
                if (n <= 0) { Thread.Sleep(10); continue; }
                lock (s.Queue)
                {
                    for (int i = 0; i < n; i++) s.Queue.Enqueue(buf[i]);
                    Monitor.PulseAll(s.Queue);
                }
                SerialDataReceivedEventHandler handler = DataReceived;
                if (handler == null || s.Stop) continue;
                lock (s.Queue) if (s.Queue.Count == 0) continue;
                try { handler(this, args); }
                catch (Exception e) { Console.Error.WriteLine("SerialPort DataReceived handler: " + e); }
            }
            lock (s.Queue)
            {
                s.Exited = true;
                if (s.ReaderCloses) close(s.Fd);
            }
        }

        // SerialDataReceivedEventArgs 的构造函数是 internal
        static SerialDataReceivedEventArgs MakeArgs()
        {
            try
            {
                return (SerialDataReceivedEventArgs)Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { SerialData.Chars }, null);
            }
            catch (Exception) { return null; }
        }

        // 原始模式、8 位数据、波特率与校验位（伪终端不理会后两者）；不是终端时什么也不做
        void SetRaw(int fd)
        {
            byte[] t = new byte[256];   // struct termios（Linux 上 60 字节），c_cflag 在偏移 8
            if (tcgetattr(fd, t) != 0) return;
            cfmakeraw(t);
            uint cflag = BitConverter.ToUInt32(t, 8) | CLOCAL | CREAD;
            cflag &= ~(PARENB | PARODD | CMSPAR | CSTOPB);
            if (Parity != Parity.None) cflag |= PARENB;
            if (Parity == Parity.Odd || Parity == Parity.Mark) cflag |= PARODD;
            if (Parity == Parity.Mark || Parity == Parity.Space) cflag |= CMSPAR;
            if (StopBits == StopBits.Two) cflag |= CSTOPB;
            Array.Copy(BitConverter.GetBytes(cflag), 0, t, 8, 4);
            uint speed = Speed(BaudRate);
            if (speed != 0) { cfsetispeed(t, speed); cfsetospeed(t, speed); }
            tcsetattr(fd, 0, t);
        }

        static uint Speed(int baud)
        {
            switch (baud)
            {
                case 1200: return 9; case 2400: return 11; case 4800: return 12; case 9600: return 13;
                case 19200: return 14; case 38400: return 15; case 57600: return 0x1001; case 115200: return 0x1002;
                default: return 0;
            }
        }

        const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800, TCIOFLUSH = 2, EAGAIN = 11, EINTR = 4;
        const short POLLIN = 1, POLLOUT = 4;
        const uint CSTOPB = 0x40, CREAD = 0x80, PARENB = 0x100, PARODD = 0x200, CLOCAL = 0x800, CMSPAR = 0x40000000;

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern int poll([In, Out] PollFd[] fds, UIntPtr nfds, int timeout);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int cfsetispeed(byte[] termios, uint speed);
        [DllImport("libc")] static extern int cfsetospeed(byte[] termios, uint speed);
        [DllImport("libc")] static extern int tcflush(int fd, int queue);
    }
}
