/*
 * Handles the main form's menu actions and reads device data over HART. Write actions take one of
 * two routes, chosen by com_port_flag: 1 sends a HART command, and 0 writes an RS-485 register
 * through serialconnect and reads it back. timer1 is stopped and MultiReadFlag is set for the
 * length of each of these exchanges. The HART readers share one pattern: bump SEND_CMD_index, set
 * SEND_CMD_code and a log label, send, then copy fixed offsets of
 * serialconnect.currentReciveBuffer into the hart data model and the form's controls.
 * Hart_ReadFunction_CMD0 decides between pulse and guided-wave radar and switches the layout
 * through the two enable handlers. The chosen link and the polling address are kept in
 * RAYDAR_CFG.ini, written by saveTxtParaMulti and loaded by readTxtParaMulti.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.IO;         // Typically included for file I/O
using System.IO.Ports;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using System.Windows.Forms.DataVisualization.Charting;
using System.Dynamic;
using System.Runtime.Remoting.Contexts;
using System.Diagnostics.Eventing.Reader;
using System.Security.Policy;
using TorvoLor.Properties;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Changes the display unit on the device, with newbyte 1 for m and 0 for ft, and updates
        /// the form to match. The work is queued with Task.Run, but Invoke runs the whole body back
        /// on the UI thread, so every control access below happens there. The method reaches its
        /// return statement without waiting for that body.
        /// </summary>
        private bool UnitChange_BufferSend_Function(byte newbyte)
        {
            bool returnFlag = false;
            Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate {
                // Page buttons are disabled before the port check and re-enabled at the end of the
                // body, so they come back even when the port is closed and nothing is sent.
                buttonPageChooseEnableFunction(false);
                if (serialConnect.COM.IsOpen == true)
                {
                    byte[] array_modified;

                    // timer1 is stopped and MultiReadFlag raised until the exchange ends. Both are
                    // restored only at the end of this open-port branch, so any edit to this block
                    // must keep the Start and the flag reset paired with these lines.
                    timer1.Stop();
                    serialconnect.delay_ms(DELAY_500);
                    MultiReadFlag = true;
                    serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                    serialconnect.LogRecordFunction("Set unit data!");

                    // com_port_flag 1 is the HART link set by button_hart_enable_Click; any other
                    // value takes the RS-485 register path.
                    if (com_port_flag == 1)
                    {
                        // One command is counted for the progress bar. The bar is shown before and
                        // after the HART write, then hidden after the half-second pause.
                        SEND_CMD_CNT = 1;
                        SEND_CMD_index = 0;
                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                        Hart_WriteFunction_CMD44(newbyte);
                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                        serialconnect.delay_ms(DELAY_500);
                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                    }
                    else
                    {
                        // Register 9 takes the unit byte. It is then read back, so the check boxes
                        // follow the read-back value rather than newbyte.
                        array_modified = serialconnect.ModifyByteArrayGenerate(9, newbyte);
                        Console.WriteLine("\r\n设定显示单位,(9,newbyte)\r\n" + BT.ByteArrayToHexString(array_modified));
                        serialconnect.ModifyBufferSendFunction(array_modified);  //write param_addr index para                     
                        // The reply is awaited by a fixed delay of RCV_DELAY_CNT × 100 ms, not by
                        // checking for a received frame. The bar counts up to 205, so the two phases
                        // of RCV_DELAY_CNT (50) steps fill about half of it.
                        for (int i = 0; i < RCV_DELAY_CNT; i++)
                        {
                            progressBarDisplay(205, i, DisplayStatus.Display);
                            serialconnect.delay_ms(100);
                        }
                        // returnFlag is set once the write phase's wait ends, whatever the device
                        // replied.
                        returnFlag = true;

                        // A read request for one register starting at 9; its reply is parsed from
                        // currentReciveBuffer after the second wait.
                        array_modified = serialconnect.readByteArrayGenerate(9, 1);
                        Console.WriteLine("\r\n读取显示单位，(9, 1):" + BT.ByteArrayToHexString(array_modified));
                        serialconnect.ReadBufferSendFunction(array_modified);  //write param_addr index para                    
                        for (int i = 0; i < RCV_DELAY_CNT; i++)
                        {
                            progressBarDisplay(205, RCV_DELAY_CNT + i, DisplayStatus.Display);
                            serialconnect.delay_ms(100);
                        }
                        // The value BT.byte2ToInt reads at offset 3 of the reply picks the unit: 1
                        // means m, and every other value, 0 included, means ft.
                        if (BT.byte2ToInt(serialconnect.currentReciveBuffer, 3) == 1)
                        {   //0 for ft;1 for m
                            runningParameter.DisplayUnit = "m";
                            button_Unit_m.Checked = true;
                            button_Unit_ft.Checked = false;
                        }
                        else
                        {   //0 for ft;1 for m
                            runningParameter.DisplayUnit = "ft";
                            button_Unit_m.Checked = false;
                            button_Unit_ft.Checked = true;
                        }
                    }

                    // Called on both links once the exchange is done; on the RS-485 path it runs
                    // after runningParameter.DisplayUnit has been set from the read-back.
                    DisplayUnitChangeFunction();

                    // Hides the bar with a full count of 205, the same scale the two RS-485 wait
                    // loops use.
                    progressBarDisplay(205, 205, DisplayStatus.NotDisplay);

                    serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                    serialconnect.delay_ms(DELAY_500);
                    MultiReadFlag = false;
                    timer1.Start();
  }
                // Only page numbers 1 to 10 are refreshed; any other pageDisplayFlag leaves the
                // current page as it is. This runs whether or not the port was open.
                switch (pageDisplayFlag)
                {
                    case 1: groupbox1_pageDisplay_Refresh(); break;
                    case 2: groupbox2_pageDisplay_Refresh(); break;
                    case 3: groupbox3_pageDisplay_Refresh(); break;
                    case 4: groupbox4_pageDisplay_Refresh(); break;
                    case 5: groupbox5_pageDisplay_Refresh(); break;
                    case 6: groupbox6_pageDisplay_Refresh(); break;
                    case 7: groupbox7_pageDisplay_Refresh(); break;
                    case 8: groupbox8_pageDisplay_Refresh(); break;
                    case 9: groupbox9_pageDisplay_Refresh(); break;
                    case 10: groupbox10_pageDisplay_Refresh(); break;
                    default: break;
                }
                buttonPageChooseEnableFunction(true);
            }));
            });

            return returnFlag;
        }

        // 设置 → 单位：1 为 m，0 为 ft
        private void button_Unit_m_Click(object sender, EventArgs e)
        {
            UnitChange_BufferSend_Function(1);
        }

        private void button_Unit_ft_Click(object sender, EventArgs e)
        {
            UnitChange_BufferSend_Function(0);
        }

        // 设备 → 线性化 → 启用 / 禁用：HART 用 151 号指令，RS-485 写寄存器 18（1 为禁用），读回后打勾
        private void button_lines_enable_Click(object sender, EventArgs e)
        {
            LinesEnableFunction(0);
        }

        private void button_lines_disable_Click(object sender, EventArgs e)
        {
            LinesEnableFunction(1);
        }

        /// <summary>
        /// Switches linearization on or off, where disable 0 enables and 1 disables. Unlike the
        /// unit change it runs synchronously on the caller's thread, and it does nothing when the
        /// port is closed.
        /// </summary>
        private void LinesEnableFunction(byte disable)
        {
            if (serialConnect.COM.IsOpen == true)
            {
                timer1.Stop();
                serialconnect.delay_ms(DELAY_500);
                MultiReadFlag = true;
                if (com_port_flag == 1)
                {
                    SEND_CMD_CNT = 1;
                    SEND_CMD_index = 0;
                    // HART command 151 carries four bytes: the disable flag, the current
                    // calibration_number and ratio_adj_en from hart.data_pulse.line_set, and a
                    // trailing zero, so those two settings are re-sent unchanged alongside the
                    // flag. The check boxes and the group box are not updated on this path.
                    Hart_WriteFunction_CMD151(new byte[] { disable, (byte)hart.data_pulse.line_set.calibration_number, hart.data_pulse.line_set.ratio_adj_en, 0 });
                }
                else
                {
                    // Register 18 is written, then read back after the half-second pause. The 300
                    // ms wait comes before offset 3 of currentReciveBuffer is parsed.
                    serialconnect.ModifyBufferSendFunction(serialconnect.ModifyByteArrayGenerate(18, disable));
                    serialconnect.delay_ms(DELAY_500);
                    serialconnect.ReadBufferSendFunction(serialconnect.readByteArrayGenerate(18, 1));
                    serialconnect.delay_ms(300);
                    // A read-back of 1 means disabled; any other value counts as enabled and
                    // re-enables the linearization group box.
                    bool disabled = BT.byte2ToInt(serialconnect.currentReciveBuffer, 3) == 1;
                    groupBox4_linearization.Enabled = !disabled;
                    button_lines_disable.Checked = disabled;
                    button_lines_enable.Checked = !disabled;
                }
                MultiReadFlag = false;
                timer1.Start();
            }
        }

        // 文件 → 用户 → 用户 / 工程师 / 专家
        private void button_userChoose_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The clicked item's position in the drop-down is cast to RunningParameter.User, so
            // the items must stay in the same order as that enum's values.
            RunningParameter.User user = (RunningParameter.User)button_userChoose.DropDownItems.IndexOf(e.ClickedItem);
            controlDisplayChoose(user);
            // user_change_flag records that the user level was changed through this menu.
            user_change_flag = 1;
            label_userDisplayName.Text = e.ClickedItem.Text;
        }

        // 文件 → 退出：关闭串口和窗口
        private void button_quit_Click(object sender, EventArgs e)
        {
            // The port is closed through COMPortClose before the form itself closes.
            COMPortClose();
            Close();
        }

        private void button_rs485_enable_Click(object sender, EventArgs e)
        {
            // Slot 0 of radar_cfg_data mirrors com_port_flag, so the chosen link is written to
            // RAYDAR_CFG.ini at once; 0 selects RS-485.
            radar_cfg_data[0] = com_port_flag = 0;
            saveTxtParaMulti(radar_cfg_data);

            // Address, baud, parity, autoconnect and the message-record group are enabled for
            // RS-485; the HART handler disables exactly the same set.
            button_rs485_enable.Checked = true;
            button_hart_enable.Checked = false;
            Button_Autoconnect.Enabled = true;
            comboBox_485address_value.Enabled = true;
            comboBox_selectBaud.Enabled = true;
            comboBox_selectParity.Enabled = true;
            groupBox10_messageRecord.Enabled = true;
        }

        private void button_hart_enable_Click(object sender, EventArgs e)
        {
            // 1 selects HART. It goes into the same config slot as the RS-485 choice, so whichever
            // handler ran last decides the value on the next load.
            radar_cfg_data[0] = com_port_flag = 1;
            saveTxtParaMulti(radar_cfg_data);

            button_rs485_enable.Checked = false;
            button_hart_enable.Checked = true;
            Button_Autoconnect.Enabled = false;
            comboBox_485address_value.Enabled = false;
            comboBox_selectBaud.Enabled = false;
            comboBox_selectParity.Enabled = false;
            groupBox10_messageRecord.Enabled = false;
        }
        /// <summary>
        /// Writes the config file in a fuller layout: one line per byte of data, then a header line
        /// and the pulse-radar extended type codes, then a header and the guided-wave codes. The
        /// file is overwritten, not appended to.
        /// </summary>
        public static void saveTxtParaMultiDefault(byte[] data)
        {
            try
            {
                // Encoding.Default is the system code page, so how the Chinese header lines are
                // stored depends on it; readTxtParaMulti opens the file with the same encoding.
                StreamWriter sw = new StreamWriter(Application.StartupPath + "\\RAYDAR_CFG.ini", false, Encoding.Default);
                try
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        sw.Write(data[i].ToString() + "\r\n");
                    }
                    // This layout carries a pulse section that saveTxtParaMulti does not write.
                    // readTxtParaMulti expects one header line after the data bytes, followed
                    // directly by guide codes.
                    sw.Write("脉冲雷达扩展设备类型编码：\r\n");
                    for (int i = 0; i < hart.extende_device_type_code.pulse.Length; i++)
                    {
                        sw.Write(hart.extende_device_type_code.pulse[i] + "\r\n");
                    }
                    sw.Write("导波雷达扩展设备类型编码：\r\n");
                    for (int i = 0; i < hart.extende_device_type_code.guide.Length; i++)
                    {
                        sw.Write(hart.extende_device_type_code.guide[i] + "\r\n");
                    }
                }
                catch
                {

                }
                // sw.Close runs after the inner catch, so a failed write still closes the file and
                // leaves whatever was written before the error. Only a failure to open the file
                // reaches the message box.
                sw.Close();
            }
            catch
            {
                MessageBox.Show("写入文件路径错误：" + Application.StartupPath, "提示");
            }
        }

        /// <summary>
        /// Writes the config file that readTxtParaMulti reads: one decimal number per line for each
        /// byte of data, one header line, then each guided-wave extended type code on its own line.
        /// For example, data {1, 3} and one code give the lines "1", "3", the header, then the
        /// code.
        /// </summary>
        public static void saveTxtParaMulti(byte[] data)
        {
            try
            {
                StreamWriter sw = new StreamWriter(Application.StartupPath + "\\RAYDAR_CFG.ini", false, Encoding.Default);
                try
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        sw.Write(data[i].ToString() + "\r\n");
                    }
                    // The header text follows the UI language, "中文" or "英语", with Chinese for any
                    // other setting. Its content does not matter when reading, since
                    // readTxtParaMulti skips the line.
                    if (Settings.Default.Language == "中文")
                    {
                        sw.Write("导波雷达扩展设备类型编码：\r\n");
                    }
                    else if (Settings.Default.Language == "英语")
                    {
                        sw.Write("Type coding of extended equipment for guided wave radar：\r\n");
                    }
                    else
                    {
                        sw.Write("导波雷达扩展设备类型编码：\r\n");
                    }
                    for (int i = 0; i < hart.extende_device_type_code.guide.Length; i++)
                    {
                        sw.Write(hart.extende_device_type_code.guide[i] + "\r\n");
                    }
                }
                catch
                {

                }
                sw.Close();
            }
            catch
            {
                MessageBox.Show("写入文件路径错误：" + Application.StartupPath, "提示");
            }
        }

        /// <summary>
        /// Fills data in place, so the caller must pass an array of the length that was saved. It
        /// then skips the header and loads the guide codes into
        /// hart.extende_device_type_code.guide.
        /// </summary>
        public static void readTxtParaMulti(byte[] data)
        {

            try
            {
                StreamReader sr = new StreamReader(Application.StartupPath + "\\RAYDAR_CFG.ini", Encoding.Default);
                try
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Convert.ToByte turns a missing line (null at end of file) into 0, so a
                        // short file yields zeros. A line that is not a number from 0 to 255
                        // throws; the inner catch then stops reading there, and the entries after
                        // it keep their old values.
                        data[i] = Convert.ToByte(sr.ReadLine());
                    }
                    sr.ReadLine();
                    for (int i = 0; i < hart.extende_device_type_code.guide.Length; i++)
                    {
                        // At end of file ReadLine returns null, and that null is stored as the
                        // code; Hart_ReadFunction_CMD0 later takes substrings of each entry.
                        hart.extende_device_type_code.guide[i] = sr.ReadLine();
                    }
                }
                catch
                {

                }
                sr.Close();
            }
            catch
            {
                // Reached when the file cannot be opened, for example when it does not exist yet.
                MessageBox.Show("读取文件路径错误：" + Application.StartupPath, "提示");
            }
        }

        /// <summary>
        /// Switches the curve page to the pulse-radar layout: the axis combo box gets the five
        /// pulse actions, guided-wave-only controls are hidden, and the amplitude and resolution
        /// labels are shown. Hart_ReadFunction_CMD0 calls it with null arguments, so it must not
        /// use sender or e.
        /// </summary>
        private void Button_pulse_enable_Click(object sender, EventArgs e)
        {
            if (Settings.Default.Language == "中文")
            {
                string[] item_axisposition =
                { "新建虚假回波", "更改虚假回波", "阈值更改", "显示范围设定", "默认显示" };
                // The list is cleared before AddRange, so a layout switch replaces the list
                // instead of extending it; SelectedIndex 0 then picks its first action.
                comboBox_axisposition_value.Items.Clear();
                comboBox_axisposition_value.Items.AddRange(item_axisposition);
                comboBox_axisposition_value.SelectedIndex = 0;
            }
            else if (Settings.Default.Language == "英语")
            {
                string[] item_axisposition =
                { "New", "Modify false echo", "Threshold", "Display range", "Display default" };
                comboBox_axisposition_value.Items.Clear();
                comboBox_axisposition_value.Items.AddRange(item_axisposition);
                comboBox_axisposition_value.SelectedIndex = 0;
            }
            else
            {
                string[] item_axisposition =
                { "新建虚假回波", "更改虚假回波", "阈值更改", "显示范围设定", "默认显示" };
                comboBox_axisposition_value.Items.Clear();
                comboBox_axisposition_value.Items.AddRange(item_axisposition);
                comboBox_axisposition_value.SelectedIndex = 0;
            }

            // Each control set here is set the opposite way in Button_guide_enable_Click, where
            // toolStrip2 alone depends on application_mode. A control added to one layout needs a
            // matching line in the other.
            groupBox1_2_guide.Visible = false;
            label_instrument_status.Visible = false;
            toolStrip2.Visible = false;
            label_amplitude.Visible = true;
            label_amplitude_value.Visible = true;
            label_resolution.Visible = true;
            label_resolution_value.Visible = true;
            label_line1_3.Visible = false;
            label_line2_3.Visible = false;
            label_line3_3.Visible = false;
            label_line4_3.Visible = false;
            label_line5_3.Visible = false;
            label_line1_5.Visible = false;
            label_line2_5.Visible = false;
            label_line3_5.Visible = false;
            label_line4_5.Visible = false;
            label_line5_5.Visible = false;
            button_switch_echo.Visible = false;
            button_groupbox7_clear.Visible = false;
            button_groupbox7_clearall.Visible = false;
            label_clearnumber.Visible = false;
            textBox_clearnumber_value.Visible = false;
        }

        /// <summary>
        /// Switches the curve page to the guided-wave layout, with eight axis actions and the echo
        /// and clear controls visible. Like the pulse handler, it is also called with null
        /// arguments.
        /// </summary>
        private void Button_guide_enable_Click(object sender, EventArgs e)
        {
            if (Settings.Default.Language == "中文")
            {
                string[] item_axisposition =
                { "新建曲线", "增加曲线", "增加直线", "删除曲线", "阈值更改", "显示范围设定", "默认显示", "放空尾波确认" };
                comboBox_axisposition_value.Items.Clear();
                comboBox_axisposition_value.Items.AddRange(item_axisposition);
                comboBox_axisposition_value.SelectedIndex = 0;
            }
            else if (Settings.Default.Language == "英语")
            {
                string[] item_axisposition =
                { "New curve", "Add curve", "Add line", "Delete curve", "Threshold", "Display range", "Display default", "Confirm coda wave" };
                comboBox_axisposition_value.Items.Clear();
                comboBox_axisposition_value.Items.AddRange(item_axisposition);
                comboBox_axisposition_value.SelectedIndex = 0;
            }
            else
            {
                string[] item_axisposition =
                { "新建曲线", "增加曲线", "增加直线", "删除曲线", "阈值更改", "显示范围设定", "默认显示", "放空尾波确认" };
                comboBox_axisposition_value.Items.Clear();
                comboBox_axisposition_value.Items.AddRange(item_axisposition);
                comboBox_axisposition_value.SelectedIndex = 0;
            }

            groupBox1_2_guide.Visible = true;
            label_instrument_status.Visible = true;
            // toolStrip2 shows only for application_mode 6 or 7, so its visibility reflects
            // hart.data_guide.base_set as it stands at the moment of the switch.
            if (hart.data_guide.base_set.application_mode == 6 || hart.data_guide.base_set.application_mode == 7)
            {
                toolStrip2.Visible = true;
            }
            else
            {
                toolStrip2.Visible = false;
            }
            label_amplitude.Visible = false;
            label_amplitude_value.Visible = false;
            label_resolution.Visible = false;
            label_resolution_value.Visible = false;
            label_line1_3.Visible = true;
            label_line2_3.Visible = true;
            label_line3_3.Visible = true;
            label_line4_3.Visible = true;
            label_line5_3.Visible = true;
            label_line1_5.Visible = true;
            label_line2_5.Visible = true;
            label_line3_5.Visible = true;
            label_line4_5.Visible = true;
            label_line5_5.Visible = true;
            button_switch_echo.Visible = true;
            button_groupbox7_clear.Visible = true;
            button_groupbox7_clearall.Visible = true;
            label_clearnumber.Visible = true;
            textBox_clearnumber_value.Visible = true;
        }

        /// <summary>
        /// Opens page 7 with interface_selection 0, while button_switch_echo_Click sets 1 for the
        /// echo view, so the flag tracks which view of page 7 is shown. refresh_flag is cleared and
        /// automatic curve reading is stopped before the page refresh.
        /// </summary>
        private void button_groupbox7_performance_Click(object sender, EventArgs e)
        {
            pageDisplayFlag = 7;
            hart.data_guide.system_diagnostic.interface_selection = 0;
            hart.data_guide.system_diagnostic.refresh_flag = 0;
            StopAutoReadCruve();
            groupbox7_pageDisplay_Refresh();
            buttonColorChangeFunction(7);
        }

        private void button_switch_echo_Click(object sender, EventArgs e)
        {
            // The echo group box is brought forward and placed at (138, 30) before its data is
            // read, and interface_selection is set to 1 only after that read.
            groupBox7_echo.BringToFront();
            groupBox_NotDisplay();
            groupBox7_echo.Location = new System.Drawing.Point(138, 30);
            button_distance_after_compensation_upload_readFunction();
            hart.data_guide.system_diagnostic.interface_selection = 1;
        }

        /// <summary>
        /// Each KeyUp handler below passes its own text box to FloatInput_TextCheck_Function after
        /// every key release, so the check runs on the text as it is typed. A new calibration or
        /// compensation box needs a handler of the same form.
        /// </summary>
        private void textBox_distance_before_calibration_trigger_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_before_calibration_trigger_value);
        }

        private void textBox_distance_after_calibration_trigger_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_after_calibration_trigger);
        }

        private void textBox_distance_before_calibration_1_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_before_calibration_1);
        }

        private void textBox_distance_after_calibration_1_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_after_calibration_1);
        }

        private void textBox_distance_before_calibration_2_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_before_calibration_2);
        }

        private void textBox_distance_after_calibration_2_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_after_calibration_2);
        }

        private void textBox_distance_before_calibration_3_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_before_calibration_3);
        }

        private void textBox_distance_after_calibration_3_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_after_calibration_3);
        }

        private void textBox_distance_before_compensation_positon_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_before_compensation_positon);
        }

        private void textBox_distance_after_compensation_position_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_after_compensation_position);
        }

        private void textBox_distance_after_compensation_1_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_after_compensation_1);
        }

        private void textBox_distance_after_compensation_2_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_after_compensation_2);
        }

        private void textBox_distance_after_compensation_3_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(this.textBox_distance_after_compensation_3);
        }
        /// <summary>
        /// Sends HART command 0 with no payload. It reads the identity bytes, shows the
        /// manufacturer and extended type codes, and picks the radar layout. It returns true
        /// whenever the reply echoes command 0 with a byte count above 2, even if the identity
        /// fields were not parsed.
        /// </summary>
        public bool Hart_ReadFunction_CMD0()
        {
            byte[] message_send = new byte[0];
            // SEND_CMD_index counts commands sent, which progressBarDisplay takes as its position.
            // SEND_CMD_code and SEND_CMD_show are passed to Hart_ByteFrameArraySend as the command
            // number and its label.
            SEND_CMD_index++;
            SEND_CMD_code = 0;
            SEND_CMD_show = "读取制造商和设备信息指令：";
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, message_send))
            {
                // This reply is checked at offsets 7 and 8, four lower than the 11 and 12 used by
                // the other readers here.
                if (serialconnect.currentReciveBuffer[7] == SEND_CMD_code && serialconnect.currentReciveBuffer[8] > 2)
                {
                    // The identity fields are parsed only for a byte count of exactly 24. Any
                    // other count above 2 keeps the previous IDs, and those still drive the radar
                    // type choice below.
                    if (serialconnect.currentReciveBuffer[8] == 24)
                    {
                        hart.data_pulse.Device_Type_ID0 = serialconnect.currentReciveBuffer[12];
                        hart.data_pulse.Device_Type_ID1 = serialconnect.currentReciveBuffer[13];
                        hart.data_pulse.Device_ID0 = serialconnect.currentReciveBuffer[20];
                        hart.data_pulse.Device_ID1 = serialconnect.currentReciveBuffer[21];
                        hart.data_pulse.Device_ID2 = serialconnect.currentReciveBuffer[22];
                        hart.data_pulse.ManufacturerID0 = serialconnect.currentReciveBuffer[28];
                        hart.data_pulse.ManufacturerID1 = serialconnect.currentReciveBuffer[29];
                        // Each ID pair is shown as four upper-case hex digits; for example, 0x12
                        // and 0x0A give "120A".
                        textBox_Manufacturer_code_value.Text = hart.data_pulse.ManufacturerID0.ToString("X2") + hart.data_pulse.ManufacturerID1.ToString("X2");
                        textBox_Manufacturer_code_value.BackColor = SystemColors.Window;
                        textBox_Extende_device_type_code_value.Text = hart.data_pulse.Device_Type_ID0.ToString("X2") + hart.data_pulse.Device_Type_ID1.ToString("X2");
                        textBox_Extende_device_type_code_value.BackColor = SystemColors.Window;
                    }
                    // One fixed type pair marks guided-wave radar; otherwise the guide codes
                    // loaded from RAYDAR_CFG.ini are tried.
                    if (hart.data_pulse.Device_Type_ID0 == 0xE5 && hart.data_pulse.Device_Type_ID1 == 0x3f)
                    {//导波雷达
                        radar_type_flag = 1;
                        Button_guide_enable_Click(null, null);
                    }
                    else
                    {
                        for (int i = 0; i < hart.extende_device_type_code.guide.Length; i++)
                        {
                            // Each guide code is read as two hex bytes: characters 0-1 must equal
                            // Device_Type_ID0 and characters 2-3 Device_Type_ID1, so "A1B2"
                            // matches 0xA1 and 0xB2. Every entry must hold at least four hex
                            // digits, because Substring and Convert.ToByte throw otherwise and
                            // nothing here catches it.
                            if (hart.data_pulse.Device_Type_ID0 == Convert.ToByte(hart.extende_device_type_code.guide[i].Substring(0, 2), 16) && hart.data_pulse.Device_Type_ID1 == Convert.ToByte(hart.extende_device_type_code.guide[i].Substring(2, 2), 16))
                            {//导波雷达
                                radar_type_flag = 1;
                                Button_guide_enable_Click(null, null);
                                break;
                            }
                        }
                        // radar_type_flag is only ever set to 1 in this method, never back to 0.
                        // The pulse layout is therefore applied only if the flag was 0 on entry
                        // and no code matched.
                        if (radar_type_flag == 0)
                        {//脉冲雷达
                            Button_pulse_enable_Click(null, null);
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends HART command 7 to read the polling address and selects that address in the address
        /// list.
        /// </summary>
        public bool Hart_ReadFunction_CMD7()
        {
            byte[] message_send = new byte[0];
            SEND_CMD_index++;
            SEND_CMD_code = 7;
            SEND_CMD_show = "读轮巡地址：";
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, message_send))
            {
                // This checks that the reply echoes command 7 and has a byte count above 2, so it
                // carries data beyond the status bytes, and that the polling address is in the
                // address list.
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2 && serialconnect.currentReciveBuffer[15] < comboBox_hartAddress_value.Items.Count)
                {
                    // The polling address byte is used directly as an index into the address list.
                    comboBox_hartAddress_value.Text = comboBox_hartAddress_value.Items[serialconnect.currentReciveBuffer[15]].ToString();
                    comboBox_hartAddress_value.BackColor = SystemColors.Window;
                    // The address is kept in slot 1 of radar_cfg_data and the whole config file is
                    // rewritten, so the address is restored on the next load.
                    radar_cfg_data[1] = serialconnect.currentReciveBuffer[15];
                    // Selecting by index as well as by text keeps SelectedIndex in step with the
                    // stored slot.
                    comboBox_hartAddress_value.SelectedIndex = radar_cfg_data[1];
                    saveTxtParaMulti(radar_cfg_data);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads 50 device variables in ten HART command 9 requests of five each and shows them in
        /// label_value_position0 to 49. data has RCV_DELAY_CNT entries, so RCV_DELAY_CNT must be at
        /// least 50 for the label writes below.
        /// </summary>
        public bool Hart_ReadFunction_CMD9()
        {
            float[] data = new float[RCV_DELAY_CNT];
            for (int j = 0; j < 10; j++)
            {
                byte[] message_send = new byte[5];
                // Variable codes are ParameterStepFlag × RCV_DELAY_CNT + j × 5 + 1 to 5. With
                // ParameterStepFlag 0 and j 2 they are 11 to 15; with ParameterStepFlag 1 and j 0
                // they are 51 to 55. The byte cast keeps only the low eight bits, so a code of 256
                // becomes 0.
                message_send[0] = (byte)(ParameterStepFlag * RCV_DELAY_CNT + j * 5 + 1);
                message_send[1] = (byte)(ParameterStepFlag * RCV_DELAY_CNT + j * 5 + 2);
                message_send[2] = (byte)(ParameterStepFlag * RCV_DELAY_CNT + j * 5 + 3);
                message_send[3] = (byte)(ParameterStepFlag * RCV_DELAY_CNT + j * 5 + 4);
                message_send[4] = (byte)(ParameterStepFlag * RCV_DELAY_CNT + j * 5 + 5);
                SEND_CMD_index++;
                SEND_CMD_code = 9;
                SEND_CMD_show = "读取性能变量：";
                if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, message_send))
                {
                    // Same echo and byte-count check as the other readers. A failed request leaves
                    // its five slots at 0, and the loop goes on to the next group.
                    if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                    {
                        // The five values sit 8 bytes apart, starting at offset 19.
                        data[j * 5] = BT.Hart_ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 19);
                        data[j * 5 + 1] = BT.Hart_ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 27);
                        data[j * 5 + 2] = BT.Hart_ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 35);
                        data[j * 5 + 3] = BT.Hart_ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 43);
                        data[j * 5 + 4] = BT.Hart_ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, 51);

                        // Labels are written only when the tenth request (j = 9) succeeds, and the
                        // method then returns true. If that last request fails, nothing is shown
                        // and it returns false, even when the earlier nine succeeded.
                        if (j >= 9)
                        {
                            label_value_position0.Text = data[0].ToString(floatDisplayLength);
                            label_value_position1.Text = data[1].ToString(floatDisplayLength);
                            label_value_position2.Text = data[2].ToString(floatDisplayLength);
                            label_value_position3.Text = data[3].ToString(floatDisplayLength);
                            label_value_position4.Text = data[4].ToString(floatDisplayLength);
                            label_value_position5.Text = data[5].ToString(floatDisplayLength);
                            label_value_position6.Text = data[6].ToString(floatDisplayLength);
                            label_value_position7.Text = data[7].ToString(floatDisplayLength);
                            label_value_position8.Text = data[8].ToString(floatDisplayLength);
                            label_value_position9.Text = data[9].ToString(floatDisplayLength);
                            label_value_position10.Text = data[10].ToString(floatDisplayLength);
                            label_value_position11.Text = data[11].ToString(floatDisplayLength);
                            label_value_position12.Text = data[12].ToString(floatDisplayLength);
                            label_value_position13.Text = data[13].ToString(floatDisplayLength);
                            label_value_position14.Text = data[14].ToString(floatDisplayLength);
                            label_value_position15.Text = data[15].ToString(floatDisplayLength);
                            label_value_position16.Text = data[16].ToString(floatDisplayLength);
                            label_value_position17.Text = data[17].ToString(floatDisplayLength);
                            label_value_position18.Text = data[18].ToString(floatDisplayLength);
                            label_value_position19.Text = data[19].ToString(floatDisplayLength);
                            label_value_position20.Text = data[20].ToString(floatDisplayLength);
                            label_value_position21.Text = data[21].ToString(floatDisplayLength);
                            label_value_position22.Text = data[22].ToString(floatDisplayLength);
                            label_value_position23.Text = data[23].ToString(floatDisplayLength);
                            label_value_position24.Text = data[24].ToString(floatDisplayLength);
                            label_value_position25.Text = data[25].ToString(floatDisplayLength);
                            label_value_position26.Text = data[26].ToString(floatDisplayLength);
                            label_value_position27.Text = data[27].ToString(floatDisplayLength);
                            label_value_position28.Text = data[28].ToString(floatDisplayLength);
                            label_value_position29.Text = data[29].ToString(floatDisplayLength);
                            label_value_position30.Text = data[30].ToString(floatDisplayLength);
                            label_value_position31.Text = data[31].ToString(floatDisplayLength);
                            label_value_position32.Text = data[32].ToString(floatDisplayLength);
                            label_value_position33.Text = data[33].ToString(floatDisplayLength);
                            label_value_position34.Text = data[34].ToString(floatDisplayLength);
                            label_value_position35.Text = data[35].ToString(floatDisplayLength);
                            label_value_position36.Text = data[36].ToString(floatDisplayLength);
                            label_value_position37.Text = data[37].ToString(floatDisplayLength);
                            label_value_position38.Text = data[38].ToString(floatDisplayLength);
                            label_value_position39.Text = data[39].ToString(floatDisplayLength);
                            label_value_position40.Text = data[40].ToString(floatDisplayLength);
                            label_value_position41.Text = data[41].ToString(floatDisplayLength);
                            label_value_position42.Text = data[42].ToString(floatDisplayLength);
                            label_value_position43.Text = data[43].ToString(floatDisplayLength);
                            label_value_position44.Text = data[44].ToString(floatDisplayLength);
                            label_value_position45.Text = data[45].ToString(floatDisplayLength);
                            label_value_position46.Text = data[46].ToString(floatDisplayLength);
                            label_value_position47.Text = data[47].ToString(floatDisplayLength);
                            label_value_position48.Text = data[48].ToString(floatDisplayLength);
                            label_value_position49.Text = data[49].ToString(floatDisplayLength);
                            return true;
                        }
                    }
                }
                // After group j the bar shows (j + 1) × 5 of RCV_DELAY_CNT, for example 10 of 50
                // after the second group. A successful last group returns before reaching this
                // line.
                progressBarDisplay(RCV_DELAY_CNT, (j + 1) * 5, DisplayStatus.Display);
            }
            return false;
        }

        /// <summary>
        /// Sends HART command 13 to read the tag, the descriptor and the manufacture date, and
        /// shows all three.
        /// </summary>
        public bool Hart_ReadFunction_CMD13()
        {
            byte[] message_send = new byte[0];
            SEND_CMD_index++;
            SEND_CMD_code = 13;
            SEND_CMD_show = "读取产品TAG,Descriptor,Date：";
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, message_send))
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {
                    int temp_data;
                    for (int i = 0; i < 6; i++)
                    {
                        // Six bytes from offset 15 form the tag, twelve from offset 21 the
                        // descriptor, and three from offset 33 the date. tag_data,
                        // description_data and date_data are form fields reused on every call.
                        tag_data[i] = serialconnect.currentReciveBuffer[15 + i];
                    }
                    textBox_instrumenttag.Text = serialConnect.HART_ASCII_Decode(tag_data, tag_data.Length);
                    textBox_instrumenttag.BackColor = SystemColors.Window;
                    for (int i = 0; i < 12; i++)
                    {
                        description_data[i] = serialconnect.currentReciveBuffer[21 + i];
                    }
                    // Only the first 15 decoded characters of the descriptor are shown; the
                    // decoded text must be at least 15 characters long or Substring throws.
                    textBox_instumentmodel.Text = serialConnect.HART_ASCII_Decode(description_data, description_data.Length).Substring(0, 15);
                    textBox_instumentmodel.BackColor = SystemColors.Window;
                    for (int i = 0; i < 3; i++)
                    {
                        date_data[i] = serialconnect.currentReciveBuffer[33 + i];
                    }
                    // The third date byte is a year offset from 1900, so 100 becomes 2000. The box
                    // shows year, month and day as eight digits without separators, year first.
                    temp_data = date_data[2];
                    temp_data = temp_data + 1900;
                    textBox_dateofmanufacture.Text = temp_data.ToString("D4") + date_data[1].ToString("D2") + date_data[0].ToString("D2");
                    textBox_dateofmanufacture.BackColor = SystemColors.Window;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends HART command 14 to read the low and high dead zones into hart.data_pulse.base_set.
        /// Each value is shown in both the pulse and the guided-wave text boxes, whichever radar
        /// type is active.
        /// </summary>
        public bool Hart_ReadFunction_CMD14()
        {
            byte[] message_send = new byte[0];
            SEND_CMD_index++;
            SEND_CMD_code = 14;
            SEND_CMD_show = "读取低位盲区和高位盲区：";

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, message_send))
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {
                    // The dead zones are 4-byte floats at offsets 19 and 23.
                    hart.data_pulse.base_set.min_deadzone = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19);
                    textBox_mindeadzone_value.Text = hart.data_pulse.base_set.min_deadzone.ToString(floatDisplayLength);
                    textBox_mindeadzone_guide_value.BackColor = SystemColors.Window;
                    textBox_mindeadzone_guide_value.Text = hart.data_pulse.base_set.min_deadzone.ToString(floatDisplayLength);
                    textBox_mindeadzone_value.BackColor = SystemColors.Window;
                    hart.data_pulse.base_set.max_deadzone = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23);
                    textBox_maxdeadzone_guide_value.Text = hart.data_pulse.base_set.max_deadzone.ToString(floatDisplayLength);
                    textBox_maxdeadzone_guide_value.BackColor = SystemColors.Window;
                    textBox_maxdeadzone_value.Text = hart.data_pulse.base_set.max_deadzone.ToString(floatDisplayLength);
                    textBox_maxdeadzone_value.BackColor = SystemColors.Window;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends HART command 15 to read the display unit, the two range values and the damping
        /// time.
        /// </summary>
        public bool Hart_ReadFunction_CMD15()
        {
            byte[] message_send = new byte[0];
            SEND_CMD_index++;
            SEND_CMD_code = 15;
            SEND_CMD_show = "读设备信息指令,显示单位、量程高位、量程低位、阻尼时间：";

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, message_send))
            {
                if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
                {
                    // Byte 17 holds a HART unit code: 0x2D (45, metres) sets m, 0x2C (44, feet)
                    // sets ft, and any other code falls back to ft. Unlike the unit change, this
                    // does not call DisplayUnitChangeFunction.
                    if (serialconnect.currentReciveBuffer[17] == 0x2D)
                    {
                        runningParameter.DisplayUnit = "m";
                        button_Unit_m.Checked = true;
                        button_Unit_ft.Checked = false;
                    }
                    else if (serialconnect.currentReciveBuffer[17] == 0x2C)
                    {
                        runningParameter.DisplayUnit = "ft";
                        button_Unit_m.Checked = false;
                        button_Unit_ft.Checked = true;
                    }
                    else
                    {
                        runningParameter.DisplayUnit = "ft";
                        button_Unit_m.Checked = false;
                        button_Unit_ft.Checked = true;
                    }

                    // The float at offset 18 is kept as curveStart and shown as the adjustment
                    // maximum; the float at 22 is shown as the minimum.
                    curveStart = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 18);

                    // curveXMax holds the value at 22 plus 0.5, and the minimum box subtracts that
                    // 0.5 again: 10.0 in the reply gives curveXMax 10.5 and shows 10.0.
                    curveXMax = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 22) + 0.5f;
                    textBox_adjustmentmin_value.Text = (curveXMax - 0.5f).ToString(floatDisplayLength);
                    textBox_adjustmentmax_value.Text = curveStart.ToString(floatDisplayLength);
                    textBox_adjustmentmin_value.BackColor = SystemColors.Window;
                    textBox_adjustmentmax_value.BackColor = SystemColors.Window;
                    // The adjustment values are parsed back from the formatted text, so they carry
                    // the rounding of floatDisplayLength and depend on the current culture for the
                    // decimal separator.
                    hart.data_pulse.quick_set.adjustment_min = Convert.ToSingle(textBox_adjustmentmin_value.Text);
                    hart.data_pulse.quick_set.adjustment_max = Convert.ToSingle(textBox_adjustmentmax_value.Text);
                    // Damping comes from offset 26 for both radar types; radar_type_flag only
                    // picks which text box shows it.
                    if (radar_type_flag == 1)
                    {//导波雷达
                        hart.data_pulse.base_set.damping_time = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 26);
                        textBox_damping_guide_value.Text = hart.data_pulse.base_set.damping_time.ToString(floatDisplayLength);
                        textBox_damping_guide_value.BackColor = SystemColors.Window;
                    }
                    else
                    {//脉冲雷达
                        hart.data_pulse.base_set.damping_time = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 26);
                        textBox_damping_value.Text = hart.data_pulse.base_set.damping_time.ToString(floatDisplayLength);
                        textBox_damping_value.BackColor = SystemColors.Window;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
