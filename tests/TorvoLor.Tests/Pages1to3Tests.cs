/*
 * These tests drive pages 1 to 3 of the main form the way a user would. They type into boxes and
 * fire each box's key handlers through reflection, press buttons, close the message boxes that
 * appear, and then clear the boxes and read back what the device returns. Most tests run once over
 * HART and once over RS-485. The guided-wave tests connect the guided device and switch to the
 * engineer role first. Clicks and key handlers that may open a dialog are posted with BeginInvoke,
 * and the test then polls to close that dialog, so a modal box does not stall the test. Muting the
 * device, forced current and curve refresh are undone in finally blocks, which leaves the form as
 * the next test expects.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TorvoLor.Tests
{
    // 第 1–3 页（快速设置、基本设置、系统）：写进替身、清掉、读回
    [Collection("Form")]
    public class Pages1to3Tests
    {
        readonly FormFixture f;
        public Pages1to3Tests(FormFixture fixture) { f = fixture; }

        // 像用户那样输入：改文字，再触发该框的 KeyUp 检查（有的话）；检查弹出的对话框文字返回（没有为 null）
        void Type(string name, string text)
        {
            // Type adds one rule to Typed: the text must pass the box's own check, and any dialog
            // fails the test.
            Assert.Null(Typed(name, text));
        }

        string Typed(string name, string text)
        {
            // The text is set before the handler runs, so the KeyUp check sees the new value and
            // not the old one.
            f.SetText(name, text);
            // The handlers are private instance methods named after the box plus _KeyUp, so
            // reflection finds them. A box without one is only filled, but the dialog check still
            // runs.
            MethodInfo m = typeof(Form1).GetMethod(name + "_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
            // The handler gets a null sender and a D1 key and is posted with BeginInvoke. A
            // message box it opens then waits on the UI thread while this thread goes on to close
            // it.
            if (m != null) f.Form.BeginInvoke(new Action(() => m.Invoke(f.Form, new object[] { null, new KeyEventArgs(Keys.D1) })));
            // The handler gets a fixed 100 ms to run and open its dialog before the check. A
            // dialog that opens later than that is not seen here.
            Thread.Sleep(100);
            return f.CloseDialog();
        }

        // 点按钮，等程序弹出的提示框，关掉它，返回它的标题与文字
        string ClickToDialog(string name)
        {
            f.Clickable(name);
            // The click is posted instead of run in place, because the click handler blocks inside
            // its message box until the loop below closes it.
            f.Do(() => f.Form.BeginInvoke(new Action(() => f.Get<Button>(name).PerformClick())));
            string text = null;
            // The loop polls every 100 ms, up to 100 times, so a dialog has about 10 s to appear.
            // If none does, text stays null and null is returned.
            for (int i = 0; i < 100 && text == null; i++) { Thread.Sleep(100); text = f.CloseDialog(); }
            // Settle runs only after the dialog is closed, because the click handler resumes from
            // its message box only then.
            f.Settle();
            return text;
        }

        // 在框里按键（回车、增减键），等程序弹出的提示框，关掉它，返回它的标题与文字
        string KeyToDialog(string name, char key)
        {
            // The form must have a private handler named after the box plus _KeyPress. The key
            // char is passed as typed, for example (char)13 for Enter.
            MethodInfo m = typeof(Form1).GetMethod(name + "_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            f.Form.BeginInvoke(new Action(() => m.Invoke(f.Form, new object[] { null, new KeyPressEventArgs(key) })));
            string text = null;
            for (int i = 0; i < 100 && text == null; i++) { Thread.Sleep(100); text = f.CloseDialog(); }
            return text;
        }

        // 开始刷新曲线：按“开始”，等读完虚假回波与阈值
        void StartCurve()
        {
            f.Click("button_groupbox1_1_refresh");
            // The wait ends only when autoReadCurveBufferFlag is set and MultiReadFlag is cleared,
            // which together mark that the reads done at start are over. Up to 60 s is allowed.
            Assert.True(f.WaitFor(() => f.Get<bool>("autoReadCurveBufferFlag") && !f.Get<bool>("MultiReadFlag"), 60000));
        }

        /// <summary>
        /// Blanking the boxes makes a later readback observable, since only a value from the device
        /// can fill them again.
        /// </summary>
        void Clear(params string[] names) { foreach (string n in names) f.SetText(n, ""); }

        /// <summary>
        /// float.Parse throws on text that is not a number, so a box the device failed to fill
        /// fails the test at this call.
        /// </summary>
        float Num(string name) { return float.Parse(f.Text(name)); }

        // 框里是不完整的数（如 "."，KeyUp 检查放过）时按钮：弹出“输入数据格式有误”，不发，页面与按钮照常可用
        void RejectsPartialNumber(string box, string button)
        {
            // A lone dot passes the KeyUp check (Type asserts that no dialog appeared), so only
            // the button's own parsing can catch it.
            Type(box, ".");
            string text = ClickToDialog(button);
            // The message may be in Chinese or English; the box name and the dialog text go into
            // the failure message.
            Assert.True(text != null && (text.Contains("输入数据格式有误") || text.Contains("number format")), box + ": " + text);
            // Afterwards nothing may stay locked: the button and the page 1 button must be
            // enabled, and no multi-item read may still be in progress.
            Assert.True(f.On(() => f.Get<Button>(button).Enabled && f.Get<Button>("button1_quickSet").Enabled && !f.Get<bool>("MultiReadFlag")), box);
        }

        [Fact]
        public void QuickSetupRangeIsWrittenAndReadBack()
        {
            // Each round trip runs over HART and then over RS-485. Some values differ per link, so
            // the second pass cannot succeed on a value left by the first.
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button1_quickSet");
                RoundTrip("button_groupbox1_1_download", "button_groupbox1_1_upload",
                    new[] { "textBox_adjustmentmin_value", "textBox_adjustmentmax_value" }, new[] { hart ? "1.5" : "2.5", hart ? "8.25" : "9.25" });
            }
        }

        // RS-485 读回时设备不应答（替身静默）：框里留着输入的值和“已改”色，上一帧不当读回值显示，更不标为已确认
        [Fact]
        public void Rs485ReadBackWithoutAReplyLeavesTheTypedValuesUnconfirmed()
        {
            f.Connect(hart: false);
            f.Click("button1_quickSet");
            Type("textBox_adjustmentmin_value", "2.5");
            Type("textBox_adjustmentmax_value", "9.75");
            Silently("button_groupbox1_1_download");   // 浮点：先写的量程上限没有应答
            // The upper range bound was the write that lost its reply, so its box must still hold
            // the typed 9.75.
            Assert.Equal("9.75", f.Text("textBox_adjustmentmax_value"));
            Assert.Equal(SystemColors.Highlight, f.On(() => f.Get<Control>("textBox_adjustmentmax_value").BackColor));
            // The lower bound is written after the unanswered item, so it must come back as the
            // device value 2.5.
            Assert.Equal(2.5f, Num("textBox_adjustmentmin_value"));   // 之后的照常写入、读回
            // 第 1 页“上传”没有应答：提示读取失败，缓冲里上一帧不当读回值显示
            f.Click("button_groupbox1_1_upload");
            // A new value is typed so that an earlier frame shown as readback would visibly
            // replace 8.5.
            Type("textBox_adjustmentmax_value", "8.5");
            // Mute and unmute are paired in try/finally, so a failing assertion still leaves the
            // device answering for the steps and tests that follow.
            f.Tell("mute");
            try
            {
                Assert.Contains("信息获取失败", ClickToDialog("button_groupbox1_1_upload"));
            }
            finally
            {
                f.Tell("unmute");
            }
            // 8.5 still being in the box shows that nothing from the failed read reached it.
            Assert.Equal("8.5", f.Text("textBox_adjustmentmax_value"));

            f.Click("button2_basicSet");
            Type("textBox_maxdeadzone_value", "0.3");
            Type("textBox_mindeadzone_value", "1.75");
            Type("textBox_damping_value", "5");
            Silently("button_groupbox2_download");   // 整数：先写的阻尼没有应答
            // Like the range bound above, the integer damping box keeps the typed value because
            // its write got no reply.
            Assert.Equal("5", f.Text("textBox_damping_value"));
            Assert.Equal(SystemColors.Highlight, f.On(() => f.Get<Control>("textBox_damping_value").BackColor));
        }

        // 替身静默时按下按钮，第一项发完（读回已超时、进度条走到 2）就恢复应答
        void Silently(string button)
        {
            // The progress bar counts the items being written, so its value tells which write is
            // in flight.
            var bar = f.Get<ProgressBar>("progressBar_SetingParameter");
            f.Tell("mute");
            try
            {
                f.Do(() => f.Form.BeginInvoke(new Action(() => f.Get<Button>(button).PerformClick())));
                // A value of 1 means the first item is being sent.
                Assert.True(f.WaitFor(() => bar.Value == 1, 20000));
                // Reaching 2 means the first item's readback timed out and the next item started.
                // Replies resume only then, so only the first item goes unanswered. Each wait
                // allows 20 s.
                Assert.True(f.WaitFor(() => bar.Value >= 2, 20000));
            }
            finally
            {
                f.Tell("unmute");
            }
            f.Settle();
        }

        [Fact]
        public void PulseBasicSetupIsWrittenAndReadBack()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button2_basicSet");
                // Dielectric index 4 is nonzero, so RoundTrip's reset to index 0 shows whether the
                // upload restored it.
                RoundTrip("button_groupbox2_download", "button_groupbox2_upload",
                    new[] { "textBox_damping_value", "textBox_maxdeadzone_value", "textBox_mindeadzone_value", "textBox_changespeed_value", "textBox_falseechoinc_value" },
                    new[] { "3", "0.3", hart ? "1.25" : "1.75", "2.5", "7" },
                    new[] { "comboBox_dielectricconstant_value" }, new[] { 4 });
            }
        }

        [Fact]
        public void PulseWaveParametersAreWrittenAndReadBack()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button3_System");
                // Logic-select index 2 is nonzero for the same reason, so the reset before upload
                // can be told apart from a real readback.
                RoundTrip("button_groupbox3_1_download", "button_groupbox3_1_upload",
                    new[] { "textBox_superiority_value", "textBox_confirmtime_value", "textBox_minresolution_value", "textBox_following_value" },
                    new[] { "1.5", "2.5", "0.75", hart ? "4.5" : "5.5" },
                    new[] { "comboBox_logicselect_value" }, new[] { 2 });
            }
        }

        [Fact]
        public void PulseZeroAndScaleAreWrittenAndReadBack()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button3_System");
                RoundTrip("button_groupbox3_3_download", "button_groupbox3_3_upload",
                    new[] { "textBox_zero_value", "textBox_scale_value" }, new[] { hart ? "0.25" : "0.5", "1.125" });
            }
        }

        // 两点距离校准：k = (测量 + 零点) / 比例，新比例 = Δ实际 / Δk，新零点 = Δ实际·k1/Δk − 实际1
        [Fact]
        public void PulseTwoPointDistanceCalibrationWritesTheNewZeroAndScale()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button3_System");
                // Zero 0 and scale 1 are written first, so k = (measured + 0) / 1 and the points
                // give k1 = 2 and k2 = 8.
                Type("textBox_zero_value", "0");
                Type("textBox_scale_value", "1");
                f.Click("button_groupbox3_3_download");
                Type("textBox_distancecalibration_real1_value", "2.5");
                Type("textBox_distancecalibration_real2_value", "9.5");
                Type("textBox_distancecalibration_measure1_value", "2");
                Type("textBox_distancecalibration_measure2_value", "8");
                f.Click("button_groupbox3_4_calibration");
                // Δreal = 9.5 − 2.5 = 7 and Δk = 8 − 2 = 6, so the new scale is 7/6 ≈ 1.1667 and
                // the new zero is 7·2/6 − 2.5 ≈ −0.1667. Both are compared to 3 decimals.
                Assert.Equal(7f / 6f, Num("textBox_scale_value"), 3);
                Assert.Equal(7f * 2f / 6f - 2.5f, Num("textBox_zero_value"), 3);
                // 点框不完整：提示，不校准；两点相同（0/0）：不校准，零点、比例保持，替身里仍是上面的值
                RejectsPartialNumber("textBox_distancecalibration_measure2_value", "button_groupbox3_4_calibration");
                // Point 2 now equals point 1 (2.5 real at 2 measured), so Δreal = Δk = 0.
                Type("textBox_distancecalibration_real2_value", "2.5");
                Type("textBox_distancecalibration_measure2_value", "2");
                f.Click("button_groupbox3_4_calibration");
                Assert.Equal(7f / 6f, Num("textBox_scale_value"), 3);
                Assert.Equal(7f * 2f / 6f - 2.5f, Num("textBox_zero_value"), 3);
                // Clearing the boxes and uploading proves the calibration result was written to
                // the device and not only shown in the boxes.
                Clear("textBox_zero_value", "textBox_scale_value");
                f.Click("button_groupbox3_3_upload");
                Assert.Equal(7f / 6f, Num("textBox_scale_value"), 3);
                Assert.Equal(7f * 2f / 6f - 2.5f, Num("textBox_zero_value"), 3);
            }
        }

        T Field<T>(string name) { return f.On(() => f.Get<T>(name)); }

        void Role(string item) { f.Click(item); }   // toolStripMenuItem23/24/25 = 用户/工程师/专家

        // 第 1 页“开始”：替身的回波曲线画在 chart1 上，回波表、幅度、分辨随 timer1 刷新；再按一次停止
        [Fact]
        public void EchoCurveStartDrawsTheCurveAndEchoTableAndStopEndsIt()
        {
            // The three set-ups are HART pulse, HART guided and RS-485 pulse. The muted branch
            // below runs only for RS-485.
            foreach (var (hart, guided) in new[] { (true, false), (true, true), (false, false) })
            {
                f.Connect(hart, guided);
                f.Click("button1_quickSet");
                f.Do(() => f.Get<CheckBox>("checkBox_modifyechoCurve").Checked = false);
                // Both labels are blanked, so the wait below passes only once the timer has
                // written fresh values into them.
                f.Do(() => { f.Get<Label>("label_line1_1").Text = ""; f.Get<Label>("label_amplitude_value").Text = ""; });
                StartCurve();
                Assert.Equal("停止", f.Text("button_groupbox1_1_refresh"));
                var chart = f.Get<System.Windows.Forms.DataVisualization.Charting.Chart>("chart1");
                // 物位 3.5 m、量程下限 10 m：回波在距离 6.5 m，幅度约 2.6 V（导波不显示幅度、分辨）
                Assert.True(f.WaitFor(() => chart.Series[0].Points.Count == 100 && chart.Series[0].Points.Max(p => p.Y) > 2.0
                    && f.Get<Label>("label_line1_1").Text.EndsWith("m") && (guided || f.Get<Label>("label_amplitude_value").Text.EndsWith("V")), 20000),
                    hart + " " + guided + ": " + f.Text("label_line1_1") + " " + f.Text("label_amplitude_value"));
                // A second click on the same button stops the refresh, and the button text changes
                // back.
                f.Click("button_groupbox1_1_refresh");
                Assert.Equal("开始", f.Text("button_groupbox1_1_refresh"));
                Assert.False(Field<bool>("autoReadCurveBufferFlag"));
                if (!hart)
                {
                    // 替身不应答：打开第 1 页提示读取失败，不解码上次的应答（量程读 (50, 4)）；
                    // 刷新曲线走完、放开页面，阈值与虚假回波保留上次读到的
                    f.Click("button_groupbox1_1_upload");
                    // Threshold and false echo are captured now so the muted reads at start can be
                    // shown to leave them unchanged.
                    float threshold = Field<float>("threshold");
                    byte[] falseEcho = Field<byte[]>("falseEchoCurveBuffer");
                    f.Tell("mute");
                    try
                    {
                        Assert.Contains("信息获取失败", ClickToDialog("button1_quickSet"));
                        StartCurve();
                        Assert.Equal(threshold, Field<float>("threshold"));
                        Assert.Equal(falseEcho, Field<byte[]>("falseEchoCurveBuffer"));
                    }
                    finally
                    {
                        f.Tell("unmute");
                        // StopAutoReadCruve is called in finally, because the refresh started
                        // while muted must not keep running into the next pass or test.
                        f.Call("StopAutoReadCruve");
                    }
                }
            }
        }

        // 波位“修改”（脉冲）：阈值、显示范围、新建与更改虚假回波写进替身，下一次“开始”读回；默认显示回到量程
        [Fact]
        public void PulseAxisPositionModifyWritesThresholdRangeAndFalseEcho()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button1_quickSet");
                var check = f.Get<CheckBox>("checkBox_modifyechoCurve");
                var combo = f.Get<ComboBox>("comboBox_axisposition_value");
                // Unchecking and then checking guarantees a real state change, so the check box
                // handler runs and enables the axis-position group asserted next.
                f.Do(() => check.Checked = false);
                f.Do(() => check.Checked = true);
                Assert.True(f.On(() => f.Get<Control>("groupBox1_1_axisposition").Enabled));
                // modify selects a mode in the combo, fills only the boxes given as non-null, and
                // presses Modify. A null argument leaves that box as it was.
                Action<int, string, string, string> modify = (item, x1, x2, y1) =>
                {
                    f.Do(() => combo.SelectedIndex = item);
                    if (x1 != null) f.SetText("textBox_axispositionx1_value", x1);
                    if (x2 != null) f.SetText("textBox_axispositionx2_value", x2);
                    if (y1 != null) f.SetText("textBox_axispositiony1_value", y1);
                    f.Click("button_groupbox1_2_modify");
                };
                // 阈值 1.2 V：Enter 画出阈值线
                f.Do(() => combo.SelectedIndex = 2);
                f.SetText("textBox_axispositiony1_value", "1.2");
                // Enter is delivered as (char)13 straight to the KeyPress handler. Series 4 must
                // then be a flat line at 1.2, within 1e-6.
                f.Call("textBox_axispositiony1_value_KeyPress", null, new KeyPressEventArgs((char)13));
                var chart = f.Get<System.Windows.Forms.DataVisualization.Charting.Chart>("chart1");
                Assert.True(f.On(() => chart.Series[4].Points.Count > 0 && chart.Series[4].Points.All(p => Math.Abs(p.Y - 1.2) < 1e-6)));
                // 框里是 "."：回车、增减键提示格式有误，不抛异常
                f.SetText("textBox_axispositiony1_value", ".");
                // Both keys go through KeyToDialog, because the handler answers the dot with a
                // message box that must be closed.
                Assert.Contains("输入数据格式有误", KeyToDialog("textBox_axispositiony1_value", (char)13));
                Assert.Contains("输入数据格式有误", KeyToDialog("textBox_axispositiony1_value", '('));
                // Threshold 1.2 is written with Modify here. It is checked only later, after
                // StartCurve reads it back.
                modify(2, null, null, "1.2");
                // 显示范围：X1 须小于 X2
                f.Do(() => combo.SelectedIndex = 3);
                f.SetText("textBox_axispositionx1_value", "8");
                f.SetText("textBox_axispositionx2_value", "1");
                Assert.NotNull(ClickToDialog("button_groupbox1_2_modify"));   // "X1 should be less than X2"
                // 要发的框不是数（"."）或阈值超出一个字节：提示，什么都不发，页面放开
                Func<int, string, string, string, string> refused = (item, x1, x2, y1) =>
                {
                    f.Do(() => combo.SelectedIndex = item);
                    if (x1 != null) f.SetText("textBox_axispositionx1_value", x1);
                    if (x2 != null) f.SetText("textBox_axispositionx2_value", x2);
                    if (y1 != null) f.SetText("textBox_axispositiony1_value", y1);
                    string text = ClickToDialog("button_groupbox1_2_modify");
                    Assert.True(f.On(() => !f.Get<bool>("MultiReadFlag") && f.Get<Button>("button1_quickSet").Enabled && f.Get<Button>("button_groupbox1_2_modify").Enabled));
                    return text;
                };
                Assert.Contains("输入数据格式有误", refused(3, ".", "8", null));
                Assert.Contains("输入数据格式有误", refused(0, ".", null, null));
                // The third refusal uses the threshold mode with 3.5 in Y1, and the dialog must
                // mention the threshold.
                Assert.Contains("阈值", refused(2, null, null, "3.5"));
                // The display range set to 1..8 m is what curveStart and curveXMax report after
                // the next Start.
                modify(3, "1", "8", null);
                // The other boxes keep what earlier calls typed. Only X1 is replaced here.
                modify(0, "5", null, null);          // 新建虚假回波：记下 1..5 m 的回波
                modify(1, "6", "7", "2");            // 更改虚假回波：6..7 m 设为 2 V
                f.Do(() => check.Checked = false);
                StartCurve();
                // The three modified values are checked only after a fresh Start has read them
                // from the device.
                Assert.Equal(1f, Field<float>("curveStart"));
                Assert.Equal(8f, Field<float>("curveXMax"));
                Assert.Equal(1.2f, Field<float>("threshold"), 1);
                byte[] falseEcho = Field<byte[]>("falseEchoCurveBuffer");
                // The whole buffer is joined into the failure message, so a failure shows every
                // byte.
                Assert.True(falseEcho.Take(50).All(b => b > 0), string.Join(" ", falseEcho));   // 1..4.5 m 学到的回波
                // Bytes are scaled by 3.3/255, so reading 2.0 V to one decimal needs a byte of
                // roughly 151 to 158.
                Assert.Equal(2.0, falseEcho[78] * 3.3 / 255, 1);                              // 6.46 m
                f.Click("button_groupbox1_1_refresh");
                // 默认显示：起点 = 量程上限框，终点 = 量程下限框 + 0.5
                f.Do(() => check.Checked = true);
                // With range max 0 and range min 10, the default window should run from 0 to 10 +
                // 0.5 = 10.5.
                Type("textBox_adjustmentmax_value", "0");
                Type("textBox_adjustmentmin_value", "10");
                modify(4, null, null, null);
                Assert.Equal(0f, Field<float>("curveStart"));
                Assert.Equal(10.5f, Field<float>("curveXMax"));
                // The check box is cleared so later passes and tests start without curve editing.
                f.Do(() => check.Checked = false);
            }
        }

        // 波位“修改”（导波）：空管到固液先读 CMD145，保持电流时写 CMD146(15,1)，再 CMD189；固液最后放开 (15,0)；定值更改移动曲线窗口（CMD188）
        [Fact]
        public void GuidedAxisPositionModifyHoldsTheCurrentAndMovesTheWindow()
        {
            f.Connect(hart: true, guided: true);
            Role("toolStripMenuItem24");   // 导波的“修改”只给 USER 以上
            f.Click("button1_quickSet");
            var combo = f.Get<ComboBox>("comboBox_axisposition_value");
            var hold = f.Get<ComboBox>("comboBox_int_16_value");
            f.Do(() => f.Get<CheckBox>("checkBox_modifyechoCurve").Checked = true);
            f.Settle();
            foreach (int item in new[] { 0, 3 })
            {
                // hold is reset to 0 before each modify, so the index seen afterwards comes from
                // this modify alone.
                f.Do(() => { combo.SelectedIndex = item; hold.SelectedIndex = 0; });
                f.SetText("textBox_axispositionx1_value", "1");
                f.SetText("textBox_axispositionx2_value", "3");
                f.SetText("textBox_axispositiony1_value", "0.5");
                f.Click("button_groupbox1_2_modify");
                // Mode 0 must leave the current held (hold index 1). Mode 3 must end with it
                // released (index 0).
                Assert.Equal(item == 3 ? 0 : 1, f.On(() => hold.SelectedIndex));
            }
            // Mode 5 moves the curve window to X1..X2, here 2 to 9 m, which is read back through
            // curveStart and curveXMax.
            f.Do(() => combo.SelectedIndex = 5);
            f.SetText("textBox_axispositionx1_value", "2");
            f.SetText("textBox_axispositionx2_value", "9");
            f.Click("button_groupbox1_2_modify");
            Assert.Equal(2f, Field<float>("curveStart"));
            Assert.Equal(9f, Field<float>("curveXMax"));
            f.Do(() => f.Get<CheckBox>("checkBox_modifyechoCurve").Checked = false);
        }

        // 导波参数（CMD170/171）：缆长、界面上下限；界面上限 + 0.2 须小于下限，否则不发
        [Fact]
        public void GuidedQuickSetupParametersAreWrittenAndReadBackOnlyWhenMaxIsWellBelowMin()
        {
            f.Connect(hart: true, guided: true);
            f.Click("button1_quickSet");
            Type("textBox_cable_length_value", "12.5");
            Type("textBox_interface_min_value", "9.5");
            Type("textBox_interface_max_value", "1.25");
            // Max 1.25 + 0.2 = 1.45 is below min 9.5, so this download is sent.
            f.Click("button_groupbox1_2_download");
            // Min 1.3 is now below 1.45, so the next download must be refused and the device must
            // keep 9.5.
            Type("textBox_interface_min_value", "1.3");
            Assert.NotNull(ClickToDialog("button_groupbox1_2_download"));      // 1.25 + 0.2 ≥ 1.3：警告，不发
            Clear("textBox_cable_length_value", "textBox_interface_min_value", "textBox_interface_max_value");
            f.Click("button_groupbox1_2_upload");
            // The readback returns the first set, which proves the refused download sent nothing.
            Assert.Equal(12.5f, Num("textBox_cable_length_value"));
            Assert.Equal(9.5f, Num("textBox_interface_min_value"));
            Assert.Equal(1.25f, Num("textBox_interface_max_value"));
            RejectsPartialNumber("textBox_interface_max_value", "button_groupbox1_2_download");
        }

        // 导波应用六：工具栏显示界面距离（界面下限 − 第一距离）；界面下限框未输完（"."）时这一项不动，其余照常刷新
        [Fact]
        public void GuidedApplicationSixStatusKeepsRefreshingWhileTheInterfaceMinIsUnfinished()
        {
            f.Connect(hart: true, guided: true);
            f.Click("button1_quickSet");
            try
            {
                Type("textBox_interface_min_value", "9.5");
                // Application type index 6 turns on the interface-distance status value checked
                // below.
                f.Do(() => f.Get<ComboBox>("comboBox_application_type_value").SelectedIndex = 6);
                Assert.True(f.WaitFor(() => f.Text("label_status_1_value") != "0.0000m" && f.Text("label_status_4_value") != "0.0000mA"), f.Text("label_status_4_value"));
                // label_status_2 must equal 9.5 minus label_status_1 to within 0.001, and the m
                // unit is trimmed before parsing.
                Assert.True(f.WaitFor(() => Math.Abs(9.5f - float.Parse(f.Text("label_status_1_value").TrimEnd('m')) - float.Parse(f.Text("label_status_2_value").TrimEnd('m'))) < 0.001f));
                string shown = f.Text("label_status_2_value"), current = f.Text("label_status_4_value");
                // With a dot left in the box, the level is moved to 4.2. The current label must
                // then change, which shows the status refresh is still running.
                Type("textBox_interface_min_value", ".");
                f.Tell("level 4.2");
                Assert.True(f.WaitFor(() => f.Text("label_status_4_value") != current), current);
                // The unfinished box must not raise a dialog during the refresh, and the interface
                // distance must keep its last value.
                Assert.Null(f.CloseDialog());
                Assert.Equal(shown, f.Text("label_status_2_value"));
            }
            finally
            {
                // Level and application type are restored in finally, so later tests see the
                // default device.
                f.Tell("level 3.5");
                f.Do(() => f.Get<ComboBox>("comboBox_application_type_value").SelectedIndex = 0);
            }
        }

        // 脉冲基本设置：最大盲区 + 0.2 须小于最小盲区，否则什么都不写
        [Fact]
        public void PulseBasicSetupIsNotWrittenUnlessMaxDeadZonePlusPointTwoIsBelowMinDeadZone()
        {
            f.Connect(hart: true);
            f.Click("button2_basicSet");
            Type("textBox_maxdeadzone_value", "0.4");
            Type("textBox_mindeadzone_value", "2");
            // 0.4 + 0.2 = 0.6 is below 2, so this set is written.
            f.Click("button_groupbox2_download");
            // 1.85 + 0.2 = 2.05 is not below 2, so the next download must be refused.
            Type("textBox_maxdeadzone_value", "1.85");
            Type("textBox_damping_value", "9");
            Assert.NotNull(ClickToDialog("button_groupbox2_download"));
            f.Click("button_groupbox2_upload");
            Assert.Equal(0.4f, Num("textBox_maxdeadzone_value"));
            // Damping is not one of the dead-zone values, yet 9 must not have been written either,
            // because a refused download writes nothing at all.
            Assert.NotEqual(9f, Num("textBox_damping_value"));
            RejectsPartialNumber("textBox_mindeadzone_value", "button_groupbox2_download");
        }

        // 输入检查：浮点框里的非数字弹出提示、框复位为 0.0000；下拉框没选时选第一项
        [Fact]
        public void NonNumbersInFloatBoxesAreRejectedAndNothingWrongIsSent()
        {
            f.Connect(hart: true);
            f.Click("button1_quickSet");
            foreach (string box in new[] { "textBox_adjustmentmin_value", "textBox_cable_length_value" })
            {
                // Typed returns the dialog text, which must exist. The box then resets to 0.0000
                // and is highlighted.
                Assert.NotNull(Typed(box, "1,5x"));
                Assert.Equal("0.0000", f.Text(box));
                Assert.Equal(SystemColors.Highlight, f.On(() => f.Get<Control>(box).BackColor));
            }
            Assert.Null(Typed("textBox_adjustmentmax_value", "-2.5"));   // 量程上限可为负
            f.Click("button3_System");
            Assert.NotNull(Typed("textBox_superiority_value", "abc"));
            Assert.Equal("0.0000", f.Text("textBox_superiority_value"));
            // The combo is deselected and its DropDownClosed handler is called as a user close
            // would; the handler must then pick index 0.
            f.Do(() => f.Get<ComboBox>("comboBox_logicselect_value").SelectedIndex = -1);
            f.Call("comboBox_logicselect_value_DropDownClosed", null, EventArgs.Empty);
            Assert.Equal(0, f.On(() => f.Get<ComboBox>("comboBox_logicselect_value").SelectedIndex));
        }

        // 脉冲系统页电流：4/20 mA 校准发出后框复位；强制电流开始点亮指示、锁住其他组，RS-485 下测得电流跟着变，停止恢复
        [Fact]
        public void PulseCurrentCalibrationAndForcedCurrent()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button3_System");
                Type("textBox_currentCal_4mA_value", "4.02");
                Type("textBox_currentCal_18mA_value", "17.98");
                f.Click("button_groupbox3_2_calibrate");
                // The 4 mA box resets to 0.0000 over HART but shows 4.00 over RS-485, so the
                // expected text depends on the link.
                Assert.Equal(hart ? "0.0000" : "4.00", f.Text("textBox_currentCal_4mA_value"));
                if (hart)
                {
                    // The separate 20 mA calibration button is only exercised over HART.
                    f.Click("button_groupbox3_2_calibrate_20mA");
                    Assert.Equal("0.0000", f.Text("textBox_currentCal_18mA_value"));
                }
                Type("textBox_sumulation_value", "12");
                try
                {
                    f.Do(() => f.Get<Button>("button_simulation_start").PerformClick());
                    Assert.Equal(Color.Red, f.On(() => f.Get<Label>("label_simulation_light").ForeColor));
                    // While forced current is on, the wave-parameter group and page 1 are locked
                    // and only Stop stays available.
                    Assert.True(f.WaitFor(() => !f.Get<Control>("groupBox3_1_waveparams").Enabled && !f.Get<Button>("button1_quickSet").Enabled && f.Get<Button>("button_simulation_stop").Enabled));
                    if (!hart)
                    {
                        // Over RS-485 the measured current must follow the forced 12 mA. The
                        // current label text goes into the failure message.
                        Assert.True(f.WaitFor(() => f.Text("Label_currentValue").StartsWith("12.0000")), f.Text("Label_currentValue"));
                    }
                }
                finally
                {
                    // Stop is in finally, so a failed assertion cannot leave forced current on.
                    f.Click("button_simulation_stop");
                }
                Assert.Equal(Color.Black, f.On(() => f.Get<Label>("label_simulation_light").ForeColor));
                Assert.True(f.WaitFor(() => f.Get<Control>("groupBox3_1_waveparams").Enabled));
                if (!hart)
                {
                    // After Stop, the measured current must return to 9.6000.
                    Assert.True(f.WaitFor(() => f.Text("Label_currentValue").StartsWith("9.6000")), f.Text("Label_currentValue"));
                }
                RejectsPartialNumber("textBox_currentCal_4mA_value", "button_groupbox3_2_calibrate");
                RejectsPartialNumber("textBox_sumulation_value", "button_simulation_start");
                f.Click("button_simulation_stop");
            }
        }

        // 写一组框（和下拉框序号），按“下载”，清掉，按“上传”，看写的值回来
        void RoundTrip(string download, string upload, string[] boxes, string[] values, string[] combos = null, int[] indexes = null)
        {
            // combos defaults to empty. Whenever combos is given, indexes must be given too, in
            // the same order.
            combos = combos ?? new string[0];
            // Boxes are filled through Type, so every value must pass its box's check.
            for (int k = 0; k < boxes.Length; k++) Type(boxes[k], values[k]);
            for (int k = 0; k < combos.Length; k++)
            {
                // The index and name are copied into locals, so each lambda captures this pass's
                // values.
                int n = indexes[k];
                string c = combos[k];
                f.Do(() => f.Get<ComboBox>(c).SelectedIndex = n);
                f.Call(c + "_DropDownClosed", null, EventArgs.Empty);   // 像用户选过一样标记
            }
            f.Click(download);
            // Boxes are blanked and combos set to index 0 before upload, so each chosen index must
            // be nonzero for the readback to be seen.
            Clear(boxes);
            foreach (string c in combos) f.Do(() => f.Get<ComboBox>(c).SelectedIndex = 0);
            f.Click(upload);
            // Values are compared as parsed floats, so 0.3 read back as 0.3000 still passes. After
            // parsing, equality is exact.
            for (int k = 0; k < boxes.Length; k++) Assert.True(float.TryParse(f.Text(boxes[k]), out float v) && v == float.Parse(values[k]), boxes[k] + " = " + f.Text(boxes[k]));
            for (int k = 0; k < combos.Length; k++) Assert.Equal(indexes[k], f.On(() => f.Get<ComboBox>(combos[k]).SelectedIndex));
        }

        // 导波、工程师：系统页六个标签页都在
        void GuidedSystemPage()
        {
            f.Connect(hart: true, guided: true);
            Role("toolStripMenuItem24");
            Assert.True(f.WaitFor(() => f.Get<TabControl>("tabControl3_system").TabPages.Count == 6));
            f.Click("button3_System");
        }

        // 换到第 index 个标签页（已在该页时先换走：只有换页才读该页）
        void SelectTab(int index)
        {
            var tabs = f.Get<TabControl>("tabControl3_system");
            // The method first moves to tab 1, or to tab 0 when the target is 0. It recurses at
            // most one level, since that other tab can never be the current one.
            if (f.On(() => tabs.SelectedIndex == index)) SelectTab(index == 0 ? 1 : 0);
            f.Do(() => tabs.SelectedIndex = index);
            f.Settle();
        }

        // 导波基本设置：CMD34/129/132/130/131 与 CMD157 写，CMD15/14/128/156 读回
        [Fact]
        public void GuidedBasicSetupIsWrittenAndReadBack()
        {
            f.Connect(hart: true, guided: true);
            f.Click("button2_basicSet");
            RoundTrip("button_groupbox2_2_download", "button_groupbox2_2_upload",
                new[] { "textBox_damping_guide_value", "textBox_maxdeadzone_guide_value", "textBox_mindeadzone_guide_value", "textBox_changespeed_guide_value",
                        "textBox_sec_damping_value", "textBox104", "textBox_dielectricconstant_set_value", "textBox_dielectricconstant_cal_value" },
                new[] { "2.5", "0.3", "1.5", "0.75", "6", "1.5", "2.25", "4.5" },
                new[] { "comboBox_magnification_guide_value", "comboBox_dielectricconstant_guide_value", "comboBox_application_mode_value" },
                new[] { 3, 2, 7 });
            // Application mode 7 must also appear as index 7 in the application-type combo.
            Assert.Equal(7, f.On(() => f.Get<ComboBox>("comboBox_application_type_value").SelectedIndex));
            RejectsPartialNumber("textBox_damping_guide_value", "button_groupbox2_2_download");
        }

        // 导波系统页：回波判决（133/158/160 ↔ 134/159/161）、尾波（162/163）、距离系数（143+164 ↔ 144+165）；换标签页读该页
        [Fact]
        public void GuidedSystemEchoJudgementTailAndDistanceCoefficientsAreWrittenAndReadBack()
        {
            GuidedSystemPage();
            // The dot it leaves is replaced by the round trip that follows.
            RejectsPartialNumber("textBox_start_position_value_first", "button_echo_judgement_download");   // CMD161 的框
            RoundTrip("button_echo_judgement_download", "button_echo_judgement_upload",
                new[] { "textBox_superiority_value_guide", "textBox_confirmtime_value_guide", "textBox_following_value_guide", "textBox_minresolution_value_guide",
                        "textBox_amplitude_upper_value", "textBox_amplitude_lower_value", "textBox_max_with_value", "textBox_start_position_value_first", "textBox_normal_position_value_trigger" },
                new[] { "1.5", "2.5", "3.5", "0.25", "2.75", "0.5", "1.25", "4.5", "6.5" },
                new[] { "comboBox_logicselect_value_guide", "comboBox_echo_number_value" }, new[] { 2, 3 });
            SelectTab(1);
            RejectsPartialNumber("textBox_parameter_5_value", "button_end_wave_setting_download");
            RoundTrip("button_end_wave_setting_download", "button_end_wave_setting_upload",
                new[] { "textBox_end_wave_left_value", "textBox_end_wave_right_value", "textBox_parameter_1_value", "textBox_parameter_5_value" },
                new[] { "0.5", "0.75", "1.5", "5.5" },
                new[] { "comboBox_tail_control_value", "comboBox_judgement_method_value", "comboBox_bottom_settings_value" }, new[] { 4, 2, 1 });
            SelectTab(2);
            RejectsPartialNumber("textBox_position_compensation_value_interface", "button_distance_parameter_download");
            RoundTrip("button_distance_parameter_download", "button_distance_parameter_upload",
                new[] { "textBox_zero_correction_value", "textBox_scale_correction_value", "textBox_factory_bias_value", "textBox_position_compensation_value",
                        "textBox_zero_correction_value_interface", "textBox_scale_correction_value_interface", "textBox_position_compensation_value_interface" },
                new[] { "0.25", "1.125", "0.5", "0.75", "0.125", "1.25", "2.5" });
            // 换标签页读该页：清掉尾波页的框，回到尾波页，值又读回来
            SelectTab(1);
            // The round trip on this tab left 5.5 in the box.
            Assert.Equal(5.5f, Num("textBox_parameter_5_value"));
            Clear("textBox_parameter_5_value");
            // Moving to tab 0 and back to tab 1 must reload 5.5 into the cleared box from the
            // device.
            SelectTab(0);
            SelectTab(1);
            Assert.Equal(5.5f, Num("textBox_parameter_5_value"));
        }

        // 导波补偿（166+168 ↔ 167+169）：只有应用七时可用
        [Fact]
        public void GuidedCompensationIsWrittenAndReadBackOnlyForApplicationSeven()
        {
            GuidedSystemPage();
            // With application mode 0, the compensation tab must stay disabled.
            f.Do(() => f.Get<ComboBox>("comboBox_application_mode_value").SelectedIndex = 0);
            SelectTab(3);
            Assert.False(f.On(() => f.Get<Control>("groupBox_distance_compensation").Enabled || f.Get<Button>("button_Distance_compensation_download").Enabled));
            // 基本设置页选应用 7 并下载（CMD157），设备存下后再回系统页
            f.Click("button2_basicSet");
            f.Do(() => f.Get<ComboBox>("comboBox_application_mode_value").SelectedIndex = 7);
            // The download stores mode 7 on the device. The compensation groups are checked only
            // after that.
            f.Click("button_groupbox2_2_download");
            Assert.Equal(7, f.On(() => f.Get<ComboBox>("comboBox_application_mode_value").SelectedIndex));
            f.Click("button3_System");
            SelectTab(3);
            Assert.True(f.On(() => f.Get<Control>("groupBox_distance_compensation").Enabled && f.Get<Control>("groupBox_safe_distance").Enabled));
            // CMD169 送出实际距离、不读回：空着时提示格式有误、不发，页面照常可用
            Clear("textBox_actual_distance_value");
            Assert.Contains("输入数据格式有误", ClickToDialog("button_Distance_compensation_download"));
            Assert.True(f.On(() => f.Get<Button>("button_Distance_compensation_download").Enabled && f.Get<Button>("button1_quickSet").Enabled && !f.Get<bool>("MultiReadFlag")));
            // The actual distance is typed before the round trip because the download needs it. It
            // is kept out of the round-trip boxes because those are cleared and compared after
            // readback.
            Type("textBox_actual_distance_value", "2");
            RoundTrip("button_Distance_compensation_download", "button_Compensation_settings_upload",
                new[] { "textBox_manual_scale", "textBox_manual_zero", "textBox_auto_correction", "textBox_variable_1", "textBox_variable_6",
                        "textBoxdistance_calibration_trigger_value", "textBox_distance_calibration_3", "textBox_safe_distance_2_value", "textBox_safety_redundancy_value" },
                new[] { "1.25", "0.5", "0.75", "1.5", "6.5", "2.5", "3.25", "4.5", "0.125" },
                new[] { "comboBox_compensation_method_value" }, new[] { 3 });
        }

        // 导波电流：强制电流阻尼（175/176），物位与界面的 4/20 mA 校准
        [Fact]
        public void GuidedCurrentCalibrationAndForcedCurrentDamping()
        {
            GuidedSystemPage();
            SelectTab(4);
            RoundTrip("button_forced_current_damping_down", "button_forced_current_damping_upload",
                new[] { "textBox_forced_current_damping_value" }, new[] { "7" });
            // 大于一个字节的整数：输入检查改成 255 并提示，下载照常（原先转换溢出，页面锁住）
            Assert.Contains("数据大小超限", Typed("textBox_forced_current_damping_value", "300"));
            // 255 is the byte limit that the check capped 300 to. This round trip writes 255 and
            // reads it back.
            RoundTrip("button_forced_current_damping_down", "button_forced_current_damping_upload",
                new[] { "textBox_forced_current_damping_value" }, new[] { "255" });
            foreach (string end in new[] { "", "_interface" })
            {
                // Each end first runs the partial-number check. The values typed next replace the
                // dot.
                RejectsPartialNumber("textBox_4mA_value" + end, "button_calibration_4mA" + end);
                Type("textBox_4mA_value" + end, "4.02");
                f.Click("button_calibration_4mA" + end);
                Type("textBox_18mA_value" + end, "17.98");
                f.Click("button_calibration_20mA" + end);
            }
        }

        // 导波强制电流（物位 CMD40、界面 CMD174）：启动时锁住换页和另一组，停止后放开
        [Fact]
        public void GuidedForcedCurrentLocksThePagesUntilStopped()
        {
            GuidedSystemPage();
            SelectTab(4);
            foreach (string end in new[] { "", "_interface" })
            {
                // Forcing one end must disable the calibration group of the other end.
                string other = end == "" ? "groupBox_current_calibration_interface" : "groupBox_current_calibration_position";
                RejectsPartialNumber("textBox_force_current_value" + end, "button_force_current_start" + end);
                Type("textBox_force_current_value" + end, "12");
                try
                {
                    f.Clickable("button_force_current_start" + end);
                    f.Do(() => f.Get<Button>("button_force_current_start" + end).PerformClick());
                    Assert.Equal(Color.Red, f.On(() => f.Get<Label>("label_force_current_led" + end).ForeColor));
                    Assert.True(f.WaitFor(() => !f.Get<Control>(other).Enabled && !f.Get<Control>("groupBox_forced_current_damping").Enabled
                        && !f.Get<Button>("button1_quickSet").Enabled && f.Get<Button>("button_force_current_stop" + end).Enabled));
                    // The typed 12 must be shown reformatted with four decimals.
                    Assert.Equal("12.0000", f.Text("textBox_force_current_value" + end));
                }
                finally
                {
                    f.Click("button_force_current_stop" + end);
                }
                Assert.Equal(Color.Black, f.On(() => f.Get<Label>("label_force_current_led" + end).ForeColor));
                // After Stop, the other end's group and the damping group must be enabled again
                // before the next end is tried.
                Assert.True(f.WaitFor(() => f.Get<Control>(other).Enabled && f.Get<Control>("groupBox_forced_current_damping").Enabled));
            }
        }

        // 导波两点距离校准（物位、界面）：算出新零点、比例写进替身（CMD144 / 165），读回
        [Fact]
        public void GuidedTwoPointDistanceCalibrationForLevelAndInterface()
        {
            GuidedSystemPage();
            SelectTab(2);
            // Zero 0 and scale 1 on both ends make the measured points equal k. The results are
            // then the same 7/6 and −1/6 as in the pulse test.
            RoundTrip("button_distance_parameter_download", "button_distance_parameter_upload",
                new[] { "textBox_zero_correction_value", "textBox_scale_correction_value", "textBox_zero_correction_value_interface", "textBox_scale_correction_value_interface" },
                new[] { "0", "1", "0", "1" });
            SelectTab(5);
            foreach (string end in new[] { "", "_interface" })
            {
                Type("textBox_real_data_1" + end, "2.5");
                Type("textBox_real_data_2" + end, "9.5");
                Type("textBox_measure_data_1" + end, "2");
                Type("textBox_measure_data_2" + end, "8");
                f.Click(end == "" ? "button_distance_correction_position" : "button_distance_correction_interface");
                Assert.Equal(7f / 6f, Num("textBox_scale_correction_value" + end), 3);
                Assert.Equal(7f * 2f / 6f - 2.5f, Num("textBox_zero_correction_value" + end), 3);
                // 点框不完整：提示，不校准；两点相同（0/0）：不校准，零点、比例保持
                RejectsPartialNumber("textBox_measure_data_2" + end, end == "" ? "button_distance_correction_position" : "button_distance_correction_interface");
                // Point 2 now equals point 1, so both differences are zero and neither value may
                // change.
                Type("textBox_real_data_2" + end, "2.5");
                Type("textBox_measure_data_2" + end, "2");
                f.Click(end == "" ? "button_distance_correction_position" : "button_distance_correction_interface");
                Assert.Equal(7f / 6f, Num("textBox_scale_correction_value" + end), 3);
                Assert.Equal(7f * 2f / 6f - 2.5f, Num("textBox_zero_correction_value" + end), 3);
            }
            // Clearing the boxes and then opening tab 2 reloads the correction values from the
            // device, which proves both calibrations were written.
            Clear("textBox_zero_correction_value", "textBox_scale_correction_value", "textBox_zero_correction_value_interface", "textBox_scale_correction_value_interface");
            SelectTab(2);
            foreach (string end in new[] { "", "_interface" })
            {
                Assert.Equal(7f / 6f, Num("textBox_scale_correction_value" + end), 3);
                Assert.Equal(7f * 2f / 6f - 2.5f, Num("textBox_zero_correction_value" + end), 3);
            }
        }
    }
}
