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
            Assert.Null(Typed(name, text));
        }

        string Typed(string name, string text)
        {
            f.SetText(name, text);
            MethodInfo m = typeof(Form1).GetMethod(name + "_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
            if (m != null) f.Form.BeginInvoke(new Action(() => m.Invoke(f.Form, new object[] { null, new KeyEventArgs(Keys.D1) })));
            Thread.Sleep(100);
            return f.CloseDialog();
        }

        void Clear(params string[] names) { foreach (string n in names) f.SetText(n, ""); }

        float Num(string name) { return float.Parse(f.Text(name)); }

        [Fact]
        public void QuickSetupRangeIsWrittenAndReadBack()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button1_quickSet");
                Type("textBox_adjustmentmin_value", hart ? "1.5" : "2.5");
                Type("textBox_adjustmentmax_value", hart ? "8.25" : "9.25");
                f.Click("button_groupbox1_1_download");
                Clear("textBox_adjustmentmin_value", "textBox_adjustmentmax_value");
                f.Click("button_groupbox1_1_upload");
                Assert.Equal(hart ? 1.5f : 2.5f, Num("textBox_adjustmentmin_value"));
                Assert.Equal(hart ? 8.25f : 9.25f, Num("textBox_adjustmentmax_value"));
            }
        }

        [Fact]
        public void PulseBasicSetupIsWrittenAndReadBack()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button2_basicSet");
                Type("textBox_damping_value", "3");
                Type("textBox_maxdeadzone_value", "0.3");
                Type("textBox_mindeadzone_value", hart ? "1.25" : "1.75");
                Type("textBox_changespeed_value", "2.5");
                Type("textBox_falseechoinc_value", "7");
                f.Do(() => f.Get<ComboBox>("comboBox_dielectricconstant_value").SelectedIndex = 4);
                f.Call("comboBox_dielectricconstant_value_DropDownClosed", null, EventArgs.Empty);
                f.Click("button_groupbox2_download");
                Clear("textBox_damping_value", "textBox_maxdeadzone_value", "textBox_mindeadzone_value", "textBox_changespeed_value", "textBox_falseechoinc_value");
                f.Do(() => f.Get<ComboBox>("comboBox_dielectricconstant_value").SelectedIndex = 0);
                f.Click("button_groupbox2_upload");
                Assert.Equal(3f, Num("textBox_damping_value"));
                Assert.Equal(0.3f, Num("textBox_maxdeadzone_value"));
                Assert.Equal(hart ? 1.25f : 1.75f, Num("textBox_mindeadzone_value"));
                Assert.Equal(2.5f, Num("textBox_changespeed_value"));
                Assert.Equal(7f, Num("textBox_falseechoinc_value"));
                Assert.Equal(4, f.On(() => f.Get<ComboBox>("comboBox_dielectricconstant_value").SelectedIndex));
            }
        }

        [Fact]
        public void PulseWaveParametersAreWrittenAndReadBack()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button3_System");
                f.Do(() => f.Get<ComboBox>("comboBox_logicselect_value").SelectedIndex = 2);
                Type("textBox_superiority_value", "1.5");
                Type("textBox_confirmtime_value", "2.5");
                Type("textBox_minresolution_value", "0.75");
                Type("textBox_following_value", hart ? "4.5" : "5.5");
                f.Click("button_groupbox3_1_download");
                Clear("textBox_superiority_value", "textBox_confirmtime_value", "textBox_minresolution_value", "textBox_following_value");
                f.Do(() => f.Get<ComboBox>("comboBox_logicselect_value").SelectedIndex = 0);
                f.Click("button_groupbox3_1_upload");
                Assert.Equal(2, f.On(() => f.Get<ComboBox>("comboBox_logicselect_value").SelectedIndex));
                Assert.Equal(1.5f, Num("textBox_superiority_value"));
                Assert.Equal(2.5f, Num("textBox_confirmtime_value"));
                Assert.Equal(0.75f, Num("textBox_minresolution_value"));
                Assert.Equal(hart ? 4.5f : 5.5f, Num("textBox_following_value"));
            }
        }

        [Fact]
        public void PulseZeroAndScaleAreWrittenAndReadBack()
        {
            foreach (bool hart in new[] { true, false })
            {
                f.Connect(hart);
                f.Click("button3_System");
                Type("textBox_zero_value", hart ? "0.25" : "0.5");
                Type("textBox_scale_value", "1.125");
                f.Click("button_groupbox3_3_download");
                Clear("textBox_zero_value", "textBox_scale_value");
                f.Click("button_groupbox3_3_upload");
                Assert.Equal(hart ? 0.25f : 0.5f, Num("textBox_zero_value"));
                Assert.Equal(1.125f, Num("textBox_scale_value"));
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
                Type("textBox_zero_value", "0");
                Type("textBox_scale_value", "1");
                f.Click("button_groupbox3_3_download");
                Type("textBox_distancecalibration_real1_value", "2.5");
                Type("textBox_distancecalibration_real2_value", "9.5");
                Type("textBox_distancecalibration_measure1_value", "2");
                Type("textBox_distancecalibration_measure2_value", "8");
                f.Click("button_groupbox3_4_calibration");
                Assert.Equal(7f / 6f, Num("textBox_scale_value"), 3);
                Assert.Equal(7f * 2f / 6f - 2.5f, Num("textBox_zero_value"), 3);
                Clear("textBox_zero_value", "textBox_scale_value");
                f.Click("button_groupbox3_3_upload");
                Assert.Equal(7f / 6f, Num("textBox_scale_value"), 3);
                Assert.Equal(7f * 2f / 6f - 2.5f, Num("textBox_zero_value"), 3);
            }
        }
    }
}
