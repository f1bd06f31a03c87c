using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TorvoLor.Tests
{
    // 程序窗口与变送器替身：像 Program 那样建 Form1，在自己的 UI 线程上 Application.Run；
    // 替身由 stubs/radar-device.sh 起在 /dev/ttyUSB<进程号>（程序启动时读端口列表，所以先起替身）。
    public class FormFixture : IDisposable
    {
        /// <summary>
        /// The ttyUSB prefix matters because SerialPort.GetPortNames lists only ttyUSB and ttyACM
        /// names, so the form's port list shows this path. The process id keeps concurrent runs
        /// apart.
        /// </summary>
        public static readonly string Port = "/dev/ttyUSB" + Process.GetCurrentProcess().Id;
        public Form1 Form;
        Process device;
        string deviceOptions;
        readonly string root;

        public FormFixture()
        {
            root = AppDomain.CurrentDomain.BaseDirectory;
            // This walks up from the output folder to the project folder, where
            // stubs/radar-device.sh is found.
            while (!File.Exists(Path.Combine(root, "TorvoLor.csproj")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            StartDevice("");
            var ready = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                Form = new Form1();
                Form.Load += (s, e) => ready.Set();
                Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // The form gets up to 60 s to raise Load. The 500 ms afterwards lets the startup work
            // that follows Load run.
            Assert.True(ready.Wait(60000), "Form1 did not load");
            Thread.Sleep(500);
        }

        public void StartDevice(string options)
        {
            if (device != null && options == deviceOptions)
            {
                return;
            }
            StopDevice();
            deviceOptions = options;
            // Standard input is redirected so that Tell can send commands to the running script.
            device = Process.Start(new ProcessStartInfo("bash", Path.Combine(root, "stubs/radar-device.sh") + " --port " + Port + " --quiet " + options)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
            });
            // This waits up to 60 s for the script to create the port, then 300 ms more.
            for (int i = 0; i < 600 && !File.Exists(Port); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(File.Exists(Port), "the transmitter stand-in did not start");
            Thread.Sleep(300);
        }

        public void StopDevice()
        {
            if (device == null)
            {
                return;
            }
            Process.Start("kill", "-TERM " + device.Id).WaitForExit(10000);   // Mono 的无时限 WaitForExit 偶尔不返回
            device.WaitForExit(10000);
            for (int i = 0; i < 50 && File.Exists(Port); i++)
            {
                Thread.Sleep(100);
            }
            device = null;
        }

        // 替身运行中的命令："level 4.2"、"mute"、"unmute"
        public void Tell(string command)
        {
            device.StandardInput.WriteLine(command);
            Thread.Sleep(200);
        }

        public T Get<T>(string name)
        {
            // Static fields are read with a null target, and a name that is not a field fails with
            // a NullReferenceException.
            FieldInfo f = typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            return (T)f.GetValue(f.IsStatic ? null : Form);
        }

        public object Call(string method, params object[] args)
        {
            object result = null;
            Do(() => result = typeof(Form1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(Form, args));
            return result;
        }

        public void Do(Action action)
        {
            Form.Invoke(action);
        }

        public R On<R>(Func<R> func)
        {
            R result = default(R);
            Form.Invoke(new Action(() => result = func()));
            return result;
        }

        // 控件或工具栏项的文字
        public string Text(string name)
        {
            return On(() => Get<object>(name) is ToolStripItem ? Get<ToolStripItem>(name).Text : Get<Control>(name).Text);
        }

        public void SetText(string name, string text)
        {
            Do(() => Get<Control>(name).Text = text);
        }

        // 点按钮或菜单项，等它做完（页面按钮、连接按钮重新可用，MultiReadFlag 放下）
        public void Click(string name)
        {
            // Only a Control has CanSelect, so ToolStrip items are clicked without waiting.
            if (!(Get<object>(name) is ToolStripItem)) Clickable(name);
            Do(() =>
            {
                object c = Get<object>(name);
                if (c is ToolStripItem)
                {
                    ((ToolStripItem)c).PerformClick();
                }
                else
                {
                    ((Button)c).PerformClick();
                }
            });
            Settle();
        }

        // 按钮能点（可见且可用，PerformClick 才有作用）：前一步起的读取可能稍后才开始、才放开
        public void Clickable(string name)
        {
            Assert.True(WaitFor(() => Get<Control>(name).CanSelect), name + " cannot be clicked");
        }

        public void Settle()
        {
            // The first 400 ms let a read started by the click set MultiReadFlag before idleness
            // is judged.
            Thread.Sleep(400);
            int quiet = 0;
            // The form counts as settled after three idle checks in a row (about 300 ms), within
            // about 2 minutes at most. Any dialog that appears meanwhile fails the test.
            for (int i = 0; i < 1200 && quiet < 3; i++)
            {
                bool idle = On(() => !Get<bool>("MultiReadFlag") && Get<Button>("button1_quickSet").Enabled && Get<ToolStripButton>("Button_connect").Enabled);
                quiet = idle ? quiet + 1 : 0;
                Assert.Null(CloseDialog());
                Thread.Sleep(100);
            }
        }

        // 程序弹出的对话框（MessageBox）：按 answer（"Yes"/"No"）回答，null 为关掉；返回它的标题与正文，没有时返回 null
        public string CloseDialog(string answer = null)
        {
            return On(() =>
            {
                // Any open form other than Form1 is taken as the dialog.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o != Form);
                if (box == null)
                {
                    return null;
                }
                // Mono 的 MessageBox 把正文画出来，不放在控件里
                string text = box.Text + ": " + (box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) as string
                    ?? string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text)));
                if (answer == null)
                {
                    box.Close();
                }
                else
                {
                    // The & mnemonic markers are removed before matching, and First throws when no
                    // button has that text.
                    box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == answer).PerformClick();
                }
                return text;
            });
        }

        public bool WaitFor(Func<bool> condition, int ms = 15000)
        {
            // This makes ms / 100 checks; the default is 150 checks, each followed by 100 ms of
            // sleep. Each check also costs an Invoke, so the real wait can be longer than ms.
            for (int i = 0; i < ms / 100; i++)
            {
                if (On(condition))
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        // 从头连接：断开，换替身（脉冲 / 导波），菜单选 HART 或 RS-485，选端口，按“连接设备”
        public void Connect(bool hart, bool guided = false)
        {
            Disconnect();
            StartDevice(guided ? "--guided" : "");
            // The flag is cleared so that a 1 left by a guided run cannot carry over; connecting
            // sets it again from the device.
            Form1.radar_type_flag = 0;
            Click(hart ? "button_hart_enable" : "button_rs485_enable");
            Do(() => Get<ToolStripComboBox>("COM_ComboBox").Text = Port);
            Click("Button_connect");
            Assert.True(On(() => serialConnect.COM.IsOpen), "not connected");
        }

        public void Disconnect()
        {
            if (On(() => serialConnect.COM.IsOpen))
            {
                Click("Button_connect");
            }
        }

        public void Dispose()
        {
            StopDevice();
            // BeginInvoke does not wait for the UI thread. Closing the form ends Application.Run,
            // and that thread is a background thread in any case.
            Form.BeginInvoke(new Action(() => { serialConnect.COM.Close(); Form.Close(); }));
        }
    }

    [CollectionDefinition("Form")]
    public class FormCollection : ICollectionFixture<FormFixture>
    {
    }
}
