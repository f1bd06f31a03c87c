/*
 * Reads six groups of device settings (commands 128, 135, 137, 139, 133 and 143) over the serial
 * link and loads them into the form's controls. Each method follows the same path: it bumps
 * SEND_CMD_index, sets SEND_CMD_code and SEND_CMD_show, and sends an empty payload through
 * serialconnect.Hart_ByteFrameArraySend. It then parses fields from
 * serialconnect.currentReciveBuffer starting at offset 15. Form1.radar_type_flag == 1 routes the
 * values into the "_guide" controls; any other value fills a second set of controls. A method
 * returns true only if the send succeeded and the reply passed its header check; otherwise it
 * returns false and leaves every control unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.IO.Ports;

using System.Windows.Forms.DataVisualization.Charting;


using TorvoLor.Properties;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        #region 函数定义
        #region 参数同步指令128、135、137、139、133、143
        //128读物位速度、虚假回波抑制值等配置信息
        public bool Hart_ReadFunction_CMD128()
        {
            // The payload is empty because a read command carries only its code, and the data
            // comes back in the reply.
            byte[] conf = new byte[] { };
            // The counter goes up before the send, so it also counts attempts that fail.
            SEND_CMD_index++;
            // SEND_CMD_code is passed to the send and is checked again below against reply byte
            // 11, so it must be set before the send call.
            SEND_CMD_code = 128;
            SEND_CMD_show = "读物位速度、虚假回波加值、介电常数、物料选择：";

            // If the send reports failure, the method returns false without reading the buffer, so
            // the controls keep their old values.
            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, conf))
            {
                // The reply is accepted only when byte 11 echoes the command just sent and byte 12
                // is greater than 2. A stale or mismatched buffer therefore fails instead of
                // filling the controls with another command's data.
                if ((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2))
                {
                    //物位速度
                    if (Form1.radar_type_flag == 1)
                    {
                        // Material speed is the float decoded from offset 15. The next field sits
                        // at 19, so this float takes four bytes.
                        hart.data_pulse.base_set.material_speed = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
                        // Form1.floatDisplayLength is the shared format string for every float
                        // shown in this file.
                        textBox_changespeed_guide_value.Text = hart.data_pulse.base_set.material_speed.ToString(Form1.floatDisplayLength);
                        // Resetting BackColor to Window after a successful read repeats for each
                        // control below.
                        textBox_changespeed_guide_value.BackColor = System.Drawing.SystemColors.Window;

                        //虚假回波
                        hart.data_pulse.base_set.false_echoinc = serialconnect.currentReciveBuffer[19];
                        // The raw byte is used directly as a list index. The ComboBox throws
                        // ArgumentOutOfRangeException for a value past its item count, and this
                        // method does not catch it.
                        comboBox_magnification_guide_value.SelectedIndex = hart.data_pulse.base_set.false_echoinc;
                        comboBox_magnification_guide_value.BackColor = System.Drawing.SystemColors.Window;

                        //介电常数
                        hart.data_pulse.base_set.dielectric_const = serialconnect.currentReciveBuffer[20];
                        // In this branch the dielectric byte is used unchanged as the index. The
                        // other branch reduces it first.
                        comboBox_dielectricconstant_guide_value.SelectedIndex = hart.data_pulse.base_set.dielectric_const;
                        comboBox_dielectricconstant_guide_value.BackColor = System.Drawing.SystemColors.Window;
                    }
                    else
                    {
                        hart.data_pulse.base_set.material_speed = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
                        textBox_changespeed_value.Text = hart.data_pulse.base_set.material_speed.ToString(Form1.floatDisplayLength);
                        textBox_changespeed_value.BackColor = System.Drawing.SystemColors.Window;
                        //虚假回波
                        hart.data_pulse.base_set.false_echoinc = serialconnect.currentReciveBuffer[19];
                        textBox_falseechoinc_value.Text = hart.data_pulse.base_set.false_echoinc.ToString();
                        textBox_falseechoinc_value.BackColor = System.Drawing.SystemColors.Window;

                        //介电常数
                        hart.data_pulse.base_set.dielectric_const = (byte)(serialconnect.currentReciveBuffer[20] % 10);
                        // The entry is chosen by setting Text to the item at that index, not by
                        // setting SelectedIndex. The index must still exist in Items or the lookup
                        // throws.
                        comboBox_dielectricconstant_value.Text = comboBox_dielectricconstant_value.Items[hart.data_pulse.base_set.dielectric_const].ToString();
                        comboBox_dielectricconstant_value.BackColor = System.Drawing.SystemColors.Window;
                    }


                    // This is reached only after every field for the chosen radar type has been
                    // copied.
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        //135读取失波设置（导波）
 
        public bool Hart_ReadFunction_CMD135()
        {
            byte[] conf = new byte[] { };
            SEND_CMD_index++;
            SEND_CMD_code = 135;
            SEND_CMD_show = "读取物位失波设置（导波）：";

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, conf))
            {
                if ((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2))
                {
                    // The guide branch also updates the visibility of the specified-distance
                    // controls. The other branch only fills values.
                    if (Form1.radar_type_flag == 1)
                    {
                        //回波丢失动作
                        comboBox_echolostaction_value_guide.SelectedIndex = serialconnect.currentReciveBuffer[15];
                        // Byte 15 is the echo-lost action and goes straight in as SelectedIndex,
                        // so it must be a valid index into this combo box.
                        comboBox_echolostaction_value_guide.BackColor = System.Drawing.SystemColors.Window;

                        // The assigned distance is the float at offset 16, right after the
                        // one-byte action.
                        textBox_assigndistance_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_assigndistance_value_guide.BackColor = System.Drawing.SystemColors.Window;


                        // The distance label, box and unit are shown only when the action just
                        // read is index 1, and hidden for any other index. The visibility
                        // therefore follows the device value rather than an earlier user choice.
                        if (comboBox_echolostaction_value_guide.SelectedIndex == 1)
                        {
                            label_specify_distance.Visible = true;
                            textBox_assigndistance_value_guide.Visible = true;
                            label_specify_distance_unit.Visible = true;

                        }
                        else
                        {
                            label_specify_distance.Visible = false;
                            textBox_assigndistance_value_guide.Visible = false;
                            label_specify_distance_unit.Visible = false;
                        }

                         
                    }
                    else
                    {
                        //回波丢失动作
                        comboBox_echolostaction_value.SelectedIndex = serialconnect.currentReciveBuffer[15];
                        comboBox_echolostaction_value.BackColor = System.Drawing.SystemColors.Window;

                        // Uses the same offsets as the guide branch: the action byte at 15 and the
                        // distance float at 16.
                        textBox_assigndistance_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_assigndistance_value.BackColor = System.Drawing.SystemColors.Window;
                    }

                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        //137读取物位跳变设置（导波）

        public bool Hart_ReadFunction_CMD137()
        {
            byte[] conf = new byte[] { };
            SEND_CMD_index++;
            SEND_CMD_code = 137;
            SEND_CMD_show = "读取物位跳变设置（导波）：";

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, conf))
            {
                if ((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2))
                {
                    if (Form1.radar_type_flag == 1)
                    {
                        // Reply layout: one byte at 15 for the jump method, then floats at 16, 20
                        // and 24 for gap distance, waiting time and speed.
                        comboBox_jumpmethod_value_guide.SelectedIndex = serialconnect.currentReciveBuffer[15];
                        comboBox_jumpmethod_value_guide.BackColor = System.Drawing.SystemColors.Window;

                        // Each float starts four bytes after the previous one. Shifting one offset
                        // would misread every field that follows it.
                        textBox_gapdistance_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_gapdistance_value_guide.BackColor = System.Drawing.SystemColors.Window;

                        textBox_waitingtime_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20).ToString(Form1.floatDisplayLength);
                        textBox_waitingtime_value_guide.BackColor = System.Drawing.SystemColors.Window;

                        textBox_speed_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 24).ToString(Form1.floatDisplayLength);
                        textBox_speed_value_guide.BackColor = System.Drawing.SystemColors.Window;
                    }
                    else
                    {
                        // The non-guide branch reads the identical layout into the plain controls.
                        comboBox_jumpmethod_value.SelectedIndex = serialconnect.currentReciveBuffer[15];
                        comboBox_jumpmethod_value.BackColor = System.Drawing.SystemColors.Window;

                        textBox_gapdistance_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_gapdistance_value.BackColor = System.Drawing.SystemColors.Window;

                        textBox_waitingtime_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20).ToString(Form1.floatDisplayLength);
                        textBox_waitingtime_value.BackColor = System.Drawing.SystemColors.Window;

                        textBox_speed_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 24).ToString(Form1.floatDisplayLength);
                        textBox_speed_value.BackColor = System.Drawing.SystemColors.Window;
                    }

                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        //139读取电流输出参数（导波）
     
        public bool Hart_ReadFunction_CMD139()
        {
            byte[] conf = new byte[] { };
            SEND_CMD_index++;
            SEND_CMD_code = 139;
            SEND_CMD_show = "读取电流输出参数（导波）：";

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, conf))
            {
                if ((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2))
                {
                    if (Form1.radar_type_flag == 1)
                    {
                        //电流方向
                        current_dir = serialconnect.currentReciveBuffer[15];
                        // Bytes 15, 16 and 17 are kept in the form fields current_dir, warning_out
                        // and start_current and also shown in the combo boxes. Both branches do
                        // this.
                        comboBox_currentdirection_value_guide.SelectedIndex = current_dir;
                        comboBox_currentdirection_value_guide.BackColor = System.Drawing.SystemColors.Window;

                        //告警输出
                        warning_out = serialconnect.currentReciveBuffer[16];
                        // The raw byte is the SelectedIndex. A value outside the item range throws
                        // and is not caught here.
                        comboBox_alarmoutput_value_guide.SelectedIndex = serialconnect.currentReciveBuffer[16];
                        comboBox_alarmoutput_value_guide.BackColor = System.Drawing.SystemColors.Window;


                        //启动电流
                        start_current = serialconnect.currentReciveBuffer[17];
                        comboBox_bootcurrent_value_guide.SelectedIndex = serialconnect.currentReciveBuffer[17];
                        comboBox_bootcurrent_value_guide.BackColor = System.Drawing.SystemColors.Window;
                    }
                    else
                    {
                        //电流方向
                        current_dir = serialconnect.currentReciveBuffer[15];
                        comboBox_currentdirection_value.SelectedIndex = current_dir;
                        comboBox_currentdirection_value.BackColor = System.Drawing.SystemColors.Window;

                        //告警输出
                        warning_out = serialconnect.currentReciveBuffer[16];
                        comboBox_alarmoutput_value.SelectedIndex = serialconnect.currentReciveBuffer[16];
                        comboBox_alarmoutput_value.BackColor = System.Drawing.SystemColors.Window;


                        //启动电流
                        start_current = serialconnect.currentReciveBuffer[17];
                        comboBox_bootcurrent_value.SelectedIndex = serialconnect.currentReciveBuffer[17];
                        comboBox_bootcurrent_value.BackColor = System.Drawing.SystemColors.Window;

                    }

                    //阈值
                    Form1.hart.data_guide.safe_set.threshold_read = serialconnect.currentReciveBuffer[18];
                    // Scales the 0–255 byte linearly onto 0–3.3 in float arithmetic. For example,
                    // 255 gives 3.3 and 128 gives 128 × 3.3 / 255 ≈ 1.656.
                    threshold = Form1.hart.data_guide.safe_set.threshold_read * 3.3f / 255;
                    // Writes the scaled threshold to the console only; no control shows it.
                    Console.WriteLine("threshold:" + threshold.ToString());



                    // The threshold is updated before this return, so every successful read
                    // refreshes it.
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        //133读取回波判决相关参数  

        public bool Hart_ReadFunction_CMD133()
        {
            byte[] conf = new byte[] { };
            SEND_CMD_index++;
            SEND_CMD_code = 133;
            SEND_CMD_show = "读取回波判决相关参数：";

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, conf))
            {
                // Reply layout: byte 15 holds the decision logic, followed by four floats at 16,
                // 20, 24 and 28.
                if ((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2))
                {
                    if (Form1.radar_type_flag == 1)
                    {
                        //回波判决逻辑
                        comboBox_logicselect_value_guide.SelectedIndex = (serialconnect.currentReciveBuffer[15]);
                        // The guide branch resets each control's color right after filling it.
                        comboBox_logicselect_value_guide.BackColor = System.Drawing.SystemColors.Window;

                        //回波判决优势值
                        textBox_superiority_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        textBox_superiority_value_guide.BackColor = System.Drawing.SystemColors.Window;
                        //回波判决确认时间
                        textBox_confirmtime_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20).ToString(Form1.floatDisplayLength);
                        textBox_confirmtime_value_guide.BackColor = System.Drawing.SystemColors.Window;
                        //回波判决分辨率（CMD134 写的同一位置）
                        textBox_minresolution_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 24).ToString(Form1.floatDisplayLength);
                        textBox_minresolution_value_guide.BackColor = System.Drawing.SystemColors.Window;
                        //回波判决跟踪速度
                        textBox_following_value_guide.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 28).ToString(Form1.floatDisplayLength);
                        textBox_following_value_guide.BackColor = System.Drawing.SystemColors.Window;
                    }
                    else
                    {
                        //回波判决逻辑
                        comboBox_logicselect_value.Text = comboBox_logicselect_value.Items[(serialconnect.currentReciveBuffer[15])].ToString();
                        //回波判决优势值
                        textBox_superiority_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16).ToString(Form1.floatDisplayLength);
                        //回波判决确认时间
                        textBox_confirmtime_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20).ToString(Form1.floatDisplayLength);
                        //回波判决分辨率
                        textBox_minresolution_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 24).ToString(Form1.floatDisplayLength);
                        //回波判决跟踪速度
                        textBox_following_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 28).ToString(Form1.floatDisplayLength);


                        // The non-guide branch fills all five values first and then resets their
                        // colors as a group. A throw while filling values leaves all five colors
                        // unchanged.
                        comboBox_logicselect_value.BackColor = System.Drawing.SystemColors.Window;
                        textBox_superiority_value.BackColor = System.Drawing.SystemColors.Window;
                        textBox_confirmtime_value.BackColor = System.Drawing.SystemColors.Window;
                        textBox_minresolution_value.BackColor = System.Drawing.SystemColors.Window;
                        textBox_following_value.BackColor = System.Drawing.SystemColors.Window;
                    }
                    // Returns true only when every field of the reply was parsed without an
                    // exception.
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        //143读取物位距离系数

        public bool Hart_ReadFunction_CMD143()
        {
            byte[] conf = new byte[] { };
            SEND_CMD_index++;
            SEND_CMD_code = 143;
            SEND_CMD_show = "读物位距离系数：";

            if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, conf))
            {
                // Same header check as the other reads: byte 11 must echo 143 and byte 12 must
                // exceed 2.
                if ((serialconnect.currentReciveBuffer[11] == SEND_CMD_code) && (serialconnect.currentReciveBuffer[12] > 2))
                {
                    if (Form1.radar_type_flag == 1)
                    {
                        // Zero correction is the float at offset 15 and scale correction the float
                        // at 19. The guide type shows them in the "_correction_" boxes.
                        textBox_zero_correction_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(Form1.floatDisplayLength);
                        textBox_zero_correction_value.BackColor = System.Drawing.SystemColors.Window;
                        textBox_scale_correction_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(Form1.floatDisplayLength);
                        textBox_scale_correction_value.BackColor = System.Drawing.SystemColors.Window;
                    }
                    else
                    {
                        // The other radar types show the same two floats in textBox_zero_value and
                        // textBox_scale_value.
                        textBox_zero_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(Form1.floatDisplayLength);
                        textBox_zero_value.BackColor = System.Drawing.SystemColors.Window;
                        textBox_scale_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(Form1.floatDisplayLength);
                        textBox_scale_value.BackColor = System.Drawing.SystemColors.Window;
                    }
                    // Returns true only after both floats have been loaded for the chosen radar
                    // type.
                    return true;
                }
                else
                    return false;
            }
            else
                return false;

        }
        #endregion
        #endregion
    }
}
