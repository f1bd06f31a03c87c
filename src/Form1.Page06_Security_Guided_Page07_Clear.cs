/*
 * Handles the basic-setup download buttons, the input checks behind them, and the diagnostic clear
 * and paging controls of the form. Each download or clear runs its whole body on the UI thread
 * through Invoke. It stops timer1, sets MultiReadFlag and logs a banner, then sends either with
 * the HART writers (com_port_flag 1) or with serialconnect's register buffers, and afterwards
 * restores the flag, timer and buttons. ParameterStepFlag picks which 100-register diagnostic page
 * is read and shown. The paging buttons change it and zero the hart refresh counters before asking
 * pageValueRefreshFunction to read again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        #region 计算波损失函数 基础设置
        /// <summary>
        /// Sends the wave loss settings as HART command 136. The five download handlers below share
        /// this pattern; each changes only the command or commands it sends.
        /// </summary>
        private void button_wave_loss_download_Click(object sender, EventArgs e)
        {
            // Task.Run wraps an Invoke, so the body and every delay_ms still run on the UI thread
            // and the form stays blocked until the send is done.
            Task task = Task.Run(() =>
            {
                // Invoke blocks the pool thread until the delegate returns, so the Task ends only
                // after the whole exchange, including every pause, has run on the UI thread.
                this.Invoke(new EventHandler(delegate
                {
                    // HART 下载用 Convert.ToSingle 转换这些框：先检查，有误时提示，不锁页面也不发送
                    if (serialConnect.COM.IsOpen && com_port_flag == 1 && !serialconnect.FloatInput_ValueCheck_Function(radar_type_flag == 1 ? textBox_assigndistance_value_guide : textBox_assigndistance_value))
                    {
                        // Leaving here skips buttonPageChooseEnableFunction(false) and the final
                        // recolouring, so a rejected value locks nothing. The check runs only when
                        // the port is open and com_port_flag is 1. On other paths a bad value does
                        // not stop the handler at this point. The box checked is the _guide one
                        // when radar_type_flag is 1, otherwise the plain one.
                        return;
                    }
                    // Page switching is turned off for the whole exchange and turned back on even
                    // when the port is closed.
                    buttonPageChooseEnableFunction(false);
                    // With the port closed, control drops straight to re-enabling page switching
                    // and recolouring, so a click without a connection changes nothing else.
                    if (serialConnect.COM.IsOpen)
                    {
                        // The button stays disabled from here to the end of the same block, so a
                        // second click cannot start another download of the same setting while
                        // this one is waiting on the port.
                        button_wave_loss_download.Enabled = false;
                        // Polling is stopped and the port given DELAY_500 to settle so a timer-driven
                        // read cannot mix with the write.
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);

                        // MultiReadFlag stays true from here until after the footer line is
                        // logged, covering the banner, every write and the closing pause.
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        serialconnect.LogRecordFunction(("Set basic setup data!"));
                        // Only com_port_flag 1 sends anything; any other value logs the banner and
                        // returns without writing to the device.
                        switch (com_port_flag)
                        {
                            case 1:
                                // One command, so the progress bar runs from 0 to 1;
                                // SEND_CMD_index is expected to move forward inside the write
                                // call.
                                SEND_CMD_CNT = 1;
                                SEND_CMD_index = 0;
                                // The bar is drawn before the write, drawn again after it, and
                                // hidden after a DELAY_500 pause, so the operator sees progress
                                // across the whole single-command exchange.
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD136();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                // This pause follows the write and comes before polling restarts,
                                // giving the device time to answer before timer1 reads again.
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                break;
                            default:
                                break;
                        }
                        // The footer is written while MultiReadFlag is still true, so the banner
                        // and footer bracket the exchange in the log.
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        MultiReadFlag = false;
                        // Polling starts again only once MultiReadFlag is cleared.
                        timer1.Start();
                        button_wave_loss_download.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    // Runs whether or not anything was sent, restoring the page 6 button colours
                    // after page switching is enabled again.
                    buttonColorChangeFunction(6);
                }));
            });
        }
        #endregion

        #region 点频模拟跳频函数 基础设置
        /// <summary>
        /// Sends the jump settings as HART command 138, with the same lock, pause, log and restore
        /// steps as the wave loss download.
        /// </summary>
        private void button_jump_settings_Click(object sender, EventArgs e)
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    // HART 下载用 Convert.ToSingle 转换这些框：先检查，有误时提示，不锁页面也不发送
                    if (serialConnect.COM.IsOpen && com_port_flag == 1 && !serialconnect.FloatInput_ValueCheck_Function(radar_type_flag == 1 ? new TextBox[] { textBox_gapdistance_value_guide, textBox_waitingtime_value_guide, textBox_speed_value_guide }
                                                                                                                     : new TextBox[] { textBox_gapdistance_value, textBox_waitingtime_value, textBox_speed_value }))
                    {
                        // Reached when any one of the three boxes fails the check. With
                        // radar_type_flag 1 the _guide gap distance, waiting time and speed boxes
                        // are checked, otherwise the plain ones, passed as one TextBox array.
                        return;
                    }
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button_jump_settings.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);

                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        serialconnect.LogRecordFunction(("Set basic setup data!"));
                        switch (com_port_flag)
                        {
                            // On this branch the port is open and the three boxes have passed the
                            // float check, since otherwise the handler would have returned before
                            // locking the page.
                            case 1:
                                SEND_CMD_CNT = 1;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD138();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                // The same DELAY_500 settling pause as the other single-command
                                // downloads, taken after CMD138 and before the bar is hidden.
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                break;
                            default:
                                break;
                        }
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        MultiReadFlag = false;
                        timer1.Start();
                        button_jump_settings.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(6);
                }));
            });
        }
        #endregion

        #region 接口模拟跳频 基础设置
        /// <summary>
        /// Sends the interface wave loss setting as HART command 177. Unlike the first handler, it
        /// always checks textBox_assigndistance_value_guide_interface, whatever radar_type_flag
        /// holds.
        /// </summary>
        private void button_wave_loss_download_interface_Click(object sender, EventArgs e)
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    // HART 下载用 Convert.ToSingle 转换这些框：先检查，有误时提示，不锁页面也不发送
                    if (serialConnect.COM.IsOpen && com_port_flag == 1 && !serialconnect.FloatInput_ValueCheck_Function(textBox_assigndistance_value_guide_interface))
                    {
                        // A failed check here leaves page switching and the interface download
                        // button untouched, since neither has been changed yet.
                        return;
                    }
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button_wave_loss_download_interface.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);

                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        serialconnect.LogRecordFunction(("Set basic setup data!"));
                        switch (com_port_flag)
                        {
                            case 1:
                                SEND_CMD_CNT = 1;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD177();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                break;
                            default:
                                break;
                        }
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        MultiReadFlag = false;
                        timer1.Start();
                        button_wave_loss_download_interface.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(6);
                }));
            });
        }
        #endregion

        #region 刚体模拟跳频 基础设置
        /// <summary>
        /// Sends the interface jump settings as HART command 178. It checks the three _interface
        /// boxes, passed as separate arguments rather than as an array, and the result is the same
        /// early return when any one fails.
        /// </summary>
        private void button_jump_settings_interface_Click(object sender, EventArgs e)
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    // HART 下载用 Convert.ToSingle 转换这些框：先检查，有误时提示，不锁页面也不发送
                    if (serialConnect.COM.IsOpen && com_port_flag == 1 && !serialconnect.FloatInput_ValueCheck_Function(textBox_gapdistance_value_guide_interface, textBox_waitingtime_value_guide_interface, textBox_speed_value_guide_interface))
                    {
                        return;
                    }
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button_jump_settings_interface.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);

                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        serialconnect.LogRecordFunction(("Set basic setup data!"));
                        switch (com_port_flag)
                        {
                            case 1:
                                SEND_CMD_CNT = 1;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                // Only the command differs from the other interface handler; the
                                // progress bar, pause and restore steps are identical.
                                Hart_WriteFunction_CMD178();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                break;
                            default:
                                break;
                        }
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        MultiReadFlag = false;
                        timer1.Start();
                        button_jump_settings_interface.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(6);
                }));
            });
        }
        #endregion

        #region 电流阈值 基础设置
        /// <summary>
        /// Sends the current output settings as HART commands 140 then 176, showing one progress
        /// bar for both.
        /// </summary>
        private void button_current_output_download_Click(object sender, EventArgs e)
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    // Unlike the four handlers above, there is no float check before the page is
                    // locked, so every click goes through the lock and unlock steps.
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen)
                    {
                        button_current_output_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);

                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        serialconnect.LogRecordFunction(("Set basic setup data!"));
                        switch (com_port_flag)
                        {
                            case 1:
                                // Two commands share the progress bar. threshold_select is set
                                // before CMD140 so that command carries this setting.
                                SEND_CMD_CNT = 2;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                hart.data_pulse.safe_set.threshold_select = 1;
                                Hart_WriteFunction_CMD140();
                                // The bar is redrawn after each of the two writes, giving three
                                // Display calls before the final pause.
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD176();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                                // A single DELAY_500 pause follows the second write only; CMD176
                                // is sent straight after CMD140 with no pause between them.
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                break;
                            default:
                                break;
                        }
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        MultiReadFlag = false;
                        timer1.Start();
                        button_current_output_download.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(6);
                }));
            });
        }
        #endregion

        #region 导波雷达-基本设置数据验证函数
        /// <summary>
        /// Every combo box in this group has a DropDownClosed and a KeyUp handler that hand their
        /// own control to ComboboxInput_TextCheck_Function; only the control named differs.
        /// </summary>
        private void comboBox_echolostaction_value_guide_DropDownClosed(object sender, EventArgs e)
        {
            // The same check runs on both DropDownClosed and KeyUp, so text typed by hand and a
            // list pick are checked alike.
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_echolostaction_value_guide);
        }

        private void comboBox_echolostaction_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_echolostaction_value_guide);
        }

        /// <summary>
        /// Choice 1 is the only one that uses a specified distance, so the distance box and its
        /// labels are shown just for it.
        /// </summary>
        private void comboBox_echolostaction_value_guide_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected or the text matches no item, which
            // falls to the else branch and hides the distance input along with its labels.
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

        private void textBox_assigndistance_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            // Float checks run on every key release, so the box is checked as the operator types.
            serialconnect.FloatInput_TextCheck_Function(textBox_assigndistance_value_guide);
        }

        /// <summary>
        /// The jump method box uses the same pair of combo checks as the echo-lost action box.
        /// </summary>
        private void comboBox_jumpmethod_value_guide_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_jumpmethod_value_guide);
        }

        private void comboBox_jumpmethod_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_jumpmethod_value_guide);
        }

        /// <summary>
        /// Gap distance, waiting time and speed are checked one box per handler while typing.
        /// button_jump_settings_Click checks the same _guide boxes again before sending when
        /// radar_type_flag is 1.
        /// </summary>
        private void textBox_gapdistance_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_gapdistance_value_guide);
        }

        private void textBox_waitingtime_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_waitingtime_value_guide);
        }

        private void textBox_speed_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_speed_value_guide);
        }
        #endregion

        #region 阵列雷达-基本设置数据验证函数
        /// <summary>
        /// The _interface controls mirror the guided-wave set above, each passed to the same
        /// serialconnect check functions.
        /// </summary>
        private void comboBox_echolostaction_value_guide_interface_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_echolostaction_value_guide_interface);
        }

        private void comboBox_echolostaction_value_guide_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_echolostaction_value_guide_interface);
        }

        /// <summary>
        /// Same as the guided-wave handler: only choice 1 shows the distance input.
        /// </summary>
        private void comboBox_echolostaction_value_guide_interface_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_echolostaction_value_guide_interface.SelectedIndex == 1)
            {
                label_specify_distance_interface.Visible = true;
                textBox_assigndistance_value_guide_interface.Visible = true;
                label_specify_distance_unit_interface.Visible = true;
            }
            else
            {
                label_specify_distance_interface.Visible = false;
                textBox_assigndistance_value_guide_interface.Visible = false;
                label_specify_distance_unit_interface.Visible = false;
            }
        }

        /// <summary>
        /// This is the box that button_wave_loss_download_interface_Click checks once more before
        /// sending CMD177.
        /// </summary>
        private void textBox_assigndistance_value_guide_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_assigndistance_value_guide_interface);
        }

        private void comboBox_jumpmethod_value_guide_interface_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_jumpmethod_value_guide_interface);
        }

        private void comboBox_jumpmethod_value_guide_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_jumpmethod_value_guide_interface);
        }

        /// <summary>
        /// These three boxes are the ones button_jump_settings_interface_Click checks before
        /// sending CMD178.
        /// </summary>
        private void textBox_gapdistance_value_guide_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_gapdistance_value_guide_interface);
        }

        private void textBox_waitingtime_value_guide_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_waitingtime_value_guide_interface);
        }

        private void textBox_speed_value_guide_interface_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_speed_value_guide_interface);
        }
        #endregion

        #region 电流输出-基本设置数据验证函数
        /// <summary>
        /// The current output combo boxes are checked only as they are edited;
        /// button_current_output_download_Click runs no check of its own before sending.
        /// </summary>
        private void comboBox_currentdirection_value_guide_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_currentdirection_value_guide);
        }

        private void comboBox_currentdirection_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_currentdirection_value_guide);
        }

        /// <summary>
        /// Alarm output and boot current follow the same DropDownClosed and KeyUp pair as current
        /// direction.
        /// </summary>
        private void comboBox_alarmoutput_value_guide_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_alarmoutput_value_guide);
        }

        private void comboBox_alarmoutput_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_alarmoutput_value_guide);
        }

        private void comboBox_bootcurrent_value_guide_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_bootcurrent_value_guide);
        }

        private void comboBox_bootcurrent_value_guide_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_bootcurrent_value_guide);
        }

        /// <summary>
        /// Maximum and minimum current boxes get the same combo check; nothing here compares one
        /// against the other.
        /// </summary>
        private void comboBox_max_current_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_max_current_value);
        }

        private void comboBox_max_current_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_max_current_value);
        }

        private void comboBox_min_current_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_min_current_value);
        }

        private void comboBox_min_current_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_min_current_value);
        }
        #endregion

        #region 系统自检 刷新
        /// <summary>
        /// Rereads the page chosen by ParameterStepFlag without changing the labels. The paging
        /// buttons call pageLabelRefreshFunction first, and then the same counter reset and refresh
        /// steps.
        /// </summary>
        private void groupbox7_pageDisplay_Refresh()
        {
            // A zeroed flag and count make the refresh start again from the first read of the
            // current page.
            hart.data_guide.system_diagnostic.refresh_flag = 0;
            hart.data_guide.system_diagnostic.refresh_cnt = 0;
            pageValueRefreshFunction();
        }

        #endregion

        #region 系统自检 清除
        private void button_groupbox7_clear_Click(object sender, EventArgs e)
        {
            // The number in the text box selects one diagnostic value; each value is a float of 2
            // registers from base 1000, so entry 5 gives address 1010. The box starts empty, and
            // empty or non-numeric text gets the KeyUp check's message instead of a clear.
            int number;
            // int.TryParse with default settings also accepts a leading sign and surrounding white
            // space, so this test only rejects text that is not an integer at all.
            if (!int.TryParse(textBox_clearnumber_value.Text, out number))
            {
                MessageBox.Show(Properties.Settings.Default.Language == "中文" ? "输入数据格式有误，请重新输入！" : "The number format is error, please input again!");
                return;
            }
            // Entry 0 gives address 1000 + 0 * 2 = 1000, which pageValueClearFunction treats as
            // the clear-all address, so clearing number 0 acts like the clear-all button.
            pageValueClearFunction(1000 + number * 2);
        }

        private void button_groupbox7_clearall_Click(object sender, EventArgs e)
        {
            // Address 1000 alone is the clear-all request; pageValueClearFunction maps it to 0xFF
            // for the HART command rather than to index 0.
            pageValueClearFunction(1000);
        }

        private void textBox_clearnumber_value_KeyUp(object sender, KeyEventArgs e)
        {
            // Limits the clear-number entry to an integer no greater than 200, matching the 200
            // diagnostic values across the four 50-value pages read below.
            serialconnect.IntInput_TextCheck_Function(textBox_clearnumber_value, 200);
        }

        /// <summary>
        /// Clears one diagnostic value or all of them, then, on the non-HART path, re-reads the
        /// current page so the labels show the cleared result. The address must be 1000 (all) or
        /// 1000 plus 4 times an index.
        /// </summary>
        private void pageValueClearFunction(int address)
        {
            // Restarts the timer2 count before the clear begins.
            timer2_cnt = 0;
            // The Task only hops back onto the UI thread through Invoke, so all serial waits below
            // run on the UI thread and block the form until they finish.
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate {
                    // Page switching is locked before the port test, so it is unlocked at the end
                    // on both the open and the closed path.
                    buttonPageChooseEnableFunction(false);

                    // With the port closed nothing is sent and no buttons change state. timer2_cnt
                    // has still been reset, and page switching is toggled off and on again.
                    if (serialConnect.COM.IsOpen)
                    {
                        // Every button that could start another serial exchange on this page is
                        // disabled so a second request cannot interleave with the clear and its
                        // read-back.
                        button_groupbox7_clear.Enabled = false;
                        button_groupbox7_clearall.Enabled = false;
                        button_groupbox7_perpage.Enabled = false;
                        button_groupbox7_nextpage.Enabled = false;
                        button_groupbox7_refresh.Enabled = false;
                        button_switch_echo.Enabled = false;

                        // Polling is paused and the bus given DELAY_500 to settle before the clear is
                        // sent, so a timer-driven read does not share the port with this request.
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        // Held true for the whole exchange and reset only after the log footer,
                        // marking a multi-step transfer in progress.
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        serialconnect.LogRecordFunction(("Clear diagnostics data!"));

                        // com_port_flag 1 sends HART CMD179 with an index and reads nothing back.
                        // Any other value takes the register path, which writes to the address and
                        // then reads the whole current page back.
                        switch (com_port_flag)
                        {
                            case 1:
                                SEND_CMD_CNT = 1;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                                // Clear-all is sent as 0xFF; otherwise the register offset is
                                // turned back into an index, e.g. address 1010 gives (1010 - 1000)
                                // / 2 = 5. Convert.ToByte throws if the index passes 255, which
                                // the 200 limit on input keeps from happening.
                                if (address == 1000)
                                {
                                    Hart_WriteFunction_CMD179(0xFF);
                                }
                                else
                                {
                                    // Addresses built by the clear button are 1000 + 2n, so the
                                    // integer division returns n exactly; entry 5 gives 1010 and
                                    // then 5.
                                    Hart_WriteFunction_CMD179(Convert.ToByte((address - 1000) / 2));
                                }

                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                // The HART path waits only 100 ms here, shorter than the DELAY_500
                                // used by the downloads, before hiding its bar.
                                serialconnect.delay_ms(100);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                                break;

                            default:
                                // The progress bar here has 60 steps: 5 for the write wait, then
                                // RCV_DELAY_CNT for the read wait, and the bar is closed at 60
                                // afterwards.
                                progressBarDisplay(60, 0, DisplayStatus.Display);
                                ////发送清零数据，无需验证反馈
                                byte[] buffer = serialconnect.ModifyByteArrayGenerate(address, 0);
                                // Console output only; the log file receives just the banner
                                // lines.
                                Console.WriteLine($"\r\n指定值修改,(address,1)\r\n" + BT.ByteArrayToHexString(buffer));
                                // The write buffer is built from the address and 0 and sent. No
                                // reply to this write is examined; the only check is the page read
                                // that follows the 500 ms wait.
                                serialconnect.ModifyBufferSendFunction(buffer);

                                // Waits 500 ms after the write so the device has applied the clear
                                // before the read-back is requested.
                                for (int j = 0; j < 5; j++)
                                {
                                    progressBarDisplay(60, j, DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                }

                                //读出更新的验证
                                switch (ParameterStepFlag)
                                {
                                    //Modbus寄存器读写地址是从400001开始的，而Modbus协议中寄存器读写的起始地址是从0开始
                                    case 0:
                                        // Each page is 100 registers starting at 1000 + 100 *
                                        // ParameterStepFlag, which holds 50 float values of 2
                                        // registers each. Page 4 is shown only for radar_type_flag 1.
                                        buffer = serialconnect.readByteArrayGenerate(1000, 100);//DI
                                        Console.WriteLine($"\r\n读取性能变量1-50，(1000, 100):" + BT.ByteArrayToHexString(buffer));
                                        break;
                                    // The paging buttons keep ParameterStepFlag within 0 to 4, the
                                    // range these five cases cover. Each case overwrites buffer
                                    // with a 100-register read request for that page.
                                    case 1:
                                        buffer = serialconnect.readByteArrayGenerate(1100, 100);//DI
                                        Console.WriteLine($"\r\n读取性能变量51-100，(1100, 100):" + BT.ByteArrayToHexString(buffer));
                                        break;
                                    case 2:
                                        buffer = serialconnect.readByteArrayGenerate(1200, 100);//DI
                                        Console.WriteLine($"\r\n读取性能变量101-150，(1200, 100):" + BT.ByteArrayToHexString(buffer));
                                        break;
                                    case 3:
                                        buffer = serialconnect.readByteArrayGenerate(1300, 100);//DI
                                        Console.WriteLine($"\r\n读取性能变量151-200，(1300, 100):" + BT.ByteArrayToHexString(buffer));
                                        break;
                                    case 4:
                                        buffer = serialconnect.readByteArrayGenerate(1400, 100);//DI
                                        Console.WriteLine($"\r\n读取性能变量201-250，(1400, 100):" + BT.ByteArrayToHexString(buffer));
                                        break;
                                }
                                // The reply is taken from currentReciveBuffer after a fixed wait,
                                // and only when it arrived (rs485_com_rcv_sign) with the length this
                                // read asks for; a page refresh that timer2 starts during the wait
                                // leaves its own, shorter reply. Otherwise the labels keep their
                                // values.
                                serialconnect.ReadBufferSendFunction(buffer);

                                // RCV_DELAY_CNT times 100 ms is the whole time allowed for the
                                // reply.
                                for (int j = 0; j < RCV_DELAY_CNT; j++)
                                {
                                    progressBarDisplay(60, (5 + j), DisplayStatus.Display);
                                    serialconnect.delay_ms(100);
                                }

                                // The expected length is twice buffer[5] plus 5. A value of 100
                                // there gives 205 bytes, enough for 50 floats of 4 bytes starting
                                // at byte 3, which end at byte 202. A short, late or missing reply
                                // leaves every label as it was.
                                if (rs485_com_rcv_sign == 1 && serialconnect.currentReciveBuffer.Length == buffer[5] * 2 + 5)
                                {
                                    // Floats start at byte 3 of the reply, after the 3-byte header,
                                    // and are 4 bytes apart, so value k sits at 3 + 4k; value 49 sits
                                    // at byte 199.
                                    label_value_position0.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 0))).ToString(floatDisplayLength);
                                    label_value_position1.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 1))).ToString(floatDisplayLength);
                                    label_value_position2.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 2))).ToString(floatDisplayLength);
                                    label_value_position3.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 3))).ToString(floatDisplayLength);
                                    label_value_position4.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 4))).ToString(floatDisplayLength);
                                    label_value_position5.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 5))).ToString(floatDisplayLength);
                                    label_value_position6.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 6))).ToString(floatDisplayLength);
                                    label_value_position7.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 7))).ToString(floatDisplayLength);
                                    label_value_position8.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 8))).ToString(floatDisplayLength);
                                    label_value_position9.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 9))).ToString(floatDisplayLength);
                                    label_value_position10.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 10))).ToString(floatDisplayLength);
                                    label_value_position11.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 11))).ToString(floatDisplayLength);
                                    label_value_position12.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 12))).ToString(floatDisplayLength);
                                    label_value_position13.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 13))).ToString(floatDisplayLength);
                                    label_value_position14.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 14))).ToString(floatDisplayLength);
                                    label_value_position15.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 15))).ToString(floatDisplayLength);
                                    label_value_position16.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 16))).ToString(floatDisplayLength);
                                    label_value_position17.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 17))).ToString(floatDisplayLength);
                                    label_value_position18.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 18))).ToString(floatDisplayLength);
                                    label_value_position19.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 19))).ToString(floatDisplayLength);
                                    label_value_position20.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 20))).ToString(floatDisplayLength);
                                    label_value_position21.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 21))).ToString(floatDisplayLength);
                                    // label_value_positionN always takes value N of the page just
                                    // read, so label 20 shows the float at byte 3 + 4 * 20 = 83 of
                                    // whichever page ParameterStepFlag selected.
                                    label_value_position22.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 22))).ToString(floatDisplayLength);
                                    label_value_position23.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 23))).ToString(floatDisplayLength);
                                    label_value_position24.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 24))).ToString(floatDisplayLength);
                                    label_value_position25.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 25))).ToString(floatDisplayLength);
                                    label_value_position26.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 26))).ToString(floatDisplayLength);
                                    label_value_position27.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 27))).ToString(floatDisplayLength);
                                    label_value_position28.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 28))).ToString(floatDisplayLength);
                                    label_value_position29.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 29))).ToString(floatDisplayLength);
                                    label_value_position30.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 30))).ToString(floatDisplayLength);
                                    label_value_position31.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 31))).ToString(floatDisplayLength);
                                    label_value_position32.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 32))).ToString(floatDisplayLength);
                                    label_value_position33.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 33))).ToString(floatDisplayLength);
                                    label_value_position34.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 34))).ToString(floatDisplayLength);
                                    label_value_position35.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 35))).ToString(floatDisplayLength);
                                    label_value_position36.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 36))).ToString(floatDisplayLength);
                                    label_value_position37.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 37))).ToString(floatDisplayLength);
                                    label_value_position38.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 38))).ToString(floatDisplayLength);
                                    label_value_position39.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 39))).ToString(floatDisplayLength);
                                    label_value_position40.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 40))).ToString(floatDisplayLength);
                                    label_value_position41.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 41))).ToString(floatDisplayLength);
                                    label_value_position42.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 42))).ToString(floatDisplayLength);
                                    label_value_position43.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 43))).ToString(floatDisplayLength);
                                    label_value_position44.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 44))).ToString(floatDisplayLength);
                                    label_value_position45.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 45))).ToString(floatDisplayLength);
                                    label_value_position46.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 46))).ToString(floatDisplayLength);
                                    label_value_position47.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 47))).ToString(floatDisplayLength);
                                    label_value_position48.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 48))).ToString(floatDisplayLength);
                                    label_value_position49.Text = (BT.ByteArrayToFloatLimit(serialconnect.currentReciveBuffer, (3 + 4 * 49))).ToString(floatDisplayLength);
                                }
                                // The bar is hidden at step 60 whether or not the reply passed the
                                // length test.
                                progressBarDisplay(60, 60, DisplayStatus.NotDisplay);
                                break;
                        }
                        serialconnect.LogRecordFunction(("---------------------------------------------------------------------------------"));
                        // The DELAY_500 pause comes before polling restarts so the last reply is not
                        // confused with the first timer-driven read.
                        serialconnect.delay_ms(DELAY_500);

                        MultiReadFlag = false;
                        timer1.Start();
                        // All six buttons disabled at the start are enabled again here, after
                        // MultiReadFlag is cleared and polling has restarted.
                        button_groupbox7_clear.Enabled = true;
                        button_groupbox7_clearall.Enabled = true;
                        button_groupbox7_perpage.Enabled = true;
                        button_groupbox7_nextpage.Enabled = true;
                        button_groupbox7_refresh.Enabled = true;
                        button_switch_echo.Enabled = true;
                    }
                    // Runs on both the open and closed port paths, matching the lock taken at the
                    // start of the delegate.
                    buttonPageChooseEnableFunction(true);
                    // Restores the page-7 button colour once the buttons are enabled again.
                    buttonColorChangeFunction(7);
                }));
            });
        }
        #endregion

        #region 系统自诊断 翻页
        /// <summary>
        /// Steps back one diagnostic page without going below 0, and makes next-page available
        /// again since moving back always leaves a page ahead.
        /// </summary>
        private void button_groupbox7_perpage_Click(object sender, EventArgs e)
        {
            button_groupbox7_nextpage.Enabled = true;
            // At page 0 the index stays 0, but the labels and values are still refreshed for page
            // 0, so a click there acts as a reread.
            if (ParameterStepFlag > 0)
            {
                ParameterStepFlag--;//读出的参数位置变化
            }
            // Labels are changed before the counters are reset so the refresh fills in values for
            // the page now shown.
            pageLabelRefreshFunction(ParameterStepFlag);//label标签值的刷新

            // A zeroed flag and count make pageValueRefreshFunction start the page read from its
            // first step.
            hart.data_guide.system_diagnostic.refresh_flag = 0;
            hart.data_guide.system_diagnostic.refresh_cnt = 0;
            pageValueRefreshFunction();//label计数器初始赋值为0
        }

        /// <summary>
        /// Steps forward one page without going past the last: page 4 for radar_type_flag 1, page 3
        /// for others.
        /// </summary>
        private void button_groupbox7_nextpage_Click(object sender, EventArgs e)
        {
            // Previous-page is enabled on every click, mirroring next-page in the handler above.
            // Neither handler disables a button when the first or last page is reached.
            button_groupbox7_perpage.Enabled = true;
            if (radar_type_flag == 1)//导波雷达，第0页到第4页
            {
                // With radar_type_flag 1 the last page is 4, read from register 1400; otherwise it
                // is 3, read from 1300. At the limit the index stays put and the same page is
                // reread.
                if (ParameterStepFlag < 4)
                {
                    ParameterStepFlag++;//读出的参数位置变化
                }
            }
            else//其他雷达，第0页到第3页
            {
                if (ParameterStepFlag < 3)
                {
                    ParameterStepFlag++;//读出的参数位置变化
                }
            }
            // Same order as previous-page: labels for the new page first, then zeroed counters,
            // then the value refresh.
            pageLabelRefreshFunction(ParameterStepFlag);//label标签值的刷新

            hart.data_guide.system_diagnostic.refresh_flag = 0;
            hart.data_guide.system_diagnostic.refresh_cnt = 0;
            pageValueRefreshFunction();//label计数器初始赋值为0
        }
        #endregion
    }
}
