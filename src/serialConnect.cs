/*
 * Exchanges frames with a device over one shared serial port in two formats. The first is
 * Modbus-style register frames with station byte 0xAA, function 0x03 to read, 0x10 to write and a
 * CRC16 appended. The second is HART frames with a five-byte 0xFF preamble and an XOR checksum. In
 * the usual path, a bufferSendAndReadAnalysisFunction overload writes a value through
 * ModifyBufferSendFunction, then reads it back through ReadBufferSendFunction, waits in delay_ms,
 * and decodes currentReciveBuffer into the TextBox or ComboBox. Waits keep pumping UI messages
 * with Application.DoEvents, and the end of an exchange is judged by the static
 * nextReciveBufferLength and by Form1 receive flags that each send resets before writing. The
 * *_TextCheck_Function methods mark an edited control with the Highlight colour, which is what
 * makes a later read-back compare and recolour it.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace TorvoLor
{
    /// <summary>
    /// Instances keep their own flags and receive buffer, but the port and the expected reply
    /// length are static and so shared by all of them.
    /// </summary>
    class serialConnect
    {
        /// <summary>
        /// Every send path first checks IsOpen on this port; with it closed nothing is written and
        /// the read-back methods fall through to return true.
        /// </summary>
        public static SerialPort COM = new SerialPort();
        #region serial port data reception and transmission processing
        /// <summary>   

        /// 获取或设置浮点型数据保留小数位数的字符型变量
        /// </summary>
        public string float_length { get; set; }
        /// <summary>
        /// 设置API是否输出日志文件
        /// </summary>
       public bool RecordLogContent = true;
        /// <summary>
        /// 浮点型数据显示格式
        /// </summary>
       public string float_display_length = "f4";
        /// <summary>
        /// 日志输出函数
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public bool LogRecordFunction(string buffer)
        {
            // With logging off the method returns true without touching the disk, so true means
            // only that nothing failed.
            if (RecordLogContent)
            {
                try
                {
                    // The file name carries today's date in yyyy-MM-dd form, so each calendar day
                    // gets its own log file.
                    string logname = "Log" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                    // The folder is relative to the process working directory and is created on
                    // the first logged line.
                    if (!System.IO.Directory.Exists("data"))
                    {
                        System.IO.Directory.CreateDirectory("data");
                    }
                    string path = "data/" + logname;
                    // FileMode.Append creates the file when missing and writes at its end, so
                    // earlier lines of the day are kept.
                    System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Append);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                    sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  :  " + buffer);
                    // Closing the writer flushes the line; any IO exception in these steps is
                    // swallowed and reported as false.
                    sw.Close();
                    fs.Close();
                }
                catch { return false; }
            }
            return true;
        }
        #endregion

        #region serial port  processing

        /// <summary>
        /// Holds the most recent reply frame; the read-back methods decode it from offset 3, past
        /// the station, function and byte-count bytes.
        /// </summary>
        public byte[] currentReciveBuffer = new byte[0];
        /// <summary>
        /// Marks a control whose read-back value differs from what was entered.
        /// </summary>
        private Color colorRed = Color.FromArgb(255, 1, 1);
        private bufferTransfer BT = new bufferTransfer();
        /// <summary>
        /// Setting the static expected length here means that creating any instance also clears a
        /// wait another instance may be in.
        /// </summary>
        public serialConnect()
        {
            nextReciveBufferLength = 0;
            ModifyBufferFlag = false;
        }
        /// <summary>
        /// Reply bytes still expected: the send methods set 8 after a write and 2 per register plus
        /// 5 after a read, and the waiting branch of delay_ms ends once it reads 0.
        /// </summary>
        public static int nextReciveBufferLength { get; set; }
        /// <summary>
        /// 主动延时函数，不影响串口接收
        /// </summary>
        /// <param name="mm">延时值</param>
        public void Delay(int mm)
        {
            // Busy-waits while calling Application.DoEvents, so queued UI events, button clicks
            // included, run during the wait; the real delay is at least mm milliseconds and grows
            // with any handler that runs meanwhile.
            DateTime current = DateTime.Now;
            while (current.AddMilliseconds(mm) > DateTime.Now)
            {
                Application.DoEvents();
            }
        }
        /// <summary>
        /// 主动延时函数，等待串口返回数据
        /// </summary>
        /// <param name="Limit">延时值</param>
        public bool delay_ms(int Limit)
        {
            int temp = 0;
            // In port mode 1 the wait is a fixed time of Limit/2 one-millisecond delays, for
            // example 50 for Limit 100, and the result is always true.
            if(Form1.com_port_flag==1)
            {
                Limit = Limit / 2;
                while (Limit > 0)
                {
                    Delay(1);
                    Limit--;
                }
            }
            else
            {
                // In any other mode it waits for the expected reply length to read 0, one Delay(1)
                // per pass; a length already 0 returns true at once.
                while (nextReciveBufferLength != 0)//读取新的数据判断将要读到的数据长度
                {
                    Delay(1);
                    temp++;
                    // The test is temp > Limit, so false comes only after Limit + 1 passes without
                    // the length reaching 0.
                    if (temp > Limit)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 标志位，判断当前操作是否是修改数据
        /// </summary>
        public bool ModifyBufferFlag { get; set; }
        /// <summary>
        ///     modbus 通讯添加校验码函数
        /// </summary>
        /// <param name="byteData">输入byteData数组数据</param>
        /// <returns> byteData数组后添加两位校验码数据</returns>
        public byte[] CRC16_Modebus(byte[] byteData)
        {
            int length = byteData.Length;
            byte[] buffer = new byte[length + 2];
            // Computes CRC-16/MODBUS: start at 0xFFFF, XOR each byte into the low bits, then shift
            // right eight times, XORing the reflected polynomial 0xA001 whenever a 1 bit drops
            // out.
            ushort wCRC = 0xffff;
            for (int i = 0; i < length; i++)
            {
                wCRC ^= Convert.ToUInt16(byteData[i]);
                for (int k = 0; k < 8; k++)
                {
                    if ((wCRC & 1) == 1)
                    {
                        wCRC >>= 1;
                        wCRC ^= 0xA001;
                    }
                    else
                    {
                        wCRC >>= 1;
                    }
                }
                // The input is copied as it is summed, so the result is the input plus two CRC
                // bytes.
                buffer[i] = byteData[i];
            }
            // The low byte goes first, then the high byte; for the ASCII bytes "123456789" the CRC
            // is 0x4B37, so 0x37 then 0x4B are appended.
            buffer[length + 1] = (byte)((wCRC & 0xFF00) >> 8);
            buffer[length] = (byte)(wCRC & 0x00FF);

            return buffer;
        }
        /// <summary>
        ///     modbus 通讯校验码检查函数
        /// </summary>
        /// <param name="byteData">输入byteData数组数据</param>
        /// <returns> 校验码是否正确</returns>
        public bool CRC16_Modebus_Check(byte[] byteData, int buffer_length)
        {
            // For a read reply the summed span is station, function, byte count and that many data
            // bytes; a two-register reply has byteData[2] = 4, so bytes 0 to 6 are summed and
            // bytes 7 and 8 compared.
            if (byteData[1] == 0x03)
            {
                byte[] buffer = new byte[2];
                ushort wCRC = 0xffff;
                for (int i = 0; i < byteData[2] + 3; i++)
                {
                    wCRC ^= Convert.ToUInt16(byteData[i]);
                    for (int k = 0; k < 8; k++)
                    {
                        if ((wCRC & 1) == 1)
                        {
                            wCRC >>= 1;
                            wCRC ^= 0xA001;
                        }
                        else
                        {
                            wCRC >>= 1;
                        }
                    }
                }
                buffer[1] = (byte)((wCRC & 0xFF00) >> 8);
                buffer[0] = (byte)(wCRC & 0x00FF);
                // The received CRC is compared low byte first, matching the order CRC16_Modebus
                // writes it.
                if (byteData[byteData[2] + 3] == buffer[0] && byteData[byteData[2] + 4] == buffer[1])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if(byteData[1]==0x10)
            {
                // A write reply has a fixed length: station, function, two address bytes and two
                // count bytes, so six bytes are summed and the CRC sits at 6 and 7.
                byte[] buffer = new byte[2];
                ushort wCRC = 0xffff;
                for (int i = 0; i <6; i++)
                {
                    wCRC ^= Convert.ToUInt16(byteData[i]);
                    for (int k = 0; k < 8; k++)
                    {
                        if ((wCRC & 1) == 1)
                        {
                            wCRC >>= 1;
                            wCRC ^= 0xA001;
                        }
                        else
                        {
                            wCRC >>= 1;
                        }
                    }
                }
                buffer[1] = (byte)((wCRC & 0xFF00) >> 8);
                buffer[0] = (byte)(wCRC & 0x00FF);
                if (byteData[6] == buffer[0] && byteData[7] == buffer[1])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Any other function code, including a Modbus exception reply, counts as a failed
                // check.
                return false;
            }
        }

        /// <summary>
        ///     产生发送的浮点型协议帧，带修改数据
        /// </summary>
        /// <param name="address">输入地址data0</param>
        /// <param name="floatNumber">修改的浮点型数值</param>
        /// <returns> 经过转换的13字节</returns>
        public byte[] ModifyByteArrayGenerate(int address, string floatNumber)
        {
            // Builds the one-float write: station 0xAA, function 0x10, two address bytes, register
            // count 2, byte count 4, four value bytes and CRC, 13 bytes in all. Casting the
            // address to char keeps only its low 16 bits.
            byte[] buffer = new byte[11];
            char Address = (char)(address);
            buffer[0] = (byte)(0xaa);
            buffer[1] = (byte)(0x10);
            buffer[2] = BT.charToByte(Address)[0];
            buffer[3] = BT.charToByte(Address)[1];
            buffer[4] = (byte)(0x00);
            buffer[5] = (byte)(0x02);
            buffer[6] = (byte)(0x04);
            buffer[7] = BT.StringFloatToHex(floatNumber)[0];
            buffer[8] = BT.StringFloatToHex(floatNumber)[1];
            buffer[9] = BT.StringFloatToHex(floatNumber)[2];
            buffer[10] = BT.StringFloatToHex(floatNumber)[3];
            return CRC16_Modebus(buffer);
        }
        /// <summary>
        ///     产生发送的纯浮点型协议帧，带修改数据
        /// </summary>
        /// <param name="address">输入地址data0</param>
        /// <param name="floatNumber">修改的浮点型数值</param>
        /// <returns> 经过转换的13字节</returns>
        public byte[] ModifyByteArrayGenerate(int address, float floatNumber)
        {
            // Builds the same 13-byte layout as the string overload, with the value already a
            // float.
            byte[] buffer = new byte[11];
            char Address = (char)(address);
            buffer[0] = (byte)(0xaa);
            buffer[1] = (byte)(0x10);
            buffer[2] = BT.charToByte(Address)[0];
            buffer[3] = BT.charToByte(Address)[1];
            buffer[4] = (byte)(0x00);
            buffer[5] = (byte)(0x02);
            buffer[6] = (byte)(0x04);
            buffer[7] = BT.FloatToHex(floatNumber)[0];
            buffer[8] = BT.FloatToHex(floatNumber)[1];
            buffer[9] = BT.FloatToHex(floatNumber)[2];
            buffer[10] = BT.FloatToHex(floatNumber)[3];
            return CRC16_Modebus(buffer);
        }

        /// <summary>
        ///     产生发送的浮点型协议帧，带修改数据，带浮点型的第二个修改值
        /// </summary>
        /// <param name="address">输入地址data0</param>
        /// <param name="floatNumber1">修改的第一个浮点型数值</param>
        /// <param name="floatNumber2">修改的第二个浮点型数值</param>
        /// <returns> 经过转换的17字节</returns>
        public byte[] ModifyByteArrayGenerate(int address, float floatNumber1, float floatNumber2)
        {
            // Writes two floats as four registers and eight data bytes, placed at 7 and 11; 15
            // bytes plus CRC give 17.
            byte[] buffer = new byte[15];
            char Address = (char)(address);
            buffer[0] = (byte)(0xaa);
            buffer[1] = (byte)(0x10);
            buffer[2] = BT.charToByte(Address)[0];
            buffer[3] = BT.charToByte(Address)[1];
            buffer[4] = (byte)(0x00);
            buffer[5] = (byte)(0x04);
            buffer[6] = (byte)(0x08);
            buffer[7] = BT.FloatToHex(floatNumber1)[0];
            buffer[8] = BT.FloatToHex(floatNumber1)[1];
            buffer[9] = BT.FloatToHex(floatNumber1)[2];
            buffer[10] = BT.FloatToHex(floatNumber1)[3];
            buffer[11] = BT.FloatToHex(floatNumber2)[0];
            buffer[12] = BT.FloatToHex(floatNumber2)[1];
            buffer[13] = BT.FloatToHex(floatNumber2)[2];
            buffer[14] = BT.FloatToHex(floatNumber2)[3];
            return CRC16_Modebus(buffer);
        }
        /// <summary>
        ///     产生发送的浮点型协议帧，带修改数据，带浮点型的第三个修改值
        /// </summary>
        /// <param name="address">输入地址data0</param>
        /// <param name="floatNumber1">修改的第一个浮点型数值</param>
        /// <param name="floatNumber2">修改的第二个浮点型数值</param>
        /// <param name="floatNumber3">修改的第三个浮点型数值</param>
        /// <returns> 经过转换的21字节</returns>
        public byte[] ModifyByteArrayGenerate(int address, float floatNumber1, float floatNumber2, float floatNumber3)
        {
            // Writes three floats as six registers and twelve data bytes, placed at 7, 11 and 15;
            // 19 bytes plus CRC give 21.
            byte[] buffer = new byte[19];
            char Address = (char)(address);
            buffer[0] = (byte)(0xaa);
            buffer[1] = (byte)(0x10);
            buffer[2] = BT.charToByte(Address)[0];
            buffer[3] = BT.charToByte(Address)[1];
            buffer[4] = (byte)(0x00);
            buffer[5] = (byte)(0x06);
            buffer[6] = (byte)(0x0C);
            buffer[7] = BT.FloatToHex(floatNumber1)[0];
            buffer[8] = BT.FloatToHex(floatNumber1)[1];
            buffer[9] = BT.FloatToHex(floatNumber1)[2];
            buffer[10] = BT.FloatToHex(floatNumber1)[3];
            buffer[11] = BT.FloatToHex(floatNumber2)[0];
            buffer[12] = BT.FloatToHex(floatNumber2)[1];
            buffer[13] = BT.FloatToHex(floatNumber2)[2];
            buffer[14] = BT.FloatToHex(floatNumber2)[3];
            buffer[15] = BT.FloatToHex(floatNumber3)[0];
            buffer[16] = BT.FloatToHex(floatNumber3)[1];
            buffer[17] = BT.FloatToHex(floatNumber3)[2];
            buffer[18] = BT.FloatToHex(floatNumber3)[3];
            return CRC16_Modebus(buffer);
        }

        /// <summary>
        ///     产生发送的字节型协议帧，带修改参数，数据低字节为有效
        /// </summary>
        /// <param name="address">输入备发送地址data0</param>
        /// <param name="newbyte">修改的字节型数据</param>
        /// <returns> 经过转换的11字节</returns>
        public byte[] ModifyByteArrayGenerate(int address,byte newbyte)
        {
            // Writes one register whose high byte is always 0 and whose low byte is newbyte; the
            // ComboBox read-back later takes that low byte from reply offset 4.
            byte[] buffer = new byte[9];
            char Address = (char)(address);
            buffer[0] = (byte)(0xaa);
            buffer[1] = (byte)(0x10);
            buffer[2] = BT.charToByte(Address)[0];
            buffer[3] = BT.charToByte(Address)[1];
            buffer[4] = (byte)(0x00);
            buffer[5] = (byte)(0x01);
            buffer[6] = (byte)(0x02);
            buffer[7] = (byte)(0x00);
            buffer[8] = newbyte;
            return CRC16_Modebus(buffer);
        }
        /// <summary>
        ///     产生发送的字节型协议帧，带修改数据，7 8个字节为修改数据
        /// </summary>
        /// <param name="address">输入备发送地址data0</param>
        /// <param name="newbyte_dataHigh">修改的高字节数据</param>
        /// <param name="newbyte_dataLow">修改的低字节数据</param>
        /// <returns> 经过转换的11字节</returns>
        public byte[] ModifyByteArrayGenerate(int address, byte newbyte_dataHigh, byte newbyte_dataLow)
        {
            // Writes one register with both bytes given, high first at 7, matching the read-back
            // that takes high from offset 3 and low from 4.
            byte[] buffer = new byte[9];
            char Address = (char)(address);
            buffer[0] = (byte)(0xaa);
            buffer[1] = (byte)(0x10);
            buffer[2] = BT.charToByte(Address)[0];
            buffer[3] = BT.charToByte(Address)[1];
            buffer[4] = (byte)(0x00);
            buffer[5] = (byte)(0x01);
            buffer[6] = (byte)(0x02);
            buffer[7] = newbyte_dataHigh;
            buffer[8] = newbyte_dataLow;
            return CRC16_Modebus(buffer);
        }
        /// <summary>
        ///     产生发送的写入字符型数据协议帧，带修改数据
        /// </summary>
        /// <param name="address">输入备发送地址data0</param>
        /// <param name="inputBuffer">修改的字符串</param>
        /// <param name="length">字符长度</param>
        /// <returns> 经过转换的</returns>
        public byte[] ModifyByteArrayGenerate(int address, string inputBuffer, int length)
        {
            // An odd length is rounded up to whole registers, as the read-back does; the last data
            // byte then stays '\0'. For length 5 that is 3 registers, 6 bytes.
            byte[] buffer = new byte[7 + (length + 1) / 2 * 2];
            char Address = (char)(address);
            buffer[0] = (byte)(0xaa);
            buffer[1] = (byte)(0x10);
            buffer[2] = BT.charToByte(Address)[0];
            buffer[3] = BT.charToByte(Address)[1];
            buffer[4] = (byte)(0x00);
            buffer[5] = (byte)((length + 1) / 2);
            buffer[6] = (byte)((length + 1) / 2 * 2);
            // Padding with '\0' fills a short string out to length; a longer one is cut, as only
            // length bytes are copied. Encoding.ASCII turns non-ASCII characters into '?'.
            byte[] buff = System.Text.Encoding.ASCII.GetBytes(inputBuffer.PadRight(length, '\0'));  //将字符串转换为ASCII字节数组
            for (int i = 0; i < length; i++)
            {
                buffer[7 + i] = buff[i];
            }
            return CRC16_Modebus(buffer);
        }
        /// <summary>
        ///     产生发送的读取协议帧
        /// </summary>
        /// <param name="address">输入备发送地址data0</param>
        /// <param name="readLength">读取的寄存器个数</param>
        /// <returns> 经过转换的8字节</returns>
        public byte[] readByteArrayGenerate(int address, int readLength)
        {
            // Builds a read request of station, function 0x03, two address bytes, two
            // register-count bytes and CRC, 8 bytes in all.
            byte[] buffer = new byte[6];
            char Address = (char)(address);
            char num = (char)(readLength);
            buffer[0] = (byte)(0xaa);
            buffer[1] = (byte)(0x03);
            buffer[2] = BT.charToByte(Address)[0];
            buffer[3] = BT.charToByte(Address)[1];
            buffer[4] = BT.charToByte(num)[0];
            buffer[5] = BT.charToByte(num)[1];
            return CRC16_Modebus(buffer);
        }

        /// <summary>
        ///     发送修改的指令
        /// </summary>
        /// <param name="buffer">输入发送的字节数据</param>
        public void ModifyBufferSendFunction(byte[] buffer)
        {
            if (COM.IsOpen)
            {
                // The receive flags are cleared before writing, so a flag seen afterwards belongs
                // to this exchange and not an earlier one.
                Form1.hart.com.rcv_index = 0;
                Form1.hart.com.rcv_sign = 0;
                Form1.rs485_com_rcv_sign = 0;
                try
                {
                    ModifyBufferFlag = true;
                    // The wait before writing lets a pending reply finish (in the waiting mode,
                    // until the expected length reads 0); the wait after writing covers the 8-byte
                    // write reply.
                    delay_ms(100);
                    COM.Write(buffer, 0, buffer.Length);
                    LogRecordFunction("send    command:  " + BT.ByteArrayToHexString(buffer));
                    // The 8 bytes are station, function, two address bytes, two count bytes and
                    // two CRC bytes of a 0x10 reply.
                    nextReciveBufferLength = 8;
                    delay_ms(100);
                    ModifyBufferFlag = false;
                }
                catch (System.Exception msg)
                {
                    // The flag is cleared on failure too, so a failed write does not leave it set.
                    ModifyBufferFlag = false;
                    MessageBox.Show(msg.ToString());
                }
            }
        }
        /// <summary>
        ///     发送修改的指令
        /// </summary>
        /// <param name="buffer">输入发送的字节数据</param>
        /// <param name="button">按键上锁</param>
        public void ModifyBufferSendFunction(byte[] buffer, Button button)
        {
            // Works like the overload above, but waits Form1.DELAY_500 on each side of the write.
            if (COM.IsOpen)
            {
                Form1.hart.com.rcv_index = 0;
                Form1.hart.com.rcv_sign = 0;
                Form1.rs485_com_rcv_sign = 0;
                try
                {
                    // The button stays disabled for the whole exchange, so it cannot be clicked
                    // again while DoEvents pumps messages. If Write throws, the catch enables it
                    // again.
                    button.Enabled = false;
                    ModifyBufferFlag = true;
                    delay_ms(Form1.DELAY_500);
                    COM.Write(buffer, 0, buffer.Length);
                    LogRecordFunction("send    command:  " + BT.ByteArrayToHexString(buffer));
                    nextReciveBufferLength = 8;
                    delay_ms(Form1.DELAY_500);
                    ModifyBufferFlag = false;
                    button.Enabled = true;
                }
                catch (System.Exception msg)
                {
                    ModifyBufferFlag = false;
                    button.Enabled = true;
                    MessageBox.Show(msg.ToString());
                }
            }
        }
        /// <summary>
        ///     发送读取的指令，包括第二次发送修改之后的读取
        /// </summary>
        /// <param name="buffer">输入发送的字节数据</param>
        public void ReadBufferSendFunction(byte[] buffer)
        {
            // The HART and RS485 retry loops also send through this method, relying on its reset
            // of rcv_sign before each write.
            if (COM.IsOpen)
            {
                Form1.hart.com.rcv_index = 0;
                Form1.hart.com.rcv_sign = 0;
                Form1.rs485_com_rcv_sign = 0;
                try
                {
                    COM.Write(buffer, 0, buffer.Length);
                    // The expected length comes from the low register-count byte: station,
                    // function, byte count and CRC are 5 bytes plus two per register, so 2
                    // registers give 9.
                    nextReciveBufferLength = buffer[5] * 2 + 5;
                    LogRecordFunction("send    command:  " + BT.ByteArrayToHexString(buffer));
                }
                catch (System.Exception msg)
                {
                    MessageBox.Show(msg.ToString());
                }
            }
        }
        /// <summary>
        /// 浮点型输入检验
        /// </summary>
        /// <param name="textbox"></param>
        public void FloatInput_TextCheck_Function(TextBox textbox)
        {
            // Highlight marks the box as edited; the read-back methods compare and recolour only
            // boxes in that state.
            if(textbox.BackColor!= SystemColors.Highlight)
            {
                textbox.BackColor = SystemColors.Highlight;
            }
            // Empty text becomes "0.0000" before the pattern test, so an emptied box shows no
            // message.
            if(textbox.Text=="")
            {
                textbox.Text = "0.0000";
            }
            // The pattern allows digits with at most one point and no sign; it also lets "." and
            // "5." through, which FloatInput_ValueCheck_Function rejects before sending.
            if (!Regex.IsMatch(textbox.Text, @"^\d*[.]?\d*$"))
            {
                textbox.Text = "0.0000";
                if (Properties.Settings.Default.Language == "中文")
                {
                    MessageBox.Show("输入数据格式有误，请重新输入！");
                }
                else
                {
                    MessageBox.Show("The number format is error, please input again!");
                }
           
            }
        }
        /// <summary>
        /// 发送前检验浮点型输入框可否转换（空或不完整的数如 "." 不可）；不可时提示并返回 false
        /// </summary>
        /// <param name="textboxes"></param>
        public bool FloatInput_ValueCheck_Function(params TextBox[] textboxes)
        {
            // float.TryParse follows the current culture. The first box that fails shows the
            // message once and returns false, leaving later boxes unchecked; with no boxes the
            // result is true.
            float value;
            foreach (TextBox textbox in textboxes)
            {
                if (!float.TryParse(textbox.Text, out value))
                {
                    MessageBox.Show(Properties.Settings.Default.Language == "中文" ? "输入数据格式有误，请重新输入！" : "The number format is error, please input again!");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 浮点型输入检验,支持负数
        /// </summary>
        /// <param name="textbox"></param>
        public void FloatInput_negative_TextCheck_Function(TextBox textbox)
        {
            if (textbox.BackColor != SystemColors.Highlight)
            {
                textbox.BackColor = SystemColors.Highlight;
            }
            if (textbox.Text == "")
            {
                textbox.Text = "0.0000";
            }
            // The pattern allows an optional leading minus, then optional digits, point and
            // digits. A lone "-" passes and is turned into "-0.0000" below, while "-." passes
            // unchanged.
            Regex r = new Regex(@"^-?(\d+)?(\.)?(\d+)?$");
            if (!r.IsMatch(textbox.Text))
            {
                textbox.Text = "0.0000";
                if (Properties.Settings.Default.Language == "中文")
                {
                    MessageBox.Show("输入数据格式有误，请重新输入！");
                }
                else
                {
                    MessageBox.Show("The number format is error, please input again!");
                }
            }
            if (textbox.Text == "-")
            {
                textbox.Text = "-0.0000";
            }

        }
        /// <summary>
        /// 整型输入检验
        /// </summary>
        /// <param name="textbox"></param>
        public void IntInput_TextCheck_Function(TextBox textbox)
        {
            if (textbox.BackColor != SystemColors.Highlight)
            {
                textbox.BackColor = SystemColors.Highlight;
            }
            if (textbox.Text == "")
            {
                textbox.Text = "00";
            }
            // Only unsigned digits pass; any other text, a minus sign included, is replaced with
            // "00".
            if (!Regex.IsMatch(textbox.Text, @"^\d*$"))
            {
                textbox.Text = "00";
                if (Properties.Settings.Default.Language == "中文")
                {
                    MessageBox.Show("输入数据格式有误，请重新输入！");
                }
                else
                {
                    MessageBox.Show("The number format is error, please input again!");
                }
            }
        }
        /// <summary>
        /// 带上限的整型输入检验
        /// </summary>
        /// <param name="textbox"></param>
        public void IntInput_TextCheck_Function(TextBox textbox, int valueMax)
        {
            if (textbox.BackColor != SystemColors.Highlight)
            {
                textbox.BackColor = SystemColors.Highlight;
            }
            if (textbox.Text == "")
            {
                textbox.Text = "00";
            }
            if (!Regex.IsMatch(textbox.Text, @"^\d*$"))
            {
                textbox.Text = "00";
                if (Properties.Settings.Default.Language == "中文")
                {
                    MessageBox.Show("输入数据格式有误，请重新输入！");
                }
                else
                {
                    MessageBox.Show("The number format is error, please input again!");
                }
            }
            // Digits that exceed Int32 count as over the limit as well.
            try
            {
                int value;
                // For valueMax 255, text "300" becomes "255". After a format error the text is
                // already "00", which parses to 0, so no second message follows unless valueMax is
                // negative.
                if (!Int32.TryParse(textbox.Text, out value) || value > valueMax)
                {
                    textbox.Text = valueMax.ToString();
                    if (Properties.Settings.Default.Language == "中文")
                    {
                        MessageBox.Show("数据大小超限，请重新输入！");
                    }
                    else
                    {
                        MessageBox.Show("The data size exceeds the limit, please input again!");
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 带长度限制的Hex型输入检验
        /// </summary>
        /// <param name="textbox"></param>
        /// <param name="lengthLimit"></param>
        public void HexInput_TextCheck_Function(TextBox textbox, int lengthLimit)
        {
            if (textbox.BackColor != SystemColors.Highlight)
            {
                textbox.BackColor = SystemColors.Highlight;
            }
            // Empty text also fails the + pattern, so clearing the box shows the message; after a
            // mismatch the text is "" and the length check below does nothing.
            if (!Regex.IsMatch(textbox.Text, @"^[A-Fa-f0-9]+$"))
            {
                textbox.Text = "";
                if (Properties.Settings.Default.Language == "中文")
                {
                    MessageBox.Show("输入数据格式有误，请重新输入！");
                }
                else
                {
                    MessageBox.Show("The number format is error, please input again!");
                }
            }
            // Too-long text keeps its first lengthLimit characters; limit 4 turns "ABCDEF" into
            // "ABCD".
            if (textbox.Text.Length > lengthLimit)
            {
                textbox.Text = textbox.Text.Substring(0, lengthLimit); //string类的substring()方法
                if (Properties.Settings.Default.Language == "中文")
                {
                    MessageBox.Show("数据长度超限");
                }
                else
                {
                    MessageBox.Show("Data length exceeds limit ");
                }
            }
        }
        /// <summary>
        /// 带长度限制的ASCII输入检验
        /// </summary>
        /// <param name="textbox"></param>
        /// <param name="lengthLimit"></param>
        public void ASCIIInput_TextCheck_Function(TextBox textbox, int lengthLimit)
        {
            if (textbox.BackColor != SystemColors.Highlight)
            {
                textbox.BackColor = SystemColors.Highlight;
            }
            // Only the length is limited; no characters are filtered out here.
            if (textbox.Text.Length > lengthLimit)
            {
                textbox.Text = textbox.Text.Substring(0, lengthLimit); //string类的substring()方法
                if (Properties.Settings.Default.Language == "中文")
                {
                    MessageBox.Show("数据长度超限");
                }
                else
                {
                    MessageBox.Show("Data length exceeds limit ");
                }
            }
        }

        public void ComboboxInput_TextCheck_Function(ComboBox combobox)
        {
            if (combobox.BackColor != SystemColors.Highlight)
            {
                combobox.BackColor = SystemColors.Highlight;
            }
            // With nothing selected the first item is chosen; the list must hold at least one
            // item, since setting index 0 on an empty list throws.
            if (combobox.SelectedIndex<0)
            {
                combobox.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 内部函数，实现对Int类型的数据发送、并将返回值显示返回值显示在TextBox中
        /// </summary>
        /// <param name="address">数据地址</param>
        /// <param name="textbox">TetBox文本框，显示的数据接受容器</param>
        /// <param name="type">数据类型 int</param>
        public bool bufferSendAndReadAnalysisFunction(int address, TextBox textbox, string type)
        {
            try
            {
                if (COM.IsOpen)
                {
                    if (type.ToLower() == "int")
                    {
                        byte[] byteData = null;
                        // Bytes 2 and 3 of IntToByteArray2's result are sent as the high and low
                        // bytes of one register. Text that Int32.Parse rejects throws before
                        // anything is sent, and the catch returns false.
                        byteData = ModifyByteArrayGenerate(address, BT.IntToByteArray2(Int32.Parse(textbox.Text))[2], BT.IntToByteArray2(Int32.Parse(textbox.Text))[3]);
                        ModifyBufferSendFunction(byteData);
                        delay_ms(Form1.DELAY_500);
                        // After the write and a DELAY_500 pause, one register is read back at the
                        // same address.
                        byteData = readByteArrayGenerate(address, 1);
                        ReadBufferSendFunction(byteData);
                        // Without a good reply in time (timeout, failed check, or a send that
                        // threw) the buffer still holds an earlier frame: nothing is decoded, the
                        // box keeps its text and colour, and false is returned.
                        if (!delay_ms(2000) || Form1.rs485_com_rcv_sign != 1)
                        {
                            return false;
                        }
                        // The register value sits at reply bytes 3 and 4, after station, function
                        // and byte count.
                        int currentConverValue = BT.byte2ToInt(currentReciveBuffer, 3);
                        if (textbox.BackColor == SystemColors.Highlight)
                        {
                            // The integer is compared with the text converted to float: entered
                            // "12" with 12 read back gives the Window colour, with 11 it gives
                            // red.
                            if (currentConverValue != Convert.ToSingle(textbox.Text))
                            {
                                textbox.BackColor = colorRed;
                            }
                            else
                            {
                                textbox.BackColor = SystemColors.Window;
                            }
                        }
                        // The box always ends up showing the device's value, not the typed one.
                        textbox.Text = currentConverValue.ToString();
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs the same exchange as the int overload above, but shows the value with dataLength as
        /// a numeric format string; "D4" shows 12 as "0012".
        /// </summary>
        public bool bufferSendAndReadAnalysisFunction(int address, TextBox textbox, string type, string dataLength)
        {
            try
            {
                if (COM.IsOpen)
                {
                    if (type.ToLower() == "int")
                    {
                        byte[] byteData = null;
                        byteData = ModifyByteArrayGenerate(address, BT.IntToByteArray2(Int32.Parse(textbox.Text))[2], BT.IntToByteArray2(Int32.Parse(textbox.Text))[3]);
                        ModifyBufferSendFunction(byteData);
                        delay_ms(Form1.DELAY_500);
                        byteData = readByteArrayGenerate(address,1);
                       ReadBufferSendFunction(byteData);
                        if (!delay_ms(2000) || Form1.rs485_com_rcv_sign != 1)
                        {
                            return false;
                        }
                        int currentConverValue = BT.byte2ToInt(currentReciveBuffer, 3);
                        if (textbox.BackColor == SystemColors.Highlight)
                        {
                            if (currentConverValue != Convert.ToSingle(textbox.Text))
                            {
                                textbox.BackColor = colorRed;
                            }
                            else
                            {
                                textbox.BackColor = SystemColors.Window;
                            }
                        }
                        textbox.Text = currentConverValue.ToString(dataLength);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 内部函数，实现对Float类型的数据发送、并将返回值显示返回值显示在TextBox中
        /// </summary>
        /// <param name="address">数据地址</param>
        /// <param name="textbox">TetBox文本框，显示的数据接受容器</param>
        public bool bufferSendAndReadAnalysisFunction(int address, TextBox textbox)
        {
            try
            {
                if (COM.IsOpen)
                {
                    byte[] byteData = null;
                    // Convert.ToSingle parses with the current culture; text it rejects throws
                    // before anything is sent, and the catch returns false.
                    byteData = ModifyByteArrayGenerate(address, Convert.ToSingle(textbox.Text));
                    ModifyBufferSendFunction(byteData);
                    delay_ms(Form1.DELAY_500);
                    // One float takes two registers, so the reply is 9 bytes with the value at
                    // offsets 3 to 6.
                    byteData = readByteArrayGenerate(address, 2);
                    ReadBufferSendFunction(byteData);
                    // As in the int read-back: without a good reply in time nothing is decoded.
                    if (!delay_ms(2000) || Form1.rs485_com_rcv_sign != 1)
                    {
                        return false;
                    }
                    float currentConverValue = BT.ByteArrayToFloat(currentReciveBuffer, 3);
                    if (textbox.BackColor == SystemColors.Highlight)
                    {
                        // The comparison is exact, so red appears whenever the returned four bytes
                        // decode to a float other than the typed text's float.
                        if (currentConverValue != Convert.ToSingle(textbox.Text))
                        {
                            textbox.BackColor = colorRed;
                        }
                        else
                        {
                            textbox.BackColor = SystemColors.Window;
                        }
                    }
                    // Formats with float_display_length, "f4" by default, so 1.5 shows as
                    // "1.5000".
                    textbox.Text = currentConverValue.ToString(float_display_length);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 实现对两个浮点型数据发送及结果的测试
        /// </summary>
        /// <param name="address">数据地址</param>
        /// <param name="textbox1">首个数据文本框</param>
        /// <param name="textbox2">第二个数据文本框</param>
        public bool bufferSendAndReadAnalysisFunction(int address, TextBox textbox1, TextBox textbox2)
        {
            try
            {
                if (COM.IsOpen)
                {
                    byte[] byteData = null;
                    // Both values go out in one four-register write and come back in one
                    // four-register read, with floats at 3 and 7; this path waits 1000 rather than
                    // 2000 for the reply.
                    byteData = ModifyByteArrayGenerate(address, Convert.ToSingle(textbox1.Text), Convert.ToSingle(textbox2.Text));
                    ModifyBufferSendFunction(byteData);
                    delay_ms(Form1.DELAY_500);
                    byteData = readByteArrayGenerate(address, 4);
                    ReadBufferSendFunction(byteData);
                    if (!delay_ms(1000) || Form1.rs485_com_rcv_sign != 1)
                    {
                        return false;
                    }
                    float currentConverValue_1 = BT.ByteArrayToFloat(currentReciveBuffer, 3);
                    float currentConverValue_2 = BT.ByteArrayToFloat(currentReciveBuffer, 7);
                    if (textbox1.BackColor == SystemColors.Highlight)
                    {
                        if (currentConverValue_1 != Convert.ToSingle(textbox1.Text))
                        {
                            textbox1.BackColor = colorRed;
                        }
                        else
                        {
                            textbox1.BackColor = SystemColors.Window;
                        }
                    }
                    textbox1.Text = currentConverValue_1.ToString(float_display_length);
                    if (textbox2.BackColor == SystemColors.Highlight)
                    {
                        if (currentConverValue_2 != Convert.ToSingle(textbox2.Text))
                        {
                            textbox2.BackColor = colorRed;
                        }
                        else
                        {
                            textbox2.BackColor = SystemColors.Window;
                        }
                    }
                    textbox2.Text = currentConverValue_2.ToString(float_display_length);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 实现对三个浮点型数据发送及结果的测试
        /// </summary>
        /// <param name="address">数据地址</param>
        /// <param name="textbox1">首个数据文本框</param>
        /// <param name="textbox2">第二个数据文本框</param>
        /// <param name="textbox3">第三个数据文本框</param>
        public bool bufferSendAndReadAnalysisFunction(int address, TextBox textbox1, TextBox textbox2, TextBox textbox3)
        {
            try
            {
                if (COM.IsOpen)
                {
                    byte[] byteData = null;
                    // Three values go in one six-register write and come back from one
                    // six-register read, with floats at 3, 7 and 11.
                    byteData = ModifyByteArrayGenerate(address, Convert.ToSingle(textbox1.Text), Convert.ToSingle(textbox2.Text), Convert.ToSingle(textbox3.Text));
                    ModifyBufferSendFunction(byteData);
                    delay_ms(Form1.DELAY_500);
                    byteData = readByteArrayGenerate(address, 6);
                    ReadBufferSendFunction(byteData);

                    if (!delay_ms(1000) || Form1.rs485_com_rcv_sign != 1)
                    {
                        return false;
                    }
                    float currentConverValue_1 = BT.ByteArrayToFloat(currentReciveBuffer, 3);
                    float currentConverValue_2 = BT.ByteArrayToFloat(currentReciveBuffer, 7);
                    float currentConverValue_3 = BT.ByteArrayToFloat(currentReciveBuffer, 11);
                    if (textbox1.BackColor == SystemColors.Highlight)
                    {
                        if (currentConverValue_1 != Convert.ToSingle(textbox1.Text))
                        {
                            textbox1.BackColor = colorRed;
                        }
                        else
                        {
                            textbox1.BackColor = SystemColors.Window;
                        }
                    }
                    textbox1.Text = currentConverValue_1.ToString(float_display_length);
                    if (textbox2.BackColor == SystemColors.Highlight)
                    {
                        if (currentConverValue_2 != Convert.ToSingle(textbox2.Text))
                        {
                            textbox2.BackColor = colorRed;
                        }
                        else
                        {
                            textbox2.BackColor = SystemColors.Window;
                        }
                    }
                    textbox2.Text = currentConverValue_2.ToString(float_display_length);
                    if (textbox3.BackColor == SystemColors.Highlight)
                    {
                        if (currentConverValue_3 != Convert.ToSingle(textbox3.Text))
                        {
                            textbox3.BackColor = colorRed;
                        }
                        else
                        {
                            textbox3.BackColor = SystemColors.Window;
                        }
                    }
                    textbox3.Text = currentConverValue_3.ToString(float_display_length);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 内部函数，实现对ComboBox类型的数据发送、并将返回值显示返回值显示在ComboBox中
        /// </summary>
        /// <param name="address">数据地址</param>
        /// <param name="combobox">数据配置选项</param>
        /// <returns></returns>
        public bool bufferSendAndReadAnalysisFunction(int address, ComboBox combobox)
        {
            try
            {
                if (COM.IsOpen)
                {
                    byte[] byteData = null;
                    // SelectedIndex is cast to byte, so nothing selected (-1) is sent as 255.
                    byteData = ModifyByteArrayGenerate(address, (byte)combobox.SelectedIndex);
                    ModifyBufferSendFunction(byteData);
                    delay_ms(Form1.DELAY_500);
                    byteData = readByteArrayGenerate(address, 1);
                    ReadBufferSendFunction(byteData);
                    if (!delay_ms(1000) || Form1.rs485_com_rcv_sign != 1)
                    {
                        return false;
                    }
                    // The index comes back as the low byte of the returned register, at offset 4.
                    byte currentConverValue = currentReciveBuffer[4];
                    if (combobox.BackColor == SystemColors.Highlight)
                    {
                        if (currentConverValue != combobox.SelectedIndex)
                        {
                            combobox.BackColor = colorRed;
                        }
                        else
                        {
                            combobox.BackColor = SystemColors.Window;
                        }
                    }
                    // The item at the returned index is shown; an index beyond Items throws, and
                    // the catch returns false.
                    combobox.Text = combobox.Items[currentConverValue].ToString();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        public bool bufferSendAndReadAnalysisFunction(int address, ComboBox combobox_DataHigh, ComboBox combobox_DataLow)
        {
            try
            {
                if (COM.IsOpen)
                {
                    byte[] byteData = null;
                    // Both combo indexes are packed into one register, the high box first.
                    byteData = ModifyByteArrayGenerate(address, (byte)combobox_DataHigh.SelectedIndex,(byte)combobox_DataLow.SelectedIndex);
                    ModifyBufferSendFunction(byteData);
                    delay_ms(Form1.DELAY_500);
                    byteData = readByteArrayGenerate(address, 1);
                    ReadBufferSendFunction(byteData);
                    if (!delay_ms(1000) || Form1.rs485_com_rcv_sign != 1)
                    {
                        return false;
                    }
                    // Reply offset 3 is the register's high byte and offset 4 its low byte, in the
                    // order they were written.
                    byte currentConverValue_DataHigh = currentReciveBuffer[3];
                    byte currentConverValue_DataLow = currentReciveBuffer[4];
                    if (combobox_DataHigh.BackColor == SystemColors.Highlight)
                    {
                        if (currentConverValue_DataHigh != combobox_DataHigh.SelectedIndex)
                        {
                            combobox_DataHigh.BackColor = colorRed;
                        }
                        else
                        {
                            combobox_DataHigh.BackColor = SystemColors.Window;
                        }
                    }
                    combobox_DataHigh.Text = combobox_DataHigh.Items[currentConverValue_DataHigh].ToString();
                    if (combobox_DataLow.BackColor == SystemColors.Highlight)
                    {
                        if (currentConverValue_DataLow != combobox_DataLow.SelectedIndex)
                        {
                            combobox_DataLow.BackColor = colorRed;
                        }
                        else
                        {
                            combobox_DataLow.BackColor = SystemColors.Window;
                        }
                    }
                    combobox_DataLow.Text = combobox_DataLow.Items[currentConverValue_DataLow].ToString();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 内部函数，实现对字符型数组类型的数据发送、并将返回值显示TextBox
        /// </summary>
        /// <param name="address">数据地址</param>
        /// <param name="textbox">显示文本框</param>
        /// <param name="length">数组长度</param>
        /// <returns></returns>
        public bool bufferSendAndReadAnalysisFunction(int address, TextBox textbox, int length)
        {
            try
            {
                if (COM.IsOpen)
                {
                    byte[] byteData = null;
                    byteData = ModifyByteArrayGenerate(address, textbox.Text, length);
                    ModifyBufferSendFunction(byteData);
                    delay_ms(Form1.DELAY_500);
                    // Both branches give (length + 1) / 2 registers, so 5 characters and 6
                    // characters each read 3 registers.
                    if (length % 2 == 1)
                    {
                        byteData = readByteArrayGenerate(address, (length + 1) / 2);
                    }
                    else
                    {
                        byteData = readByteArrayGenerate(address, length / 2);
                    }
                    ReadBufferSendFunction(byteData);
                    if (!delay_ms(1000) || Form1.rs485_com_rcv_sign != 1)
                    {
                        return false;
                    }
                    // Decodes length characters from offset 3; the box goes back to Window without
                    // any comparison with what was typed.
                    string currentConverValue = BT.ASCIIbyteArrayToASCIIString(currentReciveBuffer, 3, length);
                    textbox.BackColor = SystemColors.Window;
                    textbox.Text = currentConverValue;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        #region HART通信数据校验
        /// <summary>
        /// HART报文异或校验函数
        /// </summary>
        /// <param name="byteData">输入byteData数组数据</param>
        /// <returns> byteData数组数据的异或值</returns>
        public byte Hart_XOR(byte[] byteData)
        {
            // Skips the five preamble bytes and the last byte, the checksum slot, so a frame can
            // be passed in before its checksum is filled.
            byte result = 0;
            for (int i = 5; i < byteData.Length - 1; i++)
            {
                result ^= byteData[i];
            }
            return result;
        }
        /// <summary>
        /// HART报文异或校验检验
        /// </summary>
        /// <param name="byteData"></param>
        /// <param name="buffer_length"></param>
        /// <returns></returns>
        public bool Hart_XOR_Check(byte[] byteData, int buffer_length)
        {
            byte result = 0;
            // The received checksum byte is included, so a matching frame XORs to 0 because x ^ x
            // = 0; bytes from buffer_length on are ignored.
            for (int i = 5; i < buffer_length; i++)
            {
                result ^= byteData[i];
            }
            if (result == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 生成HART报文数据串
        /// </summary>
        /// <param name="cmd">发送的指令</param>
        /// <param name="data">传入的数据数组</param>
        /// <param name="number">传入数据数组的数据个数</param>
        /// <returns></returns>
        public byte[] Hart_ByteFrameArrayGenerate(byte cmd, byte[] data, int number)
        {
            byte[] result = null;
            // Command 0 uses a 10-byte frame with a single address byte, a zero byte count and no
            // data.
            if (cmd == 0)//若发送的是0号指令
            {
                result = new byte[10];
                result[0] = 0xFF;
                result[1] = 0xFF;
                result[2] = 0xFF;
                result[3] = 0xFF;
                result[4] = 0xFF;
                result[5] = 0x02;
                // The polling address keeps only its low 6 bits, so 0x41 becomes 0x01.
                result[6] = (byte)(0x3F & Form1.hart.slave_addr);
                result[7] = cmd;
                result[8] = 0x00;
                result[9] = 0x00;
                // Hart_XOR leaves out index 9, so the zero written just before does not affect the
                // sum.
                result[9] = Hart_XOR(result);
            }
            else
            {
                // Other commands have 5 preamble bytes, a delimiter, 5 address bytes, the command,
                // a count, the data and a checksum, so 14 + number bytes; 3 data bytes give 17
                // with the checksum at 16. number must not exceed data.Length.
                byte result_index = (byte)(14 + number);
                result = new byte[result_index];
                result[0] = 0xFF;
                result[1] = 0xFF;
                result[2] = 0xFF;
                result[3] = 0xFF;
                result[4] = 0xFF;
                result[5] = 0x82;
                // Only the low 6 bits of Device_Type_ID0 go into the first address byte.
                result[6] = (byte)(Form1.hart.data_pulse.Device_Type_ID0 & 0x3F);
                result[7] = Form1.hart.data_pulse.Device_Type_ID1;
                result[8] = Form1.hart.data_pulse.Device_ID0;
                result[9] = Form1.hart.data_pulse.Device_ID1;
                result[10] = Form1.hart.data_pulse.Device_ID2;
                result[11] = cmd;
                result[12] = (byte)number;
                for (int i = 0; i < number; i++)
                {
                    result[13 + i] = data[i];
                }
                result[result_index - 1] = Hart_XOR(result);
            }
            return result;
        }
        /// <summary>
        /// 发送HART数据帧
        /// </summary>
        /// <param name="cmd">发送的指令</param>
        /// <param name="show">发送内容解释</param>
        /// <param name="data">HART数据缓冲区</param>
        /// <returns></returns>
        public bool Hart_ByteFrameArraySend(byte cmd, string show, byte[] data)
        {
            byte[] buffer = null;
            Form1.hart.com.snd_loop_cnt = Form1.SEND_LOOP_CNT;
            // Makes up to SEND_LOOP_CNT attempts; each rebuilds and resends the frame, then polls
            // rcv_sign RCV_DELAY_CNT times with delay_ms(100) between polls.
            while (Form1.hart.com.snd_loop_cnt > 0)
            {
                Form1.hart.com.snd_loop_cnt--;
                buffer = Hart_ByteFrameArrayGenerate(cmd, data, data.Length);
                if (Form1.debug_flag == 1)
                {
                    Console.WriteLine("\r\n" + cmd.ToString() + "号指令，" + show + "\r\n" + BT.ByteArrayToHexString(buffer));
                }
                // ReadBufferSendFunction clears rcv_sign before writing, so only a reply after
                // this send ends the loop.
                ReadBufferSendFunction(buffer);
                for (int j = 0; j < Form1.RCV_DELAY_CNT; j++)
                {
                    delay_ms(100);
                    if (Form1.hart.com.rcv_sign == 1)
                    {
                        Form1.hart.com.snd_loop_cnt = 0;
                        return true;
                    }
                    if (Form1.cancelConnectFlag)
                    {
                        break;
                    }
                }

                // Cancel or the error flag ends all remaining attempts at once; using up the
                // attempts also returns false.
                if (Form1.cancelConnectFlag)
                {
                    break;
                }
                if (Form1.error_flag == 1)//系统错误，设置失败
                {
                    break;
                }
            }
            return false;
        }
        /// <summary>
        /// 发送Rs485数据帧
        /// </summary>
        /// <param name="cmd">发送的指令</param>
        /// <param name="show">发送内容解释</param>
        /// <param name="buffer">Rs485数据缓冲区</param>
        /// <returns></returns>
        public bool Rs485_ByteFrameArraySend(byte cmd, string show, byte[] buffer)
        {
            Form1.hart.com.snd_loop_cnt = Form1.SEND_LOOP_CNT;
            while (Form1.hart.com.snd_loop_cnt > 0)
            {
                Form1.hart.com.snd_loop_cnt--;
                if (Form1.debug_flag == 1)
                {
                    Console.WriteLine("\r\n" + cmd.ToString() + "号指令，" + show + "\r\n" + BT.ByteArrayToHexString(buffer));
                }
                ReadBufferSendFunction(buffer);
                // The poll count here is fixed at 150 rather than RCV_DELAY_CNT, and the same
                // prebuilt bytes are resent on every attempt.
                for (int j = 0; j < 150; j++)
                {
                    delay_ms(100);
                    if (Form1.hart.com.rcv_sign == 1)
                    {
                        Form1.hart.com.snd_loop_cnt = 0;
                        return true;
                    }
                    if (Form1.cancelConnectFlag)
                    {
                        break;
                    }
                }

                if (Form1.cancelConnectFlag)
                {
                    break;
                }
                if (Form1.error_flag == 1)//系统错误，设置失败
                {
                    break;
                }
            }
            return false;
        }
        #endregion

        #region HART-ACSII编解码
        /// <summary>
        /// The array index is the six-bit code: 0x00 to 0x1F are '@' to '_', 0x20 is the text "SP"
        /// for space, and 0x21 to 0x3F are '!' to '?'.
        /// </summary>
        public static string[] Packed_ASCII = new string[64] { "@", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "[", "\\", "]", "^", "_", "SP", "!", "\"", "#", "$", "%", "&", "\'", "(", ")", "*", "+", ",", "-", ".", "/", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", ":", ";", "<", "=", ">", "?" };
        public static string HART_ASCII_Decode(byte[] DataRam, int ReceiveLength)
        {
            // Every 3 input bytes give 4 characters: each byte splits into four 2-bit pieces, and
            // each run of three pieces rebuilds a 6-bit code. Bytes 0x04 0x10 0x41 give codes
            // 1,1,1,1 and so "AAAA"; leftover pieces are dropped, so 4 bytes give 5 characters.
            byte[] buffer = new byte[(ReceiveLength * 8) / 6];
            string result = "";
            byte[] packeddataram = new byte[ReceiveLength * 4];
            for (int index = 0; index < ReceiveLength; index++)
            {
                packeddataram[index * 4] = (byte)((DataRam[index] >> 6) & 0x03);
                packeddataram[index * 4 + 1] = (byte)((DataRam[index] >> 4) & 0x03);
                packeddataram[index * 4 + 2] = (byte)((DataRam[index] >> 2) & 0x03);
                packeddataram[index * 4 + 3] = (byte)(DataRam[index] & 0x03);
            }
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = (byte)((packeddataram[i * 3] << 4) + (packeddataram[i * 3 + 1] << 2) + packeddataram[i * 3 + 2]);
                // A space code appends the two letters "SP", so the string can be longer than the
                // number of codes.
                result += Packed_ASCII[buffer[i]];
            }
            return result;
        }
        /// <summary>
        /// Maps a one-character string, or "SP", to its index in Packed_ASCII; anything else,
        /// lowercase letters and a real space included, gives 0x40, outside the six-bit range.
        /// </summary>
        public byte TagToPackedASCII(string str)
        {
            byte result = 0;
            switch (str)
            {
                case "@":
                    result = 0x00;
                    break;
                case "A":
                    result = 0x01;
                    break;
                case "B":
                    result = 0x02;
                    break;
                case "C":
                    result = 0x03;
                    break;
                case "D":
                    result = 0x04;
                    break;
                case "E":
                    result = 0x05;
                    break;
                case "F":
                    result = 0x06;
                    break;
                case "G":
                    result = 0x07;
                    break;
                case "H":
                    result = 0x08;
                    break;
                case "I":
                    result = 0x09;
                    break;
                case "J":
                    result = 0x0A;
                    break;
                case "K":
                    result = 0x0B;
                    break;
                case "L":
                    result = 0x0C;
                    break;
                case "M":
                    result = 0x0D;
                    break;
                case "N":
                    result = 0x0E;
                    break;
                case "O":
                    result = 0x0F;
                    break;
                case "P":
                    result = 0x10;
                    break;
                case "Q":
                    result = 0x11;
                    break;
                case "R":
                    result = 0x12;
                    break;
                case "S":
                    result = 0x13;
                    break;
                case "T":
                    result = 0x14;
                    break;
                case "U":
                    result = 0x15;
                    break;
                case "V":
                    result = 0x16;
                    break;
                case "W":
                    result = 0x17;
                    break;
                case "X":
                    result = 0x18;
                    break;
                case "Y":
                    result = 0x19;
                    break;
                case "Z":
                    result = 0x1A;
                    break;
                case "[":
                    result = 0x1B;
                    break;
                case "\\":
                    result = 0x1C;
                    break;
                case "]":
                    result = 0x1D;
                    break;
                case "^":
                    result = 0x1E;
                    break;
                case "_":
                    result = 0x1F;
                    break;
                case "SP":
                    result = 0x20;
                    break;
                case "!":
                    result = 0x21;
                    break;
                case "\"":
                    result = 0x22;
                    break;
                case "#":
                    result = 0x23;
                    break;
                case "$":
                    result = 0x24;
                    break;
                case "%":
                    result = 0x25;
                    break;
                case "&":
                    result = 0x26;
                    break;
                case "'":
                    result = 0x27;
                    break;
                case "(":
                    result = 0x28;
                    break;
                case ")":
                    result = 0x29;
                    break;
                case "*":
                    result = 0x2A;
                    break;
                case "+":
                    result = 0x2B;
                    break;
                case ",":
                    result = 0x2C;
                    break;
                case "-":
                    result = 0x2D;
                    break;
                case ".":
                    result = 0x2E;
                    break;
                case "/":
                    result = 0x2F;
                    break;
                case "0":
                    result = 0x30;
                    break;
                case "1":
                    result = 0x31;
                    break;
                case "2":
                    result = 0x32;
                    break;
                case "3":
                    result = 0x33;
                    break;
                case "4":
                    result = 0x34;
                    break;
                case "5":
                    result = 0x35;
                    break;
                case "6":
                    result = 0x36;
                    break;
                case "7":
                    result = 0x37;
                    break;
                case "8":
                    result = 0x38;
                    break;
                case "9":
                    result = 0x39;
                    break;
                case ":":
                    result = 0x3A;
                    break;
                case ";":
                    result = 0x3B;
                    break;
                case "<":
                    result = 0x3C;
                    break;
                case "=":
                    result = 0x3D;
                    break;
                case ">":
                    result = 0x3E;
                    break;
                case "?":
                    result = 0x3F;
                    break;
                default:
                    result = 0x40;
                    break;
            }
            return result;
        }
        public byte[] Bit6ToBit8(byte[] data_rcv)
        {
            // Packs six-bit codes into bytes: only bits 5 to 0 of each input are used, split into
            // 2-bit pieces, and every four pieces form a byte. Codes 1,1,1,1 give 0x04 0x10 0x41,
            // the reverse of HART_ASCII_Decode; 5 codes give 3 bytes, with the leftover pieces
            // dropped.
            byte[] temp = new byte[data_rcv.Length * 6 / 8];
            byte[] buffer1 = new byte[data_rcv.Length * 3];
            for (int i = 0; i < data_rcv.Length; i++)
            {
                buffer1[i * 3] = (byte)((data_rcv[i] >> 4) & 0x03);
                buffer1[i * 3 + 1] = (byte)((data_rcv[i] >> 2) & 0x03);
                buffer1[i * 3 + 2] = (byte)(data_rcv[i] & 0x03);
            }
            for (int j = 0; j < buffer1.Length / 4; j++)
            {
                temp[j] = (byte)((buffer1[j * 4] << 6) + (buffer1[j * 4 + 1] << 4) + (buffer1[j * 4 + 2] << 2) + buffer1[j * 4 + 3]);
            }
            return temp;
        }
        public void Float_input_min_max_Function(TextBox textbox, float min, float max)
        {
            try
            {
                // Clamps the typed value into min..max and rewrites it with
                // Form1.floatDisplayLength; for min 0 and max 100, "150" becomes 100 in that
                // format. Text that cannot be converted stays as it is, since the exception is
                // swallowed.
                float value = Convert.ToSingle(textbox.Text);
                if (value < min)
                {
                    textbox.Text = min.ToString(Form1.floatDisplayLength);
                }
                else if (value > max)
                {
                    textbox.Text = max.ToString(Form1.floatDisplayLength);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
