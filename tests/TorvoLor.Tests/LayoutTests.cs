/*
 * Checks the main form's page layout with no device connected and the USER role chosen. Each
 * visible side button is clicked in turn, and its page must take the same place and size and come
 * to the front. Page 1's echo chart is then checked.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace TorvoLor.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so this test does not interleave with
    /// the page tests in the Form collection.
    /// </summary>
    [Collection("Form")]
    public class LayoutTests
    {
        readonly FormFixture f;
        public LayoutTests(FormFixture fixture) { f = fixture; }

        [Fact]
        public void EachSideButtonOfTheStartUpRoleShowsItsPageInPlace()
        {
            f.Disconnect();
            // radar_type_flag is static, so the value set here carries over to whatever runs next.
            Form1.radar_type_flag = 0;
            f.Do(() => f.Call("controlDisplayChoose", RunningParameter.User.USER));
            string[,] pages =
            {
                { "button1_quickSet", "groupBox1_quickset" }, { "button2_basicSet", "groupBox2_basicSet" },
                { "button3_System", "groupBox3_system" }, { "button4_linearization", "groupBox4_linearization" },
                { "button5_communication", "groupBox5_communication" }, { "button6_security", "groupBox6_security" },
                { "button7_diagnosis", "groupBox7_diagnosis" }, { "button8_info", "groupBox8_info" },
                { "button9_externVariable", "groupBox9_externVariable" }, { "button10_messageRecord", "groupBox10_messageRecord" },
            };
            int shown = 0;
            for (int i = 0; i < pages.GetLength(0); i++)
            {
                // Hidden buttons are skipped and not counted, so shown counts only the pages this
                // role can open.
                if (!f.On(() => f.Get<Button>(pages[i, 0]).Visible))
                {
                    continue;
                }
                shown++;
                f.Click(pages[i, 0]);
                Control page = f.Get<Control>(pages[i, 1]);
                Assert.Equal(new Point(138, 30), f.On(() => page.Location));
                Assert.Equal(new Size(1045, 476), f.On(() => page.Size));
                // Child index 0 is the front of the parent's z-order, so the clicked page covers
                // the pages that share its place.
                Assert.Equal(0, f.On(() => page.Parent.Controls.GetChildIndex(page)));
            }
            Assert.Equal(7, shown);    // 用户：不显示诊断、扩展变量、信息记录

            f.Click("button1_quickSet");
            Chart chart = f.Get<Chart>("chart1");
            // After returning to page 1, the chart must still hold 14 series and have a non-empty
            // X range.
            Assert.Equal(14, f.On(() => chart.Series.Count));
            Assert.True(f.On(() => chart.Visible && chart.ChartAreas[0].AxisX.Maximum > chart.ChartAreas[0].AxisX.Minimum));
        }
    }
}
