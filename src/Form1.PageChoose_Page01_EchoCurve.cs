/*
 * Drives the echo curve page and the page-switching buttons of the main form, talking to the
 * device over either a HART command path (com_port_flag == 1) or a register-based RS485 path. Each
 * range read or write handler disables the page buttons, stops timer1, raises MultiReadFlag, runs
 * its commands while stepping the progress bar, then clears MultiReadFlag, restarts timer1 and
 * re-enables its controls; handlers started with Task.Run do all of this inside Invoke on the UI
 * thread. The echo curve refresh runs on a separate thread started by the refresh button and ends
 * by setting autoReadCurveBufferFlag, which the refresh button and StopAutoReadCruve use to toggle
 * between reading and stopped. curveStart and curveXMax, derived from the range text boxes, are
 * shared between the range handlers and the curve window write that begins each curve refresh.
 * timer3 reports pending device response or status texts and shows or hides the system tabs when
 * the active user changes.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms.DataVisualization.Charting;
using System.Runtime.Remoting.Messaging;
using System.Security.AccessControl;
using System.Net.NetworkInformation;
using System.Runtime.Remoting.Channels;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.CompilerServices;
using System.Windows.Forms.VisualStyles;
using System.Resources;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
		/// <summary>
		/// On every tick, copies the selected index of the address combo box into hart.slave_addr,
		/// so selecting index 3 gives slave address 3. It then reports pending device messages,
		/// advances progressBar1 and applies any user change.
		/// </summary>
		private void timer3_Tick(object sender, EventArgs e)
        {
            hart.slave_addr = (Byte)comboBox_hartAddress_value.SelectedIndex;

            // Either flag being nonzero means a device response or status text is waiting; when
            // both are set they are joined into a single box.
            if (response_disp_flag != 0 || status_disp_flag != 0)
            {
                // A modal MessageBox keeps pumping messages, so all three timers are stopped to
                // keep them from ticking and opening further boxes while it is open; they are
                // restarted once it closes.
                timer1.Stop();
                timer2.Stop();
                timer3.Stop();
                // error_flag stays 1 only for ticks that find pending flags; the next tick with
                // both flags clear sets it back to 0.
                error_flag = 1;
                if (response_disp_flag != 0 && status_disp_flag != 0)
                {
                    // The caption follows the saved language setting: "英语" gives "Warning", while
                    // "中文" and any other value give "警告". The message text itself is shown as
                    // stored.
                    if (Properties.Settings.Default.Language == "中文")
                    {
                        MessageBox.Show(device_response_code_content + "\n\r" + device_status_code_content, "警告");
                    }
                    else if (Properties.Settings.Default.Language == "英语")
                    {
                        MessageBox.Show(device_response_code_content + "\n\r" + device_status_code_content , "Warning");
                    }
                    else
                    {
                        MessageBox.Show(device_response_code_content + "\n\r" + device_status_code_content, "警告");
                    }
                }
                else if (response_disp_flag != 0)
                {
                    if (Properties.Settings.Default.Language == "中文")
                    {
                        MessageBox.Show(device_response_code_content, "警告");
                    }
                    else if (Properties.Settings.Default.Language == "英语")
                    {
                        MessageBox.Show(device_response_code_content , "Warning");
                    }
                    else
                    {
                        MessageBox.Show(device_response_code_content, "警告");
                    }
                }
                else
                {
                    if (Properties.Settings.Default.Language == "中文")
                    {
                        MessageBox.Show(device_status_code_content, "警告");
                    }
                    else if (Properties.Settings.Default.Language == "英语")
                    {
                        MessageBox.Show(device_status_code_content, "Warning");
                    }
                    else
                    {
                        MessageBox.Show(device_status_code_content, "警告");
                    }
                }
                timer1.Start();
                timer2.Start();
                timer3.Start();
                // Both flags are cleared only after the box is closed, so the same message is not
                // shown again on the next tick.
                response_disp_flag = 0;
                status_disp_flag = 0;
            }
            else
            {
                error_flag = 0;
            }

            // timer3_cnt rises by one per tick and is written straight to the bar value against a
            // maximum of 255.
            timer3_cnt++;
            progressBar1.Maximum = 255;
            progressBar1.Value = timer3_cnt;

			// user_change_flag works as a one-shot request: it is cleared before acting, so the
			// tabs are rebuilt once per change.
			if (user_change_flag == 1)
			{
				user_change_flag = 0;
				// Any user level other than USER gets the five system tabs attached to
				// tabControl3_system in order 2 to 6. The display routine for the checked language
				// is then rerun.
				if(runningParameter.currentActiveUser.ToString()!= "USER")
                {
					tabPage2.Parent = tabControl3_system;
					tabPage3.Parent = tabControl3_system;
					tabPage4.Parent = tabControl3_system;
					tabPage5.Parent = tabControl3_system;
					tabPage6.Parent = tabControl3_system;
					if (button_languageChinese.Checked == true)
					{
						Language_chinese_Display();
					}
					else
					{
						Language_english_display();
					}
				}
				else
				{
					// Setting Parent to null removes each tab from the tab control, hiding it at
					// the USER level without disposing it.
					tabPage2.Parent = null;
					tabPage3.Parent = null;
					tabPage4.Parent = null;
					tabPage5.Parent = null;
					tabPage6.Parent = null;
				}
			}
        }

		/// <summary>
		/// Page 1 hosts the echo curve controls, so unlike the other page buttons it leaves a
		/// running curve auto-read alone and only rereads the range values.
		/// </summary>
		private void button1_quickSet_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 1;
            groupbox1_pageDisplay_Refresh();
            buttonColorChangeFunction(1);
        }

        /// <summary>
        /// Every other page button follows the same order: record the page number in
        /// pageDisplayFlag, stop the curve auto-read, reload that page's values, then highlight the
        /// button through buttonColorChangeFunction.
        /// </summary>
        private void button2_basicSet_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 2;
            StopAutoReadCruve();
            groupbox2_pageDisplay_Refresh();
            buttonColorChangeFunction(2);
        }

        private void button3_System_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 3;
            StopAutoReadCruve();
            groupbox3_pageDisplay_Refresh();
            buttonColorChangeFunction(3);
        }

        /// <summary>
        /// Opening the linearization page also resets needCalibrationNumbers to 0.
        /// </summary>
        private void button4_linearization_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 4;
            StopAutoReadCruve();
            groupbox4_pageDisplay_Refresh();
            buttonColorChangeFunction(4);
            needCalibrationNumbers = 0;
        }
        private void button5_communication_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 5;
            StopAutoReadCruve();
            groupbox5_pageDisplay_Refresh();
            buttonColorChangeFunction(5);
        }

        private void button6_security_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 6;
            StopAutoReadCruve();
            groupbox6_pageDisplay_Refresh();
            buttonColorChangeFunction(6);
        }

        /// <summary>
        /// The diagnostic page is reset to interface selection 0 with refresh_flag cleared each
        /// time it is opened, before its values are reloaded.
        /// </summary>
        private void button7_diagnosis_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 7;
            hart.data_guide.system_diagnostic.interface_selection = 0;
            hart.data_guide.system_diagnostic.refresh_flag = 0;
            StopAutoReadCruve();
            groupbox7_pageDisplay_Refresh();
            buttonColorChangeFunction(7);

        }
        private void button8_info_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 8;
            StopAutoReadCruve();
            groupbox8_pageDisplay_Refresh();
            buttonColorChangeFunction(8);
        }

        private void button9_externVariable_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 9;
            StopAutoReadCruve();
            groupbox9_pageDisplay_Refresh();
            buttonColorChangeFunction(9);
        }

        private void button10_softSet_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 10;
            StopAutoReadCruve();
            groupbox10_pageDisplay_Refresh();
            buttonColorChangeFunction(10);
        }

        // 信息记录页面没有要从设备读取的数据，页面位置“n/5”由 buttonColorChangeFunction(10) 显示
        private void groupbox10_pageDisplay_Refresh()
        {
        }

        /// <summary>
        /// Reads the range low and high values for page 1. Task.Run only queues the work; Invoke
        /// runs the whole body on the UI thread, so controls are touched directly and the page
        /// buttons stay disabled for the whole exchange.
        /// </summary>
        private void groupbox1_pageDisplay_Refresh()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);
                    // With the port closed nothing is sent, but the page buttons are still
                    // re-enabled and page 1 is re-highlighted below.
                    if (serialConnect.COM.IsOpen)
                    {
                        button_groupbox1_1_upload.Enabled = false;
                        // timer1 is stopped and MultiReadFlag is raised for the duration of the
                        // exchange; both are restored at the end of this block, and each early
                        // change here must keep that pairing.
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read min and max data!");

                        // HART path: radar type 1 sends CMD15, CMD170 and CMD156, so SEND_CMD_CNT
                        // is 3; other types send only CMD15 and the count is 1. SEND_CMD_index is
                        // reset to 0 before the first command, and the bar is redrawn after each
                        // one.
                        if (Form1.com_port_flag == 1)
                        {
                            if (Form1.radar_type_flag == 1)
                            {
                                Form1.SEND_CMD_CNT = 3;
                            }
                            else
                            {
                                Form1.SEND_CMD_CNT = 1;
                            }
                            Form1.SEND_CMD_index = 0;
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                            Hart_ReadFunction_CMD15();
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                            if (Form1.radar_type_flag == 1)
                            {
                                Hart_ReadFunction_CMD170();
                                progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                                Hart_ReadFunction_CMD156();
                                progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);
                            }
				            serialconnect.delay_ms(DELAY_500);
                            // Calling with NotDisplay and the same count and index hides the bar
                            // once the commands are done.
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // The first argument is the register address 50 (see the log text).
                            byte[] buffer = serialconnect.readByteArrayGenerate(50, 4);
                            Console.WriteLine("\r\n读取量程低位与量程高位，(50, 4):" + BT.ByteArrayToHexString(buffer));
                            serialconnect.ReadBufferSendFunction(buffer);
                            // Ten waits of 100 ms give the reply about one second to arrive,
                            // moving the bar from 10 to 19 of 25.
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(25, (10 + i), DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            // Bytes 3 and 7 are read only when a reply passed its CRC check
                            // (rs485_com_rcv_sign); a short or missing reply leaves the boxes and
                            // the curve bounds unchanged and asks the user to read again.
                            if (rs485_com_rcv_sign == 1)
                            {
                                textBox_adjustmentmin_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                textBox_adjustmentmax_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                textBox_adjustmentmax_value.BackColor = SystemColors.Window;
                                textBox_adjustmentmin_value.BackColor = SystemColors.Window;

                                // The curve bounds are parsed back from the formatted text, so
                                // they carry the rounding of floatDisplayLength. curveStart takes
                                // the high value as shown, and a low value shown as 20 gives
                                // curveXMax = 20.5.
                                curveStart = float.Parse(textBox_adjustmentmax_value.Text);
                                curveXMax = float.Parse(textBox_adjustmentmin_value.Text) + 0.5f;
                            }
                            else
                            {
                                MessageBox.Show("信息获取失败，请重新获取！", "提示");
                            }
                            progressBarDisplay(25, 25, DisplayStatus.NotDisplay);
                        }

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox1_1_upload.Enabled = true;
                    }
                    // Page buttons are re-enabled and page 1 is re-highlighted whether or not the
                    // port was open.
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(1);
                }));
            });
        }

        /// <summary>
        /// Switches the echo curve panel between viewing and modifying. In modify mode the axis
        /// group is usable and the refresh button is locked; leaving modify mode reverses both.
        /// Either way, the axis combo box is reset to its first item.
        /// </summary>
        private void checkBox_echoCurve_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_modifyechoCurve.Checked == true)
            {
                // The refresh button is clicked while it is still enabled, because a disabled
                // button ignores PerformClick; it is locked only afterwards.
                button_groupbox1_1_refresh.PerformClick();
                groupBox1_1_axisposition.Enabled = true;
                button_groupbox1_1_refresh.Enabled = false;
                // Only radar type 1 sets the modify button here: the USER level gets it disabled
                // and every other level gets it enabled. For other radar types its state is left
                // as it was.
                if (Form1.radar_type_flag == 1)
                {
                    if (runningParameter.currentActiveUser == RunningParameter.User.USER)
                    {
                        button_groupbox1_2_modify.Enabled = false;
                    }
                    else
                    {
                        button_groupbox1_2_modify.Enabled = true;
                    }
                }
            }
            else
            {
                groupBox1_1_axisposition.Enabled = false;
                button_groupbox1_1_refresh.Enabled = true;
            }
            comboBox_axisposition_value.Text = comboBox_axisposition_value.Items[0].ToString();
        }

        /// <summary>
        /// Refresh button handler; it does nothing while the port is closed. In modify mode it only
        /// stops the auto-read and, if the button showed Stop, flips the label to Start and tells
        /// the user the curve is not refreshed while it is being modified.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (serialConnect.COM.IsOpen)
            {
                if (checkBox_modifyechoCurve.Checked)
                {
                    autoReadCurveBufferFlag = false;
                    regularDataRefreshStepFlag = 0;

                    // The label is compared in both languages because the button text is the only
                    // state checked here for whether it was showing Stop.
                    if (button_groupbox1_1_refresh.Text == "停止" || button_groupbox1_1_refresh.Text == "Stop")
                    {
                        if (button_languageChinese.Checked)
                        {
                            button_groupbox1_1_refresh.Text = "开始";
                            MessageBox.Show("修改波形时，停止刷新波形！");
                        }
                        else if (button_languageEnglish.Checked)
                        {
                            button_groupbox1_1_refresh.Text = "Start";
                            MessageBox.Show("Stop refresh the curve!");
                        }
                    }
                }
                else
                {
                    // Outside modify mode the click toggles. With no auto-read active, the label
                    // becomes Stop and a new thread runs buttonGroupbox1_Refresh; with one active,
                    // StopAutoReadCruve ends it. The new thread is stored in the thread field,
                    // which buttonGroupbox1_Refresh aborts when its pass is done.
                    if (!autoReadCurveBufferFlag)
                    {
                        if (button_languageChinese.Checked)
                        {
                            button_groupbox1_1_refresh.Text = "停止";
                        }
                        else if (button_languageEnglish.Checked)
                        {
                            button_groupbox1_1_refresh.Text = "Stop";
                        }
                        thread = new Thread(buttonGroupbox1_Refresh);
                        thread.Start();
                    }
                    else
                    {
                        StopAutoReadCruve();
                    }
                }
            }
        }

        /// <summary>
        /// Clears autoReadCurveBufferFlag and resets regularDataRefreshStepFlag to 0, then sets the
        /// refresh button label to Start in the checked language. With neither language button
        /// checked, the label is left unchanged.
        /// </summary>
        private void StopAutoReadCruve()
        {
            autoReadCurveBufferFlag = false;
            regularDataRefreshStepFlag = 0;
            if (button_languageChinese.Checked)
            {
                button_groupbox1_1_refresh.Text = "开始";
            }
            else if (button_languageEnglish.Checked)
            {
                button_groupbox1_1_refresh.Text = "Start";
            }
        }

        /// <summary>
        /// Runs on the thread started by the refresh button and marshals each pass onto the UI
        /// thread with Invoke. The while loop has no exit of its own, so one curve write and read
        /// happens per start.
        /// </summary>
        private void buttonGroupbox1_Refresh()
        {
            byte[] buffer = null;

            while (true)
            {
                this.Invoke(new EventHandler(delegate
                {
                    // The refresh button is disabled during the pass so it cannot be clicked to
                    // start another thread while this one is still talking to the device.
                    timer1.Stop();
		    serialconnect.delay_ms(DELAY_500);
                    button_groupbox1_1_refresh.Enabled = false;
                    MultiReadFlag = true;
                    serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                    serialconnect.LogRecordFunction("Start to read curve data!");
                    // HART path: CMD188_1 is the curve window write, the same step as the register
                    // 606 write on the RS485 path. CMD139 follows, then radar type 0 reads CMD190,
                    // while other types read CMD158, CMD162 and CMD14. SEND_CMD_CNT is set to 5
                    // for both branches.
                    if (Form1.com_port_flag == 1)
                    {
                        Form1.SEND_CMD_CNT = 5;
                        Form1.SEND_CMD_index = 0;
                        progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                        Hart_WriteFunction_CMD188_1();
                        progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                        Hart_ReadFunction_CMD139();
                        progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                        if (Form1.radar_type_flag == 0)
                        {
                            Hart_ReadFunction_CMD190();
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);
                        }
                        else
                        {
                            Hart_ReadFunction_CMD158();
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                            Hart_ReadFunction_CMD162();  //CMD162
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                            Hart_ReadFunction_CMD14();
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);
                        }
            		    serialconnect.delay_ms(DELAY_500);
                        progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.NotDisplay);
                    }
                    else
                    {
                        // Writes curveStart and curveXMax to register 606 (0x025E), so the window
                        // last set by the range read or write handlers is sent before each curve
                        // read. The bar in this path runs over a fixed total of 305.
                        buffer = serialconnect.ModifyByteArrayGenerate(606, Form1.curveStart, Form1.curveXMax); //  CMD 188-1
                        Console.WriteLine("\r\n写波形显示起点，(0x025E, curveStart, curveXMax)：\r\n" + BT.ByteArrayToHexString(buffer));
                        serialconnect.ModifyBufferSendFunction(buffer);
                        // Each wait is RCV_DELAY_CNT steps of 100 ms. The bar positions 0,
                        // RCV_DELAY_CNT, 100, 150 and 200 are fixed starting points of the five
                        // waits.
                        for (int i = 0; i < RCV_DELAY_CNT; i++)
                        {
                            progressBarDisplay(305, 0 + i, DisplayStatus.Display);
                            serialconnect.delay_ms(100);
                        }

                        buffer = serialconnect.readByteArrayGenerate(22, 0x1);                  //   CMD 139        读阈值信息
                        Console.WriteLine("\r\n读取阈值信息，(22, 1):" + BT.ByteArrayToHexString(buffer));
                        serialconnect.ReadBufferSendFunction(buffer);
                        for (int i = 0; i < RCV_DELAY_CNT; i++)
                        {
                            progressBarDisplay(305, RCV_DELAY_CNT + i, DisplayStatus.Display);
                            serialconnect.delay_ms(100);
                        }
                        Console.WriteLine("threshold" + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));
                        // The two bytes at offset 3 are scaled by 3/250, so a raw value of 250
                        // gives a threshold of 3.0 and 500 gives 6.0. They are read only when the
                        // reply passed its CRC check; otherwise the last threshold is kept.
                        if (rs485_com_rcv_sign == 1)
                            threshold = BT.byte2ToInt(serialconnect.currentReciveBuffer, 3) * 3.0f / 250f;

                        // Reads 0x38 (56) registers from 750 (0x02EE). The same request is sent
                        // three times with a full wait after each, and only the reply held after
                        // the third wait is parsed.
                        buffer = serialconnect.readByteArrayGenerate(750, 0x38);              //    CMD 190      读虚假回波曲线
                        Console.WriteLine("\r\n读取虚假回波曲线信息，(0x02EE, 0x38):" + BT.ByteArrayToHexString(buffer));
                        serialconnect.ReadBufferSendFunction(buffer);
                        for (int i = 0; i < RCV_DELAY_CNT; i++)
                        {
                            progressBarDisplay(305, 100 + i, DisplayStatus.Display);
                            serialconnect.delay_ms(100);
                        }
                        serialconnect.ReadBufferSendFunction(buffer);
                        for (int i = 0; i < RCV_DELAY_CNT; i++)
                        {
                            progressBarDisplay(305, 150 + i, DisplayStatus.Display);
                            serialconnect.delay_ms(100);
                        }
                        serialconnect.ReadBufferSendFunction(buffer);
                        for (int i = 0; i < RCV_DELAY_CNT; i++)
                        {
                            progressBarDisplay(305, 200 + i, DisplayStatus.Display);
                            serialconnect.delay_ms(100);
                        }
                        // Takes 100 points starting at byte 3 of the last reply, when it passed its
                        // CRC check; offset 3 is the same payload start used for every other reply
                        // parsed in this file.
                        if (rs485_com_rcv_sign == 1)
                            falseEchoCurveBuffer = BT.byteArrayToArray(serialconnect.currentReciveBuffer, 3, 100);
                        progressBarDisplay(305, 305, DisplayStatus.NotDisplay);
                    }

                    serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                    MultiReadFlag = false;
                    // Setting autoReadCurveBufferFlag to true here makes the next refresh click
                    // call StopAutoReadCruve instead of starting another thread.
                    autoReadCurveBufferFlag = true;
                    regularDataRefreshStepFlag = 0;
                    timer1.Start();
                    button_groupbox1_1_refresh.Enabled = true;
                    // Aborts the worker thread that is waiting in Invoke; this is what ends the
                    // while loop after this single pass.
                    thread.Abort();
                }));
            }
        }

        /// <summary>
        /// Upload button: rereads the range values from the device into the two range text boxes.
        /// </summary>
        private void button_groupbox1_1_upload_Click(object sender, EventArgs e)
        {
            button_groupbox1_1_upload_ReadAndAnalysisFunction();
        }

        /// <summary>
        /// Follows the same exchange as groupbox1_pageDisplay_Refresh with two differences. The
        /// HART path always sends only CMD15, whatever the radar type. The RS485 path fills the
        /// range boxes without updating curveStart or curveXMax, so the next curve refresh still
        /// uses the previous window.
        /// </summary>
        private void button_groupbox1_1_upload_ReadAndAnalysisFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button_groupbox1_1_upload.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read quick setup data!");

                        if (Form1.com_port_flag == 1)
                        {
                            Form1.SEND_CMD_CNT = 1;
                            Form1.SEND_CMD_index = 0;
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                            Hart_ReadFunction_CMD15();
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);
                            
				            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            byte[] buffer = serialconnect.readByteArrayGenerate(50, 4);
                            Console.WriteLine("\r\n读取量程低位和量程高位，(50, 4):" + BT.ByteArrayToHexString(buffer));
                            serialconnect.ReadBufferSendFunction(buffer);
                            // Ten 100 ms waits move the bar from 0 to 9 of 12 before the reply is
                            // checked.
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(12, 0 + i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            // Only a reply to this read that passed its CRC check
                            // (rs485_com_rcv_sign) and holds at least 10 bytes is decoded; a
                            // missing or short reply (the buffer still holds the last one) leaves
                            // the text boxes unchanged and asks the user to read again.
                            if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length >= 10)
                            {
                                textBox_adjustmentmin_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                                textBox_adjustmentmax_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                                textBox_adjustmentmax_value.BackColor = SystemColors.Window;
                                textBox_adjustmentmin_value.BackColor = SystemColors.Window;
                            }
                            else
                            {
                                MessageBox.Show("信息获取失败，请重新获取！", "提示");
                            }
                            progressBarDisplay(12, 12, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox1_1_upload.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(1);
                }));
            });
        }

        /// <summary>
        /// Download button: passes itself and the upload button, so both are locked while the range
        /// is written.
        /// </summary>
        private void button_groupbox1_1_download_Click(object sender, EventArgs e)
        {
            button_groupbox1_1_SendFunction(button_groupbox1_1_download, button_groupbox1_1_upload);
        }

        /// <summary>
        /// Writes the range values to the device. button1 and button2 are disabled on entry and
        /// re-enabled at the end. The download button is also handled by name, so it is locked even
        /// when other buttons are passed.
        /// </summary>
        private void button_groupbox1_1_SendFunction(Button button1, Button button2)
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button1.Enabled = false;
                        button2.Enabled = false;
                        button_groupbox1_1_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set quick setup data!");

                        if (Form1.com_port_flag == 1)
                        {
                            Form1.SEND_CMD_CNT = 1;
                            Form1.SEND_CMD_index = 0;
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);

                            // HART path: a single CMD35 write, so SEND_CMD_CNT is 1.
                            Hart_WriteFunction_CMD35();
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.Display);
                            
				            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(Form1.SEND_CMD_CNT, Form1.SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {

                            // The RS485 path writes register 52 from the high box before register
                            // 50 from the low box, reading each box back after its call to set the
                            // curve window. curveStart takes the high value and curveXMax the low
                            // value plus 0.5; for example, a low of 12 gives 12.5.
                            progressBarDisplay(4, 1, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(52, textBox_adjustmentmax_value);
                            curveStart = float.Parse(textBox_adjustmentmax_value.Text);
                            progressBarDisplay(4, 2, DisplayStatus.Display);

                            serialconnect.bufferSendAndReadAnalysisFunction(50, textBox_adjustmentmin_value);
                            progressBarDisplay(4, 3, DisplayStatus.Display);
                            curveXMax = float.Parse(textBox_adjustmentmin_value.Text) + 0.5f;

                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(4, 4, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button1.Enabled = true;
                        button2.Enabled = true;
                        button_groupbox1_1_download.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(1);
                }));
            });
        }
        /// <summary>
        /// Sends the axis change from the modify panel. When the range entry is selected, X1 = 2
        /// with X2 = 8 is sent, but X1 = 8 with X2 = 8 shows the message and sends nothing.
        /// </summary>
        private void button_groupbox1_2_modify_Click(object sender, EventArgs e)
        {
            if (Form1.radar_type_flag == 1)
            {
                // The range entry differs by radar type: index 5 for type 1 and item 3 for others.
                // For that entry only, X1 and X2 must be numbers and X1 must be strictly below X2.
                if (comboBox_axisposition_value.SelectedIndex == 5)
                {
                    // FloatInput_ValueCheck_Function checks both boxes before either is parsed;
                    // when it returns false, the click ends with no write.
                    if (!serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value))
                    {
                        return;
                    }
                    if (float.Parse(textBox_axispositionx1_value.Text) < float.Parse(textBox_axispositionx2_value.Text))
                    {
                        button_groupbox1_2_modifyFunction();
                    }
                    else
                    {
                        MessageBox.Show("X1 should be less than X2");
                    }
                }
                else
                {
                    button_groupbox1_2_modifyFunction();
                }
            }
            else
            {
                // For radar types other than 1, the range entry is found by comparing the combo
                // box text with the item at ScanType.DisplayRange, rather than by the selected
                // index.
                if (comboBox_axisposition_value.Text == comboBox_axisposition_value.Items[(int)ScanType.DisplayRange].ToString())
                {
                    if (!serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value))
                    {
                        return;
                    }
                    if (float.Parse(textBox_axispositionx1_value.Text) < float.Parse(textBox_axispositionx2_value.Text))
                    {
                        button_groupbox1_2_modifyFunction();
                    }
                    else
                    {
                        MessageBox.Show("X1 should be less than X2");
                    }
                }
                else
                {
                    // Entries other than the range go straight to
                    // button_groupbox1_2_modifyFunction with no check on X1 or X2.
                    button_groupbox1_2_modifyFunction();
                }
            }
        }
    }
}
