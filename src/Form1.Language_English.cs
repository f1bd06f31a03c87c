/*
 * Switches the main form's interface to English and saves that choice so it persists. The method
 * runs straight through in one pass: it ticks the English language button, stores the language
 * name in the running parameters and in the saved user settings, then overwrites the captions of
 * menu buttons, labels, group boxes and tab pages with fixed English text. Each option combo box
 * is rebuilt from a fresh English array while its selected index is carried across the rebuild.
 * Some captions and lists depend on shared state read at call time: whether the serial port is
 * open, the selected application type, the device's stored application mode, radar_type_flag and
 * the active user level. All of this touches WinForms controls, so it has to run on the form's UI
 * thread.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Windows.Forms;

namespace TorvoLor
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Switches every visible caption to English, refills the option lists with English entries
        /// and saves the language choice. Each refilled combo box keeps the entry it showed before;
        /// only a box with no selection starts on a fixed default entry.
        /// </summary>
        private void Language_english_display()
        {
            // Both buttons are set explicitly, so only the English one shows as checked whichever
            // was checked before.
            this.button_languageChinese.Checked = false;
            this.button_languageEnglish.Checked = true;
            // The same language name goes into the static RunningParameter field for the current
            // session and into the settings object. Language can be assigned here, so it is a
            // user-scoped setting.
            RunningParameter.LaguageName = "英语";
            Properties.Settings.Default.Language = "英语";
            // Save writes the user settings to disk on every call, so the English choice is what
            // the settings hold on the next start.
            Properties.Settings.Default.Save();
            // Captions for the top menu and its submenu entries; these are plain assignments that
            // do not depend on any state.
            this.button_file.Text = "File";
            this.button_userChoose.Text = "User";
            this.button_quit.Text = "Quit";
            this.button_setting.Text = "Setting";
            this.button_device.Text = "Device";
            this.button_changeLanguage.Text = "Language";
            this.button_changeUnit.Text = "Unit";
            this.button_Unit_m.Text = "m";
            this.button_Unit_ft.Text = "ft";
            this.Button_restore.Text = "Restore";
            this.Button_Unlock.Text = "Unlock";
            this.button_lines.Text = "Linearization";
            this.button_lines_enable.Text = "Enable";
            this.button_lines_disable.Text = "Disable";
            this.Button_port.Text = "Port";
            this.button_rs485_enable.Text = "RS485";
            this.button_hart_enable.Text = "HART";
            this.button_help.Text = "Help";
            this.button_about.Text = "About";
            // Only the three known Chinese user-level captions are translated. Any other text,
            // including an English caption from an earlier call, matches no case and is left as it
            // is, so calling this method twice does no harm. For example, "工程师" becomes
            // "Engineer".
            switch (this.label_userDisplayName.Text)
            {
                case "用户":
                    this.label_userDisplayName.Text = "User";
                    break;
                case "工程师":
                    this.label_userDisplayName.Text = "Engineer";
                    break;
                case "专家":
                    this.label_userDisplayName.Text = "Master";
                    break;
            }
            // Captions for the ten section buttons down the side of the form.
            this.button1_quickSet.Text = "Quick Setup";
            this.button2_basicSet.Text = "Basic Setup";
            this.button3_System.Text = "System";
            this.button4_linearization.Text = "Linearization";
            this.button5_communication.Text = "Communication";
            this.button6_security.Text = "Security";
            this.button7_diagnosis.Text = "Diagnostics";
            this.button8_info.Text = "Info";
            this.button9_externVariable.Text = "Extern Variable";
            this.button10_messageRecord.Text = "Message record";
            // The caption follows the port state at the moment of the call. While the port is
            // open, both buttons read "Disconnect". A later connect or disconnect is not reflected
            // here; only code that changes the connection can relabel the buttons again.
            if (!serialConnect.COM.IsOpen)
            {
                this.Button_Autoconnect.Text = "Autoconnect";
                this.Button_connect.Text = "Connect";
            }
            else
            {
                this.Button_Autoconnect.Text = "Disconnect";
                this.Button_connect.Text = "Disconnect";
            }
            // Captions for the live reading fields shown next to the measured values.
            this.Label_distance.Text = "Distance:";
            this.Label_level.Text = "Level:";
            this.Label_percent.Text = "Percent:";
            this.Label_current.Text = "Current:";
            this.Label_response.Text = "Reponse:";
            this.Label_status.Text = "Status:";
            // This reads the application type selection before the combo box is refilled further
            // down, where the same index is restored. With the list used later, index 6 is
            // "Application 6" and index 7 is "Application 7".
            if (comboBox_application_type_value.SelectedIndex == 6)
            {
                // Index 6 and every index other than 7, including -1 for no selection, give the
                // same two interface captions. Only index 7 switches both labels to
                // reference-distance wording.
                label_status_1.Text = "Interface distance:";
                label_status_2.Text = "Interface level:";
            }
            else if (comboBox_application_type_value.SelectedIndex==7)
            {
                label_status_1.Text = "First reference distance:";
                label_status_2.Text = "Second reference distance:";
            }
            else
            {
                label_status_1.Text = "Interface distance:";
                label_status_2.Text = "Interface level:";
            }
            // These four interface captions are fixed; the application type does not change them.
            label_status_3.Text = "Interface percent:";
            label_status_4.Text = "Interface current:";
            label_status_5.Text = "Interface thickness:";
            label_status_6.Text = "Top dielectric constant:";
            // Captions for the device information group, followed by its upload and download
            // buttons.
            this.label_dateofmanufacture.Text = "Date of manufacture";
            this.label_serialnumber.Text = "Serial number";
            this.label_instrumentmodel.Text = "Instrument type";
            this.label_instrumenttag.Text = "Instrument tag";
            this.label_softwareversion.Text = "Software version";
            this.button_groupbox8_upload.Text = "Upload";
            this.button_groupbox8_download.Text = "Download";
            this.groupBox8_1_info.Text = "Info.";
            // Controls of the message record page: the entry number label and the clear, paging
            // and refresh buttons.
            this.label_clearnumber.Text = "Number";
            this.button_groupbox7_clear.Text = "Clear";
            this.button_groupbox7_clearall.Text = "Clear All";
            this.button_groupbox7_perpage.Text = "Pre page";
            this.button_groupbox7_nextpage.Text = "Next page";
            this.button_groupbox7_refresh.Text = "Refresh";
            // From here on the captions belong to the echo and compensation view: pre- and
            // post-calibration distances for the trigger echo and the three reference echoes, then
            // the level echo and compensated reference points.
            this.button_switch_echo.Text = "Switch";
            this.groupBox_distance_after_compensation.Text = "Distance of compensation";
            this.label_distance_before_calibration_trigger.Text = "Distance of trigger echo";
            this.label_distance_after_calibration_trigger.Text = "Final distance of trigger echo";
            this.label_distance_before_calibration_1.Text = "Distance of first reference echo";
            this.label_distance_after_calibration_1.Text = "Final distance of first reference echo";
            this.label_distance_before_calibration_2.Text = "Distance of second reference echo";
            this.label_distance_after_calibration_2.Text = "Final distance of second reference echo";
            this.label_distance_before_calibration_3.Text = "Distance of third reference echo";
            this.label_distance_after_calibration_3.Text = "Final distance of third reference echo";
            this.label_distance_before_compensation_positon.Text = "Distance of level echo";
            this.label_distance_after_compensation_position.Text = "Final distance of level echo";
            this.label_distance_after_compensation_1.Text = "Compensated distance of reference point 1";
            this.label_distance_after_compensation_2.Text = "Compensated distance of reference point 2";
            this.label_distance_after_compensation_3.Text = "Compensated distance of reference point 3";
            // All eight calibration text boxes share the x coordinate 290, and their y steps by 30
            // from 74. Box k, counting from 0, sits at y = 74 + 30k; for example, k = 3 gives 164.
            // The positions are absolute within the parent control and are set again on every
            // call, so switching languages repeatedly does not move the boxes further.
            int wide = 290;
            this.textBox_distance_before_calibration_trigger_value.Location = new Point(wide, 74);
            this.textBox_distance_after_calibration_trigger.Location = new Point(wide, 104);
            this.textBox_distance_before_calibration_1.Location = new Point(wide, 134);
            this.textBox_distance_after_calibration_1.Location = new Point(wide, 164);
            this.textBox_distance_before_calibration_2.Location = new Point(wide, 194);
            this.textBox_distance_after_calibration_2.Location = new Point(wide, 224);
            this.textBox_distance_before_calibration_3.Location = new Point(wide, 254);
            this.textBox_distance_after_calibration_3.Location = new Point(wide, 284);


            // The second column sits at x 890. The first box is at y 75 and the next four run from
            // 104 to 194 in steps of 30.
            this.textBox_distance_before_compensation_positon.Location = new Point(890, 75);
            this.textBox_distance_after_compensation_position.Location = new Point(890, 104);
            this.textBox_distance_after_compensation_1.Location = new Point(890, 134);
            this.textBox_distance_after_compensation_2.Location = new Point(890, 164);
            this.textBox_distance_after_compensation_3.Location = new Point(890, 194);
            // Captions for the switch and upload buttons of the echo view.
            this.button_switch_performance.Text = "Switch";
            this.button_Echo_upload.Text = "Upload";
            // Linearization page: two actual/measured caption pairs, then the upload, download and
            // clear buttons.
            this.label_realMeasure1.Text = "Actual";
            this.label_realMeasure2.Text = "Actual";
            this.label_measure1.Text = "Measured";
            this.label_measure2.Text = "Measured";
            this.button_groupbox4_upload.Text = "Upload";
            this.button_groupbox4_download.Text = "Download";
            this.button_groupbox4_clearall.Text = "Clear";
            this.label5.Text = "Notice";
            // The notice box is given its text outright, so anything typed into it before is
            // replaced.
            this.textBox_NoticeContent.Text = "The distance measured in the first group must be the smallest of all groups and the measurements in the latter group must be greater than those in the former group.";
            // Security page, echo-lost group: caption, then the action list rebuilt below.
            this.groupBox6_1_echolostsetting.Text = "Echo Lost Setup";
            this.label_echolostaction.Text = "Output echo lost";
            // choose4 serves as a scratch index that each list block below sets again before using
            // it. Only the two application combo boxes near the end share one captured value.
            string[] value4;
            int choose4;
            // The current selection is captured before the list is rebuilt; a box with no
            // selection starts on entry 0. Setting SelectedIndex to 0 requires that the list
            // already holds at least one entry. On an empty list, this line throws
            // ArgumentOutOfRangeException before the refill below runs. The same applies to every
            // "if (... SelectedIndex < 0)" line in this method.
            if (this.comboBox_echolostaction_value.SelectedIndex < 0) this.comboBox_echolostaction_value.SelectedIndex = 0;
            choose4 = comboBox_echolostaction_value.SelectedIndex;
            // The captured index must be smaller than the new array's length, four here; a larger
            // index makes value4[choose4] throw IndexOutOfRangeException. For example, with
            // "Trend" (index 2) shown before, the box shows value4[2], "Trend", afterwards.
            value4 = new string[] { "Hold", "Assign", "Trend", "Alarm" };
            // Items.Clear() also clears the selection, so the captured index is put back by setting
            // Text to the new entry at that index.
            comboBox_echolostaction_value.Items.Clear();
            comboBox_echolostaction_value.Items.AddRange(value4);
            // The entries are all different, so matching by Text lands on exactly index choose4.
            comboBox_echolostaction_value.Text = value4[choose4];
            // Captions for the assign-distance field and its download button, then the jump setup
            // group.
            this.label_assigndistance.Text = "Assign distance";
            this.button_groupbox6_1_assigndistance.Text = "Download";
            this.groupBox6_3_jumpsetting.Text = "Jump Setup";
            this.label_methordofjump.Text = "Jump mode";
            // The same capture, clear and restore pattern is used with four jump methods. A box
            // with no selection ends up on "Direct".
            if (comboBox_jumpmethod_value.SelectedIndex < 0) comboBox_jumpmethod_value.SelectedIndex = 0;
            choose4 = comboBox_jumpmethod_value.SelectedIndex;
            string[] value9 = new string[] { "Direct", "Delay", "Speed", "Trend" };
            comboBox_jumpmethod_value.Items.Clear();
            comboBox_jumpmethod_value.Items.AddRange(value9);
            comboBox_jumpmethod_value.Text = value9[choose4];
            // Labels for the three jump parameters and the download button that sends them.
            this.label_gapdistance.Text = "Jump distance";
            this.label_waitingtime.Text = "Wait time";
            this.label_speed.Text = "Jump speed";
            this.button_groupbox6_3_speed.Text = "Download";
            // Current output group on the security page, with the alarm and boot current lists
            // that follow.
            this.groupBox6_2_currentoutput.Text = "Current Output";
            this.label_currentdirection.Text = "Current direction";
            this.label_alarmoutput.Text = "Alarm output";
            // The alarm and boot current lists on this page hold the same four entries. Index 1 is
            // "3.5mA" and index 3 is "22mA".
            if (comboBox_alarmoutput_value.SelectedIndex < 0) comboBox_alarmoutput_value.SelectedIndex = 0;
            choose4 = comboBox_alarmoutput_value.SelectedIndex;
            string[] value10;
            value10 = new string[] { "Hold", "3.5mA", "20.5mA", "22mA" };
            comboBox_alarmoutput_value.Items.Clear();
            comboBox_alarmoutput_value.Items.AddRange(value10);
            // The selection is restored by index instead of by Text; either way the captured
            // entry is shown.
            comboBox_alarmoutput_value.SelectedIndex = choose4;
            this.label_bootcurrent.Text = "Boot current";
            // Boot current uses the same four-entry list and the same index-based restore as the
            // alarm output just above.
            if (comboBox_bootcurrent_value.SelectedIndex < 0) comboBox_bootcurrent_value.SelectedIndex = 0;
            choose4 = comboBox_bootcurrent_value.SelectedIndex;
            string[] value11;
            value11 = new string[] { "Hold", "3.5mA", "20.5mA", "22mA" };
            comboBox_bootcurrent_value.Items.Clear();
            comboBox_bootcurrent_value.Items.AddRange(value11);
            comboBox_bootcurrent_value.SelectedIndex = choose4;
            this.button_groupbox6_2_bootcurrent.Text = "Download";
            // Upload button for the whole security page, then the guided-wave level echo-lost
            // group.
            this.button_groupbox6_dataupdate.Text = "Upload";
            this.groupBox_wave_loss_setting.Text = "Level lost echo setup";
            this.label_wave_loss_operation.Text = "Echo lost action";
            // The condition reads the device's stored application mode, not the application combo
            // boxes that are rebuilt further down. The reset sets SelectedIndex on the list as it
            // stands before the rebuild.
            if (comboBox_echolostaction_value_guide.SelectedIndex < 0 || (hart.data_guide.base_set.application_mode != 6 && comboBox_echolostaction_value_guide.SelectedIndex > 5)) comboBox_echolostaction_value_guide.SelectedIndex = 0;
            choose4 = comboBox_echolostaction_value_guide.SelectedIndex;
            string[] value12;
            string[] value13;
            // Application mode 6 gets a seventh entry, "Output interface". The first six entries
            // keep the same positions in both branches, so index 0 to 5 mean the same thing in
            // either list; outside mode 6 a captured index 6 falls back to entry 0 above.
            if (hart.data_guide.base_set.application_mode == 6)
            {
                value12 = new string[] { "Hold", "Assign", "Output empty", "Output full", "Trend", "Alarm", "Output interface" };
                comboBox_echolostaction_value_guide.Items.Clear();
                comboBox_echolostaction_value_guide.Items.AddRange(value12);
                comboBox_echolostaction_value_guide.Text = value12[choose4];
            }
            else
            {
                value13 = new string[] { "Hold", "Assign", "Output empty", "Output full", "Trend", "Alarm" };
                comboBox_echolostaction_value_guide.Items.Clear();
                comboBox_echolostaction_value_guide.Items.AddRange(value13);
                comboBox_echolostaction_value_guide.Text = value13[choose4];
            }
            // Assign-distance caption and download button for the level echo-lost settings.
            this.label_specify_distance.Text = "Assign distance";
            this.button_wave_loss_download.Text = "Download";

            // This level jump list differs from the one on the security page only in the third
            // entry, "With speed" instead of "Speed". The positions match, so index 2 means the
            // same choice in both.
            this.groupBox_jump_Settings.Text = "Level jump setup";
            this.label_jump_mode.Text = "Method of jump";
            if (comboBox_jumpmethod_value_guide.SelectedIndex < 0) comboBox_jumpmethod_value_guide.SelectedIndex = 0;
            choose4 = comboBox_jumpmethod_value_guide.SelectedIndex;
            string[] value14 = new string[] { "Direct", "Delay", "With speed", "Trend" };
            comboBox_jumpmethod_value_guide.Items.Clear();
            comboBox_jumpmethod_value_guide.Items.AddRange(value14);
            comboBox_jumpmethod_value_guide.Text = value14[choose4];
            this.label_jump_distance.Text = "Jump distance";
            this.label_waiting_time.Text = "Waiting time";
            this.label_jump_speed.Text = "Feeding speed";
            this.button_jump_settings.Text = "Download";

            // Unlike the level box, the interface echo-lost list never gets the seventh entry. A
            // captured index must therefore stay below 6 for value15[choose4] to succeed.
            this.groupBox_wave_loss_setting_interface.Text = "Interface lost echo setup";
            this.label_wave_loss_operation_interface.Text = "Echo lost action";
            if (comboBox_echolostaction_value_guide_interface.SelectedIndex < 0) comboBox_echolostaction_value_guide_interface.SelectedIndex = 0;
            choose4 = comboBox_echolostaction_value_guide_interface.SelectedIndex;
            string[] value15;
            value15 = new string[] { "Hold", "Assign", "Output empty", "Output full", "Trend", "Alarm" };
            comboBox_echolostaction_value_guide_interface.Items.Clear();
            comboBox_echolostaction_value_guide_interface.Items.AddRange(value15);
            comboBox_echolostaction_value_guide_interface.Text = value15[choose4];
            this.label_specify_distance_interface.Text = "Assign distance";
            this.button_wave_loss_download_interface.Text = "Download";


            // Interface jump setup reuses the four entries of the level jump list, so indexes
            // carry the same meaning in both.
            this.groupBox_jump_Settings_interface.Text = "Interface jump setup";
            this.label_jump_mode_interface.Text = "Method of jump";
            if (comboBox_jumpmethod_value_guide_interface.SelectedIndex < 0) comboBox_jumpmethod_value_guide_interface.SelectedIndex = 0;
            choose4 = comboBox_jumpmethod_value_guide_interface.SelectedIndex;
            string[] value16 = new string[] { "Direct", "Delay", "With speed", "Trend" };
            comboBox_jumpmethod_value_guide_interface.Items.Clear();
            comboBox_jumpmethod_value_guide_interface.Items.AddRange(value16);
            comboBox_jumpmethod_value_guide_interface.Text = value16[choose4];
            this.label_jump_distance_interface.Text = "Jump distance";
            this.label_waiting_time_interface.Text = "Waiting time";
            this.label_jump_speed_interface.Text = "Feeding speed";
            this.button_jump_settings_interface.Text = "Download";





            // The guided current lists have seven entries and differ from the four-entry lists on
            // the security page. Index 1 is "3.5mA" in both, but index 2 is "4mA" here and
            // "20.5mA" there, so one index stands for different currents on the two pages.
            this.groupBox_current_output.Text = "Current output";
            this.label_current_direction.Text = "Current direction";
            this.label_warning_current.Text = "Alarm output";
            if (comboBox_alarmoutput_value_guide.SelectedIndex < 0) comboBox_alarmoutput_value_guide.SelectedIndex = 0;
            choose4 = comboBox_alarmoutput_value_guide.SelectedIndex;
            string[] value17;
            value17 = new string[] { "Unchange", "3.5mA", "4mA", "12mA", "20mA", "20.5mA", "22mA" };
            comboBox_alarmoutput_value_guide.Items.Clear();
            comboBox_alarmoutput_value_guide.Items.AddRange(value17);
            comboBox_alarmoutput_value_guide.Text = value17[choose4];
            this.label_starting_current.Text = "Boot current";
            // Boot current on the guided page uses the same seven entries as the alarm list above
            // it.
            if (comboBox_bootcurrent_value_guide.SelectedIndex < 0) comboBox_bootcurrent_value_guide.SelectedIndex = 0;
            choose4 = comboBox_bootcurrent_value_guide.SelectedIndex;
            string[] value18;
            value18 = new string[] { "Unchange", "3.5mA", "4mA", "12mA", "20mA", "20.5mA", "22mA" };
            comboBox_bootcurrent_value_guide.Items.Clear();
            comboBox_bootcurrent_value_guide.Items.AddRange(value18);
            comboBox_bootcurrent_value_guide.Text = value18[choose4];
            // Labels for the current limits and the download button of the current output group.
            this.label_maximum_current.Text = "Max current";
            this.label_minimum_current.Text = "Min current";
            this.button_current_output_download.Text = "Download";

            // Communication page: address, HART and serial port captions, then the HART enable
            // list.
            this.button_security_setting.Text = "Upload";
            this.label_address.Text = "RS485 address";
            this.label_method.Text = "HART address";
            this.label_HartCom.Text = "Enable hart";
            this.label_Manufacturer_code.Text = "Manufacturer code";
            this.label_Extende_device_type_code.Text = "Extende device type code";
            this.label_selectBaud.Text = "BaudR";
            this.label_selectParity.Text = "Parity";
            if (comboBox_hartcom_value.SelectedIndex < 0) comboBox_hartcom_value.SelectedIndex = 0;
            choose4 = comboBox_hartcom_value.SelectedIndex;
            string[] value19;
            // Index 0 is "Yes", the entry a box with no selection starts on.
            value19 = new string[] { "Yes", "No" };
            comboBox_hartcom_value.Items.Clear();
            comboBox_hartcom_value.Items.AddRange(value19);
            comboBox_hartcom_value.Text = value19[choose4];
            // Upload and download buttons and the group caption of the communication page.
            this.button_groupbox5_upload.Text = "Upload";
            this.button_groupbox5_download.Text = "Download";
            this.groupBox5_1_communication.Text = "Communication";
            this.groupBox2_1_datamessage.Text = "Data Message";
            // Basic setup page: data message captions and buttons for the standard parameters.
            this.label_damping.Text = "Damping";
            this.label_dielectricconstant.Text = "Dielectric constant";
            this.label_maxdeadzone.Text = "Max. dead zone";
            this.label_mindeadzone.Text = "Min. dead zone";
            this.label_changespeed.Text = "Change speed";
            this.label_falseechoinc.Text = "False echo increase";
            this.button_groupbox2_upload.Text = "Upload";
            this.button_groupbox2_download.Text = "Download";
            // Guided-wave counterpart of the data message group, including the dielectric constant
            // options and medium labels.
            this.groupBox_Customize23.Text = "Data Message";
            this.label_damping_guide.Text = "Damping";
            this.label_sec_damping.Text = "Interface damping";
            this.label_maxdeadzone_guide.Text = "Max.dead zone";
            this.label_mindeadzone_guide.Text = "Min.dead zone";
            this.label_changespeed_guide.Text = "Change speed";
            this.label_magnification_guide.Text = "Gain";
            this.label_application_mode.Text = "Application";
            this.label_dielectricconstant_guide.Text = "Dielectric constant";
            this.radioButton_dielectricconstant_set.Text = "Top dielectric constant";
            this.radioButton_dielectricconstant_cal.Text = "Actual interface distance";
            this.label353.Text = "Type of medium";
            this.label354.Text = "Air dielectric constant";
            // The gain list counts down: index i shows "Level (6 - i)". For example, index 2 shows
            // "Level 4", and a box with no selection ends up on "Level 6".
            if (comboBox_magnification_guide_value.SelectedIndex < 0) comboBox_magnification_guide_value.SelectedIndex = 0;
            choose4 = comboBox_magnification_guide_value.SelectedIndex;
            string[] value20;
            value20 = new string[] { "Level 6", "Level 5", "Level 4", "Level 3", "Level 2", "Level 1" };
            comboBox_magnification_guide_value.Items.Clear();
            comboBox_magnification_guide_value.Items.AddRange(value20);
            comboBox_magnification_guide_value.Text = value20[choose4];
            // Upload and download buttons of the guided data message group.
            this.button_groupbox2_2_upload.Text = "Upload";
            this.button_groupbox2_2_download.Text = "Download";
            // Echo curve page, with the start/stop button translated below.
            this.groupBox1_1_echocurve.Text = "Echo Curve";
            // Only the two Chinese captions are mapped. A button that already reads "Start" or
            // "Stop" keeps its text.
            if (this.button_groupbox1_1_refresh.Text == "开始")
            {
                this.button_groupbox1_1_refresh.Text = "Start";
            }
            else if (this.button_groupbox1_1_refresh.Text == "停止")
            {
                this.button_groupbox1_1_refresh.Text = "Stop";
            }
            // Range and display labels and the upload/download buttons of the echo curve group.
            this.label_adjustmentmin.Text = "Min.0%";
            this.label_adjustmentmax.Text = "Max.100%";
            this.button_groupbox1_1_upload.Text = "Upload";
            this.button_groupbox1_1_download.Text = "Download";
            this.label_amplitude.Text = "Amplitude";
            this.label_resolution.Text = "Resolution";
            // Here the earlier selection is thrown away rather than captured: the chained
            // assignment sets both SelectedIndex and choose4 to 0. The box therefore always comes
            // back on its first entry, and it must hold at least one entry before this line runs.
            comboBox_axisposition_value.SelectedIndex = choose4 = 0;
            string[] value21;
            value21 = new string[] { "New", "Modify false echo", "Threshold", "Display range", "Display default" };
            comboBox_axisposition_value.Items.Clear();
            comboBox_axisposition_value.Items.AddRange(value21);
            comboBox_axisposition_value.Text = value21[choose4];
            // When radar_type_flag is 1, the five-entry list just built is replaced at once by
            // seven curve-editing entries and the box selects "New curve". For any other flag
            // value, the five-entry list from above stays, showing "New".
            string[] value22;
            if (radar_type_flag == 1)
            {
                value22 = new string[] { "New curve", "Add curve", "Add line", "Delete curve", "Threshold", "Display range", "Display default" };
                comboBox_axisposition_value.Items.Clear();
                comboBox_axisposition_value.Items.AddRange(value22);
                comboBox_axisposition_value.SelectedIndex = 0;
            }
            // Axis position and false echo captions, then the guided wave parameter group.
            this.groupBox1_1_axisposition.Text = "Axis Position";
            this.checkBox_modifyechoCurve.Text = "Modify false echo";
            this.button_groupbox1_2_modify.Text = "Modify";
            // Guided wave parameter captions, including the interface range limits and the group's
            // upload/download buttons.
            this.groupBox1_2_guide.Text = "Guided wave parameters";
            this.textBox_appication_type.Text = "Application";
            this.label_cable_length.Text = "Cable length";
            this.label_interface_min.Text = "Min.0% of interface";
            this.label_interface_max.Text = "Max.100% of interface";
            this.button_groupbox1_2_upload.Text = "Upload";
            this.button_groupbox1_2_download.Text = "Download";

            // Both application combo boxes are filled from the same array and show the index
            // captured from the first box (0, "Standard", if it had none). The array has nine
            // entries, "Standard" at 0 through "Test" at 8, so index 6 and 7 checked earlier
            // correspond to "Application 6" and "Application 7".
            if (comboBox_application_type_value.SelectedIndex < 0) comboBox_application_type_value.SelectedIndex = 0;
            choose4 = comboBox_application_type_value.SelectedIndex;
            string[] value23 = new string[] { "Standard", "Application 1","Application 2","Application 3","Application 4", "Application 5","Application 6", "Application 7","Test" };
            comboBox_application_type_value.Items.Clear();
            comboBox_application_type_value.Items.AddRange(value23);
            comboBox_application_type_value.Text = value23[choose4];
            // No SelectedIndex is set on this box before it is cleared, so it can be empty here
            // without throwing. Setting Text then selects the captured entry.
            comboBox_application_mode_value.Items.Clear();
            comboBox_application_mode_value.Items.AddRange(value23);
            comboBox_application_mode_value.Text = value23[choose4];
            // System page, wave parameters group: logic select list and echo evaluation captions.
            this.groupBox3_1_waveparams.Text = "Wave Parameters";

            // Four entries; a box with no selection ends up on "Largest".
            if (comboBox_logicselect_value.SelectedIndex < 0) comboBox_logicselect_value.SelectedIndex = 0;
            choose4 = comboBox_logicselect_value.SelectedIndex;
            string[] value24 = new string[] { "Largest", "First", "Succession", "Resolution" };
            comboBox_logicselect_value.Items.Clear();
            comboBox_logicselect_value.Items.AddRange(value24);
            comboBox_logicselect_value.Text = value24[choose4];
            // Labels of the remaining wave logic fields and the group's buttons.
            this.label_logicselect.Text = "Logic select";
            this.label_superiority.Text = "Superiority";
            this.label_confirmtime.Text = "Confirm time";
            this.label_minresolution.Text = "Min. resolution";
            this.label_following.Text = "Following";
            this.button_groupbox3_1_upload.Text = "Upload";
            this.button_groupbox3_1_download.Text = "Download";
            // Current calibration group: both calibrate buttons get the same caption, then the
            // simulation start and stop buttons.
            this.groupBox3_2_currentCal.Text = "Current Calibration";
            this.button_groupbox3_2_calibrate.Text = "Calibration";
            this.button_groupbox3_2_calibrate_20mA.Text = "Calibration";
            this.label_simulation.Text = "Simulation";
            this.button_simulation_start.Text = "Start";
            this.button_simulation_stop.Text = "Stop";
            // Distance coefficient and distance calibration captions for the system page.
            this.groupBox3_3_diatancecoeff.Text = "Distance Coefficient";
            this.label_zero.Text = "Zero";
            this.label_scale.Text = "Scale";
            this.button_groupbox3_3_upload.Text = "Upload";
            this.button_groupbox3_3_download.Text = "Download";
            this.groupBox3_4_distancecalibration.Text = "Distance Calibration";
            this.label_distancecalibration_real.Text = "Actual";
            this.label_distancecalibration_measure.Text = "Measured";
            this.button_groupbox3_4_calibration.Text = "Calibration";

            // Only the first tab page is renamed outside the user-level check below, so this line
            // needs the tab control to hold at least one page.
            this.tabControl3_system.TabPages[0].Text = "Wave logic";
            // Echo judgement group on the guided system tab.
            this.groupBox_Customize2.Text = "Echo judgement";
            this.label_logicselect_guide.Text = "Logic select";
            // Unlike most lists here, this one starts on index 3, "Resolution", when it has no
            // selection. Then the box must already hold at least four entries, or setting the
            // index throws.
            if (comboBox_logicselect_value_guide.SelectedIndex < 0) comboBox_logicselect_value_guide.SelectedIndex = 3;
            choose4 = comboBox_logicselect_value_guide.SelectedIndex;
            // Same positions as the wave logic list above, with "Front first" in place of "First".
            string[] value27 = new string[] { "Largest", "Front first", "Succession", "Resolution" };
            comboBox_logicselect_value_guide.Items.Clear();
            comboBox_logicselect_value_guide.Items.AddRange(value27);
            comboBox_logicselect_value_guide.Text = value27[choose4];
            // Labels of the amplitude and resolution limits used in echo judgement.
            this.label_following_guide.Text = "Following";
            this.label_superiority_guide.Text = "Superiority";
            this.label_confirmtime_guide.Text = "Confirm time";
            this.label_amplitude_upper.Text = "Max amplitude";
            this.label_amplitude_lower.Text = "Min amplitude";
            this.label_maxresolution_guide.Text = "Max Resolution";
            this.label_minresolution_guide.Text = "Min Resolution";
            this.label_front_max_resolution.Text = "Max resolution 1";
            this.label_front_min_resolution.Text = "Min resolution 1";

            // Two entries: index 0 is the back edge and index 1 the front edge.
            this.label_resolution_selection.Text = "Resolution select";
            if (comboBox_resolution_selection_value.SelectedIndex < 0) comboBox_resolution_selection_value.SelectedIndex = 0;
            choose4 = comboBox_resolution_selection_value.SelectedIndex;
            string[] value28 = new string[] { "Back edge", "Front edge" };
            comboBox_resolution_selection_value.Items.Clear();
            comboBox_resolution_selection_value.Items.AddRange(value28);
            comboBox_resolution_selection_value.Text = value28[choose4];

            // Width limits, then the echo number list.
            this.label_max_with.Text = "Max width";
            this.label_min_with.Text = "Min width";
            this.label_echo_number.Text = "Echo number";
            // The entries are the digits 2 to 5, so index i shows an echo count of i + 2. For
            // example, index 1 shows "3"; a box with no selection shows "2".
            if (comboBox_echo_number_value.SelectedIndex < 0) comboBox_echo_number_value.SelectedIndex = 0;
            choose4 = comboBox_echo_number_value.SelectedIndex;
            string[] value29 = new string[] { "2", "3", "4", "5" };
            comboBox_echo_number_value.Items.Clear();
            comboBox_echo_number_value.Items.AddRange(value29);
            comboBox_echo_number_value.Text = value29[choose4];

            // Two entries; a box with no selection ends up on "Amplitude".
            this.label_front_back.Text = "Foremost select";
            if (comboBox_front_back_value.SelectedIndex < 0) comboBox_front_back_value.SelectedIndex = 0;
            choose4 = comboBox_front_back_value.SelectedIndex;
            string[] value30 = new string[] { "Amplitude", "Resolution" };
            comboBox_front_back_value.Items.Clear();
            comboBox_front_back_value.Items.AddRange(value30);
            comboBox_front_back_value.Text = value30[choose4];
            // Variable caption, then five position groups that share the same three captions.
            this.label5_variable_one.Text = "Variable 1";

            // Each echo position group (trigger, three references, level) gets start, end and
            // normal position captions.
            this.groupBox_trigger_echo_position.Text = "Trigger echo position";
            this.label_start_position_trigger.Text = "Start position";
            this.label_end_position_trigger.Text = "End position";
            this.label_normal_position_trigger.Text = "Normal position";

            this.groupBox_first_reference_echo.Text = "First REF position";
            this.label_start_position_first.Text = "Start position";
            this.label_end_position_first.Text = "End position";
            this.label_normal_position_first.Text = "Normal position";

            this.groupBox_second_reference_echo.Text = "Second REF position";
            this.label_start_position_second.Text = "Start position";
            this.label_end_position_second.Text = "End position";
            this.label_normal_position_second.Text = "Normal position";

            this.groupBox_third_reference_echo.Text = "Third REF position";
            this.label_start_position_third.Text = "Start position";
            this.label_end_position_third.Text = "End position";
            this.label_normal_position_third.Text = "Normal position";

            this.groupBox_object_echo_position.Text = "Level echo position";
            this.label_start_position_object.Text = "Start position";
            this.label_end_position_object.Text = "End position";
            this.label_normal_position_object.Text = "Normal position";

            // Upload and download buttons for the whole echo judgement tab.
            this.button_echo_judgement_upload.Text = "Upload";
            this.button_echo_judgement_download.Text = "Download";

            // When currentActiveUser is USER, the tail, coefficient, compensation, current and
            // distance calibration captions are not translated here, and those tabs keep their
            // earlier text. This block also needs tabControl3_system to have at least six pages,
            // or the TabPages indexer throws.
            if (runningParameter.currentActiveUser != RunningParameter.User.USER)
            {
                this.tabControl3_system.TabPages[1].Text = "Tail setup";
                this.groupBox_Customize3.Text = "Tail setup";
                this.label_tail_control.Text = "Tail control";
                if (comboBox_tail_control_value.SelectedIndex < 0) comboBox_tail_control_value.SelectedIndex = 0;
                choose4 = comboBox_tail_control_value.SelectedIndex;
                // Six tail-control entries, from "Unuse" at index 0 to "Auxiliary calc" at index
                // 5.
                string[] value31 = new string[] { "Unuse", "Force judge empty", "Judge empty", "Judge full", "Judge empty-full", "Auxiliary calc" };
                comboBox_tail_control_value.Items.Clear();
                comboBox_tail_control_value.Items.AddRange(value31);
                comboBox_tail_control_value.Text = value31[choose4];

                this.label_judgement_method.Text = "Judgment method";
                // With no selection this list starts on index 1, "Method two", not the first
                // entry. The box must then already hold at least two entries.
                if (comboBox_judgement_method_value.SelectedIndex < 0) comboBox_judgement_method_value.SelectedIndex = 1;
                choose4 = comboBox_judgement_method_value.SelectedIndex;
                string[] value32 = new string[] { "Method one", "Method two", "Method three", "Method fore" };
                comboBox_judgement_method_value.Items.Clear();
                comboBox_judgement_method_value.Items.AddRange(value32);
                comboBox_judgement_method_value.Text = value32[choose4];

                // Two entries: index 0 is open circuit and index 1 is short circuit.
                this.label_bottom_settings.Text = "Bottom setup";
                if (comboBox_bottom_settings_value.SelectedIndex < 0) comboBox_bottom_settings_value.SelectedIndex = 0;
                choose4 = comboBox_bottom_settings_value.SelectedIndex;
                string[] value33 = new string[] { "Open circuit", "Short circuit" };
                comboBox_bottom_settings_value.Items.Clear();
                comboBox_bottom_settings_value.Items.AddRange(value33);
                comboBox_bottom_settings_value.Text = value33[choose4];

                // Tail position and limit labels, then five generic parameter labels and the tab's
                // buttons.
                this.label_end_wave_position.Text = "Tail position";
                this.label_end_wave_left.Text = "Tail left limit";
                this.label_end_wave_right.Text = "Tail right limit";

                this.label_parameter_1.Text = "Parameter one";
                this.label_parameter_2.Text = "Parameter two";
                this.label_parameter_3.Text = "Parameter three";
                this.label_parameter_4.Text = "Parameter four";
                this.label_parameter_5.Text = "Parameter five";
                this.button_end_wave_setting_upload.Text = "Upload";
                this.button_end_wave_setting_download.Text = "Download";

                // Distance coefficient tab: the level and interface groups use the same six field
                // captions.
                this.tabControl3_system.TabPages[2].Text = "Distance coeff.";
                this.groupBox_Customize_distance_parameter.Text = "Level coefficient";
                this.label_zero_correction.Text = "Zero";
                this.label_scale_correction.Text = "Scale";
                this.label_factory_bias.Text = "Factory bias";
                this.label_scale_compensation.Text = "Scale compensation";
                this.label_phase_compensation.Text = "Phase compensation";
                this.label_position_compensation.Text = "Zero compensation";


                this.groupBox_Customize_distance_parameter_interface.Text = "Interface coefficient";
                this.label_zero_correction_interface.Text = "Zero";
                this.label_scale_correction_interface.Text = "Scale";
                this.label_factory_bias_interface.Text = "Factory bias";
                this.label_scale_compensation_interface.Text = "Scale compensation";
                this.label_phase_compensation_interface.Text = "Phase compensation";
                this.label_position_compensation_interface.Text = "Zero compensation";

                // Upload and download buttons shared by both coefficient groups.
                this.button_distance_parameter_upload.Text = "Upload";
                this.button_distance_parameter_download.Text = "Download";

                // Compensation tab: method list, factors, calibration, safe distance and scale
                // calculation captions.
                this.tabControl3_system.TabPages[3].Text = "Compensation set";
                this.groupBox_distance_compensation.Text = "Distance compensation";
                this.label_compensation_method.Text = "Compensation method";

                // Five entries, numbered 0 to 4 from "No compensation"; for example, index 3 is
                // "Dual REF compensation".
                if (comboBox_compensation_method_value.SelectedIndex < 0) comboBox_compensation_method_value.SelectedIndex = 0;
                choose4 = comboBox_compensation_method_value.SelectedIndex;
                string[] value34 = new string[] { "No compensation", "Manual compensation", "Single REF compensation", "Dual REF compensation", "Three REF compensation" };
                comboBox_compensation_method_value.Items.Clear();
                comboBox_compensation_method_value.Items.AddRange(value34);
                comboBox_compensation_method_value.Text = value34[choose4];
                // Captions of the manual, automatic and per-reference scale and zero factors.
                this.label_manual_scale.Text = "Manual Scale";
                this.label_manual_zero.Text = "Manual zero point";
                this.label_auto_scale.Text = "Auto Scale";
                this.label_auto_zero.Text = "Automatic zero point";
                this.label_auto_correction.Text = "Automatic correction";
                this.label_REF1_scale_factor.Text = "REF 1 scale factor";
                this.label_REF1_zero_factor.Text = "REF 1 zero factor";
                this.label_REF2_scale_factor.Text = "REF 2 scale factor";
                this.label_REF2_zero_factor.Text = "REF 2 zero factor";
                this.label_REF3_scale_factor.Text = "REF 3 scale factor";
                this.label_REF3_zero_factor.Text = "REF 3 zero factor";

                // Room temperature calibration captions for the trigger echo and the three
                // reference echoes.
                this.groupBox_normal_temperature_correction.Text = "Normal temperature calibration";
                this.label_distance_calibration_trigger.Text = "Trigger distance correction";
                this.label_distance_calibration_1.Text = "First REF calibration";
                this.label_distance_calibration_2.Text = "Second REF calibration";
                this.label_distance_calibration_3.Text = "Third REF calibration";

                // Safe distance captions, then the scale calculation group.
                this.groupBox_safe_distance.Text = "Safe distance";
                this.label_safe_distance_1.Text = "Safe distance 1";
                this.label_safe_distance_2.Text = "Safe distance 2";
                this.label_safe_distance_3.Text = "Safe distance 3";
                this.label_safety_redundancy.Text = "Safety redundancy";

                this.groupBox_scale_calculation.Text = "Scale calculation";
                this.label_actual_distance.Text = "Actual distance";
                this.label_calculation_number.Text = "Calculation number";

                // The entries are the digits 0 to 3, so the index equals the number shown; for
                // example, index 2 shows "2".
                if (comboBox_calculation_number_value.SelectedIndex < 0) comboBox_calculation_number_value.SelectedIndex = 0;
                choose4 = comboBox_calculation_number_value.SelectedIndex;
                string[] value35 = new string[] { "0", "1", "2", "3" };
                comboBox_calculation_number_value.Items.Clear();
                comboBox_calculation_number_value.Items.AddRange(value35);
                comboBox_calculation_number_value.Text = value35[choose4];


                // Labels of the three calculation results and the compensation tab's upload and
                // download buttons.
                this.label_determine_calculation_1.Text = "Determine calculation 1";
                this.label_determine_calculation_2.Text = "Determine calculation 2";
                this.label_determine_calculation_3.Text = "Determine calculation 3";
                this.button_Compensation_settings_upload.Text = "Upload";
                this.button_Distance_compensation_download.Text = "Download";

                // Current calibration tab: level and interface groups with the same calibrate and
                // forced-current captions.
                this.tabControl3_system.TabPages[4].Text = "Current Calibr.";
                this.groupBox_current_calibration_position.Text = "Level current calibr.";
                this.button_calibration_4mA.Text = "Calibration";
                this.button_calibration_20mA.Text = "Calibration";
                this.label_force_current.Text = "Forced current";
                this.button_force_current_start.Text = "Start";
                this.button_force_current_stop.Text = "Stop";
                this.groupBox_current_calibration_interface.Text = "Interface current calibr.";
                this.button_calibration_4mA_interface.Text = "Calibration";
                this.button_calibration_20mA_interface.Text = "Calibration";
                this.label_force_current_interface.Text = "Forced current";
                this.button_force_current_start_interface.Text = "Start";
                this.button_force_current_stop_interface.Text = "Stop";
                // Forced current damping group and its buttons close the current calibration tab.
                this.groupBox_forced_current_damping.Text = "Forced current damping";
                this.label_forced_current_damping.Text = "Forced current damping";
                this.button_forced_current_damping_upload.Text = "Upload";
                this.button_forced_current_damping_down.Text = "Download";

                // Distance calibration tab: real and measured captions for the level and interface
                // groups.
                this.tabControl3_system.TabPages[5].Text = "Distance calibr.";
                this.groupBox_distance_correction_position.Text = "Level distance";
                this.label_real_data.Text = "Real";
                this.label_measure_data.Text = "Measure";
                this.button_distance_correction_position.Text = "Calibration";
                this.groupBox_distance_correction_interface.Text = "Interface distance";
                this.label_real_data_nterface.Text = "Real";
                this.label_measure_data_interface.Text = "Measure";
                this.button_distance_correction_interface.Text = "Calibration";
            }

            // Extern variable page: plain integer and float groups with their buttons.
            this.groupBox9_1_Int.Text = "Int";
            this.groupBox9_2_float.Text = "Float";
            this.button_groupbox9_1_upload.Text = "Upload";
            this.button_groupbox9_1_download.Text = "Download";
            this.button_groupbox9_2_upload.Text = "Upload";
            this.button_groupbox9_2_download.Text = "Download";

            // Variable group 1 labels end in a letter (A, B, ...) that ties each label to its
            // field.
            this.groupBox9_3_Int.Text = "Variable group 1";
            this.label_int_01.Text = "Startup interface(A)";
            // Three entries; a box with no selection ends up on "Not used".
            if (comboBox_int_01_value.SelectedIndex < 0) comboBox_int_01_value.SelectedIndex = 0;
            choose4 = comboBox_int_01_value.SelectedIndex;
            string[] value36 = new string[] { "Not used", "Normal startup", "No.2 startup" };
            comboBox_int_01_value.Items.Clear();
            comboBox_int_01_value.Items.AddRange(value36);
            comboBox_int_01_value.Text = value36[choose4];

            // Labels B to L are plain text; the lists among them are rebuilt only for M and P.
            this.label_int_02.Text = "Coda control(B)";
            this.label_int_03.Text = "Coda decision method(C)";
            this.label_int_04.Text = "Bottom Settings(D)";
            this.label_int_05.Text = "Compensation method(E)";
            this.label_int_06.Text = "Forced current damping(F)";
            this.label_int_07.Text = "Manufacturer code(G)";
            this.label_int_08.Text = "Equipment code(H)";
            this.label_int_09.Text = "Distance calculation method(I)";
            this.label_int_10.Text = "Echo curve filters number(J)";
            this.label_int_11.Text = "Higher Echo than real curve(K)";
            this.label_int_12.Text = "REF echo threshold deviation(L)";
            this.label_int_13.Text = "Guided wave type(M)";
            // Two entries: index 0 is "Normal" and index 1 is "Split body".
            if (comboBox_int_13_value.SelectedIndex < 0) comboBox_int_13_value.SelectedIndex = 0;
            choose4 = comboBox_int_13_value.SelectedIndex;
            string[] value37 = new string[] { "Normal", "Split body" };
            comboBox_int_13_value.Items.Clear();
            comboBox_int_13_value.Items.AddRange(value37);
            comboBox_int_13_value.Text = value37[choose4];


            // Labels N and O, then the list for P.
            this.label_int_14.Text = "REF echo amplification factor(N)";
            this.label_int_15.Text = "Communication method(O)";
            this.label_int_16.Text = "Echo correction function(P)";
            if (comboBox_int_16_value.SelectedIndex < 0) comboBox_int_16_value.SelectedIndex = 0;
            choose4 = comboBox_int_16_value.SelectedIndex;
            // This two-entry list means 0 = not used and 1 = use; with no selection it starts on
            // "Not used".
            string[] value38 = new string[] { "Not used", "Use" };
            comboBox_int_16_value.Items.Clear();
            comboBox_int_16_value.Items.AddRange(value38);
            comboBox_int_16_value.Text = value38[choose4];
            // Buttons of variable group 1, then the float captions of variable group 2.
            this.button_groupbox9_3_upload.Text = "Upload";
            this.button_groupbox9_3_download.Text = "Download";

            this.groupBox9_4_Float.Text = "Variable group 2";
            this.label_float_01.Text = "Phase compensation(A)";
            this.label_float_02.Text = "Factory bias(B)";
            this.label_float_03.Text = "Maximum echo amplitude(C)";
            this.label_float_04.Text = "Minimum echo amplitude(D)";
            this.label_float_05.Text = "Maximum resolution(E)";
            this.label_float_06.Text = "Minimum resolution(F)";
            this.label_float_07.Text = "Maximum width(G)";
            this.label_float_08.Text = "Minimum width(H)";
            this.button_groupbox9_4_upload.Text = "Upload";
            this.button_groupbox9_4_download.Text = "Download";
            // Captions for the up and down buttons of the last group.
            this.button_groupbox10_upper.Text = "Up";
            this.button_groupbox10_next.Text = "Down";
        }
    }
}
