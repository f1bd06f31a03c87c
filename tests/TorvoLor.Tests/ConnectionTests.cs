using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TorvoLor.Tests
{
    // 连接：HART、RS-485、自动连接、取消与重连、轮询显示测量值、设备不再应答时关闭端口，以及接收路径的规则
    [Collection("Form")]
    public class ConnectionTests
    {
        readonly FormFixture f;
        public ConnectionTests(FormFixture fixture) { f = fixture; }

        // 替身物位 3.5 m，默认量程 0..10 m：距离 6.5 m，35 %，9.6 mA
        void AssertPolledValues()
        {
            // The quick-set page starts the polling, and the first values may take up to 20 s. The
            // expected current follows from the percentage: 4 + 16 × 0.35 = 9.6 mA. The distance
            // is 10 − 3.5 = 6.5 m.
            f.Click("button1_quickSet");
            Assert.True(f.WaitFor(() => f.Text("Label_levelValue").StartsWith("3.5000") && f.Text("Label_currentValue").StartsWith("9.6000"), 20000),
                f.Text("Label_levelValue") + " " + f.Text("Label_currentValue"));
            Assert.True(f.WaitFor(() => f.Text("Label_percentValue").StartsWith("35.0000") && f.Text("Label_diatanceValue").StartsWith("6.5000")),
                f.Text("Label_percentValue") + " " + f.Text("Label_diatanceValue"));
        }

        [Fact]
        public void HartConnectReadsTheIdentityAndPollsTheMeasuredValues()
        {
            f.Connect(hart: true);
            Assert.Equal(0, Form1.radar_type_flag);
            Assert.Equal(0x25, Form1.hart.data_pulse.Device_Type_ID0);
            AssertPolledValues();
        }

        [Fact]
        public void HartConnectToAGuidedDeviceBringsUpTheGuidedPages()
        {
            f.Connect(hart: true, guided: true);
            Assert.Equal(1, Form1.radar_type_flag);
            f.Click("button2_basicSet");
            Control page = f.Get<Control>("groupBox2_basicSet_guide");
            // The control belongs to the UI thread, so its Location is read through f.On.
            Assert.Equal(new System.Drawing.Point(138, 30), f.On(() => page.Location));
        }

        [Fact]
        public void Rs485ConnectFindsTheDeviceAndPollsTheMeasuredValues()
        {
            f.Connect(hart: false);
            AssertPolledValues();
        }

        // 每次打开端口只挂一个接收处理：反复连接（RS-485 扫描、HART）后仍只一个，应答只处理一次
        [Fact]
        public void ReconnectingKeepsOneReceiveHandlerOnThePort()
        {
            // A field-like event keeps its handlers in a private field of the same name, and the
            // length of the invocation list counts the handlers that are subscribed.
            var field = serialConnect.COM.GetType().GetField("DataReceived", BindingFlags.NonPublic | BindingFlags.Instance);
            f.Connect(hart: false);
            f.Connect(hart: false);
            f.Connect(hart: true);
            Assert.Equal(1, f.On(() => ((Delegate)field.GetValue(serialConnect.COM)).GetInvocationList().Length));
        }

        // 设备拔掉（替身停了）后下载：写端口出错只提示，之后写标志放下（不再吞掉下一帧）
        [Fact]
        public void AFailedPortWriteIsReportedAndReleasesTheWriteFlag()
        {
            f.Connect(hart: false);
            f.Click("button1_quickSet");
            f.StopDevice();
            // BeginInvoke is used because the download shows modal message boxes, and only this
            // thread closes them. A blocking Invoke would wait forever.
            f.Do(() => f.Form.BeginInvoke(new Action(() => f.Get<Button>("button_groupbox1_1_download").PerformClick())));
            // 提示框正文带异常的调用栈：等到写指令那一处的提示，且下载做完
            var dialogs = new List<string>();
            Func<bool> idle = () => f.On(() => !f.Get<bool>("MultiReadFlag") && f.Get<Button>("button_groupbox1_1_download").Enabled);
            // This runs for up to 300 rounds of 100 ms (about 30 s). Each round closes whatever
            // dialog is open and keeps its text. The loop stops once the write-failure dialog has
            // appeared and the form is idle.
            for (int i = 0; i < 300 && !(dialogs.Any(d => d.Contains("ModifyBufferSendFunction")) && idle()); i++)
            {
                string text = f.CloseDialog();
                if (text != null) dialogs.Add(text);
                Thread.Sleep(100);
            }
            Assert.Contains(dialogs, d => d.Contains("ModifyBufferSendFunction"));
            Assert.True(idle());
            // If ModifyBufferFlag were left set, the next received frame would be swallowed.
            Assert.False(f.On(() => f.Get<serialConnect>("serialconnect").ModifyBufferFlag));
            // 轮询照样报错，直到约 10 s 没有应答关掉端口
            for (int i = 0; i < 300 && f.On(() => serialConnect.COM.IsOpen); i++)
            {
                f.CloseDialog();
                Thread.Sleep(100);
            }
            // One more dialog may still arrive just after the port closes, so the test waits and
            // closes it.
            Thread.Sleep(500);
            f.CloseDialog();
            Assert.False(f.On(() => serialConnect.COM.IsOpen));
        }

        [Fact]
        public void AutoconnectScansTheRs485PortsAndFindsTheDevice()
        {
            f.Disconnect();
            f.StartDevice("");
            f.Click("button_rs485_enable");
            f.Click("Button_Autoconnect");
            Assert.True(f.On(() => serialConnect.COM.IsOpen));
            Assert.Equal(FormFixture.Port, f.On(() => serialConnect.COM.PortName));
        }

        [Fact]
        public void PortChoiceIsSavedInTheConfigFile()
        {
            f.Disconnect();
            string ini = Application.StartupPath + "\\RAYDAR_CFG.ini";   // 与程序同一写法
            f.Click("button_hart_enable");
            Assert.Equal(1, Form1.com_port_flag);
            // The first line of the ini file holds com_port_flag: 1 for HART, 0 for RS-485.
            Assert.Equal("1", File.ReadAllLines(ini)[0].Trim());
            f.Click("button_rs485_enable");
            Assert.Equal(0, Form1.com_port_flag);
            Assert.Equal("0", File.ReadAllLines(ini)[0].Trim());
        }

        [Fact]
        public void CancelStopsTheScanAndReconnectConnects()
        {
            f.Disconnect();
            f.StopDevice();
            f.Click("button_rs485_enable");
            // 没有设备时扫描走完所有波特率与校验位；扫描中按“取消”就停下，端口关着
            f.Do(() => f.Get<ToolStripButton>("Button_Autoconnect").PerformClick());
            Thread.Sleep(1000);
            f.Do(() => f.Get<Button>("button_connect_cancel").PerformClick());
            f.Settle();
            Assert.False(f.On(() => serialConnect.COM.IsOpen));
            Assert.Equal("重新连接", f.Text("button_connect_cancel"));
            // 设备回来后按“重新连接”
            f.StartDevice("");
            f.Do(() => f.Get<Button>("button_connect_cancel").PerformClick());
            f.Settle();
            Assert.True(f.On(() => serialConnect.COM.IsOpen));
        }

        [Fact]
        public void PortIsClosedWhenTheDeviceStopsAnswering()
        {
            f.Connect(hart: false);
            f.Tell("mute");
            Assert.True(f.WaitFor(() => !serialConnect.COM.IsOpen, 30000));
            f.Tell("unmute");
        }

        // 接收路径：自己的伪终端对，测试写设备那端，HART 接收状态机取帧
        [Fact]
        public void HartReceiverTakesOnlyFramesAfterFivePreamblesWithAGoodChecksum()
        {
            f.Disconnect();
            // The process id in the link names keeps parallel runs from sharing a pty.
            string rx = "/tmp/torvolor-rx" + Process.GetCurrentProcess().Id, tx = "/tmp/torvolor-tx" + Process.GetCurrentProcess().Id;
            // socat links two raw, non-echoing ptys: the form opens rx, and the test writes to tx
            // as the device.
            var socat = Process.Start("socat", "pty,raw,echo=0,link=" + rx + " pty,raw,echo=0,link=" + tx);
            try
            {
                // This waits up to 30 s for socat to create both links.
                for (int i = 0; i < 300 && !(File.Exists(rx) && File.Exists(tx)); i++) Thread.Sleep(100);
                // Com_DataRecived is private, so it is bound to the form by name and subscribed by
                // hand in place of the form's own connect path.
                var handler = (System.IO.Ports.SerialDataReceivedEventHandler)Delegate.CreateDelegate(typeof(System.IO.Ports.SerialDataReceivedEventHandler), f.Form, "Com_DataRecived");
                var multiRead = typeof(Form1).GetField("MultiReadFlag", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var sc = f.Get<serialConnect>("serialconnect");
                f.Do(() =>
                {
                    // com_port_flag 1 selects the HART receive handling.
                    Form1.com_port_flag = 1;
                    serialConnect.COM.PortName = rx;
                    serialConnect.COM.Open();
                    serialConnect.COM.DataReceived += handler;
                    multiRead.SetValue(f.Form, true);
                });
                using (var device = new FileStream(tx, FileMode.Open, FileAccess.Write))
                {
                    Func<string, byte[]> receive = hex =>
                    {
                        // The HART receiver state and the buffer are cleared before each frame, so
                        // a partial frame from the previous case cannot complete this one.
                        f.Do(() => { Form1.hart.com.rcv_sign = 0; Form1.hart.com.rcv_index = 0; sc.currentReciveBuffer = new byte[0]; });
                        byte[] frame = hex.Split(' ').Select(x => Convert.ToByte(x, 16)).ToArray();
                        device.Write(frame, 0, frame.Length);
                        device.Flush();
                        // The 500 ms gives the reader thread time to poll and run the handler.
                        Thread.Sleep(500);
                        // A result is returned only when rcv_sign shows that a full frame was
                        // taken; otherwise it is null.
                        return f.On(() => Form1.hart.com.rcv_sign == 1 ? sc.currentReciveBuffer : null);
                    };
                    const string longReply = "86 25 3F 01 02 03 01 07 00 00 2D 40 60 00 00 97";
                    const string shortReply = "06 80 00 18 00 00 FE E5 3F 05 07 01 01 00 00 01 02 03 05 00 00 00 00 60 1A 60 1A 00 BD";
                    Assert.Null(receive("FF FF FF FF " + longReply));                       // 四个前导符不够
                    // The longReply has 16 bytes, so five preambles plus the frame give 21 bytes,
                    // and the stored buffer keeps the five preambles.
                    Assert.Equal(21, receive("FF FF FF FF FF " + longReply).Length);        // 长帧 0x86
                    Assert.Equal(3.5f, new bufferTransfer().Hart_ByteArrayToFloat(sc.currentReciveBuffer, 16));
                    // With seven preambles the result is still 21, so the buffer always starts
                    // with exactly five.
                    Assert.Equal(21, receive("FF FF FF FF FF FF FF " + longReply).Length);  // 多出的前导符跳过
                    // The shortReply has 29 bytes, and 5 + 29 = 34.
                    Assert.Equal(34, receive("FF FF FF FF FF " + shortReply).Length);       // 短帧 0x06
                    // Changing the last byte from 97 to 96 breaks the checksum, so no frame is
                    // taken.
                    Assert.Null(receive("FF FF FF FF FF " + longReply.Replace("97", "96"))); // 校验错
                    Assert.Empty(f.On(() => sc.currentReciveBuffer));
                }
                // The handler is removed and MultiReadFlag is cleared, so later tests see the form
                // as it was.
                f.Do(() => { serialConnect.COM.DataReceived -= handler; serialConnect.COM.Close(); multiRead.SetValue(f.Form, false); });
            }
            finally
            {
                socat.Kill();   // SIGKILL：socat 来不及删链接
                File.Delete(rx);
                File.Delete(tx);
            }
        }
    }
}
