/*
 * Runs the system page of the form: it writes the wave settings, calibrates the 4 mA and 18 mA
 * current points, starts and stops forced current, reads and writes the zero and scale
 * coefficients, derives new coefficients from a two-point distance calibration, checks input on
 * each key release and reacts to tab changes. Most device operations follow one pattern. A
 * thread-pool task hands the work to the UI thread, the page-choice buttons and the operation's
 * own buttons are disabled, timer1 is stopped and MultiReadFlag is set. Then a HART command is
 * sent when com_port_flag is 1, or register frames otherwise, with progressBarDisplay marking the
 * steps, and the buttons, flag and timer are restored at the end. SEND_CMD_CNT, SEND_CMD_index,
 * MultiReadFlag and timer1 are shared by all of these sequences. The last selected tab index is
 * kept in the HART data so that tab switching can refuse to leave the forced-current tab and can
 * start the read for the new tab.
 */
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        #region 背景线程1

        #region groupbox3_1
        /// <summary>
        /// Writes the wave settings to the instrument: one HART command on the HART path, or five
        /// register writes taken from the logic combo box and four float text boxes. Unlike the
        /// calibration sends, it does not validate the boxes before sending.
        /// </summary>
        private void groupbox3_1_sendFunction()
        {
            // Task.Run hands straight back to the UI thread through Invoke. The whole sequence,
            // including every delay_ms, therefore runs on the UI thread, and the thread-pool task
            // only queues it.
            System.Threading.Tasks.Task backgroudThread = System.Threading.Tasks.Task.Run(() =>
            {
                // Control.Invoke blocks the calling thread until the delegate finishes, so the
                // pool task ends only when the whole sequence is done. Nothing keeps or awaits the
                // returned task.
                this.Invoke(new EventHandler(delegate
                {
                    // Page switching is locked before the port check so that no other page can be
                    // chosen while this sequence holds the UI thread. It is unlocked again after
                    // the if block.
                    buttonPageChooseEnableFunction(false);
                    // When the port is closed, the block is skipped entirely: the timer, the flag,
                    // the log and the download button are left untouched, and only the page
                    // buttons and the colour refresh run.
                    if ((serialConnect.COM.IsOpen))
                    {
                        // The download button stays disabled until the end of the block, so a
                        // second click cannot queue another write of the same settings while this
                        // one is running.
                        button_groupbox3_1_download.Enabled = false;
                        // timer1 is stopped and MultiReadFlag is set so that periodic polling does
                        // not interleave with this command sequence on the same port. Both are
                        // restored at the end. An exception in between leaves the timer stopped
                        // and the flag set.
                        timer1.Stop();
                        // 等待
                        serialconnect.delay_ms(DELAY_500);
                        // The flag is raised only after the 500 ms wait that follows stopping the
                        // timer. It is lowered again just before timer1 restarts.
                        MultiReadFlag = true;
                        // The separator lines bracket each operation in the log. The opening text
                        // names the operation, so the log shows which page action produced the
                        // frames that follow.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set system wave parameter data!");
                        // com_port_flag 1 selects the HART command path. Any other value uses the
                        // register-style buffer writes below.
                        if (Form1.com_port_flag == 1)
                        {
                            // 等待
                            SEND_CMD_CNT = 1; // 指定发送数量
                            // The counters are reset before every HART run because other sequences
                            // on this page use the same two shared fields with different counts.
                            SEND_CMD_index = 0; // 发送计量
                            // The bar is drawn at 0 of 1 before the command is sent. This file
                            // never advances SEND_CMD_index after zeroing it.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            //(134)回答波参数
                            Hart_WriteFunction_CMD134();
                            // This redraw uses whatever SEND_CMD_index holds after the HART call
                            // returns, so the bar's final position depends on the command method
                            // rather than on this code.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // The 500 ms pause keeps the bar visible after the command before it
                            // is hidden on the next line.
                            serialconnect.delay_ms(DELAY_500);
                            // 等待
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // The register path uses its own fixed five-step scale and does not
                            // touch SEND_CMD_CNT or SEND_CMD_index. Each step is marked after the
                            // write before it has been issued.
                            progressBarDisplay(5, 0, DisplayStatus.Display);
                            //波逻辑，二进制，(23, 1)
                            serialconnect.bufferSendAndReadAnalysisFunction(23, comboBox_logicselect_value);
                            // Step 1 of 5: the logic register has been written.
                            progressBarDisplay(5, 1, DisplayStatus.Display);

                            //回波优势，浮点型，(86, 1)
                            serialconnect.bufferSendAndReadAnalysisFunction(86, textBox_superiority_value);
                            // Step 2 of 5: the superiority value has been written.
                            progressBarDisplay(5, 2, DisplayStatus.Display);
                            //确认时间，浮点型，(88, 1)
                            serialconnect.bufferSendAndReadAnalysisFunction(88, textBox_confirmtime_value);
                            // Step 3 of 5: the confirm time has been written.
                            progressBarDisplay(5, 3, DisplayStatus.Display);
                            //最小解析度，浮点型，(90, 1)
                            serialconnect.bufferSendAndReadAnalysisFunction(90, textBox_minresolution_value);
                            // The bar reaches 4 of 5 before the last write. The 5/5 call after the
                            // branch then hides it rather than showing it full.
                            progressBarDisplay(5, 4, DisplayStatus.Display);
                            //跟随速度，浮点型，(92, 1)
                            serialconnect.bufferSendAndReadAnalysisFunction(92, textBox_following_value);
                        }
                        // On the HART path this hides the bar a second time with a fixed 5/5.
                        progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                        // The closing separator is written before the flag is cleared, so it comes
                        // after every frame of this run in the log.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // The flag is cleared before timer1 restarts, so the first tick after the
                        // run does not see the flag still raised.
                        MultiReadFlag = false;
                        // The timer restarts only on this path. An early exit from the block would
                        // leave polling stopped.
                        timer1.Start();
                        button_groupbox3_1_download.Enabled = true;
                    }
                    // Page buttons are re-enabled even when the port was closed and nothing was
                    // sent.
                    buttonPageChooseEnableFunction(true);
                    // This runs whether or not the port was open. Every operation on this page
                    // passes the same argument.
                    buttonColorChangeFunction(3);
                }));
            });
        }
        #endregion

        #region groupbox3_2
        // 读取
        private void button_groupbox3_2_calibrate_Click(object sender, EventArgs e)
        {
            // Delegates to the send function, which returns as soon as the task is queued.
            button_groupbox3_2_calibrate_sendFunction();
        }
        #endregion

        #region groupbox3_2
        // 菜单发送函数
        private void button_groupbox3_2_calibrate_sendFunction()
        {
            // Same send pattern as the wave settings: the work runs on the UI thread through
            // Invoke.
            System.Threading.Tasks.Task backgroudThread = System.Threading.Tasks.Task.Run(() =>
            {
                // As in the wave send, Invoke blocks the pool task until the whole calibration,
                // including every wait, has run on the UI thread.
                this.Invoke(new EventHandler(delegate
                {
                    // Page switching is locked even when the condition below fails, and it is
                    // unlocked again after the if block.
                    buttonPageChooseEnableFunction(false);
                    // CMD45 sends the 4 mA box; the register path sends the 18 mA box as well.
                    // Text that does not parse shows the format message and nothing is sent.
                    if ((serialConnect.COM.IsOpen) && serialconnect.FloatInput_ValueCheck_Function(textBox_currentCal_4mA_value) && (Form1.com_port_flag == 1 || serialconnect.FloatInput_ValueCheck_Function(textBox_currentCal_18mA_value)))
                    {
                        // Both calibration buttons are disabled so that the 4/18 mA run and the 18
                        // mA-only run cannot overlap.
                        button_groupbox3_2_calibrate.Enabled = false;
                        // The current-calibration page has no separate upload button, so only
                        // these two buttons need to be locked.
                        button_groupbox3_2_calibrate_20mA.Enabled = false;
                        // Polling is stopped so that the calibration frames are not interleaved
                        // with periodic reads on the same port.
                        timer1.Stop();
                        // 等待
                        serialconnect.delay_ms(DELAY_500);
                        // The flag is raised after the 500 ms settle wait, which matches the order
                        // used by the other sequences in this file.
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // The separate 18 mA-only run writes the same log text, so the log does
                        // not tell the two calibration runs apart.
                        serialconnect.LogRecordFunction("Calibrate system current calibration data!");
                        // The HART path ignores the 18 mA box here. The condition above also skips
                        // validating that box when com_port_flag is 1.
                        if (Form1.com_port_flag == 1)
                        {
                            // 等待
                            SEND_CMD_CNT = 1; // 指定发送数量
                            SEND_CMD_index = 0; // 发送计量
                            // The bar is shown at 0 of 1 before CMD45 is sent.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            //(45)校准电流
                            Hart_WriteFunction_CMD45();
                            // The bar is redrawn with whatever index the HART call leaves behind.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // A 500 ms pause follows before the bar is hidden. The text boxes are
                            // not reset on this path.
                            serialconnect.delay_ms(DELAY_500);
                            // 等待
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // The float.Parse calls below use the current culture. They can rely
                            // on the text because the condition above has already validated both
                            // boxes through FloatInput_ValueCheck_Function.
                            progressBarDisplay(5, 0, DisplayStatus.Display);
                            //设定4mA对应的值,(70,1)
                            byte[] txBuffer = serialconnect.ModifyByteArrayGenerate(70, float.Parse(textBox_currentCal_4mA_value.Text));
                            // The hex dump of each frame goes only to the console, not through
                            // LogRecordFunction. The file log holds the separators, and the frames
                            // appear only in console output.
                            Console.WriteLine("\r\n设定4mA对应的值,(70,1)\r\n" + BT.ByteArrayToHexString(txBuffer));
                            // The frame is sent without reading a reply here. The fixed 500 ms
                            // waits are the only spacing between writes.
                            serialconnect.ModifyBufferSendFunction(txBuffer);
                            // The waits keep the register writes apart. Without them, the 70, 72
                            // and 68 frames would go out back to back.
                            serialconnect.delay_ms(DELAY_500);
                            // Step 1 of 5: the 4 mA value has been written to register 70.
                            progressBarDisplay(5, 1, DisplayStatus.Display);

                            //设定18mA对应的值,(72,1)
                            txBuffer = serialconnect.ModifyByteArrayGenerate(72, float.Parse(textBox_currentCal_18mA_value.Text));
                            Console.WriteLine("\r\n设定18mA对应的值,(72,1)\r\n" + BT.ByteArrayToHexString(txBuffer));
                            serialconnect.ModifyBufferSendFunction(txBuffer);
                            serialconnect.delay_ms(DELAY_500);
                            // Step 2 of 5: the 18 mA value has been written to register 72.
                            progressBarDisplay(5, 2, DisplayStatus.Display);

                            //设定校准电流或者强制电流,(68,1)
                            txBuffer = serialconnect.ModifyByteArrayGenerate(68, 1.0F);
                            // Register 68 is written 1.0 here and 0.0 a few lines later, so the
                            // value is pulsed rather than left set.
                            Console.WriteLine("\r\n设定校准电流或者强制电流,(68,1)\r\n" + BT.ByteArrayToHexString(txBuffer));
                            serialconnect.ModifyBufferSendFunction(txBuffer);
                            serialconnect.delay_ms(DELAY_500);  
                            // Step 3 of 5: register 68 has been set to 1.0.
                            progressBarDisplay(5, 3, DisplayStatus.Display);

                            // This second 500 ms wait, together with the one just above, holds
                            // register 68 at 1.0 for about one second before it is cleared.
                            serialconnect.delay_ms(DELAY_500);
                            //设定校准电流或者强制电流,(68,1)
                            txBuffer = serialconnect.ModifyByteArrayGenerate(68, 0.0F);
                            // The same register 68 is now cleared to 0.0, which completes the
                            // pulse started above.
                            Console.WriteLine("\r\n设定校准电流或者强制电流,(68,1)\r\n" + BT.ByteArrayToHexString(txBuffer));
                            serialconnect.ModifyBufferSendFunction(txBuffer);
                            serialconnect.delay_ms(DELAY_500);
                            // Step 4 of 5: the pulse on register 68 is complete.
                            progressBarDisplay(5, 4, DisplayStatus.Display);

                            // The bar is hidden at 5 of 5 once all four frames have been sent.
                            progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                            // After sending, the boxes are reset to their nominal 4.00 and 18.00.
                            // This happens only on the register path; the HART path leaves them
                            // unchanged.
                            textBox_currentCal_4mA_value.Text = "4.00";
                            // Writing the 18 mA box programmatically does not raise its KeyUp
                            // handler, so its colour is set directly on the following lines.
                            textBox_currentCal_18mA_value.Text = "18.00";
                            // The normal window background is restored on both boxes, clearing any
                            // colour left on them from editing.
                            textBox_currentCal_4mA_value.BackColor = System.Drawing.SystemColors.Window;
                            textBox_currentCal_18mA_value.BackColor = System.Drawing.SystemColors.Window;
                        }
                        // The closing steps match the wave send: log separator, flag cleared,
                        // timer restarted, then both calibration buttons enabled again.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox3_2_calibrate.Enabled = true;
                        // The 18 mA-only button is enabled again together with the
                        // full-calibration button it was locked with.
                        button_groupbox3_2_calibrate_20mA.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }
        #endregion

        #region groupbox3_2_20mA
        // 读取
        private void button_groupbox3_2_calibrate_20mA_Click(object sender, EventArgs e)
        {
            // Delegates to the 18 mA-only send.
            button_groupbox3_2_calibrate_20mA_sendFunction();
        }
        #endregion

        #region groupbox3_2_20mA
        // 菜单发送函数
        private void button_groupbox3_2_calibrate_20mA_sendFunction()
        {
            // Writes only the 18 mA point: CMD46 on HART, or register 72 otherwise. The 68 toggle
            // used by the full calibration is not sent here.
            System.Threading.Tasks.Task backgroudThread = System.Threading.Tasks.Task.Run(() =>
            {
                // The same UI-thread hand-off as the full calibration.
                this.Invoke(new EventHandler(delegate
                {
                    // Page switching is locked before the check and unlocked after it, whichever
                    // branch runs.
                    buttonPageChooseEnableFunction(false);
                    // Only the 18 mA box is validated, because it is the only value this run sends
                    // on the register path.
                    if ((serialConnect.COM.IsOpen) && serialconnect.FloatInput_ValueCheck_Function(textBox_currentCal_18mA_value))
                    {
                        // Both calibration buttons are locked so that the full run and this run
                        // cannot overlap.
                        button_groupbox3_2_calibrate.Enabled = false;
                        button_groupbox3_2_calibrate_20mA.Enabled = false;
                        // Polling stops for the length of the run.
                        timer1.Stop();
                        // 等待
                        serialconnect.delay_ms(DELAY_500);
                        // The flag is raised after the settle wait, as in the full calibration.
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // The log text is the same as in the full calibration.
                        serialconnect.LogRecordFunction("Calibrate system current calibration data!");
                        // On the HART path the 18 mA box is not read here and is not reset
                        // afterwards.
                        if (Form1.com_port_flag == 1)
                        {
                            // 等待
                            SEND_CMD_CNT = 1; // 指定发送数量
                            SEND_CMD_index = 0; // 发送计量
                            // The bar is shown at 0 of 1 before the HART call.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            //(46)校准电流
                            Hart_WriteFunction_CMD46();
                            // The bar is redrawn with the index the HART call leaves behind.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // A 500 ms pause follows before the bar is hidden.
                            serialconnect.delay_ms(DELAY_500);
                            // 等待
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // 校准电流发送
                            progressBarDisplay(5, 0, DisplayStatus.Display);
                            //设定18mA对应的值,(72,1)
                            byte[] txBuffer = serialconnect.ModifyByteArrayGenerate(72, float.Parse(textBox_currentCal_18mA_value.Text));
                            // The frame for register 72 is dumped to the console before it is
                            // sent.
                            Console.WriteLine("\r\n设定18mA对应的值,(72,1)\r\n" + BT.ByteArrayToHexString(txBuffer));
                            // This is the only frame in the run. No pulse on register 68 follows
                            // it, unlike the full calibration.
                            serialconnect.ModifyBufferSendFunction(txBuffer);
                            // A 500 ms pause follows the single write.
                            serialconnect.delay_ms(DELAY_500);
                            // The bar jumps from step 0 to step 2 because this run reuses the
                            // five-step scale of the full calibration.
                            progressBarDisplay(5, 2, DisplayStatus.Display);

                            // This second 500 ms wait makes the run last about one second after
                            // the send before the bar is hidden.
                            serialconnect.delay_ms(DELAY_500);

                            // The bar is hidden at 5 of 5 after only two steps were shown.
                            progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                            // Both boxes are reset, including the 4 mA box that this run did not
                            // send.
                            textBox_currentCal_4mA_value.Text = "4.00";
                            textBox_currentCal_18mA_value.Text = "18.00";
                            // Both boxes get their normal window background back.
                            textBox_currentCal_4mA_value.BackColor = System.Drawing.SystemColors.Window;
                            textBox_currentCal_18mA_value.BackColor = System.Drawing.SystemColors.Window;
                        }
                        // Restoration follows the same order as the full calibration.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox3_2_calibrate.Enabled = true;
                        // Both calibration buttons are enabled again.
                        button_groupbox3_2_calibrate_20mA.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }
        #endregion

        #region simulation

        /// <summary>
        /// The red light marks forced current as active. The same colour is checked when switching
        /// tabs to block leaving the page.
        /// </summary>
        private void button_simulation_start_Click(object sender, EventArgs e)
        {
            // The light turns red before anything is sent, so it stays red when the port is closed
            // or the entered value is rejected.
            label_simulation_light.ForeColor = System.Drawing.Color.Red;
            // true selects the start branch of the send function.
            button_simulation_sendFunction(true);
        }

        /// <summary>
        /// true starts forced current, which locks the other groups through
        /// statusChangeFunction(false). false stops it and restores them.
        /// </summary>
        private void button_simulation_sendFunction(bool status)
        {
            // The same hand-off to the UI thread as the other sends.
            System.Threading.Tasks.Task backgroudThread = System.Threading.Tasks.Task.Run(() =>
            {
                // Unlike the other sends, page switching is not locked up front. Each branch below
                // decides whether the page-choice buttons end up locked or unlocked.
                this.Invoke(new EventHandler(delegate
                {
                    // When the port is closed, only the colour refresh runs. The light set by the
                    // click handler is not changed back.
                    if ((serialConnect.COM.IsOpen))
                    {
                        // Both simulation buttons are locked while the command is in progress and
                        // are enabled again at the end of the block.
                        button_simulation_start.Enabled = false;
                        button_simulation_stop.Enabled = false;
                        // Polling is stopped for the run.
                        timer1.Stop();
                        // 等待
                        serialconnect.delay_ms(DELAY_500);
                        // The flag is raised after the 500 ms wait.
                        MultiReadFlag = true;
                        // The buffer is used only by the register branches. The HART branches
                        // build their own frames inside the command methods.
                        byte[] txBuffer = null;
                        // Stop path: CMD40(false), or register 68 = 0.0 followed by a 1 s wait,
                        // then the page and the other groups are unlocked again.
                        if (status == false)
                        {
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            // This log text is written when status is false.
                            serialconnect.LogRecordFunction("Start system current calibration data!");
                            // The HART stop sends CMD40 with false and waits 200 ms, a shorter
                            // wait than the 500 ms used elsewhere.
                            if (com_port_flag == 1)
                            {

                                // 等待
                                SEND_CMD_CNT = 1; // 指定发送数量
                                SEND_CMD_index = 0; // 发送计量
                                // The bar is shown at 0 of 1 for the single command.
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                                //(40)启动前
                                Hart_WriteFunction_CMD40(false);
                                // The bar is redrawn with the index the HART call leaves behind.
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                // A 200 ms pause follows before the bar is hidden.
                                serialconnect.delay_ms(200);
                                // 等待
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                                // Stopping always unlocks the page and the three groups, whatever
                                // the instrument replied.
                                buttonPageChooseEnableFunction(true);
                                statusChangeFunction(true);
                            }
                            else
                            {
                                //设定校准电流或者强制电流,(68,1)
                                txBuffer = serialconnect.ModifyByteArrayGenerate(68, 0.0F);
                                // The register stop writes 0.0 to register 68, the same register
                                // and value used to finish the pulse in current calibration.
                                serialconnect.ModifyBufferSendFunction(txBuffer);
                                // A one-second wait follows before the page is unlocked.
                                serialconnect.delay_ms(1000);
                                buttonPageChooseEnableFunction(true);
                                statusChangeFunction(true);
                            }
                        }
                        else
                        {
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            // This log text is written when status is true.
                            serialconnect.LogRecordFunction("Stop system current calibration data!");
                            if (com_port_flag == 1)
                            {

                                // An empty value is rejected with its own message, other text that
                                // does not parse with the format message; nothing is sent.
                                if ((textBox_sumulation_value.Text == ""))
                                {
                                    // This message is shown in Chinese whatever the language
                                    // setting. The page stays unlocked because nothing was sent.
                                    MessageBox.Show("强制电流不能为空！", "警告");
                                }
                                else if (serialconnect.FloatInput_ValueCheck_Function(textBox_sumulation_value))
                                {
                                    // 等待
                                    SEND_CMD_CNT = 1; // 指定发送数量
                                    SEND_CMD_index = 0; // 发送计量
                                    // The bar is shown at 0 of 1 before CMD40 is sent with true.
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                                    //(40)启动后
                                    Hart_WriteFunction_CMD40(true);
                                    // The bar is redrawn with the index the HART call leaves
                                    // behind.
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    // A 200 ms pause follows before the bar is hidden.
                                    serialconnect.delay_ms(200);
                                    // 等待
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                                    // While current is forced, the page-choice buttons stay
                                    // disabled and the wave, distance-coefficient and
                                    // distance-calibration groups are locked. Only this tab
                                    // remains usable until it is stopped.
                                    buttonPageChooseEnableFunction(false);
                                    // statusChangeFunction(false) disables the three groups that
                                    // write to the instrument.
                                    statusChangeFunction(false);
                                }

                            }
                            else if (serialconnect.FloatInput_ValueCheck_Function(textBox_sumulation_value))
                            {
                                //设定校准电流或者强制电流,(68,1)
                                txBuffer = serialconnect.ModifyByteArrayGenerate(68, float.Parse(textBox_sumulation_value.Text));
                                // The register start writes the entered value itself to register
                                // 68. The empty-text case has no separate message here and is left
                                // to FloatInput_ValueCheck_Function.
                                Console.WriteLine("\r\n设定校准电流或者强制电流,(68,1)\r\n" + BT.ByteArrayToHexString(txBuffer));
                                // No wait follows this write, unlike the register stop, which
                                // waits one second.
                                serialconnect.ModifyBufferSendFunction(txBuffer);

                                // The page is locked and the three groups disabled in the same way
                                // as on the HART start.
                                buttonPageChooseEnableFunction(false);
                                statusChangeFunction(false);
                            }
                        }
                        // The background is reset even when the value was rejected and nothing was
                        // sent.
                        textBox_sumulation_value.BackColor = System.Drawing.SystemColors.Window;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // The flag is cleared and the timer restarted on both branches, including
                        // when a start was rejected.
                        MultiReadFlag = false;
                        timer1.Start();
                        button_simulation_start.Enabled = true;
                        // Both simulation buttons are enabled again, so a stop remains possible
                        // while the page is locked.
                        button_simulation_stop.Enabled = true;
                    }
                    // 其他按键外观修改
                    buttonColorChangeFunction(3);
                }));
            });
        }

        private void button_simulation_stop_Click(object sender, EventArgs e)
        {
            // The light is turned black before the stop command is known to have succeeded,
            // including when the port is closed.
            label_simulation_light.ForeColor = System.Drawing.Color.Black;
            // false selects the stop branch of the send function.
            button_simulation_sendFunction(false);
        }

        // 仿真期间，其它数据只能读取
        private void statusChangeFunction(bool status)
        {
            // The same value goes to all three groups: true enables them and false disables them.
            // Nothing else on the page is changed here.
            groupBox3_1_waveparams.Enabled = status;
            groupBox3_3_diatancecoeff.Enabled = status;
            groupBox3_4_distancecalibration.Enabled = status;
        }
        #endregion

        #region groupbox3_3
        // 读取
        private void button_groupbox3_3_upload_Click(object sender, EventArgs e)
        {
            // Delegates to the coefficient read.
            button_groupbox3_3_readFunction();
        }

        /// <summary>
        /// Reads the zero and scale coefficients from the instrument into their text boxes, by
        /// CMD143 on the HART path or by a raw read of register 58 otherwise.
        /// </summary>
        private void button_groupbox3_3_readFunction()
        {
            // The whole read, including the fixed one-second wait below, runs on the UI thread
            // through Invoke.
            System.Threading.Tasks.Task backgroudThread = System.Threading.Tasks.Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    // Page switching is locked until the read finishes.
                    buttonPageChooseEnableFunction(false);
                    if ((serialConnect.COM.IsOpen))
                    {
                        byte[] txBuffer = null;

                        // The upload button is locked so that another read cannot start during
                        // this one.
                        button_groupbox3_3_upload.Enabled = false;
                        // Polling is stopped so that its traffic does not mix with the reply
                        // decoded below.
                        timer1.Stop();
                        // 等待
                        serialconnect.delay_ms(DELAY_500);
                        // The flag is raised after the settle wait.
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read system distance coefficient data!");
                        // On the HART path, CMD143 is called and the boxes are not written here.
                        if (com_port_flag == 1)
                        {
                            // 等待
                            SEND_CMD_CNT = 1; // 指定发送数量
                            SEND_CMD_index = 0; // 发送计量
                            // The bar is shown at 0 of 1.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            Hart_ReadFunction_CMD143();
                            // The bar is redrawn with the index the HART call leaves behind.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // A 500 ms pause follows before the bar is hidden.
                            serialconnect.delay_ms(DELAY_500);
                            // 等待
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            //读取零点、比例，浮点（58,4）
                            txBuffer = serialconnect.readByteArrayGenerate(58, 4);
                            // The request covers four registers starting at 58, which the decoding
                            // below reads as two floats: zero, then scale.
                            Console.WriteLine("\r\n读取零点、比例，(58, 4):" + BT.ByteArrayToHexString(txBuffer));
                            // The request frame is sent and the code moves straight on to the
                            // fixed wait.
                            serialconnect.ReadBufferSendFunction(txBuffer);
                            // The reply is not awaited; it is assumed to arrive within about 1 s.
                            // If it is late, stale bytes from currentReciveBuffer are shown.
                            for (int i = 0; i < 10; i++)
                            {
                                // The bar uses a 15-step scale but only reaches step 9 during the
                                // ten 100 ms waits. It is hidden at 15 afterwards.
                                progressBarDisplay(15, i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            // The two floats are decoded at byte offsets 3 and 7: three bytes come
                            // before the data and each float takes four bytes, so scale starts at
                            // 3 + 4 = 7.
                            textBox_zero_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                            // Both values are formatted with floatDisplayLength, the same format
                            // the calibration uses when it writes these boxes.
                            textBox_scale_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                            // The normal background is restored once the boxes hold the values
                            // read back.
                            textBox_zero_value.BackColor = System.Drawing.SystemColors.Window;
                            textBox_scale_value.BackColor = System.Drawing.SystemColors.Window;

                            // The bar is hidden at the end of its 15-step scale.
                            progressBarDisplay(15, 15, DisplayStatus.NotDisplay);
                        }
                        // Restoration follows the same order as the other sequences.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        // The upload button is enabled again.
                        button_groupbox3_3_upload.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }
        #endregion

        #region groupbox3_3
        // 菜单发送函数
        private void button_groupbox3_3_download_Click(object sender, EventArgs e)
        {
            // Delegates to the coefficient write.
            button_groupbox3_3_sendFunction();
        }
        /// <summary>
        /// Writes the zero and scale boxes to the instrument, by CMD144 on the HART path or as
        /// registers 58 and 60 otherwise.
        /// </summary>
        private void button_groupbox3_3_sendFunction()
        {
            // The same UI-thread hand-off as the other sends.
            System.Threading.Tasks.Task backgroudThread = System.Threading.Tasks.Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    // Page switching is locked for the duration of the write.
                    buttonPageChooseEnableFunction(false);
                    if ((serialConnect.COM.IsOpen))
                    {
                        // This is the same button that the distance calibration locks, so the two
                        // writes cannot overlap.
                        button_groupbox3_3_download.Enabled = false;
                        // Polling is stopped during the write.
                        timer1.Stop();
                        // 等待
                        serialconnect.delay_ms(DELAY_500);
                        // The flag is raised after the settle wait.
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set system distance coefficient data!");
                        // No box validation happens before this write.
                        if (com_port_flag == 1)
                        {
                            // 等待
                            SEND_CMD_CNT = 1; // 指定发送数量
                            SEND_CMD_index = 0; // 发送计量
                            // The bar is shown at 0 of 1.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            // CMD144 receives no arguments here, just as in the distance
                            // calibration.
                            Hart_WriteFunction_CMD144();
                            // The bar is redrawn with the index the HART call leaves behind.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // A 500 ms pause follows before the bar is hidden.
                            serialconnect.delay_ms(DELAY_500);
                            // 等待
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            //零点，浮点型，(58, 1)
                            progressBarDisplay(5, 1, DisplayStatus.Display);
                            // Zero (58) is written before scale (60).
                            serialconnect.bufferSendAndReadAnalysisFunction(58, textBox_zero_value);
                            // Steps 2 and 3 are drawn back to back, so the bar jumps straight from
                            // 1 to 3 after the zero write.
                            progressBarDisplay(5, 2, DisplayStatus.Display);
                            progressBarDisplay(5, 3, DisplayStatus.Display);

                            //比例，浮点型，(60, 1)
                            serialconnect.bufferSendAndReadAnalysisFunction(60, textBox_scale_value);
                            // Step 4 of 5 follows the scale write, and the bar is then hidden.
                            progressBarDisplay(5, 4, DisplayStatus.Display);
                            progressBarDisplay(5, 5, DisplayStatus.NotDisplay);
                        }
                        // Restoration follows the same order as the other sequences.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        // The download button is enabled again.
                        button_groupbox3_3_download.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }
        #endregion

        #region groupbox3_4
        // 校准
        private void button_groupbox3_4_calibration_Click(object sender, EventArgs e)
        {
            // Empty or non-numeric text in a point box, or in the zero or scale box read below,
            // shows the format message and nothing happens.
            if (!serialconnect.FloatInput_ValueCheck_Function(textBox_distancecalibration_real1_value, textBox_distancecalibration_real2_value, textBox_distancecalibration_measure1_value, textBox_distancecalibration_measure2_value, textBox_zero_value, textBox_scale_value))
            {
                // Nothing is computed or sent when any of the six boxes fails the check.
                return;
            }
            // These parses use the current culture, as the check above does.
            float real1 = float.Parse(textBox_distancecalibration_real1_value.Text);
            float real2 = float.Parse(textBox_distancecalibration_real2_value.Text);
            float measure1 = float.Parse(textBox_distancecalibration_measure1_value.Text);
            float measure2 = float.Parse(textBox_distancecalibration_measure2_value.Text);
            // These starting values matter only inside the branch below, where both are always
            // reassigned.
            float zero = 0.0F;
            float scale = 1.0F;

            // Calibration runs only when the two real distances are ordered the same way as the
            // two measured ones, and the measured ones differ (equal ones leave no span to divide
            // by). Otherwise nothing is computed, nothing is sent and the zero and scale boxes
            // keep their values.
            if ((((measure1 > measure2) && (real1 >= real2)) || ((measure1 < measure2) && (real1 < real2))))
            {
                // Each measured reading is converted with the zero and scale currently shown, so
                // this pair of points refines the existing coefficients rather than replacing them
                // from scratch. For example, with zero 0 and scale 1, measured 2.0 and 8.0 give k1
                // = 2.0 and k2 = 8.0.
                float k1 = (measure1 + Convert.ToSingle(textBox_zero_value.Text)) / Convert.ToSingle(textBox_scale_value.Text);
                // The second measured reading gets the same zero and scale correction as the
                // first.
                float k2 = (measure2 + Convert.ToSingle(textBox_zero_value.Text)) / Convert.ToSingle(textBox_scale_value.Text);

                // The new scale is the slope of the real distances over the corrected readings.
                // With real 2.5 and 9.5 against k1 2.0 and k2 8.0, this gives 7.0 / 6.0 ≈ 1.1667.
                scale = (real1 - real2) / (k1 - k2);
                // A scale outside 0.5 to 10.0 is reset to 1.0.
                if (scale < 0.5 || scale > 10.0)
                {
                    // For example, real 5 and 5 against k1 8 and k2 2 give a scale of 0 / 6 = 0.
                    // The condition above allows equal real distances when measure1 > measure2, so
                    // this case lands here and the scale becomes 1.0.
                    scale = 1.0F;
                }
                // The zero is derived from the stored scale, so the pair reproduces point 1 even
                // after a reset of the scale. In the example, 1.1667 * 2.0 - 2.5 ≈ -0.1667.
                zero = scale * k1 - real1;
                // A zero outside ±20 is reset to 0.0.
                if (zero < -20 || zero > 20)
                {
                    // For example, scale 1.0 with k1 30 and real1 5 gives a zero of 25, which is
                    // outside ±20 and is set to 0.0.
                    zero = 0.0F;
                }
                // The boxes hold the formatted text, while the register path sends the unrounded
                // zero and scale passed as arguments, so the two can differ in their last digits.
                textBox_zero_value.Text = zero.ToString(floatDisplayLength);
                textBox_scale_value.Text = scale.ToString(floatDisplayLength);
                // The boxes are updated before sending. On the HART path CMD144 is expected to
                // read the coefficients back from these boxes, because k and zero are not passed
                // to it.
                button_groupbox3_4_calibrationFunction(scale, zero);
            }
        }

        /// <summary>
        /// Writes the calibrated zero and scale to the instrument. This reuses the
        /// distance-coefficient download button as the busy indicator, so a download cannot start
        /// while calibration is running.
        /// </summary>
        private void button_groupbox3_4_calibrationFunction(float k, float zero)
        {
            // The same UI-thread hand-off as the other sends.
            System.Threading.Tasks.Task backgroudThread = System.Threading.Tasks.Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    // Page switching is locked for the duration of the write.
                    buttonPageChooseEnableFunction(false);
                    if ((serialConnect.COM.IsOpen))
                    {
                        byte[] txBuffer = null;

                        button_groupbox3_3_download.Enabled = false;
                        // Polling stops during the write.
                        timer1.Stop();
                        // 等待
                        serialconnect.delay_ms(DELAY_500);
                        // The flag is raised after the settle wait.
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Calibrate system distance calibration data!");
                        if (com_port_flag == 1)
                        {
                            // 等待
                            SEND_CMD_CNT = 1; // 指定发送数量
                            SEND_CMD_index = 0; // 发送计量
                            // The bar is shown at 0 of 1 before CMD144 is sent.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // (144)应用比例系数
                            Hart_WriteFunction_CMD144();
                            // The bar is redrawn with the index the HART call leaves behind.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // The four point boxes get their normal background back once the new
                            // coefficients have been sent.
                            textBox_distancecalibration_real1_value.BackColor = System.Drawing.SystemColors.Window;
                            textBox_distancecalibration_measure1_value.BackColor = System.Drawing.SystemColors.Window;
                            textBox_distancecalibration_real2_value.BackColor = System.Drawing.SystemColors.Window;
                            textBox_distancecalibration_measure2_value.BackColor = System.Drawing.SystemColors.Window;

                            
                            // A 200 ms pause follows before the bar is hidden.
                            serialconnect.delay_ms(200);
                            // 等待
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // On the register path the point boxes are reset before any frame is
                            // sent.
                            textBox_distancecalibration_real1_value.BackColor = System.Drawing.SystemColors.Window;
                            textBox_distancecalibration_real2_value.BackColor = System.Drawing.SystemColors.Window;
                            textBox_distancecalibration_measure1_value.BackColor = System.Drawing.SystemColors.Window;
                            textBox_distancecalibration_measure2_value.BackColor = System.Drawing.SystemColors.Window;

                            //零点，浮点型，(58, 1)
                            txBuffer = serialconnect.ModifyByteArrayGenerate(58, zero);
                            // The zero frame for register 58 is dumped to the console before it is
                            // sent.
                            Console.WriteLine("\r\n零点,(58,1)\r\n" + BT.ByteArrayToHexString(txBuffer));
                            serialconnect.ModifyBufferSendFunction(txBuffer);
                            // Ten 100 ms waits give about one second between the zero and scale
                            // frames, with the bar moving through steps 0 to 9 of 20.
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(20, i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }

                            //比例，浮点型，(60, 1)
                            txBuffer = serialconnect.ModifyByteArrayGenerate(60, k);
                            // The scale frame for register 60 is dumped to the console before it
                            // is sent.
                            Console.WriteLine("\r\n比例,(60,1)\r\n" + BT.ByteArrayToHexString(txBuffer));
                            serialconnect.ModifyBufferSendFunction(txBuffer);
                            // A second second-long wait moves the bar through steps 10 to 19 of
                            // 20.
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(20, 10 + i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            // The bar is hidden using a 25-step scale, not the 20 it was drawn
                            // with.
                            progressBarDisplay(25, 25, DisplayStatus.NotDisplay);
                        }
                        // Restoration follows the same order as the other sequences.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        // The coefficient download button is enabled again.
                        button_groupbox3_3_download.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }
        #endregion

        #region groupbox3调节

        //设定输入的合法性，输入的时候随时判断
        private void comboBox_logicselect_value_KeyUp(object sender, KeyEventArgs e)
        {
            // The combo box is checked after each key release, so its state follows every edit.
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_logicselect_value);
        }

        //设定输入的合法性，点击下拉条的时候判断
        private void comboBox_logicselect_value_DropDownClosed(object sender, EventArgs e)
        {
            // The check runs again when the drop-down closes, which covers choices made with the
            // mouse.
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_logicselect_value);
        }

        //设定输入的合法性，输入的时候随时判断
        private void textBox_superiority_value_KeyUp(object sender, KeyEventArgs e)
        {
            // Every float box on the page gets the same per-key check, each passing its own
            // control.
            serialconnect.FloatInput_TextCheck_Function(textBox_superiority_value);
        }
        private void textBox_confirmtime_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_confirmtime_value);
        }
        private void textBox_minresolution_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_minresolution_value);
        }
        private void textBox_following_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_following_value);
        }
        /// <summary>
        /// The zero and scale boxes are also validated in full by the distance calibration click.
        /// </summary>
        private void textBox_zero_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_zero_value);
        }
        private void textBox_scale_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_scale_value);
        }
        /// <summary>
        /// The 4 mA and 18 mA boxes are also validated in full by the calibration sends.
        /// </summary>
        private void textBox_currentCal_4mA_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_currentCal_4mA_value);
        }
        private void textBox_currentCal_18mA_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_currentCal_18mA_value);
        }
        /// <summary>
        /// The forced-current box is also validated in full by the start branch.
        /// </summary>
        private void textBox_sumulation_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_sumulation_value);
        }
        /// <summary>
        /// The four point boxes are checked here on each key and again in full when calibration is
        /// clicked.
        /// </summary>
        private void textBox_distancecalibration_real1_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_distancecalibration_real1_value);
        }
        private void textBox_distancecalibration_measure1_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_distancecalibration_measure1_value);
        }
        private void textBox_distancecalibration_real2_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_distancecalibration_real2_value);
        }
        private void textBox_distancecalibration_measure2_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_distancecalibration_measure2_value);
        }

        #endregion

        #region tabControl1

        // 读取
        private void button_echo_judgement_upload_Click(object sender, EventArgs e)
        {
            // This button runs the same read as selecting tab 0.
            button_tabControl3_1_readFunction();
        }

        // 标签页选择
        private void tabControl3_system_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Leaving the forced-current tab (index 4) is refused while either forced-current
            // light is red. The selection is put back to 4 with a warning. Any language other than
            // the English setting gets the Chinese text.
            if ((Form1.hart.data_guide.system_set.Curr_cal.tabControl3_select_index == 4) && 
                 tabControl3_system.SelectedIndex != 4)
            {
                // The index the user asked for is kept so that it can be reapplied when leaving is
                // allowed.
                int index = tabControl3_system.SelectedIndex;
                // Either forced-current light being red is enough to refuse leaving the tab.
                if ((label_force_current_led.ForeColor == System.Drawing.Color.Red) ||
                    (label_force_current_led_interface.ForeColor == System.Drawing.Color.Red))
                {

                    // Reassigning SelectedIndex raises this handler again. In that second call
                    // both indices are 4, so no further warning is shown and no read is started.
                    tabControl3_system.SelectedIndex = Form1.hart.data_guide.system_set.Curr_cal.tabControl3_select_index;
                    // Only the Chinese and English settings are recognised. Every other value
                    // falls through to the final branch.
                    if ( Properties.Settings.Default.Language=="中文")
                    {
                        MessageBox.Show("请停止强制电流输出！", "警告", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else if (Properties.Settings.Default.Language == "英语")
                    {
                        MessageBox.Show("Please stop the forced current output!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show("请停止强制电流输出！", "警告", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    // Assigns the same index again and so changes nothing.
                    tabControl3_system.SelectedIndex = index;
                }
            }

            //页面选择
            switch (tabControl3_system.SelectedIndex)
            {
                // Each tab starts its own read as soon as it is selected.
                case 0:
                    button_tabControl3_1_readFunction();
                    break;
                case 1:
                    button_tabControl3_2_readFunction();
                    break;
                case 2:
                    button_tabControl3_3_readFunction();
                    break;
                case 3:
                    button_tabControl3_4_readFunction();
                    break;
                case 4:
                    // The forced-current page is read only when arriving from another tab, so a
                    // re-entry caused by the revert above does not send a read.
                    if (Form1.hart.data_guide.system_set.Curr_cal.tabControl3_select_index != tabControl3_system.SelectedIndex)
                    {
                        // The read starts only when arriving from another tab.
                        button_forced_current_damping_upload_sendFunction();
                    }
                    break;
                // Tab 5 reuses the tab 2 read.
                case 5:
                    button_tabControl3_3_readFunction();
                    break;
                default:
                    break;
            }
            // The stored index must be updated last, because the checks above compare against the
            // previous tab.
            Form1.hart.data_guide.system_set.Curr_cal.tabControl3_select_index = tabControl3_system.SelectedIndex;
        }

        /// <summary>
        /// Reads the tab 0 data with three HART commands in a row: 133, 158 and 160.
        /// </summary>
        private void button_tabControl3_1_readFunction()
        {
            // The same UI-thread hand-off as the other reads.
            System.Threading.Tasks.Task backgroudThread = System.Threading.Tasks.Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    // Page switching is locked for the duration of the read.
                    buttonPageChooseEnableFunction(false);
                    if ((serialConnect.COM.IsOpen))
                    {
                        // Both buttons on this tab are locked so that neither a read nor a send
                        // can start while this read runs.
                        button_echo_judgement_upload.Enabled = false;
                        button_echo_judgement_download.Enabled = false;

                        // Polling is stopped during the read.
                        timer1.Stop();
                        // 等待
                        serialconnect.delay_ms(DELAY_500);
                        // The flag is raised after the settle wait.
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read system data!");

                        // Only the HART path reads here; the other path sends nothing but still
                        // cycles the timer and the buttons.
                        if (com_port_flag == 1)
                        {
                            // 等待
                            SEND_CMD_CNT = 3; // 指定发送数量
                            // The bar is sized for the three commands sent below.
                            SEND_CMD_index = 0; // 发送计量
                            // The bar is shown at 0 of 3 and redrawn after each command with
                            // whatever index that command leaves behind.
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            Hart_ReadFunction_CMD133();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD158();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD160();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            // A 500 ms pause follows the third command before the bar is hidden.
                            serialconnect.delay_ms(DELAY_500);
                            // 等待
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {

                        }
                        // Restoration follows the same order as the other sequences.
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_echo_judgement_upload.Enabled = true;
                        // Both buttons on this tab are enabled again.
                        button_echo_judgement_download.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        // 发送
        private void button_echo_judgement_download_Click(object sender, EventArgs e)
        {
            // The send for this tab is handled by button_tabControl3_1_sendFunction.
            button_tabControl3_1_sendFunction();
        }

        #endregion

        #endregion
    }
}
