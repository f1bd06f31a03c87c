/*
 * Reads parameter blocks from the device over the serial connection and copies the decoded replies
 * into form controls; one further method writes the polling address and saves it. Each method
 * bumps SEND_CMD_index, sets SEND_CMD_code and SEND_CMD_show, and passes a payload to
 * serialconnect.Hart_ByteFrameArraySend. It then trusts serialconnect.currentReciveBuffer only if
 * byte 11 echoes the command code and byte 12 is above 2. Fields start at offset 15: floats come
 * through BT.Hart_ByteArrayToFloat in four-byte steps, single bytes become combo indices, and text
 * comes through BT.ASCIIbyteArrayToASCIIString. A method returns true only after every field is
 * written; a failed send or a rejected reply returns false and leaves the controls untouched.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Security.Permissions;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TorvoLor
{ 
	public partial class Form1 : Form
	{
		/// <summary>
		/// Fills fifteen echo-position boxes from one reply. They form five groups (trigger, first,
		/// second, third, object), each holding a start, end and normal value.
		/// </summary>
		public bool Hart_ReadFunction_CMD160()
		{
			// Read requests carry no data bytes, so an empty payload is sent.
			byte[] data = new byte[0];
			// SEND_CMD_code is shared form state, and it must be set before the send: the send
			// receives it, and the echo check below compares reply byte 11 against it.
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 160;
			SEND_CMD_show = "读取回波位置参数：";
			// On a false return nothing in the reply buffer is read and the method falls through
			// to the final return false.
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				// A reply is accepted only when byte 11 equals the code just sent and byte 12 is
				// greater than 2. This keeps a stale or foreign frame left in the shared buffer
				// from being decoded as this command's data.
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					// Offsets rise by four from 15 to 71, one float per box: trigger uses 15, 19,
					// 23; first 27, 31, 35; second 39, 43, 47; third 51, 55, 59; object 63, 67,
					// 71. The last float ends at byte 74.
					textBox_start_position_value_trigger.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
					// The background goes back to the standard window color once the box holds a
					// device value; a rejected reply leaves both text and color as they were.
					textBox_start_position_value_trigger.BackColor = SystemColors.Window;
					textBox_end_position_value_trigger.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
					textBox_end_position_value_trigger.BackColor = SystemColors.Window;
					textBox_normal_position_value_trigger.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
					textBox_normal_position_value_trigger.BackColor = SystemColors.Window;
					textBox_start_position_value_first.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
					textBox_start_position_value_first.BackColor = SystemColors.Window;
					textBox_end_position_value_first.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
					textBox_end_position_value_first.BackColor = SystemColors.Window;
					textBox_normal_position_value_first.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
					textBox_normal_position_value_first.BackColor = SystemColors.Window;
					textBox_start_position_value_second.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
					textBox_start_position_value_second.BackColor = SystemColors.Window;
					textBox_end_position_value_second.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
					textBox_end_position_value_second.BackColor = SystemColors.Window;
					textBox_normal_position_value_second.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
					textBox_normal_position_value_second.BackColor = SystemColors.Window;
					textBox_start_position_value_third.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
					textBox_start_position_value_third.BackColor = SystemColors.Window;
					textBox_end_position_value_third.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 55).ToString(floatDisplayLength);
					textBox_end_position_value_third.BackColor = SystemColors.Window;
					textBox_normal_position_value_third.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 59).ToString(floatDisplayLength);
					textBox_normal_position_value_third.BackColor = SystemColors.Window;
					textBox_start_position_value_object.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 63).ToString(floatDisplayLength);
					textBox_start_position_value_object.BackColor = SystemColors.Window;
					textBox_end_position_value_object.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 67).ToString(floatDisplayLength);
					textBox_end_position_value_object.BackColor = SystemColors.Window;
					textBox_normal_position_value_object.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 71).ToString(floatDisplayLength);
					textBox_normal_position_value_object.BackColor = SystemColors.Window;
					return true;
				}
				else
				{
					// The send worked but the reply is for another command or fails the byte-12
					// test, so nothing is shown.
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Reads tail-wave settings: three combo selections taken from single bytes, and eight
		/// floats. Three of the floats are also kept in hart.data_guide.system_set.coda_wave, not
		/// only shown.
		/// </summary>
		public bool Hart_ReadFunction_CMD162()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 162;
			SEND_CMD_show = "读取尾波设置参数：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					// Bytes 23, 24 and 25 are used as raw combo indices, so the four-byte slot
					// after the float at 19 holds these bytes and is never read as a float. An
					// index beyond the combo's item count makes the SelectedIndex setter throw
					// ArgumentOutOfRangeException.
					comboBox_tail_control_value.SelectedIndex = serialconnect.currentReciveBuffer[23];
					comboBox_tail_control_value.BackColor = SystemColors.Window;
					comboBox_judgement_method_value.SelectedIndex = serialconnect.currentReciveBuffer[24];
					comboBox_judgement_method_value.BackColor = SystemColors.Window;
					comboBox_bottom_settings_value.SelectedIndex = serialconnect.currentReciveBuffer[25];
					comboBox_bottom_settings_value.BackColor = SystemColors.Window;
					// These values are stored in the data model first and the boxes then show the
					// stored copy, so other code reading coda_wave sees what was displayed.
					hart.data_guide.system_set.coda_wave.end_wave_left = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
					textBox_end_wave_left_value.Text = hart.data_guide.system_set.coda_wave.end_wave_left.ToString(floatDisplayLength);
					textBox_end_wave_left_value.BackColor = SystemColors.Window;
					hart.data_guide.system_set.coda_wave.end_wave_right = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19); 
					textBox_end_wave_right_value.Text = hart.data_guide.system_set.coda_wave.end_wave_right.ToString(floatDisplayLength);
					textBox_end_wave_right_value.BackColor = SystemColors.Window;
					// The float at 27 follows the byte-sized fields in 23 to 26; the remaining
					// floats continue in four-byte steps from 31 to 47.
					hart.data_guide.system_set.coda_wave.end_wave_position = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27); 
					textBox_end_wave_position_value.Text = hart.data_guide.system_set.coda_wave.end_wave_position.ToString(floatDisplayLength);
					textBox_end_wave_position_value.BackColor = SystemColors.Window;
					// The five generic parameter boxes are display only; unlike the three
					// coda_wave values above they are not written to the model.
					textBox_parameter_1_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
					textBox_parameter_1_value.BackColor = SystemColors.Window;
					textBox_parameter_2_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
					textBox_parameter_2_value.BackColor = SystemColors.Window;
					textBox_parameter_3_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
					textBox_parameter_3_value.BackColor = SystemColors.Window;
					textBox_parameter_4_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
					textBox_parameter_4_value.BackColor = SystemColors.Window;
					textBox_parameter_5_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
					textBox_parameter_5_value.BackColor = SystemColors.Window;
					return true;
				}
				else
				{
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Fills ten distance-coefficient boxes from consecutive floats at offsets 15 through 51.
		/// The first five go to the plain boxes and the last five to the boxes whose names end in
		/// _interface.
		/// </summary>
		public bool Hart_ReadFunction_CMD164()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 164;
			SEND_CMD_show = "界面读距离系数：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					// The order of the five plain boxes repeats for the interface set at offsets
					// 39 to 51, except that the zero and scale correction values at 31 and 35 have
					// no plain counterpart here.
					textBox_factory_bias_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
					textBox_factory_bias_value.BackColor = SystemColors.Window;
					textBox_scale_compensation_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
					textBox_scale_compensation_value.BackColor = SystemColors.Window;
					textBox_phase_compensation_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
					textBox_phase_compensation_value.BackColor = SystemColors.Window;
					textBox_position_compensation_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
					textBox_position_compensation_value.BackColor = SystemColors.Window;
					textBox_zero_correction_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
					textBox_zero_correction_value_interface.BackColor = SystemColors.Window;
					textBox_scale_correction_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
					textBox_scale_correction_value_interface.BackColor = SystemColors.Window;
					textBox_factory_bias_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
					textBox_factory_bias_value_interface.BackColor = SystemColors.Window;
					textBox_scale_compensation_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
					textBox_scale_compensation_value_interface.BackColor = SystemColors.Window;
					textBox_phase_compensation_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
					textBox_phase_compensation_value_interface.BackColor = SystemColors.Window;
					textBox_position_compensation_value_interface.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
					textBox_position_compensation_value_interface.BackColor = SystemColors.Window;
					return true;
				}
				else
				{
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Reads compensation and ratio parameters: one combo index from byte 59 and eleven floats
		/// from offsets 15 to 55. Some floats are shown in two boxes.
		/// </summary>
		public bool Hart_ReadFunction_CMD166()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 166;
			SEND_CMD_show = "读取距离补偿、比例计算参数：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					// Byte 59 sits right after the last float, which spans 55 to 58. It is used
					// directly as the selected index, so an out-of-range value throws.
					comboBox_compensation_method_value.SelectedIndex = serialconnect.currentReciveBuffer[59];
					comboBox_compensation_method_value.BackColor = SystemColors.Window;
					textBox_manual_scale.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
					textBox_manual_scale.BackColor = SystemColors.Window;
					textBox_manual_zero.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
					textBox_manual_zero.BackColor = SystemColors.Window;
					textBox_auto_scale.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
					textBox_auto_scale.BackColor = SystemColors.Window;
					textBox_auto_zero.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
					textBox_auto_zero.BackColor = SystemColors.Window;
					textBox_auto_correction.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
					textBox_auto_correction.BackColor = SystemColors.Window;
					// The float at 35 is written to two boxes, variable_1 and
					// determine_calculation_1; 43 and 51 are likewise shown twice below. Changing
					// one offset means changing both boxes fed by it.
					textBox_variable_1.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
					textBox_variable_1.BackColor = SystemColors.Window;
					textBox_determine_calculation_1_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
					textBox_determine_calculation_1_value.BackColor = SystemColors.Window;
					textBox_variable_2.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
					textBox_variable_2.BackColor = SystemColors.Window;
					textBox_variable_3.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
					textBox_variable_3.BackColor = SystemColors.Window;
					textBox_determine_calculation_2_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
					textBox_determine_calculation_2_value.BackColor = SystemColors.Window;
					textBox_variable_4.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
					textBox_variable_4.BackColor = SystemColors.Window;
					textBox_variable_5.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
					textBox_variable_5.BackColor = SystemColors.Window;
					textBox_determine_calculation_3_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
					textBox_determine_calculation_3_value.BackColor = SystemColors.Window;
					textBox_variable_6.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 55).ToString(floatDisplayLength);
					textBox_variable_6.BackColor = SystemColors.Window;
					return true;
				}
				else
				{
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Reads room-temperature calibration and safety-distance values as eight floats at offsets
		/// 15 to 43. The first four go to calibration boxes, then three safe distances and one
		/// redundancy value.
		/// </summary>
		public bool Hart_ReadFunction_CMD168()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 168;
			SEND_CMD_show = "读取常温校准、安全距离参数：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					textBoxdistance_calibration_trigger_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
					textBoxdistance_calibration_trigger_value.BackColor = SystemColors.Window;
					textBox_distance_calibration_1.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
					textBox_distance_calibration_1.BackColor = SystemColors.Window;
					textBox_distance_calibration_2.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
					textBox_distance_calibration_2.BackColor = SystemColors.Window;
					textBox_distance_calibration_3.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
					textBox_distance_calibration_3.BackColor = SystemColors.Window;
					textBox_safe_distance_1_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
					textBox_safe_distance_1_value.BackColor = SystemColors.Window;
					textBox_safe_distance_2_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
					textBox_safe_distance_2_value.BackColor = SystemColors.Window;
					textBox_safe_distance_3_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
					textBox_safe_distance_3_value.BackColor = SystemColors.Window;
					textBox_safety_redundancy_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
					textBox_safety_redundancy_value.BackColor = SystemColors.Window;
					return true;
				}
				else
				{
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Reads three floats at offsets 15, 19 and 23 into the cable-length, interface-low and
		/// interface-high boxes.
		/// </summary>
		public bool Hart_ReadFunction_CMD170()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 170;
			SEND_CMD_show = "读取缆长、界面低位、界面高位：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					textBox_cable_length_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
					textBox_interface_min_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
					textBox_interface_max_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
					// Colors are reset only after all three texts are set, so if a decode throws
					// partway, none of the three boxes changes color.
					textBox_cable_length_value.BackColor = SystemColors.Window;
					textBox_interface_min_value.BackColor = SystemColors.Window;
					textBox_interface_max_value.BackColor = SystemColors.Window;

					return true;
				}
				else
				{
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Reads the manufacturer code and extended device-type code as four single bytes and shows
		/// each pair as four uppercase hex digits. It then uses the device type to switch the form
		/// to the guide or pulse panel, recording a guide match in radar_type_flag.
		/// </summary>
		public bool Hart_ReadFunction_CMD182()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 182;
			SEND_CMD_show = "读厂商编码和扩展设备类型编码：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					// The four ID bytes are stored in hart.data_pulse before display, so the panel
					// choice below works on the stored copies.
					hart.data_pulse.ManufacturerID0 = serialconnect.currentReciveBuffer[15];
					hart.data_pulse.ManufacturerID1 = serialconnect.currentReciveBuffer[16];
					hart.data_pulse.Device_Type_ID0 = serialconnect.currentReciveBuffer[17];
					hart.data_pulse.Device_Type_ID1 = serialconnect.currentReciveBuffer[18];
					// X2 keeps leading zeros, so bytes 0x05 and 0xA1 show as "05A1" rather than
					// "5A1".
					textBox_Manufacturer_code_value.Text = hart.data_pulse.ManufacturerID0.ToString("X2") + hart.data_pulse.ManufacturerID1.ToString("X2");
					textBox_Manufacturer_code_value.BackColor = SystemColors.Window;
					textBox_Extende_device_type_code_value.Text = hart.data_pulse.Device_Type_ID0.ToString("X2") + hart.data_pulse.Device_Type_ID1.ToString("X2");
					textBox_Extende_device_type_code_value.BackColor = SystemColors.Window;
					//根据扩展设备类型编码，判断是脉冲还是导波，切换面板
					if (hart.data_pulse.Device_Type_ID0 == 0xE5 && hart.data_pulse.Device_Type_ID1 == 0x3F)
					{
						// Setting the flag before calling the click handler lets any code that
						// checks radar_type_flag during the panel switch already see the guide
						// type. The handler is called with null sender and args, so it must not
						// depend on them.
						radar_type_flag = 1;
						Button_guide_enable_Click(null, null);
					}
					else
					{
						// Each entry of hart.extende_device_type_code.guide is read as text whose
						// first four characters are two hex bytes. An entry of "E53F" would match
						// Device_Type_ID0 0xE5 and Device_Type_ID1 0x3F. An entry shorter than
						// four characters makes Substring throw, and non-hex characters make
						// Convert.ToByte throw FormatException.
						for (int i = 0; i < hart.extende_device_type_code.guide.Length; i++)
						{
							if (hart.data_pulse.Device_Type_ID0 == Convert.ToByte(hart.extende_device_type_code.guide[i].Substring(0, 2), 16) && hart.data_pulse.Device_Type_ID1 == Convert.ToByte(hart.extende_device_type_code.guide[i].Substring(2, 2), 16))
							{
								radar_type_flag = 1;
								Button_guide_enable_Click(null, null);
								// The loop stops at the first match, so the guide panel is
								// switched on at most once per call.
								break;
							}
						}
						// This method only ever sets radar_type_flag to 1 and never clears it. The
						// pulse panel is chosen only if the flag still holds 0 at this point, so a
						// 1 left over from an earlier call keeps the pulse switch from happening.
						if (radar_type_flag == 0)
						{
							Button_pulse_enable_Click(null, null);
						}
					}

					return true;
				}
				else
				{
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Reads thirteen calibration and compensation distances as floats at offsets 15 to 63.
		/// They come as before/after pairs for trigger and points 1 to 3, then a position pair,
		/// then three post-compensation values.
		/// </summary>
		public bool Hart_ReadFunction_CMD184()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 184;
			SEND_CMD_show = "读取补偿后距离（导波）：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					textBox_distance_before_calibration_trigger_value.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15).ToString(floatDisplayLength);
					textBox_distance_before_calibration_trigger_value.BackColor = SystemColors.Window;
					textBox_distance_after_calibration_trigger.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19).ToString(floatDisplayLength);
					textBox_distance_after_calibration_trigger.BackColor = SystemColors.Window;
					textBox_distance_before_calibration_1.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 23).ToString(floatDisplayLength);
					textBox_distance_before_calibration_1.BackColor = SystemColors.Window;
					textBox_distance_after_calibration_1.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 27).ToString(floatDisplayLength);
					textBox_distance_after_calibration_1.BackColor = SystemColors.Window;
					textBox_distance_before_calibration_2.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 31).ToString(floatDisplayLength);
					textBox_distance_before_calibration_2.BackColor = SystemColors.Window;
					textBox_distance_after_calibration_2.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 35).ToString(floatDisplayLength);
					textBox_distance_after_calibration_2.BackColor = SystemColors.Window;
					textBox_distance_before_calibration_3.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 39).ToString(floatDisplayLength);
					textBox_distance_before_calibration_3.BackColor = SystemColors.Window;
					textBox_distance_after_calibration_3.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 43).ToString(floatDisplayLength);
					textBox_distance_after_calibration_3.BackColor = SystemColors.Window;
					textBox_distance_before_compensation_positon.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 47).ToString(floatDisplayLength);
					textBox_distance_before_compensation_positon.BackColor = SystemColors.Window;
					textBox_distance_after_compensation_position.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 51).ToString(floatDisplayLength);
					textBox_distance_after_compensation_position.BackColor = SystemColors.Window;
					textBox_distance_after_compensation_1.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 55).ToString(floatDisplayLength);
					textBox_distance_after_compensation_1.BackColor = SystemColors.Window;
					textBox_distance_after_compensation_2.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 59).ToString(floatDisplayLength);
					textBox_distance_after_compensation_2.BackColor = SystemColors.Window;
					textBox_distance_after_compensation_3.Text = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 63).ToString(floatDisplayLength);
					textBox_distance_after_compensation_3.BackColor = SystemColors.Window;
					return true;
				}
				else
				{
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Reads false-echo curve data. BT.byteArrayToArray is given the reply from offset 15 with
		/// a count of 100, and its result replaces falseEchoCurveBuffer; no control is updated
		/// here.
		/// </summary>
		public bool Hart_ReadFunction_CMD190()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 190;
			SEND_CMD_show = "读取虚假回波曲线信息：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					falseEchoCurveBuffer = BT.byteArrayToArray(serialconnect.currentReciveBuffer, 15, 100);
					return true;
				}
				else
				{
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Reads the product serial number as ten ASCII bytes from offset 15 into one text box.
		/// </summary>
		public bool Hart_ReadFunction_CMD252()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 252;
			SEND_CMD_show = "读取产品序列号：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					textBox_serialnumber.Text = BT.ASCIIbyteArrayToASCIIString(serialconnect.currentReciveBuffer, 15, 10);
					textBox_serialnumber.BackColor = SystemColors.Window;
					return true;
				}
				else
				{
					return false;
				}
				
			}
			return false;
		}
		/// <summary>
		/// Builds the version text from three parts separated by semicolons: the local
		/// sortwareVersion string, three ASCII bytes at offset 15, and a code packed into bytes 18
		/// and 19.
		/// </summary>
		public bool Hart_ReadFunction_CMD254()
		{
			byte[] data = new byte[0];
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 254;
			SEND_CMD_show = "读取软件版本号：";
			if(serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code,SEND_CMD_show,data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] >2)
				{
					// Assigning Text first replaces any earlier content, so the appends below
					// never pile up across repeated reads.
					textBox_softwareversion.Text = sortwareVersion;
					textBox_softwareversion.AppendText(";" + BT.ASCIIbyteArrayToASCIIString(serialconnect.currentReciveBuffer, 15, 3)+";");
					// BitConverter.ToChar takes two bytes starting at 18 in the machine's byte
					// order. The 16 bits are split into fields of 6, 5 and 5 bits.
					char c = BitConverter.ToChar(serialconnect.currentReciveBuffer, 18);
					byte[] num = new byte[3];
					// Worked example: c = 0x1A45 gives num[0] = 0x1A45 & 0x3F = 5, num[1] =
					// (0x1A45 >> 6) & 0x1F = 0x69 & 0x1F = 9, num[2] = (0x1A45 >> 11) & 0x1F = 3,
					// so "593" is appended.
					num[0] = (byte)(c & 0x3F);
					num[1] = (byte)((c >> 6) & 0x1F);
					num[2] = (byte)((c >> 11) & 0x1F);
					// Each field is written as unpadded uppercase hex. num[0] can reach 0x3F and
					// so take two characters, and the lengths are not fixed.
					if (num[2] < 10)
					{
						textBox_softwareversion.AppendText(Convert.ToString(num[0], 16).ToUpper() + Convert.ToString(num[1], 16).ToUpper() + Convert.ToString(num[2], 16).ToUpper());
					}
					else
					{
						// For num[2] of 10 to 31 the character is num[2] - 10 + 65, so 10 gives
						// 'A', 12 gives 'C' and 31 gives 'V'. That runs past the hex digits a
						// plain hex conversion would give.
						textBox_softwareversion.AppendText(Convert.ToString(num[0], 16).ToUpper() + Convert.ToString(num[1], 16).ToUpper() + Convert.ToChar(num[2]-10+65).ToString());
					}
						textBox_softwareversion.BackColor = SystemColors.Window;
					return true;
				}
				else
				{
					return false;
				}
			}
			return false;
		}
		/// <summary>
		/// Sends the address chosen in comboBox_hartAddress_value, then takes the address from the
		/// reply. It shows that address, stores it in radar_cfg_data[1] and saves the configuration
		/// through saveTxtParaMulti.
		/// </summary>
		public bool Hart_WriteFunction_CMD6()
		{
			byte[] data;
			SEND_CMD_index = SEND_CMD_index + 1;
			SEND_CMD_code = 6;
			SEND_CMD_show = "轮询地址下载：";
			data = new byte[2];
			// The payload is two bytes: the selected index as the address, and a second byte that
			// is 1 only when index 0 is chosen and 0 otherwise. Index 0 sends {0, 1} and index 3
			// sends {3, 0}.
			data[0] = (byte)comboBox_hartAddress_value.SelectedIndex;
			if (comboBox_hartAddress_value.SelectedIndex == 0)
			{
				data[1] = 1;
			}
			else
			{
				data[1] = 0;
			}
			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, data))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{
						// The combo is set from the address in reply byte 15, not from what was
						// sent, so the form shows the address the device reports. A byte beyond
						// the item count makes Items[...] throw.
						comboBox_hartAddress_value.Text = comboBox_hartAddress_value.Items[serialconnect.currentReciveBuffer[15]].ToString();
						comboBox_hartAddress_value.BackColor = SystemColors.Window;
						// radar_cfg_data[1] takes the confirmed address before saveTxtParaMulti
						// writes the whole array. The saved configuration therefore matches the
						// reply, and nothing is saved if the reply is rejected.
						radar_cfg_data[1] = serialconnect.currentReciveBuffer[15];
					    comboBox_hartAddress_value.SelectedIndex = radar_cfg_data[1];
					    saveTxtParaMulti(radar_cfg_data);
					    return true;
					
				}
				else
				{
					return false;
				}
			}
			return false;
		}

	}
}
