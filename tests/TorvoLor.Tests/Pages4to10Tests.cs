/*
 * Drives the shared main form through the fixture to check pages 4 to 10 (linearization,
 * communication, security, diagnosis, info, extended variables, message record), the role menu and
 * a few menu items. Most tests loop over Protocols and follow the same cycle: fill controls with
 * Type or Pick so the form's own KeyUp or DropDownClosed checks run, download, reset the controls
 * without handlers, upload, and assert the read-back values. Modal prompts are raised through
 * Answer, so the UI thread can block while the test waits for the dialog, reads it and closes it.
 * Silent-device cases bracket a click with f.Tell("mute") and "unmute" and then use Released to
 * prove the page was unlocked. All tests share one form, so several restore the role, page or
 * device values at the end for the tests that follow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TorvoLor.Tests
{
    // 第 4–10 页（线性化、通信、安全、诊断、信息、扩展变量、消息记录）、角色选择和有代码的菜单项
    [Collection("Form")]
    public class Pages4to10Tests
    {
        /// <summary>
        /// Holds the fixture that xUnit passes to the constructor. Because the class sits in the
        /// "Form" collection, its tests run one after another and share a single fixture instance,
        /// so one test's form, role and connection state carries into the next.
        /// </summary>
        readonly FormFixture f;
        public Pages4to10Tests(FormFixture fixture) { f = fixture; }

        /// <summary>
        /// Loops visit HART first, so each RS-485 pass starts from whatever the HART pass left on
        /// the form and the device.
        /// </summary>
        static readonly bool[] Protocols = { true, false };   // HART、RS-485
        /// <summary>
        /// The location a page's group box must have when it is the page on display; tests compare
        /// Where(...) against it right after clicking the page button.
        /// </summary>
        static readonly Point Shown = new Point(138, 30);

        // 文件 → 用户 → 0 用户 / 1 工程师 / 2 专家
        void Role(int i)
        {
            // Index 0, 1 or 2 selects the user, engineer or expert menu item; any other index
            // throws IndexOutOfRangeException before anything is clicked.
            f.Click(new[] { "toolStripMenuItem23", "toolStripMenuItem24", "toolStripMenuItem25" }[i]);
        }

        // 像用户那样键入：改文字，再发 KeyUp
        void Type(string box, string text, string keyUp = null)
        {
            // The text is set before the handler is called, so the handler validates the new
            // value. Keys.D1 only fills the KeyEventArgs. Boxes whose handler is not named box +
            // "_KeyUp" pass keyUp explicitly.
            f.SetText(box, text);
            f.Call(keyUp ?? box + "_KeyUp", null, new KeyEventArgs(Keys.D1));
        }

        // 下拉框选一项，再发它的 DropDownClosed（或 KeyUp）检查
        void Pick(string combo, int index, string handler = null)
        {
            // Setting SelectedIndex from code never raises DropDownClosed, so the form's check for
            // the new choice runs only because the next line calls the handler by name.
            f.Do(() => f.Get<ComboBox>(combo).SelectedIndex = index);
            f.Call(handler ?? combo + "_DropDownClosed", null, EventArgs.Empty);
        }

        /// <summary>
        /// Index, Visible and Where read control state through f.On and change nothing, so they can
        /// be used freely inside asserts and LINQ selects.
        /// </summary>
        int Index(string combo) => f.On(() => f.Get<ComboBox>(combo).SelectedIndex);
        bool Visible(string name) => f.On(() => f.Get<Control>(name).Visible);
        Point Where(string name) => f.On(() => f.Get<Control>(name).Location);

        // 不等 UI 线程做完就开始（对话框是模态的），等对话框出现，返回它的文字并按 answer（"Yes"/"No"）回答，null 为关掉
        string Answer(Action start, string answer = null)
        {
            // BeginInvoke posts start to the form's UI thread and returns at once. A blocking
            // Invoke would not return until the modal dialog closed, so the wait below could never
            // run.
            f.Form.BeginInvoke(start);
            // Any open form other than the main one counts as the dialog; the test fails with "no
            // dialog" if none appears within 15 s.
            Assert.True(f.WaitFor(() => Application.OpenForms.Cast<Form>().Any(o => o != f.Form), 15000), "no dialog");
            // The returned text is what tests search for the form's prompt, such as a format-error
            // message.
            return f.CloseDialog(answer);
        }

        /// <summary>
        /// Works like Type, but posts the KeyUp through Answer, so a handler that rejects the text
        /// and shows a message returns that message text instead of hanging the test.
        /// </summary>
        string Refused(string box, string text, string keyUp = null)
        {
            f.SetText(box, text);
            return Answer(() => f.Call(keyUp ?? box + "_KeyUp", null, new KeyEventArgs(Keys.D1)));
        }

        /// <summary>
        /// Parsing with the invariant culture reads "1.25" correctly whatever the machine's decimal
        /// separator is, so the float asserts don't depend on the test machine's locale.
        /// </summary>
        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        // 页面没有锁住：页面按钮与 button 可用，MultiReadFlag 已放下
        bool Released(string button) => f.On(() => f.Get<Button>(button).Enabled && f.Get<Button>("button1_quickSet").Enabled && !f.Get<bool>("MultiReadFlag") && f.Get<System.Windows.Forms.Timer>("timer1").Enabled);

        // ---------------- 第 4 页 线性化 ----------------

        [Fact]
        public void LinearizationTableIsWrittenReadBackAndClearedAfterTheYesNoQuestion()
        {
            // Each pass rebuilds the table from scratch, so the HART and RS-485 results can't lean
            // on each other.
            foreach (bool hart in Protocols)
            {
                // Disconnecting and stopping before connecting empties the device's point table.
                // Without it, the rule that a download never sends fewer points than the device
                // holds would keep a count left by another test.
                f.Disconnect();
                f.StopDevice();   // 替身从空表开始：下载点数不少于设备已有的
                f.Connect(hart);
                f.Click("button4_linearization");
                f.Click("button_lines_enable");   // 线性化禁用时本页不可用
                Assert.True(f.On(() => f.Get<Control>("groupBox4_linearization").Enabled));
                // Rows 1 to 3 get real n+0.25 and measured n+0.5, e.g. row 2 becomes "2.25" and
                // "2.50". Both values are exact in binary floating point, so the later float
                // asserts can compare exactly.
                for (int n = 1; n <= 3; n++)
                {
                    Type("textBox_real" + n, (n + 0.25).ToString("0.00", CultureInfo.InvariantCulture));
                    Type("textBox_measure" + n, (n + 0.5).ToString("0.00", CultureInfo.InvariantCulture));
                }
                f.Click("button_groupbox4_download");
                // Overwriting all 20 rows with 9, without any KeyUp, means each value asserted
                // after the upload must have come from the device.
                for (int n = 1; n <= 20; n++)
                {
                    f.SetText("textBox_real" + n, "9");
                    f.SetText("textBox_measure" + n, "9");
                }
                f.Click("button_groupbox4_upload");
                // The point count read back must equal the three rows typed above.
                Assert.Equal(3, Form1.hart.data_pulse.line_set.calibration_number);
                for (int n = 1; n <= 3; n++)
                {
                    Assert.Equal(n + 0.25f, Num(f.Text("textBox_real" + n)));
                    Assert.Equal(n + 0.5f, Num(f.Text("textBox_measure" + n)));
                }
                if (!hart)
                {
                    // 设备不再应答：缓冲里只剩下载的写应答，上传不拿它当点数和点，读完照常放开
                    f.Click("button_groupbox4_download");
                    // With the device silent after a download, the receive buffer still holds the
                    // download's write reply. The upload must not take that reply as a point count
                    // or as points, and must still unlock the page.
                    f.Tell("mute");
                    try
                    {
                        f.Click("button_groupbox4_upload");
                        Assert.True(Released("button_groupbox4_upload"));
                        // The count and row 1 stay as the last good upload left them: 3 points,
                        // with real 1.25.
                        Assert.Equal(3, Form1.hart.data_pulse.line_set.calibration_number);
                        Assert.Equal(1.25f, Num(f.Text("textBox_real1")));
                    }
                    finally
                    {
                        // Unmuting in finally keeps later steps and tests from running against a
                        // silent device when an assert fails.
                        f.Tell("unmute");
                    }
                }

                // 清除：先答“否”什么都不变，再答“是”
                Answer(() => f.Get<Button>("button_groupbox4_clearall").PerformClick(), "No");
                // Settle lets the click handler finish its work after the dialog closes, before
                // the result is read. Answering "No" must leave row 1 at 1.25.
                f.Settle();
                Assert.Equal(1.25f, Num(f.Text("textBox_real1")));
                Answer(() => f.Get<Button>("button_groupbox4_clearall").PerformClick(), "Yes");
                f.Settle();
                // After "Yes" the row reads 0. The upload and count check below prove the clear
                // also reached the device, not just the text boxes.
                Assert.Equal(0f, Num(f.Text("textBox_real1")));
                f.Click("button_groupbox4_upload");
                Assert.Equal(0, Form1.hart.data_pulse.line_set.calibration_number);

                if (!hart)
                {
                    // 下载时读点数没有应答：不把缓冲区里上一次应答（第 1 点的 2.3）当点数，只写改过的第 1 行和点数 1
                    Type("textBox_real1", "2.3");
                    Type("textBox_measure1", "2.75");
                    f.Click("button_groupbox4_download");
                    f.Click("button_groupbox4_upload");
                    Assert.Equal(1, Form1.hart.data_pulse.line_set.calibration_number);
                    // The second download runs while the device is silent. Its point-count read
                    // gets no reply, so the leftover 2.3 reply must not be taken as a count; the
                    // page must still unlock, and the next upload must show 1 point with 2.3.
                    f.Tell("mute");
                    Type("textBox_real1", "2.3");
                    f.Click("button_groupbox4_download");
                    f.Tell("unmute");
                    Assert.True(Released("button_groupbox4_download"));
                    f.Click("button_groupbox4_upload");
                    Assert.Equal(1, Form1.hart.data_pulse.line_set.calibration_number);
                    Assert.Equal(2.3f, Num(f.Text("textBox_real1")));
                }
            }
        }

        // 下载的点数 = 设备已有点数与改过的最高行之大者；第 n 行写到第 n 个点
        [Fact]
        public void LinearizationDownloadSendsUpToTheHighestEditedRowAndNeverFewerThanTheDeviceHolds()
        {
            // HART only and without StopDevice, so the device may already hold points; editing row
            // 4 still makes the count at least 4.
            f.Connect(hart: true);
            f.Click("button4_linearization");
            f.Click("button_lines_enable");
            Type("textBox_real4", "4.5");
            Type("textBox_measure4", "4.75");
            f.Click("button_groupbox4_download");
            f.Click("button_groupbox4_upload");
            // Worked case: the device now holds 4. Editing only row 2 gives max(4, 2) = 4, so rows
            // 1 to 4 are written again and row 4 keeps 4.5 / 4.75.
            Assert.Equal(4, Form1.hart.data_pulse.line_set.calibration_number);
            Type("textBox_real2", "2.5");   // 只改第 2 行：点数仍为 4
            f.Click("button_groupbox4_download");
            f.Click("button_groupbox4_upload");
            Assert.Equal(4, Form1.hart.data_pulse.line_set.calibration_number);
            Assert.Equal(2.5f, Num(f.Text("textBox_real2")));
            Assert.Equal(4.5f, Num(f.Text("textBox_real4")));
            Assert.Equal(4.75f, Num(f.Text("textBox_measure4")));
        }

        // ---------------- 第 5 页 通信 ----------------

        static string Check5(string combo) => combo == "comboBox_485address_value" ? "comboBox_address_value_DropDownClosed"
            : combo == "comboBox_hartAddress_value" ? "comboBox_method_value_DropDownClosed" : combo + "_DropDownClosed";

        /// <summary>
        /// Check5 maps the combo boxes whose check handlers carry other names: the RS-485 address
        /// box uses comboBox_address_value_DropDownClosed and the HART address box uses
        /// comboBox_method_value_DropDownClosed.
        /// </summary>
        [Fact]
        public void CommunicationSettingsAreWrittenAndReadBack()
        {
            foreach (bool hart in Protocols)
            {
                f.Connect(hart);
                f.Click("button5_communication");
                Assert.Equal(Shown, Where("groupBox5_communication"));
                // HART can set only the polling address. RS-485 also sets the 485 address, HART
                // communication option, baud rate and parity.
                string[] combos = hart ? new[] { "comboBox_hartAddress_value" }
                    : new[] { "comboBox_485address_value", "comboBox_hartAddress_value", "comboBox_hartcom_value", "comboBox_selectBaud", "comboBox_selectParity" };
                // Values pair with combos by position. On the HART pass the polling address takes
                // 3; on the RS-485 pass it takes 2.
                int[] values = { 3, 2, 1, 4, 2 };
                for (int i = 0; i < combos.Length; i++) Pick(combos[i], values[i], Check5(combos[i]));
                f.Click("button_groupbox5_download");
                // Resetting through f.Do calls no handler, so nothing is written; the upload must
                // bring back the downloaded indexes.
                foreach (string c in combos) f.Do(() => f.Get<ComboBox>(c).SelectedIndex = 0);
                f.Click("button_groupbox5_upload");
                // The failure message names the combo and its actual index, so a failure shows
                // which setting came back wrong.
                for (int i = 0; i < combos.Length; i++) Assert.True(values[i] == Index(combos[i]), combos[i] + " " + Index(combos[i]));
                // The polling address goes back to 0 and is downloaded again, so the device
                // answers later tests at address 0.
                Pick("comboBox_hartAddress_value", 0, Check5("comboBox_hartAddress_value"));   // 轮询地址放回 0
                f.Click("button_groupbox5_download");
                if (!hart)
                {
                    // 设备不应答：各项保持，页面不锁住
                    f.Tell("mute");
                    f.Click("button_groupbox5_upload");
                    f.Tell("unmute");
                    Assert.True(Released("button_groupbox5_upload"));
                    // After the silent upload the RS-485 boxes keep their last values; the 0 is
                    // the polling address reset above.
                    Assert.Equal(new[] { 3, 0, 1, 4, 2 }, combos.Select(Index).ToArray());
                }
            }
        }

        [Fact]
        public void GuidedDeviceCodesAreWrittenAndReadBackAndACodeWithFFIsRefused()
        {
            // The manufacturer code box is only editable for the expert role (checked in the role
            // test), so the guided connection is followed by Role(2).
            f.Connect(hart: true, guided: true);
            Role(2);
            f.Click("button5_communication");
            // The two codes shown right after a guided connection; the end of this test writes the
            // first one back so later guided tests see the same values.
            Assert.Equal("601A", f.Text("textBox_Manufacturer_code_value"));
            Assert.Equal("E53F", f.Text("textBox_Extende_device_type_code_value"));
            Type("textBox_Manufacturer_code_value", "6022");
            f.Click("button_groupbox5_download");
            f.SetText("textBox_Manufacturer_code_value", "0000");
            f.Click("button_groupbox5_upload");
            Assert.Equal("6022", f.Text("textBox_Manufacturer_code_value"));
            // The guided HART connection leaves Form1.radar_type_flag at 1, which the RS-485
            // diagnosis test depends on.
            Assert.Equal(1, Form1.radar_type_flag);

            // 任一字节为 FF：提示，不发送
            Type("textBox_Manufacturer_code_value", "FF1A");
            // A code with an FF byte brings up the manufacturer-code format error; the upload
            // further down proves nothing was sent.
            Assert.Contains("厂商编码输入格式有误", Answer(() => f.Get<Button>("button_groupbox5_download").PerformClick()));
            Type("textBox_Manufacturer_code_value", "601A");
            Type("textBox_Extende_device_type_code_value", "E5FF");
            // The same rule applies to the extended device type code and gives its own
            // format-error message.
            Assert.Contains("扩展设备类型编码输入格式有误", Answer(() => f.Get<Button>("button_groupbox5_download").PerformClick()));
            Type("textBox_Extende_device_type_code_value", "E53F");
            f.Click("button_groupbox5_upload");
            // After both refusals the device still holds 6022 and E53F, so neither rejected code
            // reached it.
            Assert.Equal("6022", f.Text("textBox_Manufacturer_code_value"));
            Assert.Equal("E53F", f.Text("textBox_Extende_device_type_code_value"));
            // Writes 601A back so the device returns to the values asserted at the start of this
            // test.
            Type("textBox_Manufacturer_code_value", "601A");
            f.Click("button_groupbox5_download");

            // 编码框空着：同样提示，不发送
            f.SetText("textBox_Manufacturer_code_value", "");
            Assert.Contains("厂商编码输入格式有误", Answer(() => f.Get<Button>("button_groupbox5_download").PerformClick()));
            f.SetText("textBox_Manufacturer_code_value", "601A");
            f.SetText("textBox_Extende_device_type_code_value", "");
            Assert.Contains("扩展设备类型编码输入格式有误", Answer(() => f.Get<Button>("button_groupbox5_download").PerformClick()));
            f.SetText("textBox_Extende_device_type_code_value", "E53F");
            // Returns to the user role so later tests begin with the default role.
            Role(0);
        }

        // ---------------- 第 6 页 安全 ----------------

        [Fact]
        public void PulseSecuritySettingsAreWrittenAndReadBack()
        {
            foreach (bool hart in Protocols)
            {
                f.Connect(hart);
                f.Click("button6_security");
                Assert.Equal(Shown, Where("groupBox6_security"));
                // 回波丢失动作：第二项“指定位置”才显示指定距离
                Pick("comboBox_echolostaction_value", 0);
                // Index 0 hides the distance box; only index 1 shows the box and its label.
                Assert.False(Visible("textBox_assigndistance_value"));
                Pick("comboBox_echolostaction_value", 1);
                Assert.True(Visible("textBox_assigndistance_value") && Visible("label_assigndistance"));
                Type("textBox_assigndistance_value", "2.5");
                // Each group has its own download button: assigned distance here, jump settings
                // with the speed button, and current settings with the boot-current button.
                f.Click("button_groupbox6_1_assigndistance");
                // The jump-method combo's check handler carries a different name, so it is passed
                // explicitly.
                Pick("comboBox_jumpmethod_value", 2, "comboBox_methodofjump_value_DropDownClosed_1");
                Type("textBox_gapdistance_value", "0.8");
                Type("textBox_waitingtime_value", "12");
                Type("textBox_speed_value", "0.3");
                f.Click("button_groupbox6_3_speed");
                Pick("comboBox_currentdirection_value", 1);
                Pick("comboBox_alarmoutput_value", 2);
                Pick("comboBox_bootcurrent_value", 3);
                f.Click("button_groupbox6_2_bootcurrent");

                // Controls are reset without handlers, so nothing is written; the page-wide update
                // below must restore every value from the device.
                foreach (string c in new[] { "comboBox_echolostaction_value", "comboBox_jumpmethod_value", "comboBox_currentdirection_value", "comboBox_alarmoutput_value", "comboBox_bootcurrent_value" })
                    f.Do(() => f.Get<ComboBox>(c).SelectedIndex = 0);
                foreach (string t in new[] { "textBox_assigndistance_value", "textBox_gapdistance_value", "textBox_waitingtime_value", "textBox_speed_value" })
                    f.SetText(t, "0");
                f.Click("button_groupbox6_dataupdate");
                // The expected indexes are the picks above, in the order of the combo list: 1, 2,
                // 1, 2, 3.
                Assert.Equal(new[] { 1, 2, 1, 2, 3 }, new[] { "comboBox_echolostaction_value", "comboBox_jumpmethod_value", "comboBox_currentdirection_value", "comboBox_alarmoutput_value", "comboBox_bootcurrent_value" }.Select(Index).ToArray());
                Assert.Equal(new[] { 2.5f, 0.8f, 12f, 0.3f }, new[] { "textBox_assigndistance_value", "textBox_gapdistance_value", "textBox_waitingtime_value", "textBox_speed_value" }.Select(t => Num(f.Text(t))).ToArray());
                // The distance box is visible again because the read-back echo-lost action is
                // index 1.
                Assert.True(Visible("textBox_assigndistance_value"));
                if (hart)
                {
                    // 框里只有“.”：提示，不发送，页面不锁住
                    foreach (string[] send in new[] { new[] { "textBox_assigndistance_value", "button_groupbox6_1_assigndistance" }, new[] { "textBox_speed_value", "button_groupbox6_3_speed" } })
                    {
                        // The current text is saved so it can be put back once the refusal has
                        // been checked.
                        string text = f.Text(send[0]);
                        f.SetText(send[0], ".");
                        // A box holding only "." fails the number check and brings up the
                        // input-format error instead of sending anything.
                        Assert.Contains("输入数据格式有误", Answer(() => f.Get<Button>(send[1]).PerformClick()));
                        f.Settle();
                        // After the prompt closes and Settle runs, the page and quick-set buttons
                        // must be enabled again, MultiReadFlag down and timer1 running.
                        Assert.True(Released(send[1]));
                        f.SetText(send[0], text);
                    }
                }
                else
                {
                    // 设备不应答：各项保持，页面不锁住
                    f.Tell("mute");
                    f.Click("button_groupbox6_dataupdate");
                    f.Tell("unmute");
                    Assert.True(Released("button_groupbox6_dataupdate"));
                    Assert.Equal(new[] { 1, 2, 1, 2, 3 }, new[] { "comboBox_echolostaction_value", "comboBox_jumpmethod_value", "comboBox_currentdirection_value", "comboBox_alarmoutput_value", "comboBox_bootcurrent_value" }.Select(Index).ToArray());
                    Assert.Equal(new[] { 2.5f, 0.8f, 12f, 0.3f }, new[] { "textBox_assigndistance_value", "textBox_gapdistance_value", "textBox_waitingtime_value", "textBox_speed_value" }.Select(t => Num(f.Text(t))).ToArray());
                }
            }
        }

        [Fact]
        public void GuidedSecurityDownloadsAreReadBackByUpload()
        {
            f.Connect(hart: true, guided: true);
            f.Click("button6_security");
            // A guided connection shows groupBox6_security_guide in the page position instead of
            // the pulse security group.
            Assert.Equal(Shown, Where("groupBox6_security_guide"));
            Pick("comboBox_echolostaction_value_guide", 1);
            Assert.True(Visible("textBox_assigndistance_value_guide"));
            Type("textBox_assigndistance_value_guide", "2.5");
            f.Click("button_wave_loss_download");
            Pick("comboBox_jumpmethod_value_guide", 2);
            Type("textBox_gapdistance_value_guide", "0.8");
            Type("textBox_waitingtime_value_guide", "12");
            Type("textBox_speed_value_guide", "0.3");
            f.Click("button_jump_settings");
            // The interface variant has its own echo-lost, jump and download controls, so its
            // values (1.5, 3, 0.6, 8, 0.2) differ from the level ones to show the two sets are
            // stored apart.
            Pick("comboBox_echolostaction_value_guide_interface", 1);
            Assert.True(Visible("textBox_assigndistance_value_guide_interface"));
            Type("textBox_assigndistance_value_guide_interface", "1.5");
            f.Click("button_wave_loss_download_interface");
            Pick("comboBox_jumpmethod_value_guide_interface", 3);
            Type("textBox_gapdistance_value_guide_interface", "0.6");
            Type("textBox_waitingtime_value_guide_interface", "8");
            Type("textBox_speed_value_guide_interface", "0.2");
            f.Click("button_jump_settings_interface");
            Pick("comboBox_currentdirection_value_guide", 1);
            Pick("comboBox_alarmoutput_value_guide", 2);
            Pick("comboBox_bootcurrent_value_guide", 3);
            Pick("comboBox_max_current_value", 1);
            Pick("comboBox_min_current_value", 2);
            f.Click("button_current_output_download");

            string[] combos = { "comboBox_echolostaction_value_guide", "comboBox_jumpmethod_value_guide", "comboBox_echolostaction_value_guide_interface", "comboBox_jumpmethod_value_guide_interface",
                "comboBox_currentdirection_value_guide", "comboBox_alarmoutput_value_guide", "comboBox_bootcurrent_value_guide", "comboBox_max_current_value", "comboBox_min_current_value" };
            string[] boxes = { "textBox_assigndistance_value_guide", "textBox_gapdistance_value_guide", "textBox_waitingtime_value_guide", "textBox_speed_value_guide",
                "textBox_assigndistance_value_guide_interface", "textBox_gapdistance_value_guide_interface", "textBox_waitingtime_value_guide_interface", "textBox_speed_value_guide_interface" };
            foreach (string c in combos) f.Do(() => f.Get<ComboBox>(c).SelectedIndex = 0);
            foreach (string t in boxes) f.SetText(t, "0");
            // One page-wide read must restore all nine combos and eight boxes that were zeroed
            // without handlers.
            f.Click("button_security_setting");
            Assert.Equal(new[] { 1, 2, 1, 3, 1, 2, 3, 1, 2 }, combos.Select(Index).ToArray());
            Assert.Equal(new[] { 2.5f, 0.8f, 12f, 0.3f, 1.5f, 0.6f, 8f, 0.2f }, boxes.Select(t => Num(f.Text(t))).ToArray());

            // 框里只有“.”：提示，不发送，页面不锁住
            string[,] sends = { { "textBox_assigndistance_value_guide", "button_wave_loss_download" }, { "textBox_speed_value_guide", "button_jump_settings" },
                { "textBox_assigndistance_value_guide_interface", "button_wave_loss_download_interface" }, { "textBox_speed_value_guide_interface", "button_jump_settings_interface" } };
            // Each pair is a box and the button that sends it; a box holding "." must be refused
            // with the format error and must leave the page unlocked.
            for (int i = 0; i < sends.GetLength(0); i++)
            {
                string box = sends[i, 0], text = f.Text(box);
                f.SetText(box, ".");
                Assert.Contains("输入数据格式有误", Answer(() => f.Get<Button>(sends[i, 1]).PerformClick()));
                f.Settle();
                Assert.True(Released(sends[i, 1]));
                f.SetText(box, text);
            }
        }

        // ---------------- 第 7 页 诊断 ----------------

        void LevelSeen(string level)
        {
            // Sets the device level and waits up to 20 s for the level label to show it, e.g. "3"
            // must appear as "3.0000…". The failure message shows the label's current text.
            f.Tell("level " + level);
            Assert.True(f.WaitFor(() => f.Text("Label_levelValue").StartsWith(level + ".0000"), 20000), f.Text("Label_levelValue"));
        }

        [Fact]
        public void DiagnosisTablePagesClearsOneValueAndAllAndShowsTheEchoView()
        {
            // The first guided HART connection makes sure the guided layout, which holds the clear
            // buttons, is in place before the loop reconnects on each protocol.
            f.Connect(hart: true, guided: true);   // 清除按钮只在导波布局里有
            try
            {
                foreach (bool hart in Protocols)
                {
                    f.Connect(hart, guided: true);
                    // The engineer role shows the diagnosis button, which is hidden for the user
                    // role.
                    Role(1);
                    f.Click("button1_quickSet");
                    // Going through levels 1, 8 and 3 makes the device record 8 as the maximum and
                    // 1 as the minimum, which rows 005 and 006 must then show.
                    LevelSeen("1");
                    LevelSeen("8");
                    LevelSeen("3");   // 最大 8、最小 1
                    f.Click("button7_diagnosis");
                    Assert.Equal(Shown, Where("groupBox7_diagnosis"));
                    Assert.Equal("8.0000", f.Text("label_value_position5"));
                    Assert.Equal("1.0000", f.Text("label_value_position6"));

                    // The table shows 50 rows a page: the next page numbers its rows 050 to 099
                    // and the previous page returns to 000.
                    f.Click("button_groupbox7_nextpage");
                    Assert.Equal("050", f.Text("label_position0"));
                    Assert.Equal("099", f.Text("label_position49"));
                    f.Click("button_groupbox7_perpage");
                    Assert.Equal("000", f.Text("label_position0"));
                    Assert.Equal("8.0000", f.Text("label_value_position5"));

                    // 清除 006（最小物位）：只它变，005 不动
                    Type("textBox_clearnumber_value", "6");
                    f.Click("button_groupbox7_clear");
                    // On HART the cleared value only appears after a manual refresh; on RS-485 the
                    // clear reads the page back itself.
                    if (hart) f.Click("button_groupbox7_refresh");
                    // Only a change is asserted, since the value a cleared slot shows is left to
                    // the device.
                    Assert.NotEqual("1.0000", f.Text("label_value_position6"));
                    Assert.Equal("8.0000", f.Text("label_value_position5"));
                    // Clear-all must also change row 005, which the single clear left at 8.0000.
                    f.Click("button_groupbox7_clearall");
                    if (hart) f.Click("button_groupbox7_refresh");
                    Assert.NotEqual("8.0000", f.Text("label_value_position5"));

                    if (hart)
                    {
                        f.Click("button_switch_echo");
                        Assert.Equal(Shown, Where("groupBox7_echo"));
                        Assert.Equal(7f, Num(f.Text("textBox_distance_before_calibration_trigger_value")));   // 罐底 10 m − 物位 3 m
                        f.Click("button_switch_performance");
                        Assert.Equal(Shown, Where("groupBox7_diagnosis"));
                    }
                    else
                    {
                        // timer2 每约 5 s 重读本页：物位变了，不按按钮也看得到
                        f.Tell("level 5");
                        // The test waits up to 20 s without pressing anything, so a change here
                        // can only come from timer2.
                        Assert.True(f.WaitFor(() => f.Text("label_value_position0") == "5.0000", 20000), f.Text("label_value_position0"));
                    }
                }
            }
            finally
            {
                // The finally block restores a middle level and the user role even if an assert
                // fails, so later tests start from known values.
                f.Tell("level 3.5");
                Role(0);
            }
        }

        // 先经 HART 连过导波雷达（radar_type_flag 留为 1）再换 RS-485：第 4 页（200–249）的刷新和清除后的读回读这一页
        [Fact]
        public void GuidedDiagnosisPage4IsReadAndClearedOverRs485()
        {
            // Connecting guided over HART sets radar_type_flag; the manual steps below then
            // reconnect over RS-485 through the port combo without going through Connect.
            f.Connect(hart: true, guided: true);
            f.Disconnect();
            f.Click("button_rs485_enable");
            f.Do(() => f.Get<ToolStripComboBox>("COM_ComboBox").Text = FormFixture.Port);
            f.Click("Button_connect");
            try
            {
                Role(1);
                f.Click("button7_diagnosis");
                // Four next-page clicks at 50 rows a page reach rows 200–249, as the first label
                // confirms.
                for (int p = 0; p < 4; p++) f.Click("button_groupbox7_nextpage");
                Assert.Equal("200", f.Text("label_position0"));
                Assert.True(Released("button_groupbox7_refresh"));
                f.SetText("textBox_clearnumber_value", "");   // 序号框空着（启动时就是空的）：提示，不清除
                // An empty index box is refused with the input-format error before any clear is
                // sent.
                Assert.Contains("输入数据格式有误", Answer(() => f.Get<Button>("button_groupbox7_clear").PerformClick()));
                Type("textBox_clearnumber_value", "6");
                f.Click("button_groupbox7_clear");
                Assert.True(Released("button_groupbox7_clear"));
                // The read-back after clearing row 006 fills the page-4 labels; the last one, row
                // 249, shows 0.0000.
                Assert.Equal("0.0000", f.Text("label_value_position49"));

                // 清除后的读回没有应答：不拿上一次应答填标签，页面不锁住。3 s 后恢复应答，免得 timer2
                // 在清除中途（约 5 s）重读本页时也没有应答、连接被断开
                f.Click("button_groupbox7_refresh");
                // The unmute thread lets the clear's read-back go unanswered for 3 s while the
                // device answers again before timer2 next rereads the page.
                f.Tell("mute");
                Thread unmute = new Thread(() => { Thread.Sleep(3000); f.Tell("unmute"); });
                unmute.Start();
                f.Click("button_groupbox7_clear");
                // Join makes sure the device is answering again before the page is checked; the 20
                // s wait then allows for timers still running.
                unmute.Join();
                Assert.True(f.WaitFor(() => Released("button_groupbox7_clear"), 20000));
            }
            finally
            {
                for (int p = 0; p < 4; p++) f.Click("button_groupbox7_perpage");   // 回到第 0 页，别的测试从这一页开始
                Role(0);
            }
        }

        [Fact]
        public void ClearNumberAbove200AndLettersAreRefused()
        {
            // The index box takes at most 200: "201" is refused as over the limit and the box is
            // set to 200.
            Assert.Contains("数据大小超限", Refused("textBox_clearnumber_value", "201"));
            Assert.Equal("200", f.Text("textBox_clearnumber_value"));
            // Text with letters is refused with the format error and the box becomes "00".
            Assert.Contains("输入数据格式有误", Refused("textBox_clearnumber_value", "1a"));
            Assert.Equal("00", f.Text("textBox_clearnumber_value"));
            // A comma is not a decimal point here, so "1,5" is refused and the real box returns to
            // 0.0000.
            Assert.Contains("输入数据格式有误", Refused("textBox_real1", "1,5"));
            Assert.Equal("0.0000", f.Text("textBox_real1"));
            // Non-hex text in the manufacturer code box is refused and the box is emptied.
            Assert.Contains("输入数据格式有误", Refused("textBox_Manufacturer_code_value", "GG"));
            Assert.Equal("", f.Text("textBox_Manufacturer_code_value"));
        }

        // ---------------- 第 8 页 信息 ----------------

        [Fact]
        public void InfoIsWrittenAndReadBack()
        {
            foreach (bool hart in Protocols)
            {
                f.Connect(hart);
                Role(1);
                f.Click("button8_info");
                Assert.Equal(Shown, Where("groupBox8_info"));
                // The software version box must already be filled from the device once the page is
                // shown.
                Assert.Contains("Ver", f.Text("textBox_softwareversion"));
                // Each protocol writes different values, so the RS-485 pass can't pass on values
                // left by the HART pass.
                string tag = hart ? "TANK0042" : "TANK0043", date = hart ? "20230615" : "20220101", serial = hart ? "SN12345678" : "SN87654321", model = hart ? "LEVEL-RADAR-X15" : "LEVEL-RADAR-R48";
                Type("textBox_instrumenttag", tag);
                Type("textBox_dateofmanufacture", date);
                Type("textBox_serialnumber", serial);
                Type("textBox_instumentmodel", model);
                f.Click("button_groupbox8_download");
                foreach (string t in new[] { "textBox_instrumenttag", "textBox_dateofmanufacture", "textBox_serialnumber", "textBox_instumentmodel" }) f.SetText(t, "");
                f.Click("button_groupbox8_upload");
                // Trailing NUL and space padding is trimmed from the read-back, so only the typed
                // characters have to match.
                Assert.Equal(new[] { tag, date, serial, model }, new[] { "textBox_instrumenttag", "textBox_dateofmanufacture", "textBox_serialnumber", "textBox_instumentmodel" }.Select(t => f.Text(t).TrimEnd('\0', ' ')).ToArray());
                if (!hart)
                {
                    // 设备不应答：各项保持，页面不锁住
                    f.Tell("mute");
                    f.Click("button_groupbox8_upload");
                    f.Tell("unmute");
                    Assert.True(Released("button_groupbox8_upload"));
                    Assert.Equal(new[] { tag, date, serial, model }, new[] { "textBox_instrumenttag", "textBox_dateofmanufacture", "textBox_serialnumber", "textBox_instumentmodel" }.Select(t => f.Text(t).TrimEnd('\0', ' ')).ToArray());
                }
            }
            // The engineer role used to write date, serial and model is dropped again for later
            // tests.
            Role(0);
        }

        // 用户角色：日期、序列号、型号不可改，RS-485 下载也跳过它们
        [Fact]
        public void UserRoleWritesOnlyTheTag()
        {
            f.Connect(hart: false);
            Role(0);
            f.Click("button8_info");
            // For the user role the date, serial and model boxes are disabled; only the tag stays
            // editable.
            Assert.False(f.On(() => f.Get<Control>("textBox_dateofmanufacture").Enabled || f.Get<Control>("textBox_serialnumber").Enabled || f.Get<Control>("textBox_instumentmodel").Enabled));
            string date = f.Text("textBox_dateofmanufacture");
            Type("textBox_instrumenttag", "USERTAG1");
            // SetText still changes the disabled box's text. The date check below proves the
            // download skipped that box.
            f.SetText("textBox_dateofmanufacture", "19990101");
            f.Click("button_groupbox8_download");
            f.Click("button_groupbox8_upload");
            Assert.Equal("USERTAG1", f.Text("textBox_instrumenttag").TrimEnd('\0'));
            Assert.Equal(date, f.Text("textBox_dateofmanufacture"));
        }

        // ---------------- 第 9 页 扩展变量 ----------------

        [Fact]
        public void PulseExtendedIntegersAndFloatsAreWrittenAndReadBack()
        {
            foreach (bool hart in Protocols)
            {
                f.Connect(hart);
                Role(1);
                f.Click("button9_externVariable");
                Assert.Equal(Shown, Where("groupBox9_externVariable"));
                // Integer 1 gets a different value on each protocol, so the RS-485 read-back can't
                // pass on HART leftovers.
                Type("textBox_int_01", hart ? "7" : "8");
                Type("textBox_int_05", "12");
                // int_40 is set without KeyUp and must still be written and read back as 3.
                f.SetText("textBox_int_40", "3");
                f.Click("button_groupbox9_1_download");
                foreach (string t in new[] { "textBox_int_01", "textBox_int_05", "textBox_int_40" }) f.SetText(t, "0");
                f.Click("button_groupbox9_1_upload");
                Assert.Equal(new[] { hart ? 7 : 8, 12, 3 }, new[] { "textBox_int_01", "textBox_int_05", "textBox_int_40" }.Select(t => int.Parse(f.Text(t))).ToArray());
                f.SetText("textBox_float_01", hart ? "2.5" : "1.5");
                f.SetText("textBox_float_20", "-0.75");
                f.Click("button_groupbox9_2_download");
                f.SetText("textBox_float_01", "9");
                f.SetText("textBox_float_20", "9");
                f.Click("button_groupbox9_2_upload");   // 整页：整数和浮点
                Assert.Equal(new[] { hart ? 2.5f : 1.5f, -0.75f }, new[] { "textBox_float_01", "textBox_float_20" }.Select(t => Num(f.Text(t))).ToArray());
                // The page-wide upload must also keep the integers, so int_05 still reads 12.
                Assert.Equal(12, int.Parse(f.Text("textBox_int_05")));
                if (!hart)
                {
                    // 设备不再应答：缓冲里只剩整数下载读回的短应答，上传不拿它填框，读完照常放开
                    f.Click("button_groupbox9_1_download");
                    f.Tell("mute");
                    try
                    {
                        f.Click("button_groupbox9_1_upload");
                        Assert.True(Released("button_groupbox9_1_upload"));
                        f.Click("button9_externVariable");
                        Assert.True(Released("button_groupbox9_2_upload"));
                        Assert.Equal(new[] { 8, 12, 3 }, new[] { "textBox_int_01", "textBox_int_05", "textBox_int_40" }.Select(t => int.Parse(f.Text(t))).ToArray());
                    }
                    finally
                    {
                        f.Tell("unmute");
                    }
                }
                if (hart)
                {
                    // 整数框空着或大于 255、浮点框只有“.”：提示，不发送，页面不锁住
                    foreach (string bad in new[] { "", "300" })
                    {
                        f.SetText("textBox_int_05", bad);
                        Assert.Contains("输入数据格式有误", Answer(() => f.Get<Button>("button_groupbox9_1_download").PerformClick()));
                        f.Settle();
                        Assert.True(Released("button_groupbox9_1_download"));
                    }
                    f.SetText("textBox_int_05", "12");
                    // A float box holding only "." is refused the same way by the float download.
                    f.SetText("textBox_float_20", ".");
                    Assert.Contains("输入数据格式有误", Answer(() => f.Get<Button>("button_groupbox9_2_download").PerformClick()));
                    f.Settle();
                    Assert.True(Released("button_groupbox9_2_download"));
                }
            }
            Role(0);
        }

        [Fact]
        public void GuidedExtendedVariablesAreWrittenAndReadBack()
        {
            f.Connect(hart: true, guided: true);
            Role(1);
            f.Click("button9_externVariable");
            Assert.Equal(Shown, Where("groupBox9_externVariable_guide"));
            // In the guided layout some integers are combos, so their indexes are set directly
            // without handlers and compared after the upload.
            f.Do(() => f.Get<ComboBox>("comboBox_int_01_value").SelectedIndex = 2);
            f.SetText("textBox_int_02_value", "33");
            f.Do(() => f.Get<ComboBox>("comboBox_int_16_value").SelectedIndex = 1);
            f.Click("button_groupbox9_3_download");
            f.Do(() => { f.Get<ComboBox>("comboBox_int_01_value").SelectedIndex = 0; f.Get<ComboBox>("comboBox_int_16_value").SelectedIndex = 0; });
            f.SetText("textBox_int_02_value", "0");
            f.Click("button_groupbox9_3_upload");
            Assert.Equal(2, Index("comboBox_int_01_value"));
            Assert.Equal(33, int.Parse(f.Text("textBox_int_02_value")));
            Assert.Equal(1, Index("comboBox_int_16_value"));
            f.SetText("textBox_float_01_value", "1.25");
            f.SetText("textBox_float_08_value", "-4.5");
            f.Click("button_groupbox9_4_download");
            f.SetText("textBox_float_01_value", "9");
            f.SetText("textBox_float_08_value", "9");
            f.Click("button_groupbox9_4_upload");
            Assert.Equal(new[] { 1.25f, -4.5f }, new[] { "textBox_float_01_value", "textBox_float_08_value" }.Select(t => Num(f.Text(t))).ToArray());

            // 整数框空着、下拉框没有选择：提示，不发送，页面不锁住
            f.SetText("textBox_int_02_value", "");
            Assert.Contains("输入数据格式有误", Answer(() => f.Get<Button>("button_groupbox9_3_download").PerformClick()));
            f.Settle();
            Assert.True(Released("button_groupbox9_3_download"));
            f.SetText("textBox_int_02_value", "33");
            // Index -1 leaves a combo with no choice, which the integer download must refuse like
            // an empty box.
            f.Do(() => f.Get<ComboBox>("comboBox_int_09_value").SelectedIndex = -1);
            Assert.Contains("输入数据格式有误", Answer(() => f.Get<Button>("button_groupbox9_3_download").PerformClick()));
            f.Settle();
            Assert.True(Released("button_groupbox9_3_download"));
            // Uploading puts a device value back into comboBox_int_09_value, so later tests don't
            // find it without a choice.
            f.Click("button_groupbox9_3_upload");
            Role(0);
        }

        // ---------------- 第 10 页、角色 ----------------

        [Fact]
        public void RoleChoiceShowsPagesAndTabsAndMasterReachesTheMessageRecord()
        {
            f.Connect(hart: false);
            TabControl tabs = f.Get<TabControl>("tabControl3_system");
            Role(0);
            Assert.False(Visible("button7_diagnosis") || Visible("button9_externVariable") || Visible("button10_messageRecord"));
            // Tab pages are hidden by taking them out of the tab control, so a null Parent means
            // hidden; the wait allows up to 2 s.
            Assert.True(f.WaitFor(() => f.Get<TabPage>("tabPage2").Parent == null, 2000));
            Assert.Equal("用户", f.Text("label_userDisplayName"));

            // 换到工程师时重新套用界面语言、重建下拉框：已选的失波动作、报警电流、应用类型、判决方法都保留
            string[] kept = { "comboBox_echolostaction_value", "comboBox_alarmoutput_value", "comboBox_application_type_value", "comboBox_judgement_method_value" };
            // The current indexes are saved so the role switch can be checked with other indexes
            // and then undone.
            int[] was = kept.Select(Index).ToArray();
            int[] chosen = { 2, 3, 7, 3 };
            // The index and name are copied into locals for each lambda, so no lambda ever reads
            // the loop variable k.
            for (int k = 0; k < kept.Length; k++) { int i = chosen[k]; string c = kept[k]; f.Do(() => f.Get<ComboBox>(c).SelectedIndex = i); }
            Role(1);
            Assert.True(Visible("button7_diagnosis") && Visible("button9_externVariable"));
            Assert.False(Visible("button10_messageRecord"));
            // The engineer role puts tab pages 2 to 6 back into tabControl3_system.
            Assert.True(f.WaitFor(() => new[] { "tabPage2", "tabPage3", "tabPage4", "tabPage5", "tabPage6" }.All(p => f.Get<TabPage>(p).Parent == tabs), 2000));
            Assert.Equal(chosen, kept.Select(Index).ToArray());
            for (int k = 0; k < kept.Length; k++) { int i = was[k]; string c = kept[k]; f.Do(() => f.Get<ComboBox>(c).SelectedIndex = i); }
            Assert.Equal("工程师", f.Text("label_userDisplayName"));
            // The manufacturer code box stays disabled for the engineer and is enabled only for
            // the expert.
            Assert.False(f.On(() => f.Get<Control>("textBox_Manufacturer_code_value").Enabled));

            Role(2);
            Assert.True(Visible("button10_messageRecord"));
            Assert.True(f.On(() => f.Get<Control>("textBox_Manufacturer_code_value").Enabled));
            Assert.Equal("专家", f.Text("label_userDisplayName"));
            f.Click("button10_messageRecord");
            Assert.Equal(Shown, Where("groupBox10_messageRecord"));
            // The message record opens on its first entry, which shows as "1/5".
            Assert.Equal("1/5", f.Text("label_recordMessage_display"));

            Role(0);
            Assert.False(Visible("button10_messageRecord"));
            // Dropping back to the user role takes tab page 6 out again and hides the message
            // record button.
            Assert.True(f.WaitFor(() => f.Get<TabPage>("tabPage6").Parent == null, 2000));
        }

        // ---------------- 菜单 ----------------

        [Fact]
        public void UnitMenuWritesTheUnitAndRefreshesThePage()
        {
            foreach (bool hart in Protocols)
            {
                f.Connect(hart);
                f.Click("button4_linearization");
                // Feet are written to the device; the wait covers up to 20 s until only the ft
                // menu item is checked.
                f.Click("button_Unit_ft");
                Assert.True(f.WaitFor(() => f.Get<ToolStripMenuItem>("button_Unit_ft").Checked && !f.Get<ToolStripMenuItem>("button_Unit_m").Checked, 20000));
                f.Settle();
                // After Settle the linearization page's unit label must have been refreshed to ft.
                Assert.Equal("ft", f.Text("groupbox4_label_unit1"));
                f.Connect(hart);   // 重新连接读回设备存的单位
                Assert.True(f.On(() => f.Get<ToolStripMenuItem>("button_Unit_ft").Checked));
                // Switching back to metres leaves the device and form in metres for later tests.
                f.Click("button_Unit_m");
                Assert.True(f.WaitFor(() => f.Get<ToolStripMenuItem>("button_Unit_m").Checked, 20000));
                f.Settle();
                Assert.Equal("m", f.Text("groupbox4_label_unit1"));
            }
        }

        [Fact]
        public void LinearizationMenuWritesTheFlagAndShowsTheCheckMarks()
        {
            foreach (bool hart in Protocols)
            {
                f.Connect(hart);
                f.Click("button4_linearization");
                // Disabling linearization checks only the disable item and disables the
                // linearization group.
                f.Click("button_lines_disable");
                Assert.True(f.On(() => f.Get<ToolStripMenuItem>("button_lines_disable").Checked && !f.Get<ToolStripMenuItem>("button_lines_enable").Checked));
                Assert.False(f.On(() => f.Get<Control>("groupBox4_linearization").Enabled));
                f.Click("button_lines_enable");
                Assert.True(f.On(() => f.Get<ToolStripMenuItem>("button_lines_enable").Checked && !f.Get<ToolStripMenuItem>("button_lines_disable").Checked));
                Assert.True(f.On(() => f.Get<Control>("groupBox4_linearization").Enabled));
                f.Connect(hart);   // 设备存的是“启用”
                // On HART the check marks are only refreshed when the page opens, so the page
                // button is clicked again before reading them.
                if (hart) f.Click("button4_linearization");
                Assert.True(f.On(() => f.Get<ToolStripMenuItem>("button_lines_enable").Checked));
            }
        }

        [Fact]
        public void QuitClosesThePortAndTheWindow()
        {
            f.Connect(hart: true);
            bool closing = false;
            // The handler records the close and cancels it, so the shared form stays open for the
            // other tests while the quit path still runs.
            FormClosingEventHandler keep = (s, e) => { closing = true; e.Cancel = true; };
            f.Do(() => f.Form.FormClosing += keep);
            try
            {
                f.Click("button_quit");
                Assert.True(closing);
                // Quit must close the port held in serialConnect.COM even though the window close
                // was cancelled.
                Assert.False(f.On(() => serialConnect.COM.IsOpen));
            }
            finally
            {
                // Removing the handler in finally keeps it from cancelling any later close of the
                // form.
                f.Do(() => f.Form.FormClosing -= keep);
            }
        }
    }
}
