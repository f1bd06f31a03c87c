/*
 * Reads device parameters from the serial link into the basic-setup page's text boxes and combo
 * boxes, and writes them back. Each read or send method queues a task whose body goes straight
 * back onto the UI thread with Invoke. There it locks page switching, stops timer1, raises
 * MultiReadFlag and logs a banner. It then runs either a chain of HART command functions
 * (com_port_flag equal to 1) or raw register reads and writes through serialconnect, and restores
 * the flag, the timer, its buttons and page switching. The refresh methods pick one of two
 * variants of group boxes 2 and 3 from radar_type_flag. KeyUp and DropDownClosed handlers run
 * per-field input checks as the user edits.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Timers;
using System.Xml.Serialization;
using System.Net.NetworkInformation;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Writes the quick-setup values, including the interface max/min limits, through HART
        /// CMD171. The two caller-supplied buttons are disabled together with the download button
        /// during the exchange and re-enabled after it. The non-HART branch is empty, so with
        /// com_port_flag other than 1 only the banners are logged and the timer is cycled.
        /// </summary>
        private void button_groupbox1_2_SendFunction(Button button1, Button button2)
        {
            // Task.Run returns at once and the task is neither awaited nor kept. Its body only
            // calls Invoke, so the whole sequence, delay_ms waits included, runs on the UI thread.
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler((c, e) =>
                {
                    // Page switching is locked first. It is unlocked again at the end of the
                    // delegate on every path, including a closed port, failed input checks and the
                    // warning branch.
                    buttonPageChooseEnableFunction(false);
                    // The boxes this send parses (CMD171 also sends the cable length) are checked
                    // first; empty or partial text shows the format message and nothing is sent.
                    if (serialConnect.COM.IsOpen == true && serialconnect.FloatInput_ValueCheck_Function(textBox_interface_max_value, textBox_interface_min_value, textBox_cable_length_value))
                    {
                        // Max must sit at least 0.2 below Min. For example, max 1.0 with min 1.3
                        // passes because 1.2 < 1.3, while min 1.2 is rejected.
                        if (float.Parse(textBox_interface_max_value.Text) + 0.2f < float.Parse(textBox_interface_min_value.Text))
                        {
                            // The caller's buttons and the download button stay disabled until the
                            // closing banner is logged, so the send cannot be started a second
                            // time while it is still running.
                            button1.Enabled = false;
                            button2.Enabled = false;
                            button_groupbox1_2_download.Enabled = false;
                            // timer1 is stopped for the whole exchange and restarted only after
                            // MultiReadFlag is cleared again.
                            timer1.Stop();

                            // A DELAY_500 pause comes after the timer stops and before the first
                            // log line and command.
                            serialconnect.delay_ms(DELAY_500);
                            // MultiReadFlag stays true from here until just after the closing
                            // dashed log line, bracketing every command sent by this method.
                            MultiReadFlag = true;
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Set quick setup data!");
                            // com_port_flag selects the transport. Only the value 1 sends anything
                            // in this method.
                            if (com_port_flag == 1)
                            {
                                // SEND_CMD_CNT is the number of HART calls that follow (one here).
                                // SEND_CMD_index is reset to zero so that the progress bar starts
                                // empty. This code only resets the index and passes it to
                                // progressBarDisplay after each call.
                                SEND_CMD_CNT = 1;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD171();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                // A final DELAY_500 wait follows the last command before the
                                // progress bar is hidden.
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                            }
                            else
                            {
                            }

                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            MultiReadFlag = false;
                            timer1.Start();
                            button1.Enabled = true;
                            button2.Enabled = true;
                            button_groupbox1_2_download.Enabled = true;
                        }
                        else
                        {
                            // The Chinese warning is shown for the first language value and for
                            // any setting that matches neither value. The English text appears
                            // only when the setting equals the second value exactly.
                            if (TorvoLor.Properties.Settings.Default.Language == "中文")
                            {
                                System.Windows.Forms.MessageBox.Show("界面低位的值必须大于界面高位的值!", "Warning", MessageBoxButtons.OK);
                            }
                            else if (TorvoLor.Properties.Settings.Default.Language == "英语")
                            {
                                System.Windows.Forms.MessageBox.Show("The Min value must be bigger than the Max value!", "Warning", MessageBoxButtons.OK);
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("界面低位的值必须大于界面高位的值!", "Warning", MessageBoxButtons.OK);
                            }
                        }
                    }
                    // Runs after both the success and the failure paths. buttonColorChangeFunction
                    // gets 1 here, 2 from the group box 2 methods and 3 from the group box 3
                    // methods.
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(1);
                }));
            }
            );

        }

        /// <summary>
        /// Checks the cable length box on every key release with the same float check used by most
        /// boxes on this page.
        /// </summary>
        private void textBox_cable_length_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_cable_length_value);
        }

        private void textBox_interface_min_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_interface_min_value);
        }

        /// <summary>
        /// The interface max box uses the FloatInput_negative check, not the plain float check that
        /// the min and cable length boxes use.
        /// </summary>
        private void textBox_interface_max_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_negative_TextCheck_Function(textBox_interface_max_value);

        }

/**************************************Group Box 2****************************************/

        //groupBox2页面距离数据刷新
        private void groupbox2_pageDisplay_Refresh()
        {
            // A radar_type_flag of 1 refreshes through the group box 2--2 read, which adds HART
            // CMD156. Any other value uses the plain group box 2 read.
            if (radar_type_flag == 1)
            {
                button_groupbox2_2_readFunction();
            }
            else
            {
                button_groupbox2_readFunction();
            }
        }

        /// <summary>
        /// The upload button reads the plain group box 2 fields, whatever radar_type_flag holds.
        /// </summary>
        private void button_groupbox2_upload_Click(object sender, EventArgs e)
        {
            button_groupbox2_readFunction();
        }

        /// <summary>
        /// Reads the group box 2 parameters. The HART path issues CMD15, CMD14 and CMD128. The
        /// other path makes two register reads and fills the boxes from
        /// serialconnect.currentReciveBuffer after each one. A closed port skips everything but the
        /// page lock and unlock and the colour change.
        /// </summary>
        private void button_groupbox2_readFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler((c, e) =>
                {
                    //页面解锁方法
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen == true)
                    {
                        button_groupbox2_upload.Enabled = false;
                        timer1.Stop();

                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read basic setup data!");
                        if (com_port_flag == 1)
                        {
                            // Three HART reads follow, so SEND_CMD_CNT is 3.
                            SEND_CMD_CNT = 3;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD15();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD14();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD128();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // Requests three values starting at address 10. The reply offsets used
                            // below put them in the false echo, damping and dielectric constant
                            // fields.
                            byte[] bufferSend = null;
                            bufferSend = serialconnect.readByteArrayGenerate(10, 3);//读取虚假回波增益、阻尼时间、电介常数
                            Console.WriteLine("\r\n读取虚假回波加值、阻尼时间、介电常数，(10, 3):" + BT.ByteArrayToHexString(bufferSend));
                            serialconnect.ReadBufferSendFunction(bufferSend);

                            // Ten 100 ms steps move the 20-step progress bar through 0–9.
                            // currentReciveBuffer is read only after this pause.
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(20, i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            // Each of the three values is taken as a single byte at an even reply
                            // offset: 4, 6 and 8.
                            textBox_falseechoinc_value.Text = serialconnect.currentReciveBuffer[4].ToString();
                            textBox_damping_value.Text = serialconnect.currentReciveBuffer[6].ToString();
                            // The reply byte is reduced modulo 10 to pick a combo box item. For
                            // example, a byte of 13 selects item 3 and a byte of 7 selects item 7.
                            comboBox_dielectricconstant_value.Text = comboBox_dielectricconstant_value.Items[serialconnect.currentReciveBuffer[8] % 10].ToString();

                            // After being filled from the device, the three fields are returned to
                            // the standard window colour.
                            textBox_falseechoinc_value.BackColor = SystemColors.Window;
                            textBox_damping_value.BackColor = SystemColors.Window;
                            comboBox_dielectricconstant_value.BackColor = SystemColors.Window;

                            // Requests six values from address 62. The reply is decoded below as
                            // three floats.
                            bufferSend = serialconnect.readByteArrayGenerate(62, 6);//读取高位盲区、低位盲区、出料速度
                            Console.WriteLine("\r\n读取高位盲区、低位盲区、出料速度，(62, 6):" + BT.ByteArrayToHexString(bufferSend));
                            serialconnect.ReadBufferSendFunction(bufferSend);


                            // The second pause moves the progress bar through steps 10–19 before
                            // the float reply is decoded.
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(20, 10 + i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            // The floats start at reply offsets 3, 7 and 11, four bytes apart, and
                            // are shown with the floatDisplayLength format. This matches the three
                            // addresses 62, 64 and 66 that the send method writes.
                            textBox_maxdeadzone_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                            textBox_mindeadzone_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                            textBox_changespeed_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 11).ToString(floatDisplayLength);

                            textBox_maxdeadzone_value.BackColor = SystemColors.Window;
                            textBox_mindeadzone_value.BackColor = SystemColors.Window;
                            textBox_changespeed_value.BackColor = SystemColors.Window;
                            // The progress bar is hidden at step 20 of 20, after both reads.
                            progressBarDisplay(20, 20, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox2_upload.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(2);
                }));
            }
            );
        }

        /// <summary>
        /// Delegates to the group box 2 send, which validates the boxes and writes them through
        /// HART or registers.
        /// </summary>
        private void button_groupbox2_download_Click(object sender, EventArgs e)
        {
            button_groupbox2_sendFunction();
        }
        /// <summary>
        /// Writes the group box 2 parameters. The HART path issues CMD34, CMD129, CMD132, CMD130
        /// and CMD131 in that order. The other path writes each field to its register address one
        /// at a time.
        /// </summary>
        private void button_groupbox2_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler((c, e) =>
                {
                    buttonPageChooseEnableFunction(false);
                    // The float boxes both paths send are checked first, as for the interface limits.
                    if (serialConnect.COM.IsOpen == true && serialconnect.FloatInput_ValueCheck_Function(textBox_maxdeadzone_value, textBox_mindeadzone_value, textBox_damping_value, textBox_changespeed_value))
                    {
                        // Dead zones follow the same rule as the interface limits: max + 0.2 must
                        // be below min.
                        if (float.Parse(textBox_maxdeadzone_value.Text) + 0.2f < float.Parse(textBox_mindeadzone_value.Text))
                        {
                            button_groupbox2_download.Enabled = false;
                            timer1.Stop();

                            serialconnect.delay_ms(DELAY_500);
                            MultiReadFlag = true;
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Set basic setup data!");
                            if (com_port_flag == 1)
                            {
                                // Five HART writes follow, so SEND_CMD_CNT is 5.
                                SEND_CMD_CNT = 5;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD34();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD129();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD132();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD130();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD131();
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                            }
                            else
                            {
                                // Register writes use the same addresses as the reads: 11 damping,
                                // 12 dielectric constant, then 62, 64 and 66 for the three floats,
                                // two addresses apart. The "int" argument marks the integer
                                // fields, and the other calls leave it out. Progress values 1 to
                                // 10 are on a 10-step bar.
                                progressBarDisplay(10, 1, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(11, textBox_damping_value, "int");

                                progressBarDisplay(10, 2, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(12, comboBox_dielectricconstant_value);

                                progressBarDisplay(10, 4, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(62, textBox_maxdeadzone_value);

                                progressBarDisplay(10, 6, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(64, textBox_mindeadzone_value);

                                progressBarDisplay(10, 8, DisplayStatus.Display);
                                serialconnect.bufferSendAndReadAnalysisFunction(66, textBox_changespeed_value);

                                progressBarDisplay(10, 10, DisplayStatus.Display);
                                // False echo (address 10) is written last, even though the read
                                // fetches it first.
                                serialconnect.bufferSendAndReadAnalysisFunction(10, textBox_falseechoinc_value, "int");

                                progressBarDisplay(10, 10, DisplayStatus.NotDisplay);
                            }
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            MultiReadFlag = false;
                            timer1.Start();
                            button_groupbox2_download.Enabled = true;
                        }
                        else
                        {
                            // The dead zone warning appears only in English, with no check of the
                            // language setting.
                            MessageBox.Show("The Min. dead zone value must be bigger than the Max. dead zone value!", "Warning", MessageBoxButtons.OK);
                        }
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(2);
                }));
            });


        }


        /// <summary>
        /// The dielectric constant combo box is checked both on key release and when its drop-down
        /// closes, so typed and picked values both pass the same check.
        /// </summary>
        private void comboBox_dielectricconstant_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_dielectricconstant_value);
        }

        private void comboBox_dielectricconstant_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_dielectricconstant_value);

        }


        /// <summary>
        /// Damping, max and min dead zone, and change speed each run the float check on key
        /// release.
        /// </summary>
        private void textBox_damping_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_damping_value);
        }

        private void textBox_maxdeadzone_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_maxdeadzone_value);
        }

        private void textBox_mindeadzone_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_mindeadzone_value);
        }

        private void textBox_changespeed_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_changespeed_value);
        }

        /// <summary>
        /// The false echo box uses the integer check, with 255 passed as the second argument, the
        /// same value passed for the secondary damping box.
        /// </summary>
        private void textBox_falseechoinc_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.IntInput_TextCheck_Function(textBox_falseechoinc_value, 255);
        }

        /**************************************Group Box 2--2 for 4 in 1 radars****************************************/


        private void button_groupbox2_2_upload_Click(object sender, EventArgs e)
        {
            // Reads the group box 2--2 fields, the variant that group box 2 refresh uses when
            // radar_type_flag is 1.
            button_groupbox2_2_readFunction();
        }

        /// <summary>
        /// The HART path reads CMD15, CMD14, CMD128 and CMD156. The non-HART branch is empty, so on
        /// that link only the banners, the timer and the button are cycled.
        /// </summary>
        private void button_groupbox2_2_readFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler((c, e) =>
                {
                    //页面解锁方法
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen == true)
                    {
                        button_groupbox2_2_upload.Enabled = false;

                        timer1.Stop();


                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read basic setup data!");
                        if (com_port_flag == 1)
                        {
                            // Four HART reads follow, so SEND_CMD_CNT is 4.
                            SEND_CMD_CNT = 4;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD15();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD14();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD128();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD156();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {

                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox2_2_upload.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(2);
                }));
            }
            );
        }

        /// <summary>
        /// Delegates to the group box 2--2 send.
        /// </summary>
        private void button_groupbox2_2_download_Click(object sender, EventArgs e)
        {
            button_groupbox2_2_sendFunction();
        }
        /// <summary>
        /// Writes the group box 2--2 parameters. The input check applies only on the HART path.
        /// Unlike the group box 2 send, no max/min dead zone spacing check is made here.
        /// </summary>
        private void button_groupbox2_2_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler((c, e) =>
                {
                    buttonPageChooseEnableFunction(false);
                    // The HART writes parse the guide float boxes, so those are checked first.
                    if (serialConnect.COM.IsOpen == true && (com_port_flag != 1 || serialconnect.FloatInput_ValueCheck_Function(textBox_damping_guide_value, textBox_maxdeadzone_guide_value, textBox_mindeadzone_guide_value, textBox_changespeed_guide_value, textBox104, textBox_dielectricconstant_set_value, textBox_dielectricconstant_cal_value)))
                    {
                        // Only this group box's download button is disabled during the exchange,
                        // along with the page lock.
                        button_groupbox2_2_download.Enabled = false;
                        timer1.Stop();

                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set basic setup data!");
                        if (com_port_flag == 1)
                        {
                            // Six HART writes follow: the five used by the group box 2 send, then
                            // CMD157.
                            SEND_CMD_CNT = 6;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD34();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD129();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD132();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD130();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD131();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD157();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);

                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            // The register path writes the group box 2 boxes (damping, dielectric
                            // combo box, dead zones, change speed and false echo). It uses the
                            // same addresses and order as the group box 2 send, not the guide
                            // boxes checked above.
                            progressBarDisplay(10, 1, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(11, textBox_damping_value, "int");

                            progressBarDisplay(10, 2, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(12, comboBox_dielectricconstant_value);

                            progressBarDisplay(10, 4, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(62, textBox_maxdeadzone_value);

                            progressBarDisplay(10, 6, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(64, textBox_mindeadzone_value);

                            progressBarDisplay(10, 8, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(66, textBox_changespeed_value);

                            progressBarDisplay(10, 10, DisplayStatus.Display);
                            serialconnect.bufferSendAndReadAnalysisFunction(10, textBox_falseechoinc_value, "int");


                            // The 10-step progress bar is hidden after the sixth register write.
                            progressBarDisplay(10, 10, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox2_2_download.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(2);
                }));
            });


        }



        /// <summary>
        /// The guide damping box uses the plain float check.
        /// </summary>
        private void textBox_damping_guide_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_damping_guide_value);
        }

        /// <summary>
        /// The secondary damping box uses the integer check, with 255 passed as the second
        /// argument.
        /// </summary>
        private void textBox_sec_damping_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.IntInput_TextCheck_Function(textBox_sec_damping_value, 255);
        }

        /// <summary>
        /// Both guide dead zone boxes use the FloatInput_negative check. The guide change speed box
        /// uses the plain float check.
        /// </summary>
        private void textBox_maxdeadzone_guide_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_negative_TextCheck_Function(textBox_maxdeadzone_guide_value);

        }

        private void textBox_mindeadzone_guide_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_negative_TextCheck_Function(textBox_mindeadzone_guide_value);
        }

        private void textBox_changespeed_guide_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_changespeed_guide_value);
        }

        /// <summary>
        /// The guide combo boxes (magnification, application mode, dielectric constant) run the
        /// combo box check on key release and on drop-down close.
        /// </summary>
        private void comboBox_magnification_guide_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_magnification_guide_value);
        }

        private void comboBox_magnification_guide_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_magnification_guide_value);

        }

        private void comboBox_application_mode_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_application_mode_value);
        }

        private void comboBox_application_mode_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_application_mode_value);
        }

        private void comboBox_dielectricconstant_guide_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_dielectricconstant_guide_value);
        }

        private void comboBox_dielectricconstant_guide_value_DropDownClosed(object sender, EventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox_dielectricconstant_guide_value);
        }

        /// <summary>
        /// The dielectric constant set and cal boxes use the float check, as does textBox104. All
        /// three are among the boxes the HART send validates.
        /// </summary>
        private void textBox_dielectricconstant_set_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_dielectricconstant_set_value);
        }

        private void textBox_dielectricconstant_cal_value_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox_dielectricconstant_cal_value);
        }

        /// <summary>
        /// comboBox26 is checked only on key release. No drop-down handler for it appears here.
        /// </summary>
        private void comboBox26_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.ComboboxInput_TextCheck_Function(comboBox26);
        }

        private void textBox104_KeyUp(object sender, KeyEventArgs e)
        {
            serialconnect.FloatInput_TextCheck_Function(textBox104);
        }
        /**************************************Group Box 3****************************************/

        private void groupbox3_pageDisplay_Refresh()
        {
            // A radar_type_flag of 1 switches tabControl3_system to its first tab and reads that
            // tab. Any other value runs the pulse refresh.
            if (radar_type_flag == 1)
            {
                tabControl3_system.SelectedIndex = 0;
                button_tabControl3_1_readFunction();
            }
            else
            {
                groupbox3_pageDisplay_Refresh_pulse();
            }
        }

        /// <summary>
        /// Reads the group box 3 system parameters. The HART path issues CMD133 and CMD143. The
        /// other path makes three register reads on a 35-step progress bar. Both group box 3 upload
        /// buttons are disabled during the read.
        /// </summary>
        private void groupbox3_pageDisplay_Refresh_pulse()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler((c, e) =>
                {
                    //页面解锁方法
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen == true)
                    {
                        byte[] bufferSend = null;

                        button_groupbox3_1_upload.Enabled = false;
                        button_groupbox3_3_upload.Enabled = false;
                        timer1.Stop();

                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read system data!");
                        if (com_port_flag == 1)
                        {
                            // On the HART link the label reads 20mA and the 20 mA calibrate button
                            // is shown. On the other link the label reads 18mA and the button is
                            // hidden. The label is reset on every refresh.
                            label22.Text = "20mA->";
                            button_groupbox3_2_calibrate_20mA.Visible = true;

                            // Two HART reads follow, so SEND_CMD_CNT is 2.
                            SEND_CMD_CNT = 2;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD133();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD143();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            label22.Text = "18mA->";
                            button_groupbox3_2_calibrate_20mA.Visible = false;

                            // The 35-step bar advances through 0–9, 10–19 and 20–29 during the
                            // three reads and is hidden at 35.
                            progressBarDisplay(35, 0, DisplayStatus.Display);

                            // Requests one value from address 23 for the logic select combo box.
                            bufferSend = serialconnect.readByteArrayGenerate(23, 1);//，回波判决
                            Console.WriteLine("\r\n读取回波判决，(23, 1):" + BT.ByteArrayToHexString(bufferSend));
                            serialconnect.ReadBufferSendFunction(bufferSend);
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(35, i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            // Reply byte 4 is used directly as the combo box item index, with no
                            // modulo, unlike the dielectric constant read.
                            comboBox_logicselect_value.Text = comboBox_logicselect_value.Items[(int)serialconnect.currentReciveBuffer[4]].ToString();
                            comboBox_logicselect_value.BackColor = SystemColors.Window;

                            // Eight values from address 86 decode as four floats at reply offsets
                            // 3, 7, 11 and 15.
                            bufferSend = serialconnect.readByteArrayGenerate(86, 8);//，读取前波优势、确认时间、最小分辨率、回波跟随
                            Console.WriteLine("\r\n读取前波优势，(86, 8):" + BT.ByteArrayToHexString(bufferSend));
                            serialconnect.ReadBufferSendFunction(bufferSend);
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(35, 10 + i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            textBox_superiority_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                            textBox_confirmtime_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                            textBox_minresolution_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 11).ToString(floatDisplayLength);
                            textBox_following_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);

                            textBox_superiority_value.BackColor = SystemColors.Window;
                            textBox_confirmtime_value.BackColor = SystemColors.Window;
                            textBox_minresolution_value.BackColor = SystemColors.Window;
                            textBox_following_value.BackColor = SystemColors.Window;


                            // Four values from address 58 decode as two floats at offsets 3 and 7,
                            // for the zero and scale fields.
                            bufferSend = serialconnect.readByteArrayGenerate(58, 4);//读取零点、满刻度
                            Console.WriteLine("\r\n读取零点，(58, 4):" + BT.ByteArrayToHexString(bufferSend));

                            serialconnect.ReadBufferSendFunction(bufferSend);

                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(35, 20 + i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            textBox_zero_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                            textBox_scale_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);

                            textBox_zero_value.BackColor = SystemColors.Window;
                            textBox_scale_value.BackColor = SystemColors.Window;


                            // The bar is hidden at 35 of 35, although the last displayed step is
                            // 29.
                            progressBarDisplay(35, 35, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox3_1_upload.Enabled = true;
                        button_groupbox3_3_upload.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });


        }

        /// <summary>
        /// Reads only the wave parameter part of group box 3.
        /// </summary>
        private void button_groupbox3_1_upload_Click(object sender, EventArgs e)
        {
            groupbox3_1_ReadFunction();
        }

        /// <summary>
        /// The HART path issues CMD133 alone. The other path repeats the pulse refresh's first two
        /// register reads, addresses 23 and 86, on a 25-step bar.
        /// </summary>
        private void groupbox3_1_ReadFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler((c, e) =>
                {
                    //页面解锁方法
                    buttonPageChooseEnableFunction(false);
                    if (serialConnect.COM.IsOpen == true)
                    {
                        byte[] bufferSend = null;
                        button_groupbox3_1_upload.Enabled = false;

                        timer1.Stop();

                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read system wave parameter data!");
                        if (com_port_flag == 1)
                        {
                            // One HART read follows, so SEND_CMD_CNT is 1.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD133();
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        else
                        {
                            bufferSend = serialconnect.readByteArrayGenerate(23, 1);//，回波判决
                            Console.WriteLine("\r\n读取回波判决，(23, 1):" + BT.ByteArrayToHexString(bufferSend));
                            serialconnect.ReadBufferSendFunction(bufferSend);
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(25, i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }

                            // Sets the logic select item from reply byte 4 as the pulse refresh
                            // does. Its colour is reset only after the float read that follows.
                            comboBox_logicselect_value.Text = comboBox_logicselect_value.Items[(int)serialconnect.currentReciveBuffer[4]].ToString();

                            bufferSend = serialconnect.readByteArrayGenerate(86, 8);//，读取前波优势、确认时间、最小分辨率、回波跟随
                            Console.WriteLine("\r\n读取前波优势、确认时间、最小分辨率、回波跟随，(86, 8):" + BT.ByteArrayToHexString(bufferSend));
                            serialconnect.ReadBufferSendFunction(bufferSend);
                            for (int i = 0; i < 10; i++)
                            {
                                progressBarDisplay(25, 10 + i, DisplayStatus.Display);
                                serialconnect.delay_ms(100);
                            }
                            // The four floats sit at offsets 3, 7, 11 and 15, as in the pulse
                            // refresh.
                            textBox_superiority_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 3).ToString(floatDisplayLength);
                            textBox_confirmtime_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 7).ToString(floatDisplayLength);
                            textBox_minresolution_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 11).ToString(floatDisplayLength);
                            textBox_following_value.Text = BT.ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);

                            comboBox_logicselect_value.BackColor = SystemColors.Window;
                            textBox_superiority_value.BackColor = SystemColors.Window;
                            textBox_confirmtime_value.BackColor = SystemColors.Window;
                            textBox_minresolution_value.BackColor = SystemColors.Window;
                            textBox_following_value.BackColor = SystemColors.Window;
                        }
                        // This hide call runs after either branch, so on the HART path the bar
                        // gets a second hide call with a total of 25.
                        progressBarDisplay(25, 25, DisplayStatus.NotDisplay);
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        MultiReadFlag = false;
                        timer1.Start();
                        button_groupbox3_1_upload.Enabled = true;
                    }
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// Delegates to groupbox3_1_sendFunction for the wave parameter write.
        /// </summary>
        private void button_groupbox3_1_download_Click(object sender, EventArgs e)
        {
            groupbox3_1_sendFunction();
        }
    }
}
