/*
 * Drives the axis-position part of the quick setup page. A selector chooses an action, the X1, X2
 * and Y1 boxes take values, and a modify button sends the matching device commands. Changing the
 * selector sets which boxes can be edited, resets their text and redraws the chart; key presses in
 * the boxes confirm or step values and redraw the markers. The modify and upload actions follow
 * one pattern on the UI thread: page buttons off, timer1 stopped, MultiReadFlag set, commands sent
 * with progress updates, then the flag cleared, the timer restarted and the buttons re-enabled.
 * Guided wave radar (radar_type_flag 1) and other types take separate branches, and com_port_flag
 * 1 selects the Hart_ command helpers over raw buffers built by ModifyByteArrayGenerate.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TorvoLor
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Sends the commands for the action chosen in comboBox_axisposition_value, using the text
        /// in the X1, X2 and Y1 boxes. The method returns as soon as the task is queued, and the
        /// real work happens later inside the Invoke delegate. Commands are sent only when
        /// serialConnect.COM is open. There is no try/finally, so if a parse or command call
        /// throws, the timer restart, flag reset and button re-enabling at the end are all skipped.
        /// </summary>
        private void button_groupbox1_2_modifyFunction()
        {

            // The task only marshals back to the UI thread, so the whole body, including every
            // device command and pause, runs on the UI thread. That lets it touch controls
            // directly.
            Task t = Task.Run(() =>
            {
                // Invoke is synchronous, so the pool thread waits here until the whole delegate,
                // pauses included, has finished on the UI thread. An exception thrown inside the
                // delegate comes back out of this call into the task.
                this.Invoke(new EventHandler(delegate
                {
                    // Page buttons stay disabled for the whole sequence. They are always
                    // re-enabled below, even when the port is closed.
                    buttonPageChooseEnableFunction(false);

                    // With the port closed none of the sequence runs. The timer keeps whatever
                    // state it had, MultiReadFlag is not touched, and the page buttons are only
                    // switched off and straight back on below.
                    if (serialConnect.COM.IsOpen)
                    {
                        // The modify button is disabled only on the open-port path and is
                        // re-enabled at the end of that path. A throw in between leaves it
                        // disabled.
                        button_groupbox1_2_modify.Enabled = false;
                        // Periodic refresh is stopped so the timer cannot send its own traffic
                        // between these commands. It restarts only on the open-port path after the
                        // last command.
                        timer1.Stop();            //关闭定时刷新


                        // Settling pause of DELAY_500 milliseconds before the first command goes
                        // out.
                        serialconnect.delay_ms(DELAY_500);
                        // Marks a multi-command sequence as running. It is cleared before the
                        // timer restarts.
                        MultiReadFlag = true;

                        // The dashed line and heading open a block in the log. The matching dashed
                        // line after all the branches closes it, so every open-port run writes
                        // both, even when no branch sends anything.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set quick setup axis position data!");

                        // Guided wave radar (radar_type_flag == 1) branches on SelectedIndex. The
                        // other radar types compare the displayed text against items indexed by
                        // ScanType, so the two paths depend on different item orders.
                        if (radar_type_flag == 1)
                        {
                            //Guided wave radar
                            /*--------------------------------------------------引导波雷达快速设置波位-----------------------------------------------------*/
                            // Over HART the branches that send axis boxes (CMD189, CMD140) check
                            // them first; a box that is not a number shows a message and nothing
                            // is sent.
                            if (comboBox_axisposition_value.SelectedIndex == 0)
                            {
                                //空管
                                if (com_port_flag == 1 && serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value, textBox_axispositiony1_value))
                                {
                                    // The count covers the read plus up to two writes, giving 3.
                                    // The same count and index are passed to the progress bar
                                    // after each command.
                                    SEND_CMD_CNT = 3;
                                    // The index is zeroed before each sequence and this method
                                    // never advances it. Each progress call passes whatever value
                                    // the shared field holds after the command call that came
                                    // before it.
                                    SEND_CMD_index = 0;
                                    // This first call shows the bar at its starting position
                                    // before any command is sent.
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // The value is read before anything is written, so the writes
                                    // that follow start from the device's current state.
                                    Hart_ReadFunction_CMD145((byte)15);
                                    // Index 1 goes straight to CMD189. Any other index first
                                    // writes CMD146 with (15, 1) and then CMD189.
                                    if (comboBox_int_16_value.SelectedIndex == 1)
                                    {
                                        //全电流输出
                                        Hart_WriteFunction_CMD189();
                                        // With full current output selected, only two commands go
                                        // out: the CMD145 read and CMD189. That is one fewer than
                                        // the count of 3.
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    }
                                    else
                                    {
                                        //保持固定电流值
                                        Hart_WriteFunction_CMD146((byte)15, (byte)1);
                                        // The fixed-current path writes CMD146 with (15, 1) before
                                        // CMD189, which makes three commands with the read and
                                        // matches SEND_CMD_CNT.
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                        Hart_WriteFunction_CMD189();
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    }
                                    // Final settling pause before the bar is hidden, so the last
                                    // reply has time to arrive while the bar is still shown.
                                    serialconnect.delay_ms(DELAY_500);
                                    // Hides the progress bar once the final pause is over.
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {

                                }
                            }
                            else if (comboBox_axisposition_value.SelectedIndex == 1)
                            {
                                //满管
                                if (com_port_flag == 1 && serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value, textBox_axispositiony1_value))
                                {
                                    // The calls and arguments in this full-pipe branch are the
                                    // same as in the index 0 branch, and the index 2 branch
                                    // repeats them again. A change to one of these three sequences
                                    // has to be made in the others to keep them in step.
                                    SEND_CMD_CNT = 3;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // As in index 0, the read comes first, with the same argument
                                    // 15 used for both CMD145 and CMD146.
                                    Hart_ReadFunction_CMD145((byte)15);
                                    // The same current-output choice as index 0: index 1 gives
                                    // read plus CMD189, and any other index gives read, CMD146
                                    // (15, 1) and then CMD189.
                                    if (comboBox_int_16_value.SelectedIndex == 1)
                                    {
                                        //全电流输出
                                        Hart_WriteFunction_CMD189();
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    }
                                    else
                                    {
                                        //保持固定电流值
                                        Hart_WriteFunction_CMD146((byte)15, (byte)1);
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                        Hart_WriteFunction_CMD189();
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    }
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {

                                }
                            }
                            else if (comboBox_axisposition_value.SelectedIndex == 2)
                            {
                                //界面
                                if (com_port_flag == 1 && serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value, textBox_axispositiony1_value))
                                {
                                    // The interface branch sends the same three-step sequence as
                                    // indices 0 and 1. Only the X1 preset put there by the
                                    // selector handler differs between these selections.
                                    SEND_CMD_CNT = 3;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    Hart_ReadFunction_CMD145((byte)15);
                                    if (comboBox_int_16_value.SelectedIndex == 1)
                                    {
                                        //全电流输出
                                        Hart_WriteFunction_CMD189();
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    }
                                    else
                                    {
                                        //保持固定电流值
                                        Hart_WriteFunction_CMD146((byte)15, (byte)1);
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                        Hart_WriteFunction_CMD189();
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    }
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {

                                }
                            }
                            else if (comboBox_axisposition_value.SelectedIndex == 3)
                            {
                                //固液
                                if (com_port_flag == 1 && serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value, textBox_axispositiony1_value))
                                {
                                    // This branch sends up to four commands. After CMD189 it
                                    // always writes CMD146 with (15, 0) as the last step.
                                    SEND_CMD_CNT = 4;
                                    // Zeroed here, so the four progress updates below start from
                                    // the same shared field as every other branch.
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // The read again goes first, so both current-output paths
                                    // below start from the freshly read state.
                                    Hart_ReadFunction_CMD145((byte)15);
                                    if (comboBox_int_16_value.SelectedIndex == 1)
                                    {
                                        //全电流输出
                                        Hart_WriteFunction_CMD189();
                                        // Full current output here gives three commands (read,
                                        // CMD189, then CMD146 with (15, 0)) out of the counted
                                        // four.
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                        // In this branch the second argument of CMD146 is 0, where
                                        // the earlier branches write 1.
                                        Hart_WriteFunction_CMD146((byte)15, (byte)0);
                                        // Progress update after the closing CMD146 write.
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    }
                                    else
                                    {
                                        //保持固定电流值
                                        Hart_WriteFunction_CMD146((byte)15, (byte)1);
                                        // The fixed-current path sends all four: read, CMD146 (15,
                                        // 1), CMD189, then CMD146 (15, 0). The last write changes
                                        // the second argument back to 0, after CMD189.
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                        Hart_WriteFunction_CMD189();
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                        Hart_WriteFunction_CMD146((byte)15, (byte)0);
                                        progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    }
                                    // The same final pause as the other branches, taken after the
                                    // closing CMD146 write.
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                                }
                                else
                                {

                                }
                            }
                            else if (comboBox_axisposition_value.SelectedIndex == 4)
                            {
                                //闭环阈值
                                if (com_port_flag == 1 && serialconnect.FloatInput_ValueCheck_Function(textBox_axispositiony1_value))
                                {
                                    // A single write, so the count is 1. The check above looked
                                    // only at Y1, which is the only box the selector handler
                                    // enables for this case.
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // threshold_select is set on the shared hart structure before
                                    // CMD140 is written, so the write carries selection 0.
                                    hart.data_pulse.safe_set.threshold_select = 0;
                                    // CMD140 is the only command in this branch. No read comes
                                    // before it, unlike the indices 0 to 3.
                                    Hart_WriteFunction_CMD140();
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {

                                }
                            }
                            else if (comboBox_axisposition_value.SelectedIndex == 5)
                            {
                                //定值更改
                                if (com_port_flag == 1)
                                {
                                    // curveStart and curveXMax are set from X1 and X2 before
                                    // CMD188 goes out. float.Parse runs here without a
                                    // FloatInput_ValueCheck_Function call first, so both boxes
                                    // must already hold numbers, or the parse throws inside the
                                    // Invoke delegate.
                                    curveStart = float.Parse(textBox_axispositionx1_value.Text);
                                    curveXMax = float.Parse(textBox_axispositionx2_value.Text);
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // A single write with no read before it. The count of 1
                                    // matches.
                                    Hart_WriteFunction_CMD188();
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {

                                }

                            }
                            else if (comboBox_axisposition_value.SelectedIndex == 6)
                            {
                                //关闭波形
                                textBox_adjustmentmin_value.BackColor = System.Drawing.SystemColors.Window;
                                // Both range-box highlights are cleared at once, because both
                                // values are taken whether or not they convert.
                                textBox_adjustmentmax_value.BackColor = System.Drawing.SystemColors.Window;

                                // radar_type_flag is already 1 inside this outer branch, so only
                                // application type index 6 decides between the scaled and unscaled
                                // formulas.
                                if ((radar_type_flag == 1) && (comboBox_application_type_value.SelectedIndex == 6))
                                {
                                    //导波雷达-液位测量模式
                                    try
                                    {
                                        // In guided-wave level mode the end point is scaled by the
                                        // square root of the dielectric constant and padded by
                                        // 0.5. For example, text "10" with a dielectric constant
                                        // of 4 gives 10 * 2 + 0.5 = 20.5.
                                        curveXMax = Convert.ToSingle(textBox_adjustmentmin_value.Text) * (float)Math.Sqrt(hart.data_guide.base_set.dielectricconstant_set) + 0.5F;
                                    }
                                    catch
                                    {
                                        // Fallback when the min box does not convert: the end
                                        // becomes 15.5 and the box is rewritten as 15.00. Unlike
                                        // the parsed value, this fallback is not scaled by the
                                        // dielectric constant.
                                        curveXMax = 15.5F;
                                        textBox_adjustmentmin_value.Text = "15.00";
                                    };

                                    // This second try is separate from the first, so a bad min box
                                    // does not stop the max box from being read, and each box gets
                                    // its own fallback.
                                    try
                                    {
                                        // curveStart is read from textBox_adjustmentmax_value,
                                        // while curveXMax above comes from
                                        // textBox_adjustmentmin_value.
                                        curveStart = Convert.ToSingle(textBox_adjustmentmax_value.Text);
                                    }
                                    catch
                                    {
                                        // If the text does not convert, the start falls back to 0
                                        // and the box is reset to "0.00".
                                        curveStart = 0F;
                                        // The box is rewritten so that its text matches the 0 now
                                        // held in curveStart.
                                        textBox_adjustmentmax_value.Text = "0.00";
                                    };
                                }
                                else
                                {
                                    //雷达-其他测量模式
                                    try
                                    {
                                        // For other modes the end is the entered value plus 0.5
                                        // with no scaling. For example, "12" gives 12.5.
                                        curveXMax = Convert.ToSingle(textBox_adjustmentmin_value.Text) + 0.5F;
                                    }
                                    catch
                                    {
                                        // Here the fallback of 15.5 equals what the rewritten
                                        // 15.00 gives through the unscaled formula above (15.00 +
                                        // 0.5). Pressing modify again therefore gives the same
                                        // end.
                                        curveXMax = 15.5F;
                                        textBox_adjustmentmin_value.Text = "15.00";
                                    };

                                    try
                                    {
                                        // curveStart is taken unscaled and unpadded in both modes.
                                        // For example, text 2 gives a start of 2.
                                        curveStart = Convert.ToSingle(textBox_adjustmentmax_value.Text);
                                    }
                                    catch
                                    {
                                        // The same start fallback as the level-mode path: 0 and a
                                        // box reset to 0.00.
                                        curveStart = 0F;
                                        textBox_adjustmentmax_value.Text = "0.00";
                                    };
                                }
                                // The range is computed and the range boxes corrected even when
                                // com_port_flag is not 1. Only the sending depends on the flag,
                                // and this guided branch has no other send path.
                                if (com_port_flag == 1)
                                {
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // The computed range is copied into the X1/X2 boxes before
                                    // CMD188 is sent, so the chart markers show what was written.
                                    textBox_axispositionx1_value.Text = curveStart.ToString();
                                    // Default float ToString is used here, not floatDisplayLength.
                                    // A value of 20.5 is written in the current culture's short
                                    // form rather than with fixed decimals.
                                    textBox_axispositionx2_value.Text = curveXMax.ToString();
                                    // CMD188 is sent after curveStart, curveXMax and both box
                                    // texts have been updated.
                                    Hart_WriteFunction_CMD188();
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {

                                }
                            }
                        }
                        else
                        {
                            //非导波雷达设置模式
                            /*--------------------------------------------------非导波雷达快速设置波位-----------------------------------------------------*/
                            // Each branch that parses an axis box first checks that box with
                            // FloatInput_ValueCheck_Function; a box that is not a number shows a
                            // message, nothing is sent and the sequence ends normally below.
                            if (comboBox_axisposition_value.Text == comboBox_axisposition_value.Items[(int)ScanType.NewFalseEcho].ToString()
                                && serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value))
                            {
                                //上扫描10m
                                //发送指令
                                if (com_port_flag == 1)
                                {
                                    // With com_port_flag 1 this selection sends one command,
                                    // CMD189_1. Any other flag value builds and sends the raw
                                    // buffer in the else block instead.
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    Hart_WriteFunction_CMD189_1();
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {
                                    // The highlight from KeyPress is cleared, showing that the
                                    // value has been taken.
                                    textBox_axispositionx1_value.BackColor = System.Drawing.SystemColors.Window;
                                    // The first and last values are fixed. Only the X1 text is
                                    // sent; the branch condition has checked that it is a number.
                                    Byte[] buffer_send_CMD189 = serialconnect.ModifyByteArrayGenerate(600, (float)1001, float.Parse(textBox_axispositionx1_value.Text), (float)0);        //属性内固定指令暂不作修改
                                    // The buffer is written to the console as hex before it is
                                    // sent, so the exact bytes can be compared with what the
                                    // device receives.
                                    Console.WriteLine("\r\n设置虚假回波起点,(600,3)\r\n" + BT.ByteArrayToHexString(buffer_send_CMD189));
                                    // The raw buffer path has no progress bar and no settling
                                    // pause, unlike the com_port_flag 1 path.
                                    serialconnect.ModifyBufferSendFunction(buffer_send_CMD189);
                                }
                            }
                            else if (comboBox_axisposition_value.Text == comboBox_axisposition_value.Items[(int)ScanType.ModifyFalseEcho].ToString()
                                && serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value, textBox_axispositiony1_value))
                            {
                                //上扫描30m
                                //发送指令
                                if (com_port_flag == 1)
                                {
                                    // The modify-false-echo selection is also a single command,
                                    // CMD189_2, on the com_port_flag 1 path. The branch condition
                                    // checked all three boxes first.
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // Single write with no prior read. Progress goes from the
                                    // zeroed index to the update after the call.
                                    Hart_WriteFunction_CMD189_2();
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {
                                    // All three highlights are cleared here because all three
                                    // values go into the buffer below.
                                    textBox_axispositionx1_value.BackColor = System.Drawing.SystemColors.Window;
                                    textBox_axispositionx2_value.BackColor = System.Drawing.SystemColors.Window;
                                    textBox_axispositiony1_value.BackColor = System.Drawing.SystemColors.Window;
                                    // All three boxes are parsed, so each must hold a valid float.
                                    Byte[] buffer_send_CMD189 = serialconnect.ModifyByteArrayGenerate(600, float.Parse(textBox_axispositionx1_value.Text), float.Parse(textBox_axispositionx2_value.Text), float.Parse(textBox_axispositiony1_value.Text));
                                    // The console label is the same one the new-false-echo branch
                                    // uses. Only the byte content shows which values were sent.
                                    Console.WriteLine("\r\n设置虚假回波起点,(600,3)\r\n" + BT.ByteArrayToHexString(buffer_send_CMD189));
                                    serialconnect.ModifyBufferSendFunction(buffer_send_CMD189);
                                }
                            }
                            else if (comboBox_axisposition_value.Text == comboBox_axisposition_value.Items[(int)ScanType.Threshold].ToString()
                                && serialconnect.FloatInput_ValueCheck_Function(textBox_axispositiony1_value))
                            {
                                //闭环阈值
                                if (com_port_flag == 1)
                                {
                                    // The com_port_flag 1 path of the threshold selection matches
                                    // the guided threshold branch exactly: threshold_select set to
                                    // 0, then CMD140.
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    hart.data_pulse.safe_set.threshold_select = 0;
                                    Hart_WriteFunction_CMD140();
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {
                                    textBox_axispositiony1_value.BackColor = System.Drawing.SystemColors.Window;
                                    // The threshold is scaled by 250/3 and rounded to a whole
                                    // number, which must fit in a byte. For example, 1.2 gives
                                    // 100; a value above 3.06 is refused with a message.
                                    byte thresholdByte;
                                    // Traced through: 3.06 * 250 / 3 gives 255, which still fits a
                                    // byte, while 3.07 gives about 255.8, formatted as 256, which
                                    // TryParse refuses, so the else branch runs. A negative entry
                                    // such as -1 gives -83 and is refused as well.
                                    if (byte.TryParse((float.Parse(textBox_axispositiony1_value.Text) * 250F / 3F).ToString("f0"), out thresholdByte))
                                    {
                                        // Parameter 22 carries the single byte computed above, not
                                        // the float the user typed.
                                        Byte[] buffer_send_valueUpdate = serialconnect.ModifyByteArrayGenerate(22, thresholdByte);    //闭环阈值更改
                                        Console.WriteLine("\r\n设置阈值,(22,1)\r\n" + BT.ByteArrayToHexString(buffer_send_valueUpdate));
                                        // The progress bar uses fixed steps (5, 2, then 5, 5) rather
                                        // than SEND_CMD_CNT.
                                        progressBarDisplay(5, 2, DisplayStatus.Display);
                                        // The raw buffer is sent between the two fixed progress
                                        // calls. There is no extra settling pause on this path.
                                        serialconnect.ModifyBufferSendFunction(buffer_send_valueUpdate);
                                        progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                                    }
                                    else
                                    {
                                        // The language setting is compared with one fixed string.
                                        // Any other setting value shows the English text.
                                        MessageBox.Show(Properties.Settings.Default.Language == "中文" ? "阈值须在 0 到 3.06 之间！" : "The threshold must be between 0 and 3.06!");
                                    }
                                }
                            }
                            else if (comboBox_axisposition_value.Text == comboBox_axisposition_value.Items[(int)ScanType.DisplayRange].ToString())
                            {
                                //定值更改
                                if (com_port_flag == 1)
                                {
                                    // As in the guided index 5 branch, X1 and X2 are parsed with
                                    // no prior check, so text that is not a number throws here.
                                    curveStart = float.Parse(textBox_axispositionx1_value.Text);
                                    curveXMax = float.Parse(textBox_axispositionx2_value.Text);
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // CMD188 goes out after curveStart and curveXMax hold the new
                                    // range.
                                    Hart_WriteFunction_CMD188();
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {
                                    // Both highlights are cleared because both values are about to
                                    // be sent.
                                    textBox_axispositionx1_value.BackColor = System.Drawing.SystemColors.Window;
                                    textBox_axispositionx2_value.BackColor = System.Drawing.SystemColors.Window;
                                    // The range is stored in curveStart and curveXMax before
                                    // sending, so the chart uses the new range.
                                    curveStart = float.Parse(textBox_axispositionx1_value.Text);
                                    curveXMax = float.Parse(textBox_axispositionx2_value.Text);
                                    // The buffer is built from the box texts again rather than
                                    // from curveStart and curveXMax. Both parses therefore run
                                    // twice, but they carry the same two numbers.
                                    Byte[] buffer_send_valueUpdate = serialconnect.ModifyByteArrayGenerate(606, float.Parse(textBox_axispositionx1_value.Text), float.Parse(textBox_axispositionx2_value.Text));       //发送起点,切换到模拟距离计算
                                    Console.WriteLine("\r\n设置波形显示起点,(606,2)\r\n" + BT.ByteArrayToHexString(buffer_send_valueUpdate));
                                    // On a fixed 5-step scale the bar is shown at step 2 before
                                    // the send and hidden at step 5 after it.
                                    progressBarDisplay(5, 2, DisplayStatus.Display);
                                    serialconnect.ModifyBufferSendFunction(buffer_send_valueUpdate);
                                    progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                                }
                            }
                            else if (comboBox_axisposition_value.Text == comboBox_axisposition_value.Items[(int)ScanType.DisplayDefault].ToString())
                            {
                                //关闭波形
                                textBox_adjustmentmin_value.BackColor = System.Drawing.SystemColors.Window;
                                textBox_adjustmentmax_value.BackColor = System.Drawing.SystemColors.Window;

                                // The non-guided default display always uses the unscaled formula.
                                // For example, min text 8 gives curveXMax 8.5, and max text 2
                                // gives curveStart 2.
                                try
                                {
                                    curveXMax = Convert.ToSingle(textBox_adjustmentmin_value.Text) + 0.5F;
                                }
                                catch
                                {
                                    // A bad min box falls back to 15.5 with the text reset to
                                    // 15.00, which is consistent with 15.00 + 0.5.
                                    curveXMax = 15.5F;
                                    textBox_adjustmentmin_value.Text = "15.00";
                                };

                                try
                                {
                                    curveStart = Convert.ToSingle(textBox_adjustmentmax_value.Text);
                                }
                                catch
                                {
                                    // A bad max box falls back to a start of 0 with the text reset
                                    // to 0.00.
                                    curveStart = 0F;
                                    textBox_adjustmentmax_value.Text = "0.00";
                                };

                                // As in the guided close-waveform branch, the range is always
                                // computed and the boxes always corrected; only the sending path
                                // depends on com_port_flag.
                                if (com_port_flag == 1)
                                {
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // X1 and X2 mirror the computed range before CMD188 goes out.
                                    // With min 8 and max 2, X1 shows 2 and X2 shows 8.5.
                                    textBox_axispositionx1_value.Text = curveStart.ToString();
                                    textBox_axispositionx2_value.Text = curveXMax.ToString();
                                    // Single CMD188 write on the com_port_flag 1 path, with the
                                    // same progress handling as the other single-command branches.
                                    Hart_WriteFunction_CMD188();
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                }
                                else
                                {
                                    // The range computed above, including the 0.5 end padding, is
                                    // what gets sent.
                                    Byte[] buffer_send_valueUpdate = serialconnect.ModifyByteArrayGenerate(604, curveStart, curveXMax);                                  //发送指令-显示范围调整指令
                                    // The console label is fixed text. The hex dump that follows
                                    // shows the bytes actually built from parameter 604 and the
                                    // two floats.
                                    Console.WriteLine("\r\n定值更改,(0x025c,2)\r\n" + BT.ByteArrayToHexString(buffer_send_valueUpdate));
                                    serialconnect.ModifyBufferSendFunction(buffer_send_valueUpdate);
                                    // The progress bar moves to 9 of 25 over about one second,
                                    // then jumps to 25 when it is hidden.
                                    for (int i = 0; i < 10; i++)
                                    {
                                        // progressBarDisplay gets step values 0 to 9 against a
                                        // maximum of 25, with a 100 ms pause after each call.
                                        progressBarDisplay(25, i, DisplayStatus.Display);
                                        serialconnect.delay_ms(100);
                                    }
                                    // A further 500 ms pause after the loop, so this path waits
                                    // about 1.5 seconds in total after the send.
                                    serialconnect.delay_ms(DELAY_500);
                                    progressBarDisplay(25, 25, DisplayStatus.NotDisplay);
                                }

                            }
                        }

                        // Closing log line, written on every open-port run, including runs where
                        // no branch matched or the input check failed.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        // This is cleared before the timer restarts so that periodic reads run
                        // normally again.
                        MultiReadFlag = false;
                        // The timer restarts only here, so any path that leaves the open-port
                        // block early keeps the periodic refresh stopped.
                        timer1.Start();             //开启定时刷新
                        // Re-enabled at the end of the open-port block. After this run the
                        // selector handler's role rules no longer apply to the button.
                        button_groupbox1_2_modify.Enabled = true;

                    }
                    // This runs whether or not the port was open, so page buttons never stay
                    // disabled.
                    buttonPageChooseEnableFunction(true);
                    // Called with 1 after every run, whether or not the port was open.
                    buttonColorChangeFunction(1);
                }));
            });
        }

        /// <summary>
        /// This fires on any text change. It sets which boxes are editable, presets X1, zeroes the
        /// other boxes and redraws the chart.
        /// </summary>
        private void comboBox_axisposition_value_TextChanged(object sender, EventArgs e)
        {

            /*--------------------------------------------设置栏-快速设置-波位设置值输入框------------------------------------------------*/
            /*---------------------------------UI文本框设置,设置指令按键使能------------------------------------*/
            /*------雷达类型-引导波雷达-雷达类型-------*/
            try
            {
                // For guided wave radar, cases 0 to 3 fill X1 with a preset value and lock it. The
                // modify button is disabled for the basic USER role.
                if (radar_type_flag == 1)       //雷达类型为导波雷达
                {
                    // SelectedIndex is used directly as the case number here, while the non-guided
                    // switch below uses ScanType values as its case labels.
                    switch (comboBox_axisposition_value.SelectedIndex)
                    {
                        case 0:         //空管
                            // Setting Text raises the box's TextChanged handler when the value
                            // changes. With case 0, X1 becomes 71 and the resets below set X2 and
                            // Y1 to 0.00, so ChartDisplay then draws only the X1 marker, at 71.
                            textBox_axispositionx1_value.Text = "71";
                            textBox_axispositionx1_value.Enabled = false;
                            textBox_axispositionx2_value.Enabled = true;
                            textBox_axispositiony1_value.Enabled = false;
                            // For cases 0 to 3 the USER role gets a disabled modify button; every
                            // other role gets it enabled.
                            if (runningParameter.currentActiveUser == RunningParameter.User.USER)
                            {
                                button_groupbox1_2_modify.Enabled = false;
                            }
                            else
                            {
                                button_groupbox1_2_modify.Enabled = true;
                            }
                            break;
                        case 1:         //满管
                            // Case 1 follows the case 0 pattern with its own X1 preset. Only X2 is
                            // left editable.
                            textBox_axispositionx1_value.Text = "72";
                            textBox_axispositionx1_value.Enabled = false;
                            textBox_axispositionx2_value.Enabled = true;
                            textBox_axispositiony1_value.Enabled = false;
                            if (runningParameter.currentActiveUser == RunningParameter.User.USER)
                            {
                                button_groupbox1_2_modify.Enabled = false;
                            }
                            else
                            {
                                button_groupbox1_2_modify.Enabled = true;
                            }
                            break;
                        case 2:         //界面
                            // Case 2 follows the same pattern, with X2 editable and X1 and Y1
                            // locked.
                            textBox_axispositionx1_value.Text = "73";
                            textBox_axispositionx1_value.Enabled = false;
                            textBox_axispositionx2_value.Enabled = true;
                            textBox_axispositiony1_value.Enabled = false;
                            if (runningParameter.currentActiveUser == RunningParameter.User.USER)
                            {
                                button_groupbox1_2_modify.Enabled = false;
                            }
                            else
                            {
                                button_groupbox1_2_modify.Enabled = true;
                            }
                            break;
                        case 3:         //固液界面
                            textBox_axispositionx1_value.Text = "74";
                            textBox_axispositionx1_value.Enabled = false;
                            // Case 3 also locks X2, so all three boxes are read-only. The modify
                            // branch for this index still checks all three, and they then hold 74,
                            // 0.00 and 0.00, which pass.
                            textBox_axispositionx2_value.Enabled = false;
                            textBox_axispositiony1_value.Enabled = false;
                            if (runningParameter.currentActiveUser == RunningParameter.User.USER)
                            {
                                button_groupbox1_2_modify.Enabled = false;
                            }
                            else
                            {
                                button_groupbox1_2_modify.Enabled = true;
                            }
                            break;
                        // The threshold, fixed-value and close cases leave the modify button
                        // enabled for every user.
                        case 4:         //阈值设置
                            // Cases 4 to 7 and the default set X1 to 0.00, so ChartDisplay draws
                            // no X1 marker for them.
                            textBox_axispositionx1_value.Text = "0.00";
                            textBox_axispositionx1_value.Enabled = false;
                            textBox_axispositionx2_value.Enabled = false;
                            // Only Y1 is editable for the threshold case, which matches the modify
                            // branch checking only Y1.
                            textBox_axispositiony1_value.Enabled = true;
                            button_groupbox1_2_modify.Enabled = true;
                            break;
                        case 5:         //定值更改
                            textBox_axispositionx1_value.Text = "0.00";
                            // X1 and X2 are editable for the fixed-value case, the two boxes the
                            // modify branch parses for curveStart and curveXMax.
                            textBox_axispositionx1_value.Enabled = true;
                            textBox_axispositionx2_value.Enabled = true;
                            textBox_axispositiony1_value.Enabled = false;
                            button_groupbox1_2_modify.Enabled = true;
                            break;
                        case 6:         //关闭波形
                            textBox_axispositionx1_value.Text = "0.00";
                            // All boxes are locked for close-waveform because the modify branch
                            // takes its range from the adjustment boxes instead.
                            textBox_axispositionx1_value.Enabled = false;
                            textBox_axispositionx2_value.Enabled = false;
                            textBox_axispositiony1_value.Enabled = false;
                            button_groupbox1_2_modify.Enabled = true;
                            break;
                        case 7:     //读取波形参数
                            textBox_axispositionx1_value.Text = "0.00";
                            textBox_axispositionx1_value.Enabled = true;
                            textBox_axispositionx2_value.Enabled = true;
                            textBox_axispositiony1_value.Enabled = false;
                            button_groupbox1_2_modify.Enabled = true;
                            break;
                        // Covers SelectedIndex -1, meaning nothing is selected, and any index
                        // above 7. All boxes are locked and the button stays enabled.
                        default:
                            textBox_axispositionx1_value.Text = "0.00";
                            textBox_axispositionx1_value.Enabled = false;
                            textBox_axispositionx2_value.Enabled = false;
                            textBox_axispositiony1_value.Enabled = false;
                            button_groupbox1_2_modify.Enabled = true;
                            break;

                    }
                }
                else          //雷达类型为非导波雷达
                {
                    // For radar types other than guided wave, the modify button is always enabled
                    // whatever the selection.
                    button_groupbox1_2_modify.Enabled = true;   //设置指令按键使能
                    // Case labels are ScanType values cast to int. The item order in the combo box
                    // must follow ScanType for the right boxes to unlock, and the modify method
                    // relies on the same mapping through Items.
                    switch (comboBox_axisposition_value.SelectedIndex)
                    {
                        case (int)ScanType.NewFalseEcho:      //新建虚假回波
                            // Only X1 is unlocked for a new false echo, matching the modify
                            // branch, which checks and sends only X1.
                            textBox_axispositionx1_value.Enabled = true;
                            textBox_axispositionx2_value.Enabled = false;
                            textBox_axispositiony1_value.Enabled = false;
                            break;
                        case (int)ScanType.ModifyFalseEcho:      //更改虚假回波
                            // All three boxes are unlocked for modifying a false echo, because
                            // that modify branch sends X1, X2 and Y1.
                            textBox_axispositionx1_value.Enabled = true;
                            textBox_axispositionx2_value.Enabled = true;
                            textBox_axispositiony1_value.Enabled = true;
                            break;
                        case (int)ScanType.DisplayDefault:      //默认显示
                            textBox_axispositionx1_value.Enabled = false;
                            textBox_axispositionx2_value.Enabled = false;
                            textBox_axispositiony1_value.Enabled = false;
                            break;
                        case (int)ScanType.DisplayRange:      //显示范围设定
                            textBox_axispositionx1_value.Enabled = true;
                            textBox_axispositionx2_value.Enabled = true;
                            textBox_axispositiony1_value.Enabled = false;
                            break;
                        case (int)ScanType.Threshold:      //阈值更改
                            textBox_axispositionx1_value.Enabled = false;
                            textBox_axispositionx2_value.Enabled = false;
                            // Only Y1 is unlocked for the threshold, the value the modify branch
                            // scales into a byte.
                            textBox_axispositiony1_value.Enabled = true;
                            break;
                        default:
                            textBox_axispositionx1_value.Enabled = false;
                            textBox_axispositionx2_value.Enabled = false;
                            textBox_axispositiony1_value.Enabled = false;
                            break;
                    }

                }
                //----------------------------增加过滤波位地址错误时，填充的数据为0.00
                if (radar_type_flag == 0)
                {
                    // X1 is cleared only when radar_type_flag is 0. For guided radar the preset
                    // from the switch stays, and for any other flag value X1 keeps its current
                    // text.
                    textBox_axispositionx1_value.Text = "0.00";
                }
                // X2 and Y1 are always reset to "0.00", so ChartDisplay parses valid numbers.
                textBox_axispositionx2_value.Text = "0.00";
                // Y1 is reset on every selection change, so a threshold typed before switching is
                // discarded.
                textBox_axispositiony1_value.Text = "0.00";

                // All three highlights are cleared because a new selection throws away any values
                // that were edited but not sent.
                textBox_axispositionx1_value.BackColor = System.Drawing.SystemColors.Window;
                textBox_axispositionx2_value.BackColor = System.Drawing.SystemColors.Window;
                textBox_axispositiony1_value.BackColor = System.Drawing.SystemColors.Window;

                /*-------更新UI显示------*/
                ChartDisplay();
            }
            catch
            {
                // Any exception from the switch or from ChartDisplay ends here with a console
                // line. The boxes keep whatever state was set before the throw, and the chart may
                // stay cleared.
                Console.WriteLine("comboBox_axisposition_value_TextChanged 数据刷新异常");
            }

        }
        /// <summary>
        /// Runs on every text change, including the changes made by the selector handler, by the
        /// modify branches that copy the range into X1 and X2, and by the step keys.
        /// </summary>
        private void textBox_axispositionx1_value_TextChanged(object sender, EventArgs e)
        {
            // Each edit is checked as float input. The KeyPress handlers below depend on the text
            // staying parseable.
            serialconnect.FloatInput_TextCheck_Function(textBox_axispositionx1_value);
        }



        private void textBox_axispositionx2_value_TextChanged(object sender, EventArgs e)
        {
            // The same float-input check as X1, applied to X2.
            serialconnect.FloatInput_TextCheck_Function(textBox_axispositionx2_value);
        }


        private void textBox_axispositiony1_value_TextChanged(object sender, EventArgs e)
        {
            // The same float-input check, applied to Y1.
            serialconnect.FloatInput_TextCheck_Function(textBox_axispositiony1_value);
        }
        /// <summary>
        /// The chart is cleared, then the real and false curves are drawn. Markers are added only
        /// for values greater than 0, so 0 or a negative value means no marker. float.Parse throws
        /// on text that is not a number.
        /// </summary>
        private void ChartDisplay()
        {
            ChartDisplayClear(chart1);
            ChartRealDisplay();
            ChartFalseDisplay();

            // Each box is parsed twice, once for the test and once for the call. With X1 71, X2
            // 0.00 and Y1 0.50, only the X1 and Y1 markers are drawn.
            if (float.Parse(textBox_axispositionx1_value.Text) > 0)
            {
                ChartX1Display(float.Parse(textBox_axispositionx1_value.Text));
            }
            // X2 gets the same greater-than-zero rule, so a reset value of 0.00 draws no X2
            // marker.
            if (float.Parse(textBox_axispositionx2_value.Text) > 0)
            {
                ChartX2Display(float.Parse(textBox_axispositionx2_value.Text));
            }
            if (float.Parse(textBox_axispositiony1_value.Text) > 0)
            {
                ChartY1Display(float.Parse(textBox_axispositiony1_value.Text));
            }

        }

        /// <summary>
        /// Any key marks the box as edited, Enter redraws the chart, and four characters step the
        /// value by 0.01. e.Handled is never set, so the box still processes each key after this
        /// handler returns.
        /// </summary>
        private void textBox_axispositionx1_value_KeyPress(object sender, KeyPressEventArgs e)
        {

            // The box is highlighted once a key is pressed, marking the value as edited but not
            // yet sent. Sending or reselecting resets it to Window.
            if (textBox_axispositionx1_value.BackColor != System.Drawing.SystemColors.Highlight)
            {
                textBox_axispositionx1_value.BackColor = System.Drawing.SystemColors.Highlight;
            }

            // Enter and the increment/decrement keys parse the axis boxes (ChartDisplay parses
            // all three); a box that is not a number, such as ".", shows a message instead.
            if ((e.KeyChar == (char)13 || e.KeyChar == (char)39 || e.KeyChar == '(' || e.KeyChar == '%' || e.KeyChar == '&')
                && !serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value, textBox_axispositiony1_value))
            {
                // Returning here skips both the redraw and the step, and the box stays
                // highlighted.
                return;
            }
            // Enter only redraws; it does not send anything. Sending still needs the modify
            // button.
            if (e.KeyChar == (char)13)      //回车
            {
                ChartDisplay();
            }
            // The ' and ( keys raise the value by 0.01, formatted with floatDisplayLength. For
            // example, 1.50 becomes 1.51.
            if ((e.KeyChar == (char)39) || (e.KeyChar == '('))      //增加 0.01
            {
                // The float plus the double literal 0.01 is computed in double before formatting.
                // Setting Text then raises TextChanged, which runs the input check on the new text
                // before ChartDisplay parses it.
                textBox_axispositionx1_value.Text = ((float.Parse(textBox_axispositionx1_value.Text)) + 0.01).ToString(floatDisplayLength);
                ChartDisplay();

            }
            // The % and & keys lower the value by 0.01. The result can go below 0, and then the
            // chart drops the marker.
            if ((e.KeyChar == '%') || (e.KeyChar == '&'))           //减少 0.01
            {
                // The same step downwards. Starting from 0.00 the result is -0.01, which
                // ChartDisplay treats as no marker.
                textBox_axispositionx1_value.Text = ((float.Parse(textBox_axispositionx1_value.Text)) - 0.01).ToString(floatDisplayLength);
                ChartDisplay();
            }
        }

        /// <summary>
        /// The same behaviour as the X1 handler, acting on X2. The validity check still covers all
        /// three boxes because ChartDisplay parses each of them.
        /// </summary>
        private void textBox_axispositionx2_value_KeyPress(object sender, KeyPressEventArgs e)
        {

            if (textBox_axispositionx2_value.BackColor != System.Drawing.SystemColors.Highlight)
            {
                textBox_axispositionx2_value.BackColor = System.Drawing.SystemColors.Highlight;
            }

            if ((e.KeyChar == (char)13 || e.KeyChar == (char)39 || e.KeyChar == '(' || e.KeyChar == '%' || e.KeyChar == '&')
                && !serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value, textBox_axispositiony1_value))
            {
                return;
            }
            // Enter redraws all markers, not only the X2 marker.
            if (e.KeyChar == (char)13)      //回车
            {
                ChartDisplay();
            }
            if ((e.KeyChar == (char)39) || (e.KeyChar == '('))      //增加 0.01
            {
                // Steps X2 by 0.01 and redraws. For example, 8.50 becomes 8.51 before formatting.
                textBox_axispositionx2_value.Text = ((float.Parse(textBox_axispositionx2_value.Text)) + 0.01).ToString(floatDisplayLength);
                ChartDisplay();
            }
            if ((e.KeyChar == '%') || (e.KeyChar == '&'))           //减少 0.01
            {
                textBox_axispositionx2_value.Text = ((float.Parse(textBox_axispositionx2_value.Text)) - 0.01).ToString(floatDisplayLength);
                ChartDisplay();
            }
        }


        /// <summary>
        /// The same behaviour again, acting on Y1, the box the threshold branches scale and send.
        /// </summary>
        private void textBox_axispositiony1_value_KeyPress(object sender, KeyPressEventArgs e)
        {

            if (textBox_axispositiony1_value.BackColor != System.Drawing.SystemColors.Highlight)
            {
                textBox_axispositiony1_value.BackColor = System.Drawing.SystemColors.Highlight;
            }


            if ((e.KeyChar == (char)13 || e.KeyChar == (char)39 || e.KeyChar == '(' || e.KeyChar == '%' || e.KeyChar == '&')
                && !serialconnect.FloatInput_ValueCheck_Function(textBox_axispositionx1_value, textBox_axispositionx2_value, textBox_axispositiony1_value))
            {
                return;
            }
            if (e.KeyChar == (char)13)      //回车
            {
                ChartDisplay();
            }
            if ((e.KeyChar == (char)39) || (e.KeyChar == '('))      //增加 0.01
            {
                // Steps Y1 by 0.01. For example, 1.19 becomes 1.20, which the threshold branch
                // would scale to 100.
                textBox_axispositiony1_value.Text = ((float.Parse(textBox_axispositiony1_value.Text)) + 0.01).ToString(floatDisplayLength);
                ChartDisplay();

            }
            if ((e.KeyChar == '%') || (e.KeyChar == '&'))           //减少 0.01
            {
                // Stepping below 0 is allowed here, but the raw threshold path refuses a negative
                // result when it is sent.
                textBox_axispositiony1_value.Text = ((float.Parse(textBox_axispositiony1_value.Text)) - 0.01).ToString(floatDisplayLength);
                ChartDisplay();
            }
        }
        /*-----------------------------------------------------设置限制栏---------------------------------------------------------*/
        /*---绑定设置栏-设置限制栏-快速通道设置值范围-间断C---*/
        private void textBox_adjustmentmin_value_KeyUp(object sender, KeyEventArgs e)
        {
            // Negative values are allowed in the range boxes, unlike the axis position boxes.
            serialconnect.FloatInput_negative_TextCheck_Function(textBox_adjustmentmin_value);
        }


        /*-----------------------------------------------------------------------------------------------------------------------*/
        private void textBox_adjustmentmax_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The same negative-allowed check for the max box. The min box feeds curveXMax and the
            // max box feeds curveStart in the close-waveform and default-display branches.
            serialconnect.FloatInput_negative_TextCheck_Function(textBox_adjustmentmax_value);
        }


        /// <summary>
        /// The click handler only forwards the call; all the work, including the port check, is in
        /// the function below.
        /// </summary>
        private void button_groupbox1_2_upload_Click(object sender, EventArgs e)
        {
            button_groupbox1_2_upload_ReadAndAnalysisFunction();
        }

        /// <summary>
        /// Follows the same pattern as modify: stop the timer, send CMD170 as a single command,
        /// then restart the timer. It runs only while the port is open and only when com_port_flag
        /// is 1.
        /// </summary>
        private void button_groupbox1_2_upload_ReadAndAnalysisFunction()
        {
            // The same Task.Run plus Invoke arrangement as the modify method: the delegate runs on
            // the UI thread while the pool thread waits for it.
            Task t = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    // With the port closed nothing is read, and only the page buttons are switched
                    // off and on again.
                    if (serialConnect.COM.IsOpen)
                    {
                        // Here the upload button is the one disabled during the sequence, not the
                        // modify button.
                        button_groupbox1_2_upload.Enabled = false;
                        timer1.Stop();            //关闭定时刷新


                        // A 500 ms settling pause before the read command.
                        serialconnect.delay_ms(DELAY_500);
                        // Set before the read and cleared before the timer restarts, just as in
                        // the modify sequence.
                        MultiReadFlag = true;

                        // Opens a log block with its own heading, closed by the dashed line after
                        // the read.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read quick setup data!");

                        //-----------发送指令并接收解析
                        if (com_port_flag == 1)
                        {
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // CMD170 is the only command in this sequence, which matches the count
                            // of 1.
                            Hart_ReadFunction_CMD170();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // The same final settling pause as the modify branches before the bar
                            // is hidden.
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {

                        }



                        // The closing log line is written even when com_port_flag is not 1 and
                        // nothing was read.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        // The timer restarts only on the open-port path, just as in the modify
                        // sequence.
                        timer1.Start();             //开启定时刷新
                        // The upload button comes back only here, so a throw earlier in the block
                        // leaves it disabled.
                        button_groupbox1_2_upload.Enabled = true;

                    }
                    buttonPageChooseEnableFunction(true);
                    // The same button colour call as the modify method, made after every run
                    // whether or not the port was open.
                    buttonColorChangeFunction(1);
                }));
            });

        }
        private void button_groupbox1_2_download_Click(object sender, EventArgs e)
        {
            // The download button is passed as the one being acted on, and the upload button is
            // passed alongside it.
            button_groupbox1_2_SendFunction(button_groupbox1_2_download, button_groupbox1_2_upload);
            return;
        }


    }


}
