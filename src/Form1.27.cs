using System;

namespace TorvoLor
{
    public partial class Form1
    {
        // 占位：由 HART 指令实现替换
        public bool Hart_ReadFunction_CMD152(byte index) { return false; }
        public bool Hart_ReadFunction_CMD156() { return false; }
        public bool Hart_WriteFunction_CMD157() { return false; }
        public bool Hart_ReadFunction_CMD158() { return false; }
        public bool Hart_WriteFunction_CMD159() { return false; }
        public bool Hart_WriteFunction_CMD178() { return false; }
        public bool Hart_WriteFunction_CMD179(byte index) { return false; }
        public bool Hart_WriteFunction_CMD183() { return false; }
        public bool Hart_WriteFunction_CMD188() { return false; }
        public bool Hart_WriteFunction_CMD188_1() { return false; }
        public bool Hart_WriteFunction_CMD189() { return false; }
        public bool Hart_WriteFunction_CMD189_1() { return false; }
        public bool Hart_WriteFunction_CMD189_2() { return false; }
        public bool Hart_WriteFunction_CMD243() { return false; }
    }
}
