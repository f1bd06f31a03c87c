/*
 * Writes instrument settings to a HART field device over the serial link and copies the device's
 * reply back into the form. Each method increments SEND_CMD_index, sets SEND_CMD_code and
 * SEND_CMD_show, packs values from form controls into send_param, and passes all three to
 * serialconnect.Hart_ByteFrameArraySend. Reply data, starting at index 15 of
 * serialconnect.currentReciveBuffer, is parsed into the hart model and the controls only when that
 * call returns true, index 11 echoes the same command code and index 12 is above 2. Most methods
 * then reset the edited control's background to the window colour. In the methods that test
 * radar_type_flag, a value of 1 picks the guide controls over the default ones. Every method reads
 * the shared receive buffer right after its own send, so calls must run one at a time.
 */
using System;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO.Ports;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;

namespace TorvoLor
{
    public partial class Form1 : Form
	{
		/// <summary>
		/// Sends a 21-byte block and then refreshes the three text boxes from the reply. The packed
		/// tag goes in bytes 0–5, the packed model text starts at byte 6, and the manufacture date
		/// fills bytes 18–20. Returns false when the send fails or the reply does not echo command
		/// 18.
		/// </summary>
		public bool Hart_WriteFunction_CMD18()
		{
			byte[] send_param = new byte[0];

			// The counter is incremented on every attempt, including attempts whose send or reply
			// check later fails.
			SEND_CMD_index++;
			SEND_CMD_code = 18;
			SEND_CMD_show = "写入TAG号、版本号、出厂日期：";
			send_param = new byte[21];

			// A tag shorter than 8 characters is padded on the left with '0', and the padded text
			// is written back into the box before sending. For example, "AB12" becomes "0000AB12".
			// A longer tag is left as it is.
			if (textBox_instrumenttag.Text.Length < 8)
			{
				string temp = "";
				for (int i = 0; i < 8 - textBox_instrumenttag.Text.Length; i++)
				{
					temp += "0";
				}
				textBox_instrumenttag.Text = temp + textBox_instrumenttag.Text;
			}

			string[] tag_hex = new string[textBox_instrumenttag.Text.Length];
			byte[] tag_pakage = new byte[textBox_instrumenttag.Text.Length];
			byte[] packed_hex = new byte[8];
			// TagToPackedASCII converts each character on its own. Bit6ToBit8 then packs the
			// per-character results into the byte array used for the frame.
			for (int i = 0; i < textBox_instrumenttag.Text.Length; i++)
			{
				tag_hex[i] = textBox_instrumenttag.Text.Substring(i, 1);
				tag_pakage[i] = serialconnect.TagToPackedASCII(tag_hex[i]);
			}
			packed_hex = serialconnect.Bit6ToBit8(tag_pakage);

			// Only the first six packed bytes are copied into the frame, whatever the tag length.
			for (int i = 0; i < 6; i++)
			{
				send_param[i] = packed_hex[i];
			}



			string[] model_hex = new string[textBox_instumentmodel.Text.Length + 1];
			byte[] model_pakage = new byte[textBox_instumentmodel.Text.Length + 1];

			// A '0' character is appended to the model text before packing, so the packed data
			// covers one more character than the box shows.
			string tempstr = textBox_instumentmodel.Text + '0';
			for (int i = 0; i < tempstr.Length; i++)
			{
				model_hex[i] = tempstr.Substring(i, 1);
				model_pakage[i] = serialconnect.TagToPackedASCII(model_hex[i]);
			}
			packed_hex = serialconnect.Bit6ToBit8(model_pakage);


			// The model bytes are copied from offset 6 for as many bytes as Bit6ToBit8 returned.
			// The date then starts at offset 18.
			for (int i = 0; i < packed_hex.Length; i++)
			{
				send_param[6 + i] = packed_hex[i];
			}

			// The date box is read as eight digits: year in characters 0–3, month in 4–5 and day
			// in 6–7. These are sent as day, month, then year minus 1900. The (byte) cast is
			// unchecked, so only years 1900–2155 fit without wrapping. Convert.ToByte throws on a
			// day or month that is not a whole number from 0 to 255, and Substring throws on text
			// shorter than eight characters.
			byte[] data_hex = new byte[3];
			data_hex[0] = Convert.ToByte(textBox_dateofmanufacture.Text.Substring(6, 2));
			data_hex[1] = Convert.ToByte(textBox_dateofmanufacture.Text.Substring(4, 2));
			data_hex[2] = (byte)(Convert.ToInt16(textBox_dateofmanufacture.Text.Substring(0, 4)) - 1900);
			for (int i = 0; i < 3; i++)
			{
				send_param[18 + i] = data_hex[i];
			}

			// A failed send, or a reply to another command, returns false. In that case the
			// controls keep their values apart from the tag padding already applied above.
			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{

					// From index 15 the reply follows the request layout: six tag bytes at 15–20,
					// twelve description bytes at 21–32 and three date bytes at 33–35.
					for (int i = 0; i < 6; i++)
					{
						tag_data[i] = serialconnect.currentReciveBuffer[15 + i];
					}

					textBox_instrumenttag.Text = serialConnect.HART_ASCII_Decode(tag_data, tag_data.Length);
					textBox_instrumenttag.BackColor = System.Drawing.SystemColors.Window;

					for (int i = 0; i < 12; i++)
					{
						description_data[i] = serialconnect.currentReciveBuffer[21 + i];
					}

					// Only the first 15 decoded characters are shown. The decoded string must be
					// at least that long, or Substring throws.
					textBox_instumentmodel.Text = serialConnect.HART_ASCII_Decode(description_data, description_data.Length).Substring(0,15);
					textBox_instumentmodel.BackColor = System.Drawing.SystemColors.Window;

					for (int i = 0; i < 3; i++)
					{
						date_data[i] = serialconnect.currentReciveBuffer[33 + i];
					}
					// The year byte is offset by 1900 again and rebuilt into the same zero-padded
					// year-month-day digit form the box was read from. The device's stored date
					// therefore replaces whatever was typed.
					int data_dat = ((int)date_data[2]);
					data_dat += 1900;

					textBox_dateofmanufacture.Text = data_dat.ToString("D4") + date_data[1].ToString("D2") + date_data[0].ToString("D2");
					textBox_dateofmanufacture.BackColor = System.Drawing.SystemColors.Window;


					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes the damping time as a 4-byte float. The echoed value is stored in
		/// hart.data_pulse.base_set.damping_time and then shown in the box that supplied it.
		/// </summary>
		public bool Hart_WriteFunction_CMD34()
		{
			byte[] send_param = new byte[0];

			SEND_CMD_index++;
			SEND_CMD_code = 34;
			SEND_CMD_show = "写阻尼时间：";
			send_param = new byte[4];

			// The four bytes are taken from FloatToHex in reverse index order, 3 down to 0. The
			// same ordering is used for every float sent in these methods. Text that
			// Convert.ToSingle cannot parse throws before anything is sent.
			if (radar_type_flag == 1)
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_damping_guide_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_damping_guide_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_damping_guide_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_damping_guide_value.Text))[0];
			}
			else
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_damping_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_damping_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_damping_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_damping_value.Text))[0];
			}

			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{
					// The float read back at reply index 15 is what the box shows afterwards,
					// formatted with floatDisplayLength. The device's accepted value therefore
					// replaces the typed one.
					hart.data_pulse.base_set.damping_time = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
					if (radar_type_flag == 1)
					{
						textBox_damping_guide_value.Text = hart.data_pulse.base_set.damping_time.ToString(floatDisplayLength);
						textBox_damping_guide_value.BackColor = System.Drawing.SystemColors.Window;
					}
					else
					{
						textBox_damping_value.Text = hart.data_pulse.base_set.damping_time.ToString(floatDisplayLength);
						textBox_damping_value.BackColor = System.Drawing.SystemColors.Window;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sends a 9-byte block: a unit code, then the adjustment max float, then the adjustment
		/// min float. Afterwards it updates the unit buttons, the two adjustment boxes and
		/// quick_set from the reply.
		/// </summary>
		public bool Hart_WriteFunction_CMD35()
		{
			byte[] send_param = new byte[0];

			SEND_CMD_index++;
			SEND_CMD_code = 35;
			SEND_CMD_show = "写单位码、量程低位、量程高位：";
			send_param = new byte[9];

			// Code 45 is sent for "m" and 44 for any other DisplayUnit value. The reply handling
			// below uses the same pairing.
			if (runningParameter.DisplayUnit == "m") { send_param[0] = 45; }
			else { send_param[0] = 44; }

			send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_adjustmentmax_value.Text))[3];
			send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_adjustmentmax_value.Text))[2];
			send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_adjustmentmax_value.Text))[1];
			send_param[4] = BT.FloatToHex(Convert.ToSingle(textBox_adjustmentmax_value.Text))[0];

			send_param[5] = BT.FloatToHex(Convert.ToSingle(textBox_adjustmentmin_value.Text))[3];
			send_param[6] = BT.FloatToHex(Convert.ToSingle(textBox_adjustmentmin_value.Text))[2];
			send_param[7] = BT.FloatToHex(Convert.ToSingle(textBox_adjustmentmin_value.Text))[1];
			send_param[8] = BT.FloatToHex(Convert.ToSingle(textBox_adjustmentmin_value.Text))[0];

			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{
					// The echoed unit code sets DisplayUnit and the checked state of the two unit
					// buttons. Any code other than 45, including unknown ones, ends up as "ft".
					if (serialconnect.currentReciveBuffer[15] == 45)
					{
						runningParameter.DisplayUnit = "m";
						button_Unit_m.Checked = true;
						button_Unit_ft.Checked = false;
					}
					else if (serialconnect.currentReciveBuffer[15] == 44)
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

					// The float at index 16 comes back in the max box and the float at 20 in the
					// min box, matching the send order. curveXMax holds the min plus 0.5, and the
					// min box subtracts it again. For example, a reply min of 10.0 gives curveXMax
					// 10.5, and the box shows 10.0.
					curveStart = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 16);
					curveXMax = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 20) + 0.5f;

					textBox_adjustmentmin_value.Text = (curveXMax - 0.5f).ToString(floatDisplayLength);
					textBox_adjustmentmax_value.Text = (curveStart).ToString(floatDisplayLength);
					textBox_adjustmentmin_value.BackColor = System.Drawing.SystemColors.Window;
					textBox_adjustmentmax_value.BackColor = System.Drawing.SystemColors.Window;

					// The model values are parsed back from the formatted box text, so they carry
					// the display rounding rather than the full reply floats.
					hart.data_pulse.quick_set.adjustment_min = Convert.ToSingle(textBox_adjustmentmin_value.Text);
					hart.data_pulse.quick_set.adjustment_max = Convert.ToSingle(textBox_adjustmentmax_value.Text);

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// With flag true, sends the forced current from the guide box or the simulation box. With
		/// flag false, sends 0.0 on the same command. Both paths show the echoed float from reply
		/// index 15 in the matching box and return true only on a matching reply.
		/// </summary>
		public bool Hart_WriteFunction_CMD40(bool flag)
		{
			byte[] send_param = new byte[0];

			SEND_CMD_index++;
			SEND_CMD_code = 40;

			send_param = new byte[4];
			if (flag == true)
			{
				SEND_CMD_show = "启动强制电流模式：";
				if (radar_type_flag == 1)
				{
					send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_force_current_value.Text))[3];
					send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_force_current_value.Text))[2];
					send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_force_current_value.Text))[1];
					send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_force_current_value.Text))[0];
				}
				else
				{
					// This branch parses with float.Parse rather than Convert.ToSingle. Both throw
					// on non-numeric text.
					send_param[0] = BT.FloatToHex((float.Parse(textBox_sumulation_value.Text)))[3];
					send_param[1] = BT.FloatToHex((float.Parse(textBox_sumulation_value.Text)))[2];
					send_param[2] = BT.FloatToHex((float.Parse(textBox_sumulation_value.Text)))[1];
					send_param[3] = BT.FloatToHex((float.Parse(textBox_sumulation_value.Text)))[0];
				}

				if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
				{
					if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
					{
						var temp = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
						if (radar_type_flag == 1)
						{
							textBox_force_current_value.Text = temp.ToString(floatDisplayLength);
							textBox_force_current_value.BackColor = System.Drawing.SystemColors.Window;
						}
						else
						{
							textBox_sumulation_value.Text = temp.ToString(floatDisplayLength);
							textBox_sumulation_value.BackColor = System.Drawing.SystemColors.Window;
						}
						return true;
					}
				}
			}

			else
			{
				// Leaving the mode sends a zero float instead of any box value. The box still
				// shows whatever the device echoes back.
				SEND_CMD_show = "退出强制电流模式：";

				send_param[0] = BT.FloatToHex((float)0)[3];
				send_param[1] = BT.FloatToHex((float)0)[2];
				send_param[2] = BT.FloatToHex((float)0)[1];
				send_param[3] = BT.FloatToHex((float)0)[0];

				if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
				{
					if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
					{
						var temp = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
						if (radar_type_flag == 1)
						{
							textBox_force_current_value.Text = temp.ToString(floatDisplayLength);
							textBox_force_current_value.BackColor = System.Drawing.SystemColors.Window;
						}
						else
						{
							textBox_sumulation_value.Text = temp.ToString(floatDisplayLength);
							textBox_sumulation_value.BackColor = System.Drawing.SystemColors.Window;
						}
						return true;
					}
				}
			}
			// Reached when the chosen branch's send fails or its reply does not match.
			return false;
		}

		/// <summary>
		/// A flag of 1 sends unit code 45, which the reply handling maps to "m". Any other flag
		/// value sends 44. The code echoed at index 15 then sets DisplayUnit and the unit buttons,
		/// and unknown codes are treated as "ft". Unlike the other methods, no background colour is
		/// reset here.
		/// </summary>
		public bool Hart_WriteFunction_CMD44(byte flag)
		{
			byte[] send_param = new byte[0];

			SEND_CMD_index++;
			SEND_CMD_code = 44;
			SEND_CMD_show = "写主变量单位码：";
			send_param = new byte[1];


			if (flag == 1) { send_param[0] = 45; }
			else { send_param[0] = 44; }

			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{
					if (serialconnect.currentReciveBuffer[15] == 45)
					{
						runningParameter.DisplayUnit = "m";
						button_Unit_m.Checked = true;

						button_Unit_ft.Checked = false;
					}
					else if (serialconnect.currentReciveBuffer[15] == 44)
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


					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sends the value from the 4 mA box as a float. After a matching reply the box is set to
		/// "0.0000", not to the echoed float read into temp.
		/// </summary>
		public bool Hart_WriteFunction_CMD45()
		{
			byte[] send_param = new byte[0];

			SEND_CMD_index++;
			SEND_CMD_code = 45;
			SEND_CMD_show = "写调整环路电流零点（4mA对应的电流值）：";
			send_param = new byte[4];

			if (radar_type_flag == 1)
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_4mA_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_4mA_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_4mA_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_4mA_value.Text))[0];
			}
			else
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_currentCal_4mA_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_currentCal_4mA_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_currentCal_4mA_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_currentCal_4mA_value.Text))[0];
			}

			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{
					var temp = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
					if (radar_type_flag == 1)
					{
						textBox_4mA_value.Text = "0.0000";
						textBox_4mA_value.BackColor = System.Drawing.SystemColors.Window;
					}
					else
					{
						textBox_currentCal_4mA_value.Text = "0.0000";
						textBox_currentCal_4mA_value.BackColor = System.Drawing.SystemColors.Window;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Works like the 4 mA write but reads the 18mA boxes. On a matching reply the chosen box
		/// is likewise set to "0.0000".
		/// </summary>
		public bool Hart_WriteFunction_CMD46()
		{
			byte[] send_param = new byte[0];

			SEND_CMD_index++;
			SEND_CMD_code = 46;
			SEND_CMD_show = "调整环路电流增益（20mA对应的电流值）：";
			send_param = new byte[4];

			if (radar_type_flag == 1)
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_18mA_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_18mA_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_18mA_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_18mA_value.Text))[0];
			}
			else
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_currentCal_18mA_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_currentCal_18mA_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_currentCal_18mA_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_currentCal_18mA_value.Text))[0];
			}

			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{
					var temp = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
					if (radar_type_flag == 1)
					{
						textBox_18mA_value.Text = "0.0000";
						textBox_18mA_value.BackColor = System.Drawing.SystemColors.Window;
					}
					else
					{
						textBox_currentCal_18mA_value.Text = "0.0000";
						textBox_currentCal_18mA_value.BackColor = System.Drawing.SystemColors.Window;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sends the combo box's SelectedIndex as a single byte. The index the device echoes at
		/// reply index 15 is then selected again.
		/// </summary>
		public bool Hart_WriteFunction_CMD129()
		{
			byte[] send_param = new byte[0];

			SEND_CMD_index++;
			SEND_CMD_code = 129;
			SEND_CMD_show = "写介电常数：";
			send_param = new byte[1];

			if (radar_type_flag == 1)
			{
				// The cast is unchecked, so an empty selection (index -1) is sent as 255.
				send_param[0] = (byte)comboBox_dielectricconstant_guide_value.SelectedIndex;
			}
			else
			{
				send_param[0] = (byte)comboBox_dielectricconstant_value.SelectedIndex;
			}

			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{
					hart.data_pulse.base_set.dielectric_const = serialconnect.currentReciveBuffer[15];
					if (radar_type_flag == 1)
					{
						// Setting SelectedIndex to a value at or above the combo's item count
						// throws ArgumentOutOfRangeException. The echoed byte must therefore lie
						// inside the list.
						comboBox_dielectricconstant_guide_value.SelectedIndex = hart.data_pulse.base_set.dielectric_const;
						comboBox_dielectricconstant_guide_value.BackColor = System.Drawing.SystemColors.Window;
					}
					else
					{
						comboBox_dielectricconstant_value.SelectedIndex = hart.data_pulse.base_set.dielectric_const;
						comboBox_dielectricconstant_value.BackColor = System.Drawing.SystemColors.Window;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes the float from the change-speed box. The echoed value is stored in
		/// base_set.material_speed and shown in the same box.
		/// </summary>
		public bool Hart_WriteFunction_CMD130()
		{
			byte[] send_param = new byte[0];

			SEND_CMD_index++;
			SEND_CMD_code = 130;
			SEND_CMD_show = "写物位速度：";
			send_param = new byte[4];

			if (radar_type_flag == 1)
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_changespeed_guide_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_changespeed_guide_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_changespeed_guide_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_changespeed_guide_value.Text))[0];
			}
			else
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_changespeed_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_changespeed_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_changespeed_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_changespeed_value.Text))[0];
			}


			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{
					hart.data_pulse.base_set.material_speed = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
					if (radar_type_flag == 1)
					{
						textBox_changespeed_guide_value.Text = hart.data_pulse.base_set.material_speed.ToString(floatDisplayLength);
						textBox_changespeed_guide_value.BackColor = System.Drawing.SystemColors.Window;
					}
					else
					{
						textBox_changespeed_value.Text = hart.data_pulse.base_set.material_speed.ToString(floatDisplayLength);
						textBox_changespeed_value.BackColor = System.Drawing.SystemColors.Window;
					}

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sends one byte: either the guide combo's selected index or the number typed in the
		/// falseechoinc box.
		/// </summary>
		public bool Hart_WriteFunction_CMD131()
		{
			byte[] send_param = new byte[0];

			SEND_CMD_index++;
			SEND_CMD_code = 131;
			SEND_CMD_show = "写虚假回波加值：";
			send_param = new byte[1];

			if (radar_type_flag == 1)
			{
				// Convert.ToByte is checked, so an index of -1, or text that is not a whole number
				// from 0 to 255, throws before sending.
				send_param[0] = Convert.ToByte(comboBox_magnification_guide_value.SelectedIndex);
			}
			else
			{
				send_param[0] = Convert.ToByte(textBox_falseechoinc_value.Text);
			}

			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{

					// The echoed byte is kept in base_set.false_echoinc. It is shown as a combo
					// index for the guide type and as decimal text otherwise.
					hart.data_pulse.base_set.false_echoinc = serialconnect.currentReciveBuffer[15];
					if (radar_type_flag == 1)
					{
						comboBox_magnification_guide_value.SelectedIndex = hart.data_pulse.base_set.false_echoinc;
						comboBox_magnification_guide_value.BackColor = System.Drawing.SystemColors.Window;
					}
					else
					{
						textBox_falseechoinc_value.Text = hart.data_pulse.base_set.false_echoinc.ToString();
						textBox_falseechoinc_value.BackColor = System.Drawing.SystemColors.Window;
					}

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sends the min dead zone in bytes 0–3 and the max dead zone in bytes 4–7. Each value is
		/// byte-reversed from FloatToHex.
		/// </summary>
		public bool Hart_WriteFunction_CMD132()
		{
			byte[] send_param = new byte[0];


			SEND_CMD_index++;
			SEND_CMD_code = 132;
			SEND_CMD_show = "写低位盲区、高位盲区：";
			send_param = new byte[8];

			if (radar_type_flag == 1)
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_mindeadzone_guide_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_mindeadzone_guide_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_mindeadzone_guide_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_mindeadzone_guide_value.Text))[0];
				send_param[4] = BT.FloatToHex(Convert.ToSingle(textBox_maxdeadzone_guide_value.Text))[3];
				send_param[5] = BT.FloatToHex(Convert.ToSingle(textBox_maxdeadzone_guide_value.Text))[2];
				send_param[6] = BT.FloatToHex(Convert.ToSingle(textBox_maxdeadzone_guide_value.Text))[1];
				send_param[7] = BT.FloatToHex(Convert.ToSingle(textBox_maxdeadzone_guide_value.Text))[0];
			}
			else
			{
				send_param[0] = BT.FloatToHex(Convert.ToSingle(textBox_mindeadzone_value.Text))[3];
				send_param[1] = BT.FloatToHex(Convert.ToSingle(textBox_mindeadzone_value.Text))[2];
				send_param[2] = BT.FloatToHex(Convert.ToSingle(textBox_mindeadzone_value.Text))[1];
				send_param[3] = BT.FloatToHex(Convert.ToSingle(textBox_mindeadzone_value.Text))[0];
				send_param[4] = BT.FloatToHex(Convert.ToSingle(textBox_maxdeadzone_value.Text))[3];
				send_param[5] = BT.FloatToHex(Convert.ToSingle(textBox_maxdeadzone_value.Text))[2];
				send_param[6] = BT.FloatToHex(Convert.ToSingle(textBox_maxdeadzone_value.Text))[1];
				send_param[7] = BT.FloatToHex(Convert.ToSingle(textBox_maxdeadzone_value.Text))[0];
			}


			if (serialconnect.Hart_ByteFrameArraySend(SEND_CMD_code, SEND_CMD_show, send_param))
			{
				if (serialconnect.currentReciveBuffer[11] == SEND_CMD_code && serialconnect.currentReciveBuffer[12] > 2)
				{

					// The reply floats at indices 15 and 19 come back in the same min-then-max
					// order. They are stored in base_set before being shown.
					hart.data_pulse.base_set.min_deadzone = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 15);
					hart.data_pulse.base_set.max_deadzone = BT.Hart_ByteArrayToFloat(serialconnect.currentReciveBuffer, 19);
					if (radar_type_flag == 1)
					{
						textBox_mindeadzone_guide_value.Text = hart.data_pulse.base_set.min_deadzone.ToString(floatDisplayLength);
						textBox_mindeadzone_guide_value.BackColor = System.Drawing.SystemColors.Window;

						textBox_maxdeadzone_guide_value.Text = hart.data_pulse.base_set.max_deadzone.ToString(floatDisplayLength);
						textBox_maxdeadzone_guide_value.BackColor = System.Drawing.SystemColors.Window;
					}
					else
					{
						textBox_mindeadzone_value.Text = hart.data_pulse.base_set.min_deadzone.ToString(floatDisplayLength);
						textBox_mindeadzone_value.BackColor = System.Drawing.SystemColors.Window;

						textBox_maxdeadzone_value.Text = hart.data_pulse.base_set.max_deadzone.ToString(floatDisplayLength);
						textBox_maxdeadzone_value.BackColor = System.Drawing.SystemColors.Window;
					}

					return true;
				}
			}
			return false;
		}
	}
}
