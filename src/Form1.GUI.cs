/*
 * Receives bytes from the serial port and rebuilds them into response frames, using one of three
 * modes chosen by com_port_flag: 1 parses HART frames, 0 parses RS-485 replies byte by byte, and
 * any other value reads a whole block once enough bytes have arrived. Each frame's checksum is
 * verified. A good frame then goes either to displayContent or into
 * serialconnect.currentReciveBuffer, depending on MultiReadFlag. Parser state lives in hart.com
 * (rcv_index, rcv_buf, rcv_frame_type) and serialConnect.nextReciveBufferLength, so it survives
 * between DataReceived events and one frame may span several of them. displayContent moves
 * decoding onto the UI thread and uses regularDataRefreshStepFlag as a step counter, so what a
 * frame means depends on its place in that cycle, not on its contents.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.DataVisualization.Charting;

namespace TorvoLor
{
    public partial class Form1 : Form
    {
        #region  串口收发函数
        #region  串口数据接收___事件
        /// <summary>
        /// Handles SerialPort.DataReceived, which .NET raises on a secondary thread, not the UI
        /// thread, so every control update goes through displayContent's BeginInvoke. Each call
        /// drains only the bytes counted by BytesToRead on entry, and bytes that arrive later raise
        /// another event. All three branches use hart.com.rcv_index as the position in the current
        /// frame. If com_port_flag changes while a frame is half received, the next branch starts
        /// from that leftover index.
        /// </summary>
        private void Com_DataRecived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            //首先判断串口类型的Hart  RS485  TTL
            if (com_port_flag == 1)
            {//Hart 型
                // Any exception while reading or decoding is caught at the end of this branch, for
                // example an InvalidOperationException when the port closes during ReadByte.
                // rcv_index is not reset there, so the partial frame carries on with the next
                // event.
                try
                {
                    int length = serialConnect.COM.BytesToRead;  //串口读取
                    for (int i = 0; i < length; i++)
                    {
                        // ReadByte returns an int from 0 to 255, or -1 at end of stream.
                        // Convert.ToByte throws OverflowException on -1, and the catch below
                        // handles it.
                        byte data = Convert.ToByte(serialConnect.COM.ReadByte());
                        // rcv_index also serves as the parser state. Indexes 0 to 4 must each be
                        // 0xFF, index 5 is the frame-type byte, and every later byte is stored raw
                        // until the length computed from the count byte is reached. A byte that
                        // does not match sends the parser back to index 0, and every byte gathered
                        // so far is lost.
                        switch (hart.com.rcv_index)
                        {
                            case 0:
                                // The first 0xFF opens a frame only while rcv_sign is 0; while it
                                // is 1, every byte is discarded here. This handler sets rcv_sign
                                // to 1 after a good frame when error_flag is 0, and to 0 after a
                                // failed checksum.
                                if (data == 0xff && hart.com.rcv_sign == 0x00)  //接收数组数据_下标 为 0 时
                                {
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    hart.com.rcv_index++;
                                }
                                else
                                {
                                    hart.com.rcv_index = 0;
                                }
                                break;
                            // Indexes 1 to 4 each require another 0xFF, so at least five 0xFF
                            // bytes are stored in rcv_buf[0..4] before index 5 is tested.
                            case 1:
                                if (data == 0xff)   //接收数组数据_下标 为 1 时
                                {
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    hart.com.rcv_index++;
                                }
                                else
                                {
                                    hart.com.rcv_index = 0;
                                }
                                break;
                            case 2:
                                if (data == 0xff)   //接收数组数据_下标 为 2 时
                                {
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    hart.com.rcv_index++;
                                }
                                else
                                {
                                    hart.com.rcv_index = 0;
                                }
                                break;
                            case 3:
                                if (data == 0xff)   //接收数组数据_下标 为 3 时
                                {
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    hart.com.rcv_index++;
                                }
                                else
                                {
                                    hart.com.rcv_index = 0;
                                }
                                break;
                            case 4:
                                if (data == 0xff)   //接收数组数据_下标 为 4 时
                                {
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    hart.com.rcv_index++;
                                }
                                else
                                {
                                    hart.com.rcv_index = 0;
                                }
                                break;
                            // Index 5 picks the frame type: 0x06 is a read frame
                            // (FRAME_TYPE_SHORT) and 0x86 is a write frame (FRAME_TYPE_LONG).
                            // Another 0xFF leaves the index at 5 and stores nothing, so a preamble
                            // longer than five 0xFF bytes is still accepted.
                            case 5:
                                if (data == 0x06)   //接收数组数据_下标 为 5 时
                                {
                                    hart.com.rcv_frame_type = FRAME_TYPE_SHORT;
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    hart.com.rcv_index++;
                                }
                                else if (data == 0x86)
                                {
                                    hart.com.rcv_frame_type = FRAME_TYPE_LONG;
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    hart.com.rcv_index++;
                                }
                                else if (data == 0xff)
                                {

                                }
                                else
                                {
                                    hart.com.rcv_index = 0;
                                }
                                // This assignment runs for every byte seen at index 5, including
                                // one that resets the index. While the length is 255, the
                                // completion test in the default branch stays false for indexes 6
                                // to 8 (short) or 6 to 12 (long), until the count byte gives the
                                // real length.
                                serialConnect.nextReciveBufferLength = 255;
                                break;
                            default:
                                // From index 6 on, every byte is stored at its index without any
                                // check. The frame type chosen at index 5 decides where the count
                                // byte is read.
                                hart.com.rcv_buf[hart.com.rcv_index] = data;
                                if ((hart.com.rcv_frame_type == FRAME_TYPE_SHORT) && (hart.com.rcv_index == 8))   //  readFrame
                                {
                                    // Short frame: indexes 0 to 8 are header, the byte at index 8
                                    // counts the bytes that follow, and one checksum byte ends the
                                    // frame. Example: a count of 4 gives 4 + 9 + 1 = 14 bytes,
                                    // indexes 0 to 13.
                                    serialConnect.nextReciveBufferLength = data + 9 + 1;
                                }
                                if ((hart.com.rcv_frame_type == FRAME_TYPE_LONG) && (hart.com.rcv_index == 12))  //  writeFrame
                                {
                                    // Long frame: the header runs to index 12, so a count of 4
                                    // gives 4 + 13 + 1 = 18 bytes, indexes 0 to 17.
                                    serialConnect.nextReciveBufferLength = data + 13 + 1;
                                }
                                hart.com.rcv_index++;
                                // The test runs after the increment, so rcv_index equals the
                                // number of bytes stored. With length 14, it first passes right
                                // after index 13 is written.
                                if (((hart.com.rcv_frame_type == FRAME_TYPE_SHORT) && (hart.com.rcv_index >= serialConnect.nextReciveBufferLength)
                                    || (hart.com.rcv_frame_type == FRAME_TYPE_LONG) && (hart.com.rcv_index >= serialConnect.nextReciveBufferLength)))
                                {
                                    if (hart.com.rcv_index >= serialConnect.nextReciveBufferLength)
                                    {
                                        // rcv_index is reset before decoding, so the very next
                                        // byte, even one later in this same read loop, starts a
                                        // new search at index 0.
                                        hart.com.rcv_index = 0;
                                        // MultiReadFlag picks where the frame goes. When false,
                                        // the frame is logged, checked and decoded into the UI
                                        // through displayContent. When true, it is only copied
                                        // into serialconnect.currentReciveBuffer, and
                                        // displayContent is never called.
                                        if (!MultiReadFlag)
                                        {
                                            // The frame is copied into a new array of exactly its
                                            // length because rcv_buf is overwritten from index 0
                                            // by the next frame. displayContent's queued work may
                                            // still be holding this array when that happens.
                                            byte[] buffer = new byte[serialConnect.nextReciveBufferLength]; //声明缓冲区大小
                                            for (int k = 0; k < serialConnect.nextReciveBufferLength; k++)
                                            {
                                                buffer[k] = hart.com.rcv_buf[k];
                                            }

                                            //记录日志
                                            serialconnect.LogRecordFunction("recive   content1:  " + BT.ByteArrayToHexString(buffer));
                                            if (debug_flag == 0x01)
                                            {
                                                Console.WriteLine("接收到的数据为，常规数据：" + serialConnect.nextReciveBufferLength.ToString() + "\r\n" + BT.ByteArrayToHexString(buffer));
                                            }
                                            //显示信息
                                            if (serialconnect.Hart_XOR_Check(buffer, serialConnect.nextReciveBufferLength))
                                            {//校验和
                                                // The two status bytes follow the count byte:
                                                // indexes 9 and 10 in a short frame, 13 and 14 in a
                                                // long one. They are passed on whatever their value.
                                                // error_flag is tested only after this call returns,
                                                // and the frame is displayed either way.
                                                if (hart.com.rcv_frame_type == FRAME_TYPE_SHORT)
                                                {
                                                    Hart_Response_Status_Code(buffer[9], buffer[10]);
                                                }
                                                else
                                                {
                                                    Hart_Response_Status_Code(buffer[13], buffer[14]);
                                                }
                                                // displayContent only queues work on the UI thread
                                                // and returns. The queued code reads
                                                // hart.com.rcv_sign when it runs, not at this point.
                                                displayContent(buffer);
                                                // Reset to 0 on each frame that passes the checksum,
                                                // in both consumer paths and all three port modes.
                                                mechineDeadCount = 0;
                                                // rcv_sign becomes 1 only when error_flag is 0;
                                                // otherwise it keeps its previous value. Case 0
                                                // accepts a start byte only while rcv_sign is 0, so
                                                // a value of 1 blocks new frames until the flag is
                                                // set back to 0.
                                                if (error_flag == 0x00)
                                                {
                                                    Form1.hart.com.rcv_sign = 1;
                                                }
                                            }
                                            else
                                            {
                                                // On a bad checksum the frame is dropped and
                                                // rcv_sign goes to 0, so the next 0xFF is accepted
                                                // as a start byte again.
                                                Console.WriteLine("接收数据校验失败！" + BT.ByteArrayToHexString(buffer));
                                                serialconnect.LogRecordFunction("Received data verification failed!");
                                                Form1.hart.com.rcv_sign = 0;
                                            }
                                        }
                                        else
                                        {
                                            // currentReciveBuffer is replaced by a new array
                                            // rather than refilled. A reference taken earlier to a
                                            // previous frame keeps that frame's bytes.
                                            serialconnect.currentReciveBuffer = new byte[serialConnect.nextReciveBufferLength];
                                            for (int k = 0; k < serialConnect.nextReciveBufferLength; k++)
                                            {
                                                serialconnect.currentReciveBuffer[k] = hart.com.rcv_buf[k];
                                            }
                                            if (debug_flag == 0x01)
                                            {
                                                Console.WriteLine("接收到的数据为，特殊数据：" + serialConnect.nextReciveBufferLength.ToString() + "\r\n" + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));
                                            }
                                            // Checksum and status handling match the branch above,
                                            // but the frame is logged only after it passes and no
                                            // display update is queued.
                                            if (serialconnect.Hart_XOR_Check(serialconnect.currentReciveBuffer, serialConnect.nextReciveBufferLength))
                                            {//校验和
                                                if (hart.com.rcv_frame_type == FRAME_TYPE_SHORT)
                                                {
                                                    Hart_Response_Status_Code(serialconnect.currentReciveBuffer[9], serialconnect.currentReciveBuffer[10]);
                                                }
                                                else
                                                {
                                                    Hart_Response_Status_Code(serialconnect.currentReciveBuffer[13], serialconnect.currentReciveBuffer[14]);
                                                }

                                                //记录日志
                                                serialconnect.LogRecordFunction("recive   content2:  " + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));

                                                mechineDeadCount = 0;
                                                if (error_flag == 0x00)
                                                {
                                                    Form1.hart.com.rcv_sign = 1;
                                                }
                                            }
                                            else
                                            {
                                                Console.WriteLine("接收数据校验失败！" + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));
                                                serialconnect.LogRecordFunction("Received data verification failed!");
                                                // A failed frame leaves currentReciveBuffer as an
                                                // empty array, so a Length of 0 tells this case
                                                // apart from a stored good frame.
                                                serialconnect.currentReciveBuffer = new byte[] { };
                                                Form1.hart.com.rcv_sign = 0;
                                            }
                                        }
                                        // Zero means no frame length is known. Case 5 sets 255
                                        // again when the next frame reaches that index.
                                        serialConnect.nextReciveBufferLength = 0;
                                    }
                                }
                                break;
                        }
                    }
                }
                catch
                {
                    // Only a console message is written. rcv_index and rcv_buf keep whatever
                    // partial frame was in progress.
                    Console.WriteLine("串口接收异常");
                }
            }
            else if (com_port_flag == 0)
            {//485 常规数据
                // An RS-485 frame is start byte 0xAA, then Modbus function code 0x03 or 0x10, then
                // the body, then the CRC that CRC16_Modebus_Check verifies. The length is fixed at
                // index 2, and bytes are collected until it is reached.
                try
                {
                    int length = serialConnect.COM.BytesToRead;  //串口读取
                    for (int i = 0; i < length; i++)
                    {
                        byte data = Convert.ToByte(serialConnect.COM.ReadByte());
                        switch (hart.com.rcv_index)
                        {
                            case 0:
                                // As in the HART branch, the start byte is accepted only while
                                // hart.com.rcv_sign is 0. The result flags set further down in
                                // this branch are rs485_com_rcv_sign.
                                if (data == 0xaa && hart.com.rcv_sign == 0x00)
                                {
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    hart.com.rcv_index++;
                                }
                                else
                                {
                                    hart.com.rcv_index = 0;
                                }
                                break;
                            case 1:
                                // Any other function code, such as a Modbus exception reply with
                                // its high bit set, restarts at index 0. The rejected byte is not
                                // tried again as a start byte, so the sequence 0xAA 0xAA 0x03
                                // loses the frame.
                                if (data == 0x03 || data == 0x10)
                                {
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    hart.com.rcv_index++;
                                }
                                else
                                {
                                    hart.com.rcv_index = 0;
                                }
                                break;
                            case 2:
                                // Index 2 sets the frame length according to the function code
                                // stored at index 1. An unexpected code here sends the parser back
                                // to index 0.
                                if (hart.com.rcv_buf[1] == 0x03)
                                {
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    // A 0x03 reply holds start byte, function code, count, the
                                    // data bytes and two CRC bytes. Example: a count of 16 gives
                                    // 16 + 5 = 21 bytes.
                                    serialConnect.nextReciveBufferLength = data + 5;
                                    hart.com.rcv_index++;
                                }
                                else if (hart.com.rcv_buf[1] == 0x10)
                                {
                                    hart.com.rcv_buf[hart.com.rcv_index] = data;
                                    // A 0x10 reply is a fixed 8 bytes long. The byte at index 2 is
                                    // stored as data and not used as a count.
                                    serialConnect.nextReciveBufferLength = 8;
                                    hart.com.rcv_index++;
                                }
                                else
                                {
                                    hart.com.rcv_index = 0;
                                }
                                break;
                            default:
                                // From index 3 on, bytes are stored without checks until rcv_index
                                // reaches the length set at index 2.
                                hart.com.rcv_buf[hart.com.rcv_index] = data;
                                hart.com.rcv_index++;

                                // This trace prints the running byte count for every stored byte,
                                // but only in multi-read mode.
                                if (MultiReadFlag)
                                {
                                    Console.WriteLine("接收数据个数：" + hart.com.rcv_index.ToString());
                                }

                                // rcv_index equals the number of stored bytes after the increment.
                                // With length 21, the frame completes once index 20 is written.
                                if (hart.com.rcv_index >= serialConnect.nextReciveBufferLength)
                                {
                                    hart.com.rcv_index = 0;

                                    if (!MultiReadFlag)
                                    {
                                        // The frame is copied out at exactly its length so rcv_buf
                                        // can be reused for the next frame while displayContent's
                                        // queued work still holds this copy.
                                        byte[] buffer = new byte[serialConnect.nextReciveBufferLength]; //声明缓冲区大小
                                        for (int k = 0; k < serialConnect.nextReciveBufferLength; k++)
                                        {
                                            buffer[k] = hart.com.rcv_buf[k];
                                        }
                                        //记录日志
                                        serialconnect.LogRecordFunction("recive   content1:  " + BT.ByteArrayToHexString(buffer));

                                        if (debug_flag == 0x01)
                                        {
                                            Console.WriteLine("接收到的数据为，常规数据：" + serialConnect.nextReciveBufferLength.ToString() + "\r\n" + BT.ByteArrayToHexString(buffer));
                                        }
                                        if (serialconnect.CRC16_Modebus_Check(buffer, serialConnect.nextReciveBufferLength))
                                        {//校验和
                                            displayContent(buffer);
                                            mechineDeadCount = 0;

                                            if (error_flag == 0x00)
                                            {
                                                // This flag is set only when error_flag is 0, and a
                                                // failed CRC sets it to 0. hart.com.rcv_sign, which
                                                // gates the start byte, is not changed in this
                                                // branch.
                                                rs485_com_rcv_sign = 1;

                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("接收数据校验失败！" + BT.ByteArrayToHexString(buffer));
                                            serialconnect.LogRecordFunction("Received data verification failed!");
                                            rs485_com_rcv_sign = 0;

                                        }

                                    }
                                    else
                                    {
                                        // In multi-read mode the frame goes only to
                                        // currentReciveBuffer. Unlike the HART branch, a failed
                                        // CRC here does not empty it, so it still holds the
                                        // rejected frame.
                                        serialconnect.currentReciveBuffer = new byte[serialConnect.nextReciveBufferLength];
                                        for (int k = 0; k < serialConnect.nextReciveBufferLength; k++)
                                        {
                                            serialconnect.currentReciveBuffer[k] = hart.com.rcv_buf[k];
                                        }
                                        if (debug_flag == 0x01)
                                        {
                                            Console.WriteLine("接收到的数据为，特殊数据：" + serialConnect.nextReciveBufferLength.ToString() + "\r\n" + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));
                                        }
                                        if (serialconnect.CRC16_Modebus_Check(serialconnect.currentReciveBuffer, serialConnect.nextReciveBufferLength))
                                        {
                                            //记录日志
                                            serialconnect.LogRecordFunction("recive   content2:  " + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));

                                            mechineDeadCount = 0;
                                            if (error_flag == 0x00)
                                            {
                                                rs485_com_rcv_sign = 1;
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("接收数据校验失败！" + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));
                                            serialconnect.LogRecordFunction("Received data verification failed!");
                                            rs485_com_rcv_sign = 0;
                                        }
                                    }
                                    // Cleared after each complete frame. Index 2 of the next frame
                                    // sets it again.
                                    serialConnect.nextReciveBufferLength = 0;
                                }
                                break;
                        }
                    }
                }
                catch
                {
                    Console.WriteLine("串口接收异常");
                }
            }
            else
            {
                // Any other com_port_flag value skips byte-by-byte framing. nextReciveBufferLength
                // must already hold the expected reply length when the event fires, and once that
                // many bytes are buffered, every available byte is read at once.
                try
                {
                    Console.WriteLine("数据长度为：" + serialConnect.nextReciveBufferLength.ToString() + "    serialConnect.COM.BytesToRead=" + serialConnect.COM.BytesToRead.ToString());
                    // With fewer bytes buffered, the handler returns without reading, and the next
                    // DataReceived event tests again against the larger count. Example: length 21
                    // with 12 bytes waiting does nothing; 21 or more triggers the read. The
                    // BytesToRead != 0 test stops a zero length from passing when the buffer is
                    // empty.
                    if ((serialConnect.COM.BytesToRead >= serialConnect.nextReciveBufferLength) && (serialConnect.COM.BytesToRead != 0))
                    {
                        if (!MultiReadFlag)
                        {
                            // The buffer is sized from BytesToRead at this moment, which can be
                            // more than the expected length. The CRC check still gets
                            // nextReciveBufferLength, and any extra bytes stay in buffer and reach
                            // displayContent.
                            byte[] buffer = new byte[serialConnect.COM.BytesToRead]; //声明缓冲区大小
                            serialConnect.COM.Read(buffer, 0, buffer.Length);

                            //记录日志
                            serialconnect.LogRecordFunction("recive   content1:  " + BT.ByteArrayToHexString(buffer));

                            Console.WriteLine("recive   content1:  " + BT.ByteArrayToHexString(buffer));
                            if (serialconnect.CRC16_Modebus_Check(buffer, serialConnect.nextReciveBufferLength))
                            { //校验和
                                displayContent(buffer);
                                mechineDeadCount = 0;
                                // This mode sets both rs485_com_rcv_sign and hart.com.rcv_sign,
                                // and does not consult error_flag.
                                rs485_com_rcv_sign = 1;
                                hart.com.rcv_sign = 1;
                            }
                            else
                            {
                                rs485_com_rcv_sign = 0;
                                hart.com.rcv_sign = 0;
                            }
                        }
                        else
                        {
                            // As in the single-read path, this takes every byte available now, not
                            // just the expected count.
                            serialconnect.currentReciveBuffer = new byte[serialConnect.COM.BytesToRead];
                            serialConnect.COM.Read(serialconnect.currentReciveBuffer, 0, serialconnect.currentReciveBuffer.Length);
                            Console.WriteLine("主函数接收到的数据为" + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));
                            if (serialconnect.CRC16_Modebus_Check(serialconnect.currentReciveBuffer, serialConnect.nextReciveBufferLength))
                            {
                                //记录日志
                                serialconnect.LogRecordFunction("recive   content2:  " + BT.ByteArrayToHexString(serialconnect.currentReciveBuffer));

                                mechineDeadCount = 0;
                                rs485_com_rcv_sign = 1;
                                hart.com.rcv_sign = 1;
                            }
                            else
                            {
                                // A failed CRC leaves an empty array and clears both receive
                                // flags.
                                serialconnect.currentReciveBuffer = new byte[] { };
                                rs485_com_rcv_sign = 0;
                                hart.com.rcv_sign = 0;
                            }
                        }

                        // After this reset, and until a new length is set, any nonzero BytesToRead
                        // passes the test above.
                        serialConnect.nextReciveBufferLength = 0;

                    }

                }
                catch
                {
                    Console.WriteLine("串口接收异常");
                }
            }
        }
        #endregion
        #endregion

        #region 回波曲线显示以及仪表常规数据显示
        /// <summary>
        /// Decodes one verified frame into fields and labels. Which values the frame holds is taken
        /// from regularDataRefreshStepFlag, not from the frame, and each processed call advances
        /// that step. The RS-485 path uses steps 0 to 2; the HART path uses all four.
        /// </summary>
        private void displayContent(byte[] data)
        {
            // BeginInvoke queues the work on the UI thread and returns at once, so the receiving
            // thread never waits. Several frames can queue before any of them runs. They run in
            // queue order, and each reads the step and flags as they are when it runs.
            this.BeginInvoke((MethodInvoker)(() =>
            {
                // A set ModifyBufferFlag makes this call use up one frame without decoding it and
                // without advancing the step. The flag is then cleared so the next frame is
                // processed normally.
                if (serialconnect.ModifyBufferFlag)//数据交互锁死
                {
                    serialconnect.ModifyBufferFlag = false;
                }
                else
                {
                    // HART cycle: 0 → 1 → 2 → 3 → 0 when autoReadCurveBufferFlag is set; without
                    // it, 0 → 1 → 3 → 0 for guided radar on application index 6 or 7, else 0 → 1 →
                    // 0. RS-485 cycle: 0 → 1 → 2 → 0 with autoReadCurveBufferFlag, else it stays
                    // at 0.
                    if (regularDataRefreshStepFlag == 0)//常规数据获取
                    {
                        if (com_port_flag == 1)
                        {//Hart 携带
                            // The level is stored but not shown until step 1. Distance is derived
                            // as adjustment_min minus level: adjustment_min 10 and level 3.2 give
                            // a distance of 6.8.
                            if (hart.com.rcv_sign == 1)
                            {
                                hart.data_pulse.quick_set.levelValue = BT.Hart_ByteArrayToFloat(data, 16);
                                hart.data_pulse.quick_set.diatanceValue = hart.data_pulse.quick_set.adjustment_min - hart.data_pulse.quick_set.levelValue;
                            }
                            // The step advances even when rcv_sign is not 1, so a frame that was
                            // not decoded still moves the cycle on.
                            regularDataRefreshStepFlag = 1;
                        }
                        else
                        {//485 附带
                            // Byte 2 is the Modbus byte count, so a full 0x03 reply with count n
                            // needs n + 5 bytes; a shorter array leaves the labels unchanged. An
                            // array shorter than 3 bytes makes data[2] throw. Four 4-byte floats
                            // are read at offsets 3, 7, 11 and 15, covering the first 16 data
                            // bytes.
                            if (data.Length >= data[2] + 5)
                            {
                                Label_levelValue.Text = BT.ByteArrayToFloat(data, 3).ToString(floatDisplayLength) + runningParameter.DisplayUnit;
                                Label_diatanceValue.Text = BT.ByteArrayToFloat(data, 7).ToString(floatDisplayLength) + runningParameter.DisplayUnit;
                                Label_percentValue.Text = BT.ByteArrayToFloat(data, 11).ToString(floatDisplayLength) + "%";
                                Label_currentValue.Text = BT.ByteArrayToFloat(data, 15).ToString(floatDisplayLength) + "mA";
                            }
                            // Without autoReadCurveBufferFlag the RS-485 cycle stays at step 0, so
                            // every frame is decoded as this block.
                            if (autoReadCurveBufferFlag)
                            {
                                regularDataRefreshStepFlag = 1;
                            }
                            else
                            {
                                regularDataRefreshStepFlag = 0;
                            }
                        }
                    }
                    else if (regularDataRefreshStepFlag == 1)//常规数据获取
                    {
                        if (com_port_flag == 1)
                        {//Hart 携带
                            if (hart.com.rcv_sign == 1)
                            {
                                // Percent is read from offset 19 and current from offset 15 of
                                // this response. Level and distance come from the previous step's
                                // frame, and all four labels are written together here.
                                hart.data_pulse.quick_set.percentValue = BT.Hart_ByteArrayToFloat(data, 19);
                                hart.data_pulse.quick_set.currentValue = BT.Hart_ByteArrayToFloat(data, 15);
                                Label_levelValue.Text = hart.data_pulse.quick_set.levelValue.ToString(floatDisplayLength) + runningParameter.DisplayUnit;
                                Label_diatanceValue.Text = hart.data_pulse.quick_set.diatanceValue.ToString(floatDisplayLength) + runningParameter.DisplayUnit;
                                Label_percentValue.Text = hart.data_pulse.quick_set.percentValue.ToString(floatDisplayLength) + "%";
                                Label_currentValue.Text = hart.data_pulse.quick_set.currentValue.ToString(floatDisplayLength) + "mA";
                            }
                            if (autoReadCurveBufferFlag)
                            {
                                regularDataRefreshStepFlag = 2;
                            }
                            else
                            {
                                // Every setup other than the guided-radar case named here goes
                                // back to step 0 and skips steps 2 and 3.
                                if (radar_type_flag == 0x01 && (comboBox_application_type_value.SelectedIndex == 6 || comboBox_application_type_value.SelectedIndex == 7))
                                {//6 7 导波雷达接口测量读取时的额外读取
                                    regularDataRefreshStepFlag = 3;
                                }
                                else
                                {
                                    regularDataRefreshStepFlag = 0;
                                }
                            }
                        }
                        else
                        {//485 自带
                            if (data.Length >= data[2] + 5)
                            {//获取详细的非实时回波曲线数据 0x02 读0x03 == 类型 3 数据类型 0x04 数据长度 3+5 = 8 index 回波数据起始 start + 7 
                                //通过这些数据来判断测量结果的好坏，以显示信号画面
                                System.Console.WriteLine("address 800, 接收到的数据：" + BT.ByteArrayToHexString(data));
                                // 100 values from offset 3 go into echoCurveBuffer before the
                                // chart is cleared and redrawn.
                                echoCurveBuffer = BT.byteArrayToArray(data, 3, 100);

                                // The chart is cleared first and then redrawn in order: the
                                // curves, the threshold line, and the distance marker from this
                                // frame.
                                ChartDisplayClear(chart1);
                                ChartRealDisplay();
                                ChartFalseDisplay();
                                ChartY1Display(threshold);
                                ChartDistanceDisplay(data);

                                // Bytes 113 and 114 are each multiplied by 0.0129, so a byte of
                                // 200 shows as 2.58 V. These reads lie past the 100 curve bytes,
                                // so the frame must be at least 115 bytes long or the indexer
                                // throws.
                                label_amplitude_value.Text = ((float)data[113] * 0.0129f).ToString(floatDisplayLength) + "V"; //增益
                                label_resolution_value.Text = ((float)data[114] * 0.0129f).ToString(floatDisplayLength) + "V";//分辨
                            }
                            // Step 2 follows even when the length check failed.
                            regularDataRefreshStepFlag = 2;
                        }
                    }
                    else if (regularDataRefreshStepFlag == 2)//导波雷达、UART设备实时数据获取
                    {
                        if (com_port_flag == 1)
                        {//Hart 携带
                            if (hart.com.rcv_sign == 1)//接收信号回波
                            {
                                // On HART the curve starts at offset 15 rather than 3. This step
                                // only fills the buffer and draws nothing.
                                echoCurveBuffer = BT.byteArrayToArray(data, 15, 100);
                            }
                            regularDataRefreshStepFlag = 3;
                        }
                        else
                        {//485 自带
                            if (data.Length >= data[2] + 5)
                            {//实时数据获取， 0x08 读0x08 == 类型 8 数据类型 0x29 数据长度 40+5 = 48 index 5 实时数据起始
                                // label_line_colorDisplay(0, true) runs before the five rows below
                                // are filled.
                                label_line_colorDisplay(0, true);
                                System.Console.WriteLine("address 13568, 接收到的数据：" + BT.ByteArrayToHexString(data));

                                // Five rows of 8 bytes start at offsets 3, 11, 19, 27 and 35. Each
                                // row holds a float, an Int16 divided by 10000, a flag byte and a
                                // count byte; for example, an Int16 of 12345 shows as 1.2345 V.
                                // BitConverter uses the machine byte order, which is little-endian
                                // on x86 and x64. The last byte read is at offset 42.
                                label_line1_1.Text = BT.ByteArrayToFloatLimit(data, 3).ToString(floatDisplayLength) + "m";
                                label_line1_2.Text = (BitConverter.ToInt16(data, 7) / 10000.0f).ToString(floatDisplayLength) + "V";
                                label_line1_4.Text = data[10].ToString();
                                // A row is highlighted only when its flag byte equals 0x3E; any
                                // other value clears the highlight.
                                if (data[9] == 0x3e)
                                {
                                    label_line_colorDisplay(1, true);
                                }
                                else
                                {
                                    label_line_colorDisplay(1, false);
                                }

                                label_line2_1.Text = BT.ByteArrayToFloatLimit(data, 11).ToString(floatDisplayLength) + "m";
                                label_line2_2.Text = (BitConverter.ToInt16(data, 15) / 10000.0f).ToString(floatDisplayLength) + "V";
                                label_line2_4.Text = data[18].ToString();
                                if (data[17] == 0x3e)
                                {
                                    label_line_colorDisplay(2, true);
                                }
                                else
                                {
                                    label_line_colorDisplay(2, false);
                                }


                                label_line3_1.Text = BT.ByteArrayToFloatLimit(data, 19).ToString(floatDisplayLength) + "m";
                                label_line3_2.Text = (BitConverter.ToInt16(data, 23) / 10000.0f).ToString(floatDisplayLength) + "V";
                                label_line3_4.Text = data[26].ToString();
                                if (data[25] == 0x3e)
                                {
                                    label_line_colorDisplay(3, true);
                                }
                                else
                                {
                                    label_line_colorDisplay(3, false);
                                }

                                label_line4_1.Text = BT.ByteArrayToFloatLimit(data, 27).ToString(floatDisplayLength) + "m";
                                label_line4_2.Text = (BitConverter.ToInt16(data, 31) / 10000.0f).ToString(floatDisplayLength) + "V";
                                label_line4_4.Text = data[34].ToString();
                                if (data[33] == 0x3e)
                                {
                                    label_line_colorDisplay(4, true);
                                }
                                else
                                {
                                    label_line_colorDisplay(4, false);
                                }

                                label_line5_1.Text = BT.ByteArrayToFloatLimit(data, 35).ToString(floatDisplayLength) + "m";
                                label_line5_2.Text = (BitConverter.ToInt16(data, 39) / 10000.0f).ToString(floatDisplayLength) + "V";
                                label_line5_4.Text = data[42].ToString();
                                if (data[41] == 0x3e)
                                {
                                    label_line_colorDisplay(5, true);
                                }
                                else
                                {
                                    label_line_colorDisplay(5, false);
                                }
                            }
                            // Step 0 follows, which ends the RS-485 cycle whether or not the
                            // length check passed.
                            regularDataRefreshStepFlag = 0;
                        }

                    }
                    else if (regularDataRefreshStepFlag == 3)//常规数据获取
                    {
                        // Only the HART path acts in step 3. The RS-485 transitions above never
                        // set 3, and its branch here changes nothing, including the step.
                        if (com_port_flag == 1)
                        {//Hart 携带
                            if (hart.com.rcv_sign == 1)
                            {
                                // Guided radar (radar_type_flag 1) uses the long layout below. Any
                                // other radar type fills only the first echo row from offsets 15
                                // to 24.
                                if (radar_type_flag == 0x01)
                                {
                                    // The byte at offset 26 is stored as echo_find_flag. Four
                                    // limited floats from offsets 27, 31, 35 and 39 fill the two
                                    // reference distances, the current and the percent.
                                    hart.data_guide.quick_set.echo_find_flag = data[26];
                                    if (comboBox_application_type_value.SelectedIndex == 6)
                                    {
                                        hart.data_guide.quick_set.first_refer_distance = BT.Hart_ByteArrayToFloatLimit(data, 27);
                                        hart.data_guide.quick_set.second_refer_distance = BT.Hart_ByteArrayToFloatLimit(data, 31);
                                        hart.data_guide.quick_set.currentValue = BT.Hart_ByteArrayToFloatLimit(data, 35);
                                        hart.data_guide.quick_set.percentValue = BT.Hart_ByteArrayToFloatLimit(data, 39);

                                        label_status_1_value.Text = hart.data_guide.quick_set.first_refer_distance.ToString(floatDisplayLength) + runningParameter.DisplayUnit;
                                        // This reads textBox_interface_min_value as a number.
                                        // While it does not parse (empty, "."), this label keeps
                                        // its last value.
                                        if (float.TryParse(textBox_interface_min_value.Text, out float interfaceMin))
                                        {
                                            // Example: an interface minimum of 5 and a
                                            // first_refer_distance of 2.5 show 2.5.
                                            label_status_2_value.Text = (interfaceMin - hart.data_guide.quick_set.first_refer_distance).ToString(floatDisplayLength) + runningParameter.DisplayUnit;
                                        }
                                        label_status_3_value.Text = hart.data_guide.quick_set.percentValue.ToString(floatDisplayLength) + "%";
                                        label_status_4_value.Text = hart.data_guide.quick_set.currentValue.ToString(floatDisplayLength) + "mA";
                                        // The thickness is recomputed from label text, not from
                                        // the stored floats. Letters are stripped, so "2.500m"
                                        // becomes "2.500". Example: 2.500 for status 1 and 1.800
                                        // for distance give 0.700.
                                        string interfaceDistanceText = System.Text.RegularExpressions.Regex.Replace(label_status_1_value.Text, "[A-Za-z]", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);//高度1
                                        string distanceText = System.Text.RegularExpressions.Regex.Replace(Label_diatanceValue.Text, "[A-Za-z]", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);//距离
                                        // Convert.ToSingle parses with the current culture and
                                        // throws FormatException if either stripped text is not a
                                        // number, for instance when the unit contains a non-letter
                                        // character. Nothing in this method catches it.
                                        float interfaceThickness = Convert.ToSingle(interfaceDistanceText) - Convert.ToSingle(distanceText);
                                        // A negative thickness, meaning the distance label is
                                        // larger than the status 1 distance, is shown as 0.
                                        if (interfaceThickness < 0)
                                        {
                                            interfaceThickness = 0;
                                        }
                                        label_status_5_value.Text = interfaceThickness.ToString(floatDisplayLength) + runningParameter.DisplayUnit;
                                        // The dielectric constant comes from stored settings, not
                                        // from this frame, and is shown without a unit.
                                        label_status_6_value.Text = hart.data_guide.base_set.dielectricconstant_set.ToString(floatDisplayLength);
                                    }
                                    else if (comboBox_application_type_value.SelectedIndex == 7)
                                    {
                                        // Application 7 stores the same four values but shows only
                                        // the two reference distances. Status labels 3 to 6 keep
                                        // their previous text.
                                        hart.data_guide.quick_set.first_refer_distance = BT.Hart_ByteArrayToFloatLimit(data, 27);
                                        hart.data_guide.quick_set.second_refer_distance = BT.Hart_ByteArrayToFloatLimit(data, 31);
                                        hart.data_guide.quick_set.currentValue = BT.Hart_ByteArrayToFloatLimit(data, 35);
                                        hart.data_guide.quick_set.percentValue = BT.Hart_ByteArrayToFloatLimit(data, 39);

                                        label_status_1_value.Text = hart.data_guide.quick_set.first_refer_distance.ToString(floatDisplayLength) + runningParameter.DisplayUnit;
                                        label_status_2_value.Text = hart.data_guide.quick_set.second_refer_distance.ToString(floatDisplayLength) + runningParameter.DisplayUnit;
                                    }
                                    else
                                    {
                                        ;
                                    }
                                    // With autoReadCurveBufferFlag, the same frame also carries
                                    // five echo rows of 11 bytes each. Each row holds two floats,
                                    // two bytes multiplied by 0.0129, and a flag byte. Row k
                                    // starts at 45 + 11 × (k − 1), which gives 45, 56, 67, 78 and
                                    // 89.
                                    if (autoReadCurveBufferFlag)
                                    {
                                        label_line_colorDisplay(0, true);

                                        label_line1_1.Text = BT.Hart_ByteArrayToFloatLimit(data, 45).ToString(floatDisplayLength) + "m";
                                        label_line1_2.Text = BT.Hart_ByteArrayToFloatLimit(data, 49).ToString(floatDisplayLength) + "V";
                                        // The _4 label takes the byte after the _3 label's byte
                                        // (54 after 53), and both are multiplied by 0.0129, so a
                                        // byte of 100 shows as 1.29 V.
                                        label_line1_4.Text = ((float)data[54] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line1_3.Text = ((float)data[53] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line1_5.Text = data[55].ToString();
                                        // Here a row is highlighted when its flag equals 0x01, not
                                        // 0x3E as in the RS-485 rows.
                                        if (data[55] == 0x01)
                                        {
                                            label_line_colorDisplay(1, true);
                                        }
                                        else
                                        {
                                            label_line_colorDisplay(1, false);
                                        }

                                        label_line2_1.Text = BT.Hart_ByteArrayToFloatLimit(data, 56).ToString(floatDisplayLength) + "m";
                                        label_line2_2.Text = BT.Hart_ByteArrayToFloatLimit(data, 60).ToString(floatDisplayLength) + "V";
                                        label_line2_4.Text = ((float)data[65] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line2_3.Text = ((float)data[64] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line2_5.Text = data[66].ToString();
                                        if (data[66] == 0x01)
                                        {
                                            label_line_colorDisplay(2, true);
                                        }
                                        else
                                        {
                                            label_line_colorDisplay(2, false);
                                        }

                                        label_line3_1.Text = BT.Hart_ByteArrayToFloatLimit(data, 67).ToString(floatDisplayLength) + "m";
                                        label_line3_2.Text = BT.Hart_ByteArrayToFloatLimit(data, 71).ToString(floatDisplayLength) + "V";
                                        label_line3_4.Text = ((float)data[76] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line3_3.Text = ((float)data[75] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line3_5.Text = data[77].ToString();
                                        if (data[77] == 0x01)
                                        {
                                            label_line_colorDisplay(3, true);
                                        }
                                        else
                                        {
                                            label_line_colorDisplay(3, false);
                                        }

                                        label_line4_1.Text = BT.Hart_ByteArrayToFloatLimit(data, 78).ToString(floatDisplayLength) + "m";
                                        label_line4_2.Text = BT.Hart_ByteArrayToFloatLimit(data, 82).ToString(floatDisplayLength) + "V";
                                        label_line4_4.Text = ((float)data[87] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line4_3.Text = ((float)data[86] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line4_5.Text = data[88].ToString();
                                        if (data[88] == 0x01)
                                        {
                                            label_line_colorDisplay(4, true);
                                        }
                                        else
                                        {
                                            label_line_colorDisplay(4, false);
                                        }

                                        label_line5_1.Text = BT.Hart_ByteArrayToFloatLimit(data, 89).ToString(floatDisplayLength) + "m";
                                        label_line5_2.Text = BT.Hart_ByteArrayToFloatLimit(data, 93).ToString(floatDisplayLength) + "V";
                                        label_line5_4.Text = ((float)data[98] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line5_3.Text = ((float)data[97] * 0.0129f).ToString(floatDisplayLength) + "V";
                                        label_line5_5.Text = data[99].ToString();
                                        if (data[99] == 0x01)
                                        {
                                            label_line_colorDisplay(5, true);
                                        }
                                        else
                                        {
                                            label_line_colorDisplay(5, false);
                                        }
                                        // The status byte at offset 100 follows the fifth row (89
                                        // + 11 = 100), so this layout needs a frame of at least
                                        // 101 bytes.
                                        hart.data_pulse.quick_set.instrument_status = data[100];
                                        Instrument_status_display_function();



                                        // Row 1 is highlighted again here, overriding the state
                                        // set from data[55] above.
                                        label_line_colorDisplay(1, true);
                                        // The chart is rebuilt from scratch: curves, threshold, a
                                        // distance marker from data[25], then dead-zone,
                                        // amplitude-limit and coda-wave lines taken from the
                                        // stored settings in hart.data_pulse and hart.data_guide.
                                        ChartDisplayClear(chart1);
                                        ChartRealDisplay();
                                        ChartFalseDisplay();
                                        ChartY1Display(threshold);
                                        ChartDistanceDisplay_Guide(data[25]);

                                        ChartX1Display(hart.data_pulse.base_set.min_deadzone);
                                        ChartX2Display(hart.data_pulse.base_set.max_deadzone);
                                        ChartY2Display(hart.data_guide.system_set.echo_judge.amplitude_lower);
                                        ChartY3Display(hart.data_guide.system_set.echo_judge.amplitude_upper);
                                        ChartX3Display(hart.data_guide.system_set.coda_wave.end_wave_left);
                                        ChartX4Display(hart.data_guide.system_set.coda_wave.end_wave_right);
                                        ChartX5Display(hart.data_guide.system_set.coda_wave.end_wave_position);
                                        // Application 6 adds one interface marker from data[43].
                                        // Application 7 adds two reference markers from data[43]
                                        // and data[44].
                                        if (comboBox_application_type_value.SelectedIndex == 6)
                                        {
                                            ChartDistanceDisplay_Guide_Interface(data[43]);
                                        }
                                        if (comboBox_application_type_value.SelectedIndex == 7)
                                        {
                                            ChartDistanceDisplay_Guide_Refer1(data[43]);
                                            ChartDistanceDisplay_Guide_Refer2(data[44]);
                                        }
                                    }

                                }
                                else
                                {
                                    // For other radar types only row 1 is filled, from offsets 15,
                                    // 19 and 24. Rows 2 to 5 are reset to zero text, and the _3
                                    // and _5 labels are left untouched.
                                    label_line_colorDisplay(0, true);

                                    label_line1_1.Text = BT.Hart_ByteArrayToFloatLimit(data, 15).ToString(floatDisplayLength) + "m";
                                    // label_line1_2 uses the limited float and
                                    // label_amplitude_value the unlimited float from the same
                                    // offset 19, both divided by 10000.
                                    label_line1_2.Text = (BT.Hart_ByteArrayToFloatLimit(data, 19) / 10000.0f).ToString(floatDisplayLength) + "V";
                                    label_line1_4.Text = ((float)data[24] * 0.0129f).ToString(floatDisplayLength);
                                    label_amplitude_value.Text = (BT.Hart_ByteArrayToFloat(data, 19) / 10000.0f).ToString(floatDisplayLength) + "V";
                                    label_resolution_value.Text = ((float)data[24] * 0.0129f).ToString(floatDisplayLength) + "V";

                                    label_line_colorDisplay(1, true);

                                    label_line2_1.Text = "0m";
                                    label_line2_2.Text = "0V";
                                    label_line2_4.Text = "0";

                                    label_line3_1.Text = "0m";
                                    label_line3_2.Text = "0V";
                                    label_line3_4.Text = "0";

                                    label_line4_1.Text = "0m";
                                    label_line4_2.Text = "0V";
                                    label_line4_4.Text = "0";

                                    label_line5_1.Text = "0m";
                                    label_line5_2.Text = "0V";
                                    label_line5_4.Text = "0";

                                    ChartDisplayClear(chart1);
                                    ChartRealDisplay();
                                    ChartFalseDisplay();
                                    ChartY1Display(threshold);
                                    ChartDistanceDisplay(data);
                                }
                            }
                            // Step 0 follows whether or not rcv_sign was 1, which closes the HART
                            // cycle.
                            regularDataRefreshStepFlag = 0;
                        }
                        else
                        {//485 自带
                        }
                    }

                }
            }));
        }

        /// <summary>
        /// Maps the status byte stored in step 3 to a letter: 0 to 16 give A to Q in order, so 4
        /// shows "E". Any other value shows "E:" plus the number, so 20 shows "E:20". It writes a
        /// control, so it must run on the UI thread, as it does when called from displayContent's
        /// queued work.
        /// </summary>
        private void Instrument_status_display_function()
        {
            switch (hart.data_pulse.quick_set.instrument_status)
            {
                case 0: label_instrument_status.Text = "A"; break;
                case 1: label_instrument_status.Text = "B"; break;
                case 2: label_instrument_status.Text = "C"; break;
                case 3: label_instrument_status.Text = "D"; break;
                case 4: label_instrument_status.Text = "E"; break;
                case 5: label_instrument_status.Text = "F"; break;
                case 6: label_instrument_status.Text = "G"; break;
                case 7: label_instrument_status.Text = "H"; break;
                case 8: label_instrument_status.Text = "I"; break;
                case 9: label_instrument_status.Text = "J"; break;
                case 10: label_instrument_status.Text = "K"; break;
                case 11: label_instrument_status.Text = "L"; break;
                case 12: label_instrument_status.Text = "M"; break;
                case 13: label_instrument_status.Text = "N"; break;
                case 14: label_instrument_status.Text = "O"; break;
                case 15: label_instrument_status.Text = "P"; break;
                case 16: label_instrument_status.Text = "Q"; break;
                default: label_instrument_status.Text = "E:" + hart.data_pulse.quick_set.instrument_status.ToString(); break;
            }
        }
        #endregion
    }
}
