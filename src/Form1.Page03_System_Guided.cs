/*
 * Reads and writes the device-configuration settings over the serial port, and runs 4 mA/20 mA
 * current calibration and forced-current output for two output groups. Every handler has the same
 * shape. Task.Run passes a delegate to this.Invoke, so the body runs on the UI thread and can
 * touch controls, timer1 and the shared fields directly. If the port is open (and, where checked,
 * the float boxes parse), the handler stops timer1, waits DELAY_500, sets MultiReadFlag, logs a
 * separator and a header, then sends HART commands with progressBarDisplay calls between them.
 * Afterwards it clears MultiReadFlag, restarts timer1 and re-enables its buttons. SEND_CMD_CNT,
 * SEND_CMD_index, MultiReadFlag and timer1 are form-wide state that every handler here sets and
 * restores.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace TorvoLor
{
    public partial class Form1 : Form
    {
    #region TabControl3 - Device configuration

        #region TabControl ff - Set the basic parameters
        /// <summary>
        /// Writes the guided basic-setup values to the device with three HART writes, CMD134,
        /// CMD159 and CMD161, in that order. The method returns as soon as the task is queued; the
        /// writes run later on the UI thread through Invoke.
        /// </summary>
        private void button_tabControl3_1_sendFunction()
        {
            // Task.Run only moves the start onto a pool thread; the Invoke inside hands the whole
            // body back to the UI thread, and the pool thread waits there until it finishes. The
            // returned task is stored in a local and never awaited, so the caller learns nothing
            // about the outcome.
            Task tast_Control3_1 = Task.Run(() => 
            {
                this.Invoke(new EventHandler(delegate
                {
                    // The page-choice buttons are locked before the port check, so even an attempt
                    // that is rejected goes through the lock and is released at the end of the
                    // delegate.
                    buttonPageChooseEnableFunction(false);

                    // If the port is closed, or a float box the HART writes parse (CMD134 the guided
                    // ones, then CMD159 and CMD161) holds text that does not parse, nothing is sent
                    // (the latter shows the format message). Only the page lock is released and the
                    // button colours are refreshed.
                    if (serialConnect.COM.IsOpen && (com_port_flag != 1 || serialconnect.FloatInput_ValueCheck_Function(textBox_superiority_value_guide, textBox_confirmtime_value_guide, textBox_minresolution_value_guide, textBox_following_value_guide, textBox_amplitude_upper_value, textBox_amplitude_lower_value, textBox_maxresolution_value_guide, textBox_front_max_resolution_value, textBox_front_min_resolution_value, textBox_max_with_value, textBox_min_with_value, textBox_start_position_value_trigger, textBox_end_position_value_trigger, textBox_normal_position_value_trigger, textBox_start_position_value_first, textBox_end_position_value_first, textBox_normal_position_value_first, textBox_start_position_value_second, textBox_end_position_value_second, textBox_normal_position_value_second, textBox_start_position_value_third, textBox_end_position_value_third, textBox_normal_position_value_third, textBox_start_position_value_object, textBox_end_position_value_object, textBox_normal_position_value_object)))
                    {
                        // Only the echo-judgement download button is disabled for this write; the
                        // same button is re-enabled at the end of this branch.
                        button_echo_judgement_download.Enabled = false;
                        // timer1 is stopped and the 500 ms pause follows before any command goes
                        // out. It is restarted only inside this branch, so a closed port or a
                        // failed float check leaves the timer in whatever state it was already in.
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        // MultiReadFlag is true for the whole exchange and is cleared only after
                        // the closing log line; on the rejected path it is never touched.
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set basic setup data!");

                        // With com_port_flag other than 1, the float check is skipped and no
                        // command is sent. The timer stop, the 500 ms delay and both log lines
                        // still happen.
                        if (com_port_flag == 1)
                        {
                            // SEND_CMD_CNT equals the number of write calls below (three) and
                            // SEND_CMD_index restarts at 0; both are handed to every
                            // progressBarDisplay call in this block.
                            SEND_CMD_CNT = 3;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // progressBarDisplay is called before each write and once more after
                            // the last one. A three-command sequence therefore makes four Display
                            // calls, then a final NotDisplay call after the delay.
                            Hart_WriteFunction_CMD134();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD159();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD161();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // The bar is left in its Display state for DELAY_500 after CMD161;
                            // only then is progressBarDisplay called with NotDisplay.
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        // Teardown reverses the setup: MultiReadFlag is cleared first, then timer1
                        // restarts, then the button is re-enabled.
                        MultiReadFlag = false;
                        timer1.Start();
                        button_echo_judgement_download.Enabled = true;
                    }

                    // These two calls sit outside the port check, so they run after every attempt.
                    // The page lock is released and the colours refreshed whether or not anything
                    // was sent; buttonColorChangeFunction always gets 3 in this file.
                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// The tail-wave upload button reads the current settings back from the device.
        /// </summary>
        private void button_end_wave_setting_upload_Click(object sender, EventArgs e)
        {
            button_tabControl3_2_readFunction();
        }

        /// <summary>
        /// Reads the tail-wave settings with one HART read, CMD162. The group's upload and download
        /// buttons are both disabled during the read and re-enabled together afterwards.
        /// </summary>
        private void button_tabControl3_2_readFunction()
        {
            Task tast_Control3_2 = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    // A read has no float boxes to check, so an open port is the only condition.
                    if (serialConnect.COM.IsOpen)
                    {
                        button_end_wave_setting_upload.Enabled = false;
                        button_end_wave_setting_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read system data!");

                        if (com_port_flag == 1)
                        {
                            // One command, so SEND_CMD_CNT is 1. The bar gets two Display calls,
                            // before and after CMD162, and then NotDisplay after the 1000 ms wait.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD162();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            // This read waits 1000 ms after the command instead of DELAY_500, the
                            // longest pause in this file.
                            serialconnect.delay_ms(1000);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_end_wave_setting_upload.Enabled = true;
                        button_end_wave_setting_download.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// The tail-wave download button writes the boxes' values to the device.
        /// </summary>
        private void button_end_wave_setting_download_Click(object sender, EventArgs e)
        {
            button_tabControl3_2_sendFunction();
        }

        /// <summary>
        /// Writes the tail-wave values with one HART write, CMD163. Only the download button is
        /// disabled while it runs; the upload button remains clickable.
        /// </summary>
        private void button_tabControl3_2_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    // CMD163 parses the tail float boxes, so they are checked first.
                    if (serialConnect.COM.IsOpen && (com_port_flag != 1 || serialconnect.FloatInput_ValueCheck_Function(textBox_end_wave_left_value, textBox_end_wave_right_value, textBox_end_wave_position_value, textBox_parameter_1_value, textBox_parameter_2_value, textBox_parameter_3_value, textBox_parameter_4_value, textBox_parameter_5_value)))
                    {
                        button_end_wave_setting_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        // The header text is the same as for the basic-setup write, so the log
                        // lines alone do not show which group was written.
                        serialconnect.LogRecordFunction("Set basic setup data!");

                        if (com_port_flag == 1)
                        {
                            // One write, so the bar sequence is Display, CMD163, Display, 500 ms,
                            // NotDisplay.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD163();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_end_wave_setting_download.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// The distance-parameter upload button reads the parameters back.
        /// </summary>
        private void button_distance_parameter_upload_Click(object sender, EventArgs e)
        {
            button_tabControl3_3_readFunction();
        }

        /// <summary>
        /// Reads the distance parameters with two HART reads, CMD143 then CMD164. Both buttons of
        /// the group are disabled for the duration.
        /// </summary>
        private void button_tabControl3_3_readFunction()
        {
            Task tast_Control3_3 = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    if (serialConnect.COM.IsOpen)
                    {
                        button_distance_parameter_upload.Enabled = false;
                        button_distance_parameter_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read system data!");

                        if (com_port_flag == 1)
                        {
                            // SEND_CMD_CNT is 2 for the two reads, giving three Display calls
                            // before the final NotDisplay.
                            SEND_CMD_CNT = 2;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD143();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD164();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_distance_parameter_upload.Enabled = true;
                        button_distance_parameter_download.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// The distance-parameter download button writes the parameters.
        /// </summary>
        private void button_distance_parameter_download_Click(object sender, EventArgs e)
        {
            button_tabControl3_3_1_sendFunction();
        }

        /// <summary>
        /// Writes the distance parameters with CMD144 then CMD165. The float check covers both the
        /// plain and the _interface copies of the correction and compensation boxes, twelve boxes
        /// in all.
        /// </summary>
        private void button_tabControl3_3_1_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    // CMD144 (guided boxes) and CMD165 parse these float boxes, so they are checked
                    // first.
                    if (serialConnect.COM.IsOpen && (com_port_flag != 1 || serialconnect.FloatInput_ValueCheck_Function(textBox_zero_correction_value, textBox_scale_correction_value, textBox_factory_bias_value, textBox_scale_compensation_value, textBox_phase_compensation_value, textBox_position_compensation_value, textBox_zero_correction_value_interface, textBox_scale_correction_value_interface, textBox_factory_bias_value_interface, textBox_scale_compensation_value_interface, textBox_phase_compensation_value_interface, textBox_position_compensation_value_interface)))
                    {
                        button_distance_parameter_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set basic setup data!");

                        if (com_port_flag == 1)
                        {
                            // Two writes, so SEND_CMD_CNT is 2. CMD144 always goes before CMD165.
                            SEND_CMD_CNT = 2;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD144();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD165();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_distance_parameter_download.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// The compensation upload button reads the compensation settings, subject to the mode
        /// check in the method it calls.
        /// </summary>
        private void button_Compensation_settings_upload_Click(object sender, EventArgs e)
        {
            button_tabControl3_4_readFunction();
        }

        /// <summary>
        /// Reads the compensation settings, but only when the application-mode combo box has index
        /// 7 selected. For index 7, it enables the compensation group boxes and both buttons, then
        /// queues the CMD166 and CMD168 reads. For any other index, including -1 when nothing is
        /// selected, it disables the same controls and sends nothing.
        /// </summary>
        private void button_tabControl3_4_readFunction()
        {
            // The auto-scale and auto-correction boxes are disabled on every call, whichever mode
            // is selected.
            textBox_auto_scale.Enabled = false;
            textBox_auto_correction.Enabled = false;
            if (comboBox_application_mode_value.SelectedIndex == 7)
            {
                groupBox_distance_compensation.Enabled = true;
                groupBox_normal_temperature_correction.Enabled = true;
                groupBox_safe_distance.Enabled = true;
                groupBox_scale_calculation.Enabled = true;
                // The buttons are enabled here, before the task runs, and then disabled again
                // inside the open-port branch during the reads. With a closed port they simply
                // stay enabled.
                button_Compensation_settings_upload.Enabled = true;
                button_Distance_compensation_download.Enabled = true;

                // The mode check and the enabling above run synchronously in this method; only the
                // port work is deferred to the UI thread through Invoke.
                Task tast_Control3_4 = Task.Run(() =>
                {
                    this.Invoke(new EventHandler(delegate
                    {
                        buttonPageChooseEnableFunction(false);

                        if (serialConnect.COM.IsOpen)
                        {
                            button_Compensation_settings_upload.Enabled = false;
                            button_Distance_compensation_download.Enabled = false;
                            timer1.Stop();
                            serialconnect.delay_ms(DELAY_500);
                            MultiReadFlag = true;

                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Read system data!");

                            if (com_port_flag == 1)
                            {
                                // Two reads, CMD166 then CMD168, so SEND_CMD_CNT is 2.
                                SEND_CMD_CNT = 2;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_ReadFunction_CMD166();

                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_ReadFunction_CMD168();

                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                serialconnect.delay_ms(DELAY_500);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                            }
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                            MultiReadFlag = false;
                            timer1.Start();
                            button_Compensation_settings_upload.Enabled = true;
                            button_Distance_compensation_download.Enabled = true;
                        }

                        buttonPageChooseEnableFunction(true);
                        buttonColorChangeFunction(3);
                    }));
                });
            }
            else
            {
                // In any other mode the four compensation group boxes are disabled, together with
                // both buttons, including the upload button whose click leads here.
                groupBox_distance_compensation.Enabled = false;
                groupBox_normal_temperature_correction.Enabled = false;
                groupBox_safe_distance.Enabled = false;
                groupBox_scale_calculation.Enabled = false;
                button_Compensation_settings_upload.Enabled = false;
                button_Distance_compensation_download.Enabled = false;
            }
        }

        /// <summary>
        /// The distance-compensation download button writes the compensation values.
        /// </summary>
        private void button_Distance_compensation_download_Click(object sender, EventArgs e)
        {
            button_tabControl3_4_sendFunction();
        }

        /// <summary>
        /// Writes the compensation values with CMD167 then CMD169. The float check lists twenty
        /// boxes, covering the manual and auto values, variables, calibration distances, safe
        /// distances, redundancy and the actual distance.
        /// </summary>
        private void button_tabControl3_4_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    // CMD167 and CMD169 parse these float boxes (the actual distance box too), so
                    // they are checked first.
                    if (serialConnect.COM.IsOpen && (com_port_flag != 1 || serialconnect.FloatInput_ValueCheck_Function(textBox_manual_scale, textBox_manual_zero, textBox_auto_scale, textBox_auto_zero, textBox_auto_correction, textBox_variable_1, textBox_variable_2, textBox_variable_3, textBox_variable_4, textBox_variable_5, textBox_variable_6, textBoxdistance_calibration_trigger_value, textBox_distance_calibration_1, textBox_distance_calibration_2, textBox_distance_calibration_3, textBox_safe_distance_1_value, textBox_safe_distance_2_value, textBox_safe_distance_3_value, textBox_safety_redundancy_value, textBox_actual_distance_value)))
                    {
                        button_Distance_compensation_download.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set basic setup data!");

                        if (com_port_flag == 1)
                        {
                            // Two writes, so SEND_CMD_CNT is 2. CMD167 is sent before CMD169.
                            SEND_CMD_CNT = 2;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD167();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD169();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_Distance_compensation_download.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        #endregion

        #region button_Calibrated - Current 4mA & 20mA


        /// <summary>
        /// The 4 mA calibration button for the first output group.
        /// </summary>
        private void button_calibration_4mA_Click(object sender, EventArgs e)
        {
            button_calibration_4mA_sendFunction();
        }

        /// <summary>
        /// Sends the 4 mA calibration value with HART write CMD45. Unlike the configuration writes,
        /// the float check on textBox_4mA_value runs whatever com_port_flag is. A box that does not
        /// parse therefore stops the sequence even when no command would be sent.
        /// </summary>
        private void button_calibration_4mA_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    if (serialConnect.COM.IsOpen && serialconnect.FloatInput_ValueCheck_Function(textBox_4mA_value))
                    {
                        // Both calibration buttons of this group are disabled, so neither can be
                        // clicked while this write runs, and both are re-enabled together.
                        button_calibration_4mA.Enabled = false;
                        button_calibration_20mA.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set basic setup data!");

                        if (com_port_flag == 1)
                        {
                            // One write, so SEND_CMD_CNT is 1 and the bar sees two Display calls
                            // before NotDisplay.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD45();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_calibration_4mA.Enabled = true;
                        button_calibration_20mA.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }
        
        /// <summary>
        /// The 20 mA calibration button for the first output group.
        /// </summary>
        private void button_calibration_20mA_Click(object sender, EventArgs e)
        {
            button_calibration_20mA_sendFunction();
        }

        /// <summary>
        /// Sends the 20 mA calibration value with HART write CMD46 after checking
        /// textBox_18mA_value. As with the 4 mA button, the check runs whatever com_port_flag is.
        /// </summary>
        private void button_calibration_20mA_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    if (serialConnect.COM.IsOpen && serialconnect.FloatInput_ValueCheck_Function(textBox_18mA_value))
                    {
                        // The same pair of buttons is disabled as in the 4 mA handler, so the two
                        // calibration writes share one enable state.
                        button_calibration_4mA.Enabled = false;
                        button_calibration_20mA.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set basic setup data!");

                        if (com_port_flag == 1)
                        {
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD46();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_calibration_4mA.Enabled = true;
                        button_calibration_20mA.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// The LED label turns red as soon as start is clicked, before the port is checked, so it
        /// shows red even if nothing is sent.
        /// </summary>
        private void button_force_current_start_Click(object sender, EventArgs e)
        {
            label_force_current_led.ForeColor = Color.Red;
            // Start passes true, which takes the branch that checks the forced-current box and
            // sends CMD40(true).
            button_simulation_sendFunction_guide(true);
        }

        /// <summary>
        /// Stop turns the label black at once and passes false, which sends CMD40(false).
        /// </summary>
        private void button_force_current_stop_Click(object sender, EventArgs e)
        {
            label_force_current_led.ForeColor = Color.Black;
            button_simulation_sendFunction_guide(false);
        }

        /// <summary>
        /// Starts or stops the forced output current of the first output group. Unlike the other
        /// handlers, it does not lock the page at the start. The lock is changed only inside the
        /// branches, so a successful start leaves the page locked and the calibration boxes
        /// disabled until a stop runs with com_port_flag 1.
        /// </summary>
        private void button_simulation_sendFunction_guide(bool status)
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    if (serialConnect.COM.IsOpen)
                    {
                        button_force_current_start.Enabled = false;
                        button_force_current_stop.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        // status false is the stop path. It sends CMD40(false) and then enables
                        // the page-choice buttons and the calibration group boxes again.
                        if (status == false)
                        {
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Start system current calibration data!");
                            if (com_port_flag == 1)
                            {
                                SEND_CMD_CNT = 1;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD40(false);

                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                // The forced-current commands wait 200 ms after sending, not
                                // DELAY_500.
                                serialconnect.delay_ms(200);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                                // The page lock and group boxes are released only here, so after a
                                // start they stay locked until this stop path runs.
                                buttonPageChooseEnableFunction(true);
                                statusChangeFunctionGuide(true);
                            }
                        }
                        else
                        {
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Stop system current calibration data!");
                            if (com_port_flag == 1)
                            {
                                // The empty check comes before the float check, so an empty box
                                // gets its own warning box saying the forced current must not be
                                // empty, instead of the format message. Nothing is sent in that
                                // case.
                                if (textBox_force_current_value.Text == "")
                                {
                                    MessageBox.Show("强制电流不能为空！", "警告");
                                }
                                else if (serialconnect.FloatInput_ValueCheck_Function(textBox_force_current_value))
                                {
                                    // Only a value that is non-empty and parses reaches
                                    // CMD40(true).
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    Hart_WriteFunction_CMD40(true);

                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(200);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                                    // While current is forced, the page-choice buttons stay
                                    // locked, and statusChangeFunctionGuide(false) disables the
                                    // calibration and damping group boxes.
                                    buttonPageChooseEnableFunction(false);
                                    statusChangeFunctionGuide(false);
                                }
                            }
                        }
                        // The forced-current box colour is reset on every path through the
                        // open-port branch, including when the value was empty.
                        textBox_force_current_value.BackColor = SystemColors.Window;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_force_current_start.Enabled = true;
                        button_force_current_stop.Enabled = true;
                    }
                    // The colour refresh runs even with a closed port, but no page-lock call
                    // follows it here, unlike the other handlers.
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// Enables or disables the first group's current-calibration box together with the
        /// forced-current damping box. statusChangeFunctionGuide_Interface toggles the same damping
        /// box, so whichever of the two runs last decides its state.
        /// </summary>
        private void statusChangeFunctionGuide(bool status)
        {
            groupBox_current_calibration_interface.Enabled = status;
            groupBox_forced_current_damping.Enabled = status;
        }

        #endregion

        #region button_Calibrated (Re-Position) - Current 4mA & 20mA

        /// <summary>
        /// The 4 mA calibration button for the interface output group.
        /// </summary>
        private void button_calibration_4mA_interface_Click(object sender, EventArgs e)
        {
            button_calibration_4mA_interface_sendFunction();
        }

        /// <summary>
        /// The interface-group version of the 4 mA calibration. It checks
        /// textBox_4mA_value_interface whatever com_port_flag is, and sends HART write CMD172.
        /// </summary>
        private void button_calibration_4mA_interface_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    if (serialConnect.COM.IsOpen && serialconnect.FloatInput_ValueCheck_Function(textBox_4mA_value_interface))
                    {
                        // Both interface calibration buttons are disabled together, so neither can
                        // be clicked during the write.
                        button_calibration_4mA_interface.Enabled = false;
                        button_calibration_20mA_interface.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set basic setup data!");

                        if (com_port_flag == 1)
                        {
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD172();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_calibration_4mA_interface.Enabled = true;
                        button_calibration_20mA_interface.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// The 20 mA calibration button for the interface output group.
        /// </summary>
        private void button_calibration_20mA_interface_Click(object sender, EventArgs e)
        {
            button_calibration_20mA_interface_sendFunction();
        }

        /// <summary>
        /// The interface-group version of the 20 mA calibration. It checks
        /// textBox_18mA_value_interface and sends HART write CMD173, with the same one-command
        /// progress sequence.
        /// </summary>
        private void button_calibration_20mA_interface_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    if (serialConnect.COM.IsOpen && serialconnect.FloatInput_ValueCheck_Function(textBox_18mA_value_interface))
                    {
                        button_calibration_4mA_interface.Enabled = false;
                        button_calibration_20mA_interface.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set basic setup data!");

                        if (com_port_flag == 1)
                        {
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD173();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_calibration_4mA_interface.Enabled = true;
                        button_calibration_20mA_interface.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// The interface start button turns its LED label red immediately and passes true, the path
        /// that sends CMD174(true).
        /// </summary>
        private void button_force_current_start_interface_Click(object sender, EventArgs e)
        {
            label_force_current_led_interface.ForeColor = Color.Red;
            button_simulation_sendFunction_guide_interface(true);
        }

        /// <summary>
        /// The interface stop button turns its LED label black and passes false, the path that
        /// sends CMD174(false).
        /// </summary>
        private void button_force_current_stop_interface_Click(object sender, EventArgs e)
        {
            label_force_current_led_interface.ForeColor = Color.Black;
            button_simulation_sendFunction_guide_interface(false);
        }

        /// <summary>
        /// Starts or stops the forced current of the interface output group with CMD174, following
        /// the same flow as the first group's version. It toggles
        /// statusChangeFunctionGuide_Interface instead, and like that version takes no page lock at
        /// the start.
        /// </summary>
        private void button_simulation_sendFunction_guide_interface(bool status)
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    if (serialConnect.COM.IsOpen)
                    {
                        button_force_current_start_interface.Enabled = false;
                        button_force_current_stop_interface.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        // The false path sends CMD174(false), waits 200 ms, then unlocks the page
                        // and enables the interface calibration and damping boxes.
                        if (status == false)
                        {
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Start system current calibration data!");
                            if (com_port_flag == 1)
                            {
                                SEND_CMD_CNT = 1;
                                SEND_CMD_index = 0;
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                Hart_WriteFunction_CMD174(false);

                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                serialconnect.delay_ms(200);
                                progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                                buttonPageChooseEnableFunction(true);
                                statusChangeFunctionGuide_Interface(true);
                            }
                        }
                        else
                        {
                            serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                            serialconnect.LogRecordFunction("Stop system current calibration data!");
                            if (com_port_flag == 1)
                            {
                                // An empty interface forced-current box shows the warning box and
                                // sends nothing; only a parsed value reaches CMD174(true).
                                if (textBox_force_current_value_interface.Text == "")
                                {
                                    MessageBox.Show("强制电流不能为空！", "警告");
                                }
                                else if (serialconnect.FloatInput_ValueCheck_Function(textBox_force_current_value_interface))
                                {
                                    SEND_CMD_CNT = 1;
                                    SEND_CMD_index = 0;
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    Hart_WriteFunction_CMD174(true);

                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                                    serialconnect.delay_ms(200);
                                    progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);

                                    // After a successful start the page stays locked and the
                                    // interface calibration and damping boxes stay disabled until
                                    // a stop runs.
                                    buttonPageChooseEnableFunction(false);
                                    statusChangeFunctionGuide_Interface(false);
                                }
                            }
                        }
                        // As in the first group, the box colour is reset on every path through the
                        // open-port branch.
                        textBox_force_current_value_interface.BackColor = SystemColors.Window;
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        
                        MultiReadFlag = false;
                        timer1.Start();
                        button_force_current_start_interface.Enabled = true;
                        button_force_current_stop_interface.Enabled = true;
                    }
                    // Only the colour refresh runs after the port branch; the page lock keeps
                    // whatever state the branches left.
                    buttonColorChangeFunction(3);
                }));
            });
        }

        #endregion

        #region ff_Forced current damping

        /// <summary>
        /// The damping upload button reads the forced-current damping value.
        /// </summary>
        private void button_forced_current_damping_upload_Click(object sender, EventArgs e)
        {
            button_forced_current_damping_upload_sendFunction();
        }

        /// <summary>
        /// Reads the forced-current damping setting with one HART read, CMD175. Both the upload
        /// button and button_forced_current_damping_down are disabled during the read.
        /// </summary>
        private void button_forced_current_damping_upload_sendFunction()
        {
            Task task = Task.Run(() =>
            {
                this.Invoke(new EventHandler(delegate
                {
                    buttonPageChooseEnableFunction(false);

                    if (serialConnect.COM.IsOpen)
                    {
                        button_forced_current_damping_upload.Enabled = false;
                        button_forced_current_damping_down.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Read system data!");

                        if (com_port_flag == 1)
                        {
                            // One read, so SEND_CMD_CNT is 1 and the bar sequence is Display,
                            // CMD175, Display, 500 ms, NotDisplay.
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_ReadFunction_CMD175();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_forced_current_damping_upload.Enabled = true;
                        button_forced_current_damping_down.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// Writes the forced-current damping setting with HART write CMD176. The work is inline in
        /// the click handler rather than in a separate send method. No float check runs before the
        /// write.
        /// </summary>
        private void button_forced_current_damping_download_Click(object sender, EventArgs e)
        {
            Task task = Task.Run(() =>
            {
                // The delegate names its sender and event arguments as c and k but never uses
                // them; it behaves like the parameterless delegates elsewhere.
                this.Invoke(new EventHandler(delegate (object c, EventArgs k)
                {
                    buttonPageChooseEnableFunction(false);

                    if (serialConnect.COM.IsOpen)
                    {
                        // Only the download button is disabled during the write; the damping
                        // upload button stays enabled.
                        button_forced_current_damping_down.Enabled = false;
                        timer1.Stop();
                        serialconnect.delay_ms(DELAY_500);
                        MultiReadFlag = true;

                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");
                        serialconnect.LogRecordFunction("Set basic setup data!");

                        if (com_port_flag == 1)
                        {
                            SEND_CMD_CNT = 1;
                            SEND_CMD_index = 0;
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            Hart_WriteFunction_CMD176();

                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.Display);
                            serialconnect.delay_ms(DELAY_500);
                            progressBarDisplay(SEND_CMD_CNT, SEND_CMD_index, DisplayStatus.NotDisplay);
                        }
                        serialconnect.LogRecordFunction("---------------------------------------------------------------------------------");

                        MultiReadFlag = false;
                        timer1.Start();
                        button_forced_current_damping_down.Enabled = true;
                    }

                    buttonPageChooseEnableFunction(true);
                    buttonColorChangeFunction(3);
                }));
            });
        }

        /// <summary>
        /// Enables or disables the interface group's calibration box,
        /// groupBox_current_calibration_position, together with the damping box that it shares with
        /// statusChangeFunctionGuide.
        /// </summary>
        private void statusChangeFunctionGuide_Interface(bool status)
        {
            groupBox_current_calibration_position.Enabled = status;
            groupBox_forced_current_damping.Enabled = status;
        }

        #endregion

        #endregion
    }
}
