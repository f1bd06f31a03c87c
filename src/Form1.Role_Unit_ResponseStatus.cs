/*
 * Partial Form1 code that turns device and session state into UI state. It shows or hides a
 * progress overlay and locks or unlocks every settings page around long operations. It sets which
 * page buttons and fields each user role may see or edit, and writes the current display unit into
 * every unit label. It turns a response byte and a status byte returned by the device into
 * localized text. On disconnect it closes the serial port and resets the connection controls. The
 * methods share form fields (runningParameter, radar_type_flag, the display flags and texts) with
 * the rest of Form1.
 */
using TorvoLor.Properties;
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
		/// <summary>
		/// Shows progress on the shared overlay bar and, when asked to display it, locks the rest
		/// of the form so no other page or command can start meanwhile. Maximum is assigned before
		/// Value so the clamp below compares against the new maximum and Value never goes above it.
		/// For example, maxValue 50 with currentValue 60 stores 50, while 30 stays 30. Only the
		/// upper bound is clamped here.
		/// </summary>
		public void progressBarDisplay(int maxValue, int currentValue, DisplayStatus displayStatus)
		{
			progressBar_SetingParameter.Maximum = maxValue;
			if (currentValue >= maxValue)
			{
				currentValue = maxValue;
			}
			progressBar_SetingParameter.Value = currentValue;
			// DisplayStatus.Display raises the overlay and disables every page group box plus all
			// page buttons. Any other DisplayStatus value takes the else branch, which lowers the
			// overlay and enables the same set again.
			if (displayStatus == DisplayStatus.Display)
			{
				groupBox_progressBar_display.BringToFront();
				groupBox1_quickset.Enabled = false;
				groupBox2_basicSet.Enabled = false;
				groupBox2_basicSet_guide.Enabled = false;
				groupBox3_system.Enabled = false;
				tabControl3_system.Enabled = false;
				groupBox5_communication.Enabled = false;
				groupBox6_security.Enabled = false;
				groupBox6_security_guide.Enabled = false;
				groupBox7_diagnosis.Enabled = false;
				groupBox8_info.Enabled = false;
				groupBox9_externVariable.Enabled = false;
				groupBox9_externVariable_guide.Enabled = false;
				groupBox10_messageRecord.Enabled = false;
				// Only Enabled is changed here, so buttons hidden by controlDisplayChoose stay
				// hidden when they are re-enabled.
				buttonPageChooseEnableFunction(false);
			}
			else
			{
				groupBox_progressBar_display.SendToBack();
				groupBox1_quickset.Enabled = true;
				groupBox2_basicSet.Enabled = true;
				groupBox2_basicSet_guide.Enabled = true;
				groupBox3_system.Enabled = true;
				tabControl3_system.Enabled = true;
				groupBox5_communication.Enabled = true;
				groupBox6_security.Enabled = true;
				groupBox6_security_guide.Enabled = true;
				groupBox7_diagnosis.Enabled = true;
				groupBox8_info.Enabled = true;
				groupBox9_externVariable.Enabled = true;
				groupBox9_externVariable_guide.Enabled = true;
				groupBox10_messageRecord.Enabled = true;
				buttonPageChooseEnableFunction(true);
			}
		}

		/// <summary>
		/// Sets what the current role sees and may edit, and stores that role in
		/// runningParameter.currentActiveUser. A role value with no case below leaves every
		/// control, and the stored role, as they were. Visibility is set here, while the Enabled
		/// state of the page buttons is handled separately by buttonPageChooseEnableFunction.
		/// </summary>
		private void controlDisplayChoose(RunningParameter.User user)
		{
			switch (user)
			{
			case RunningParameter.User.USER:
				// USER and ENGINEER turn log recording off. Only MASTER turns it on.
				serialconnect.RecordLogContent = false;
				button1_quickSet.Visible = true;
				button2_basicSet.Visible = true;
				button3_System.Visible = true;
				button4_linearization.Visible = true;
				button5_communication.Visible = true;
				button6_security.Visible = true;
				// USER hides the diagnosis, external variable and message record pages, and makes
				// all four identity text boxes read-only, including software version.
				button7_diagnosis.Visible = false;
				button8_info.Visible = true;
				button9_externVariable.Visible = false;
				button10_messageRecord.Visible = false;
				textBox_dateofmanufacture.Enabled = false;
				textBox_serialnumber.Enabled = false;
				textBox_instumentmodel.Enabled = false;
				textBox_softwareversion.Enabled = false;
				runningParameter.currentActiveUser = RunningParameter.User.USER;
				// The application mode combo box is touched only when radar_type_flag is 1. For
				// any other flag value, it keeps whatever state it already had.
				if (radar_type_flag == 1)
				{
					comboBox_application_mode_value.Enabled = false;
				}
				textBox_Manufacturer_code_value.Enabled = false;
				textBox_Extende_device_type_code_value.Enabled = false;
				break;
			case RunningParameter.User.ENGINEER:
				serialconnect.RecordLogContent = false;
				button1_quickSet.Visible = true;
				button2_basicSet.Visible = true;
				button3_System.Visible = true;
				button4_linearization.Visible = true;
				button5_communication.Visible = true;
				button6_security.Visible = true;
				button7_diagnosis.Visible = true;
				button8_info.Visible = true;
				button9_externVariable.Visible = true;
				// ENGINEER sees diagnosis and external variables but not the message record page.
				// It enables date, serial number and model, but leaves textBox_softwareversion
				// unchanged. So after a USER selection it stays disabled.
				button10_messageRecord.Visible = false;
				textBox_dateofmanufacture.Enabled = true;
				textBox_serialnumber.Enabled = true;
				textBox_instumentmodel.Enabled = true;
				runningParameter.currentActiveUser = RunningParameter.User.ENGINEER;
				if (radar_type_flag == 1)
				{
					comboBox_application_mode_value.Enabled = false;
				}
				// Manufacturer and extended device type codes stay locked for every role except
				// MASTER.
				textBox_Manufacturer_code_value.Enabled = false;
				textBox_Extende_device_type_code_value.Enabled = false;
				break;
			// MASTER is the only role that shows all ten page buttons and may edit the application
			// mode (when radar_type_flag is 1) and the two code fields.
			case RunningParameter.User.MASTER:
				serialconnect.RecordLogContent = true;
				button1_quickSet.Visible = true;
				button2_basicSet.Visible = true;
				button3_System.Visible = true;
				button4_linearization.Visible = true;
				button5_communication.Visible = true;
				button6_security.Visible = true;
				button7_diagnosis.Visible = true;
				button8_info.Visible = true;
				button9_externVariable.Visible = true;
				button10_messageRecord.Visible = true;
				textBox_dateofmanufacture.Enabled = true;
				textBox_serialnumber.Enabled = true;
				textBox_instumentmodel.Enabled = true;
				runningParameter.currentActiveUser = RunningParameter.User.MASTER;
				if (radar_type_flag == 1)
				{
					comboBox_application_mode_value.Enabled = true;
				}
				textBox_Manufacturer_code_value.Enabled = true;
				textBox_Extende_device_type_code_value.Enabled = true;
				break;
			}
		}

		/// <summary>
		/// Sets Enabled on all ten page buttons at once. progressBarDisplay calls it to lock
		/// navigation while the overlay is shown and to unlock it afterwards.
		/// </summary>
		private void buttonPageChooseEnableFunction(bool status)
		{
			button1_quickSet.Enabled = status;
			button2_basicSet.Enabled = status;
			button3_System.Enabled = status;
			button4_linearization.Enabled = status;
			button5_communication.Enabled = status;
			button6_security.Enabled = status;
			button7_diagnosis.Enabled = status;
			button8_info.Enabled = status;
			button9_externVariable.Enabled = status;
			button10_messageRecord.Enabled = status;
		}

		/// <summary>
		/// Copies runningParameter.DisplayUnit into every label that shows a length unit. The
		/// labels hold plain text and are not bound to the value, so this must run again each time
		/// DisplayUnit changes, or they keep showing the old unit.
		/// </summary>
		private void DisplayUnitChangeFunction()
		{
			groupbox1_label_unit1.Text = runningParameter.DisplayUnit;
			groupbox1_label_unit2.Text = runningParameter.DisplayUnit;
			groupbox1_label_unit3.Text = runningParameter.DisplayUnit;
			groupbox1_label_unit4.Text = runningParameter.DisplayUnit;
			// Labels unit5 to unit7 in the quick-set group are only rewritten when radar_type_flag
			// is 1. For other flags they keep their previous text.
			if (radar_type_flag == 1)
			{
				groupbox1_label_unit5.Text = runningParameter.DisplayUnit;
				groupbox1_label_unit6.Text = runningParameter.DisplayUnit;
				groupbox1_label_unit7.Text = runningParameter.DisplayUnit;
			}
			// Speed labels get "/s" appended to the unit, so a unit text of "m" would display as
			// "m/s". The same suffix is used at the other three speed labels below.
			groupbox2_label_ms_unit3.Text = runningParameter.DisplayUnit + "/s";
			groupbox2_label_unit1.Text = runningParameter.DisplayUnit;
			groupbox2_label_unit2.Text = runningParameter.DisplayUnit;
			label_maxdeadzone_uint_guide.Text = runningParameter.DisplayUnit;
			label_mindeadzone_uint_guide.Text = runningParameter.DisplayUnit;
			label_dielectricconstant_cal_unit.Text = runningParameter.DisplayUnit;
			groupbox3_label_unit2.Text = runningParameter.DisplayUnit;
			groupbox3_label_unit3.Text = runningParameter.DisplayUnit;
			groupbox3_label_unit4.Text = runningParameter.DisplayUnit;
			label_max_with_uint.Text = runningParameter.DisplayUnit;
			label_min_with_uint.Text = runningParameter.DisplayUnit;
			label_end_wave_left_unit.Text = runningParameter.DisplayUnit;
			label_end_wave_right_unit.Text = runningParameter.DisplayUnit;
			label_end_wave_position_uint.Text = runningParameter.DisplayUnit;
			label_parameter_5_uint.Text = runningParameter.DisplayUnit;
			label_zero_correction_unit.Text = runningParameter.DisplayUnit;
			label_factory_bias_unit.Text = runningParameter.DisplayUnit;
			label_phase_compensation_unit.Text = runningParameter.DisplayUnit;
			label_zero_correction_unit_interface.Text = runningParameter.DisplayUnit;
			label_factory_bias_unit_interface.Text = runningParameter.DisplayUnit;
			label_phase_compensation_unit_interface.Text = runningParameter.DisplayUnit;
			label_Material_calibration_1.Text = runningParameter.DisplayUnit;
			label_Material_calibration_2.Text = runningParameter.DisplayUnit;
			label_Interface_calibration_1.Text = runningParameter.DisplayUnit;
			label_Interface_calibration_2.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit1.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit2.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit3.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit4.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit5.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit6.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit7.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit8.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit9.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit10.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit11.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit12.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit13.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit14.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit15.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit16.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit17.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit18.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit19.Text = runningParameter.DisplayUnit;
			groupbox4_label_unit20.Text = runningParameter.DisplayUnit;
			groupbox6_label_unit1.Text = runningParameter.DisplayUnit;
			groupbox6_label_ms_unit3.Text = runningParameter.DisplayUnit + "/s";
			label_specify_distance_unit.Text = runningParameter.DisplayUnit;
			label_jump_distance_unit.Text = runningParameter.DisplayUnit;
			label_jump_speed_unit.Text = runningParameter.DisplayUnit + "/s";
			label_specify_distance_unit_interface.Text = runningParameter.DisplayUnit;
			label_jump_distance_unit_interface.Text = runningParameter.DisplayUnit;
			label_jump_speed_unit_interface.Text = runningParameter.DisplayUnit + "/s";
			groupbox_label_unit2.Text = runningParameter.DisplayUnit;
		}

		/// <summary>
		/// Turns a device response byte and status byte into text. It stores the text in
		/// device_response_code_content and device_status_code_content, then shows both in the two
		/// result labels. Each byte is matched against exact values. Every message has two
		/// versions: the "英语" language setting gets the English text, and "中文" or any other setting
		/// gets the Chinese text. The method only ever sets response_disp_flag and status_disp_flag
		/// to 1 and never clears them, so they stay set until other code resets them.
		/// </summary>
		private void Hart_Response_Status_Code(byte response, byte status)
		{
			switch (response)
			{
			// Response 0 is the only response that yields the normal text without raising
			// response_disp_flag.
			case 0:
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "响应代码正常";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Respond code normal";
				}
				else
				{
					device_response_code_content = "响应代码正常";
				}
				break;
			case 2:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "变量代码无效选择";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Variable code invalid selection";
				}
				else
				{
					device_response_code_content = "变量代码无效选择";
				}
				break;
			case 3:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "传递的参数太大";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Passed parameter too large";
				}
				else
				{
					device_response_code_content = "传递的参数太大";
				}
				break;
			case 4:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "传递的参数太小";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Passed parameter too small";
				}
				else
				{
					device_response_code_content = "传递的参数太小";
				}
				break;
			case 5:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "接收的数据字节太少";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Too few data bytes received";
				}
				else
				{
					device_response_code_content = "接收的数据字节太少";
				}
				break;
			case 6:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "设备专有指令错误";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Device specific command error";
				}
				else
				{
					device_response_code_content = "设备专有指令错误";
				}
				break;
			case 7:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "写入保护模式";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Write protect mode";
				}
				else
				{
					device_response_code_content = "写入保护模式";
				}
				break;
			// Values 1 and 8 have no case and fall to the default "other" message. Value 8 appears
			// here only as a status value.
			case 9:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "下限值过高";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Lower range value too high";
				}
				else
				{
					device_response_code_content = "下限值过高";
				}
				break;
			case 10:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "下限值过低";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Lower range value too low";
				}
				else
				{
					device_response_code_content = "下限值过低";
				}
				break;
			case 11:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "上限值过高";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Upper range value too high";
				}
				else
				{
					device_response_code_content = "上限值过高";
				}
				break;
			case 12:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "量程上限值过低";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Upper range value too low";
				}
				else
				{
					device_response_code_content = "量程上限值过低";
				}
				break;
			case 13:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "量程上限值和量程下限值超出限制";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Upper and lower range values out of limits";
				}
				else
				{
					device_response_code_content = "量程上限值和量程下限值超出限制";
				}
				break;
			case 14:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "状态字节不匹配";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Status bytes mismatch";
				}
				else
				{
					device_response_code_content = "状态字节不匹配";
				}
				break;
			case 18:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "无效的单位代码";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Invalid unit code";
				}
				else
				{
					device_response_code_content = "无效的单位代码";
				}
				break;
			case 29:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "无效的范围";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Invalid span";
				}
				else
				{
					device_response_code_content = "无效的范围";
				}
				break;
			case 64:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "命令未执行";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Command not excuted";
				}
				else
				{
					device_response_code_content = "命令未执行";
				}
				break;
			// The values 192, 160, 144, 136, 132 and 130 all have the high bit set, and each is
			// matched as a whole byte. A byte with several of these bits at once, such as 152 (128
			// + 16 + 8), matches none of them and falls through to the default message.
			case 192:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "垂直奇偶校验错误";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Vertical parity error";
				}
				else
				{
					device_response_code_content = "垂直奇偶校验错误";
				}
				break;
			case 160:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "溢出错误";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Overrun error";
				}
				else
				{
					device_response_code_content = "溢出错误";
				}
				break;
			case 144:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "帧错误";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Framing error";
				}
				else
				{
					device_response_code_content = "帧错误";
				}
				break;
			case 136:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "纵向奇偶校验错误";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Longitudinal parity error";
				}
				else
				{
					device_response_code_content = "纵向奇偶校验错误";
				}
				break;
			case 132:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "通信故障";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Communication failure";
				}
				else
				{
					device_response_code_content = "通信故障";
				}
				break;
			case 130:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "缓冲区溢出";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Buffer overflow";
				}
				else
				{
					device_response_code_content = "缓冲区溢出";
				}
				break;
			// Every response value not listed above, including 1 and 8, gets the generic message
			// and still raises response_disp_flag.
			default:
				response_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_response_code_content = "其他异常";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_response_code_content = "Other warning";
				}
				else
				{
					device_response_code_content = "其他异常";
				}
				break;
			}
			// The status byte is also compared as a whole value, so exactly one recognised value
			// gets a text. A status of 80 (64 + 16), or 0, reaches the default case and shows an
			// empty status text.
			switch (status)
			{
			// Only 128, 2 and 1 raise status_disp_flag. The informational states 64, 32, 16, 8 and
			// 4 set a text without the flag.
			case 128:
				status_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_status_code_content = "设备故障";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_status_code_content = "Equipment failure";
				}
				else
				{
					device_status_code_content = "设备故障";
				}
				break;
			case 16:
				if (Settings.Default.Language == "中文")
				{
					device_status_code_content = "更多可用状态";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_status_code_content = "More available states";
				}
				else
				{
					device_status_code_content = "更多可用状态";
				}
				break;
			case 64:
				if (Settings.Default.Language == "中文")
				{
					device_status_code_content = "配置已更改";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_status_code_content = "Configuration changed";
				}
				else
				{
					device_status_code_content = "配置已更改";
				}
				break;
			case 32:
				if (Settings.Default.Language == "中文")
				{
					device_status_code_content = "冷启动";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_status_code_content = "Cold start";
				}
				else
				{
					device_status_code_content = "冷启动";
				}
				break;
			case 8:
				if (Settings.Default.Language == "中文")
				{
					device_status_code_content = "回路电流固定";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_status_code_content = "Loop current fixed";
				}
				else
				{
					device_status_code_content = "回路电流固定";
				}
				break;
			case 4:
				if (Settings.Default.Language == "中文")
				{
					device_status_code_content = "环路电流饱和";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_status_code_content = "Loop current saturation";
				}
				else
				{
					device_status_code_content = "环路电流饱和";
				}
				break;
			case 2:
				status_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_status_code_content = "非主变量超出限制";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_status_code_content = "Non primary variable out of limits";
				}
				else
				{
					device_status_code_content = "非主变量超出限制";
				}
				break;
			case 1:
				status_disp_flag = 1;
				if (Settings.Default.Language == "中文")
				{
					device_status_code_content = "主变量超出限制";
				}
				else if (Settings.Default.Language == "英语")
				{
					device_status_code_content = "Primary variable out of limits";
				}
				else
				{
					device_status_code_content = "主变量超出限制";
				}
				break;
			default:
				device_status_code_content = "";
				break;
			}
			// Both labels are written even when the status text is empty, so an earlier status
			// message is cleared from the display.
			Label_response_value.Text = device_response_code_content;
			Label_status_value.Text = device_status_code_content;
		}

		/// <summary>
		/// Closes the serial port and returns the connection controls to their disconnected state.
		/// Button_port is enabled again and COM_ComboBox is unlocked so a port can be chosen.
		/// </summary>
		private void COMPortClose()
		{
			try
			{
				// The port is closed before the timers stop. If Close throws, the catch is reached
				// before the timers are stopped and the buttons are disabled, so those steps are
				// skipped.
				serialConnect.COM.Close();
				timer1.Stop();
				timer2.Stop();
				button_changeLanguage.Enabled = false;
				button_changeUnit.Enabled = false;
				Button_restore.Enabled = false;
				Button_Unlock.Enabled = false;
				button_lines.Enabled = false;
				Button_port.Enabled = true;
			}
			catch (Exception ex)
			{
				// The exception is shown and swallowed, and execution continues with the steps
				// after the try block.
				MessageBox.Show(ex.Message, "Close the COM meet error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			// The connect button captions follow the language radio buttons, not
			// Settings.Default.Language. If neither radio button is checked, the captions are left
			// as they were.
			if (button_languageChinese.Checked)
			{
				Button_Autoconnect.Text = "自动连接";
				Button_connect.Text = "连接设备";
			}
			else if (button_languageEnglish.Checked)
			{
				Button_Autoconnect.Text = "Autoconnect";
				Button_connect.Text = "Connect";
			}
			// These last two steps run whether or not Close succeeded, so the status light turns
			// red and the port list is unlocked in both cases.
			Label_statusLight.ForeColor = Color.Red;
			COM_ComboBox.Enabled = true;
		}
	}
}
