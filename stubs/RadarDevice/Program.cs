// 替身：代替雷达物位变送器本身（脉冲雷达；--guided 为导波雷达），供没有仪表时 TorvoLor 联机测试。
// 它坐在 socat 伪终端对的另一端（stubs/radar-device.sh 建这一对，把程序那端链到 /dev/ttyUSB0），同一条线上
// 既答 HART 帧（FF FF FF FF FF 开头，短帧 0x02 / 长帧 0x82），也答 RS-485 帧（0xAA 开头，功能码 03/10，
// CRC-16/Modbus 低字节在前）；伪终端不管波特率与校验位，所以程序选哪种都行。
// 写指令存下数据并回显（176/177/178 回 175 的整块），读指令按程序解析的布局返回写进去的值；
// 测量值（HART 1、2、9、184、185、186、190、191，RS-485 500、750、800、1000+、13568）由所持物位、
// 写入的量程（HART 15/35，RS-485 50/52）和显示窗口（HART 188，RS-485 604/606）算出。响应码、状态字节恒为 0。
// 用法：RadarDevice --port PATH [--guided] [--level 3.5] [--delay 50] [--quiet]
// 运行中在标准输入打 "level 4.2" 可改物位，"mute" / "unmute" 停止 / 恢复应答（线路仍在）。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

static class Program
{
    static Device dev;
    static volatile bool muted;
    static bool quiet;
    static int delayMs = 50;   // 程序写完才设接收长度（protocol.md §5 S1），回得太快会丢帧

    static int Main(string[] args)
    {
        string port = null;
        bool guided = false;
        float level = 3.5f;
        try
        {
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = args[++i]; break;
                    case "--guided": guided = true; break;
                    case "--pulse": guided = false; break;
                    case "--level": level = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--delay": delayMs = int.Parse(args[++i]); break;
                    case "--quiet": quiet = true; break;
                    default: throw new ArgumentException(args[i]);
                }
            }
            if (port == null) throw new ArgumentException("--port");
        }
        catch (Exception)
        {
            Console.Error.WriteLine("usage: RadarDevice --port PATH [--guided] [--level 3.5] [--delay 50] [--quiet]");
            return 2;
        }

        dev = new Device(guided, level);
        using var line = new FileStream(port, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 0);
        Console.WriteLine($"radar stand-in: {(guided ? "guided (E5 3F)" : "pulse (25 01)")}, level {level} m, on {port}; HART and RS-485 (0xAA)");
        new Thread(ReadConsole) { IsBackground = true }.Start();

        var buf = new List<byte>();
        var chunk = new byte[1024];
        DateTime last = DateTime.MinValue;
        while (true)
        {
            int n = line.Read(chunk, 0, chunk.Length);
            if (n <= 0) { Thread.Sleep(20); continue; }
            if ((DateTime.UtcNow - last).TotalMilliseconds > 500) buf.Clear();   // 半截帧放久了就丢
            last = DateTime.UtcNow;
            buf.AddRange(chunk.Take(n));
            while (Step(buf, line)) { }
        }
    }

    static void ReadConsole()
    {
        string s;
        while ((s = Console.ReadLine()) != null)
        {
            string[] w = s.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 2 && w[0] == "level" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
            {
                dev.Level = v;
                Console.WriteLine($"level {v} m");
            }
            else if (w.Length == 1 && (w[0] == "mute" || w[0] == "unmute"))
            {
                muted = w[0] == "mute";
                Console.WriteLine(w[0]);
            }
            else if (w.Length > 0) Console.WriteLine("commands: level <metres>, mute, unmute");
        }
    }

    // 从缓冲区头部取一帧并应答；返回 false 表示要等更多字节
    static bool Step(List<byte> b, Stream line)
    {
        if (b.Count == 0) return false;
        if (b[0] == 0xFF)
        {
            int p = 0;
            while (p < b.Count && b[p] == 0xFF) p++;
            if (p == b.Count) return false;
            int addrLen = b[p] == 0x02 ? 1 : b[p] == 0x82 ? 5 : 0;
            if (addrLen == 0 || p < 2) { b.RemoveRange(0, p); return true; }
            int cmdAt = p + 1 + addrLen;
            if (b.Count < cmdAt + 2) return false;
            int total = cmdAt + 2 + b[cmdAt + 1] + 1;
            if (b.Count < total) return false;
            byte[] f = b.GetRange(0, total).ToArray();
            b.RemoveRange(0, total);
            byte x = 0;
            for (int i = p; i < total; i++) x ^= f[i];
            if (x != 0) { Log("HART checksum error: " + Hex(f)); return true; }
            byte cmd = f[cmdAt];
            byte[] data = f.Skip(cmdAt + 2).Take(f[cmdAt + 1]).ToArray();
            byte[] payload = dev.Hart(cmd, data);
            // The reply repeats whatever address the request carried, so this stub answers frames
            // sent to any polling or unique address, whereas a HART field device answers only
            // frames addressed to it.
            var r = new List<byte> { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, (byte)(addrLen == 1 ? 0x06 : 0x86) };
            r.AddRange(f.Skip(p + 1).Take(addrLen));
            r.Add(cmd);
            r.Add((byte)(payload.Length + 2));
            r.Add(0);   // 响应码
            r.Add(0);   // 设备状态
            r.AddRange(payload);
            byte c = 0;
            for (int i = 5; i < r.Count; i++) c ^= r[i];
            r.Add(c);
            Answer(line, "HART " + cmd, f, r.ToArray());
            return true;
        }
        if (b[0] == 0xAA)
        {
            if (b.Count < 2) return false;
            int total = b[1] == 0x03 ? 8 : b[1] == 0x10 ? (b.Count < 7 ? -1 : 9 + b[6]) : 0;
            if (total == 0) { b.RemoveAt(0); return true; }
            if (total < 0 || b.Count < total) return false;
            byte[] f = b.GetRange(0, total).ToArray();
            if (Crc(f, total - 2) != (f[total - 2] | f[total - 1] << 8)) { b.RemoveAt(0); Log("RS-485 CRC error: " + Hex(f)); return true; }
            b.RemoveRange(0, total);
            byte[] r = dev.Modbus(f);
            int crc = Crc(r, r.Length);
            r = r.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
            Answer(line, $"485 {(f[1] == 3 ? "read" : "write")} {f[2] << 8 | f[3]}", f, r);
            return true;
        }
        b.RemoveAt(0);
        return true;
    }

    static void Answer(Stream line, string what, byte[] request, byte[] reply)
    {
        Thread.Sleep(delayMs);
        if (muted) return;
        line.Write(reply, 0, reply.Length);
        line.Flush();
        Log($"{what}: {Hex(request)}\n    -> {Hex(reply)}");
    }

    public static int Crc(byte[] d, int len)
    {
        int crc = 0xFFFF;
        for (int i = 0; i < len; i++)
        {
            crc ^= d[i];
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
        }
        return crc;
    }

    public static void Log(string s) { if (!quiet) Console.WriteLine(s); }
    static string Hex(byte[] d) => BitConverter.ToString(d).Replace("-", " ");
}

class Device
{
    readonly bool guided;
    public volatile float Level;

    // HART：读指令 → 它的应答数据（从应答 [15] 起）；写指令把数据放进它的读伙伴里 {读指令, 偏移}
    readonly Dictionary<int, byte[]> store = new Dictionary<int, byte[]>();
    static readonly Dictionary<int, int[]> into = new Dictionary<int, int[]>
    {
        [6] = new[] { 7, 0 }, [18] = new[] { 13, 0 }, [34] = new[] { 15, 11 }, [35] = new[] { 15, 2 }, [44] = new[] { 15, 2 },
        [129] = new[] { 128, 5 }, [130] = new[] { 128, 0 }, [131] = new[] { 128, 4 }, [132] = new[] { 14, 4 },
        [134] = new[] { 133, 0 }, [136] = new[] { 135, 0 }, [138] = new[] { 137, 0 }, [140] = new[] { 139, 0 },
        [144] = new[] { 143, 0 }, [151] = new[] { 150, 0 }, [157] = new[] { 156, 0 }, [159] = new[] { 158, 0 },
        [161] = new[] { 160, 0 }, [163] = new[] { 162, 0 }, [165] = new[] { 164, 0 }, [167] = new[] { 166, 0 },
        [169] = new[] { 168, 0 }, [171] = new[] { 170, 0 }, [176] = new[] { 175, 0 }, [177] = new[] { 175, 3 },
        [183] = new[] { 182, 0 }, [243] = new[] { 252, 0 },
    };
    readonly byte[][] extInt = new byte[256][], extFloat = new byte[256][], linPoint = new byte[256][];   // 145/146、147/148、152/153，按序号
    readonly byte[] regs = new byte[65536 * 2];   // RS-485 寄存器，按到达的字节存
    readonly float[] diag = new float[200];
    float maxLevel = float.NaN, minLevel = float.NaN;
    float winStart = 0f, winEnd = 15.5f, forcedCurrent, learnFrom, learnTo;
    double[] learned;   // "新建虚假回波"那一刻记下的 [learnFrom, learnTo] 段回波（加 20 余量）
    readonly List<float[]> falseEdits = new List<float[]>();

    public Device(bool guided, float level)
    {
        this.guided = guided;
        Level = level;
        store[182] = new byte[] { 0x60, 0x1A, (byte)(guided ? 0xE5 : 0x25), (byte)(guided ? 0x3F : 0x01) };   // 厂商码、扩展设备类型，CMD0 也用它
        store[7] = new byte[] { 0, 1 };                                             // 轮询地址 0，环路电流开
        store[13] = Concat(Packed("RADAR001"), Packed(guided ? "GUIDED-STANDIN01" : "PULSE-STANDIN001"), new byte[] { 5, 3, 124 });
        store[14] = Concat(new byte[] { 0, 0, 0, 0x2D }, Be(0.2f), Be(0.5f), Be(0f));   // [19] 最小盲区、[23] 最大盲区
        store[15] = Concat(new byte[] { 0, 0, 0x2D }, Be(0f), Be(10f), Be(1f), new byte[3]);   // 单位 m，上限 0，下限 10 m，阻尼 1 s
        store[128] = Concat(Be(1f), new byte[] { 0, 0 });
        store[133] = new byte[17];
        store[135] = new byte[5];
        store[137] = new byte[13];
        store[139] = new byte[] { 0, 0, 0, 39 };                                    // 阈值字节 ×3.3/255 ≈ 0.5 V
        store[143] = Concat(Be(0f), Be(1f));
        store[150] = new byte[] { 1, 0, 0, 0 };                                     // 线性化未启用
        store[156] = Concat(new byte[4], Be(1f), Be(2f), Be(0f));
        store[158] = Concat(Be(2f), Be(0.5f), new byte[24]);                        // 幅度上、下限 2 V / 0.5 V
        store[160] = new byte[60];
        store[162] = new byte[36];
        store[164] = new byte[40];
        store[166] = new byte[45];
        store[168] = new byte[37];
        store[170] = Concat(Be(10f), Be(0f), Be(10f));                              // 缆长 10 m，界面 0 .. 10 m
        store[175] = new byte[21];
        store[252] = Ascii("RD00000001", 10);
        store[254] = Concat(Ascii("RDS", 3), new byte[] { 0x81, 0x18 });            // 版本字 1 | 2<<6 | 3<<11，低字节在前

        PutRegs(9, new byte[] { 0, 1 });                                            // 单位 m
        PutRegs(11, new byte[] { 0, 1 });                                           // 阻尼 1
        PutRegs(18, new byte[] { 0, 1 });                                           // 线性化未启用
        PutRegs(22, new byte[] { 0, 42 });                                          // 阈值 ×3/250 ≈ 0.5 V
        PutRegs(25, Concat(Ascii("20240305", 8), Ascii("RD00000001", 10), Ascii(guided ? "GUIDED-STANDIN" : "PULSE-STANDIN", 16), Ascii("V01", 4)));
        PutRegs(47, new byte[] { 0x81, 0x18 });
        PutRegs(58, Concat(Le(0f), Le(1f), Le(0.5f), Le(0.2f), Le(1f)));             // 零点、比例、最大/最小盲区、变化速度
        PutRegs(12288, Ascii("RADAR001", 8));
        Measure();
    }

    // ---- 测量 ----
    float Upper => FloatFromBe(store[15], 3);
    float Lower => FloatFromBe(store[15], 7);
    float Distance => Lower - Level;
    float Percent => Math.Abs(Lower - Upper) < 1e-6f ? 0f : Level / (Lower - Upper) * 100f;
    float Current => forcedCurrent != 0 ? forcedCurrent : 4f + 16f * Math.Clamp(Percent, 0f, 100f) / 100f;
    float ProbeEnd => FloatFromBe(store[170], 0);
    const float Volt = 3.3f / 255f;

    void Measure()
    {
        float l = Level;
        maxLevel = float.IsNaN(maxLevel) ? l : Math.Max(maxLevel, l);
        minLevel = float.IsNaN(minLevel) ? l : Math.Min(minLevel, l);
        diag[0] = l; diag[1] = Distance; diag[2] = Percent; diag[3] = Current; diag[4] = Peak(Distance) * Volt;
        diag[5] = maxLevel; diag[6] = minLevel; diag[7] += 1; diag[8] = Lower; diag[9] = Upper;
    }

    void Clear(int i)
    {
        if (i == 0xFF) { Array.Clear(diag); maxLevel = minLevel = float.NaN; return; }
        if (i < diag.Length) diag[i] = 0;
        if (i == 5) maxLevel = float.NaN;
        if (i == 6) minLevel = float.NaN;
    }

    // 回波幅度（0..255，乘 3.3/255 为伏）：底噪、天线处的初始波、物位回波，导波还有探杆末端
    double Amp(double x)
    {
        double a = 14 + 4 * Math.Sin(x * 7.3);
        if (x >= 0) a += 220 * Math.Exp(-x / 0.35);
        a += (guided ? 190 : 200) * Math.Exp(-Sq((x - Distance) / (guided ? 0.12 : 0.25)));
        if (guided && ProbeEnd > 0) a += 70 * Math.Exp(-Sq((x - ProbeEnd) / 0.12));
        return Math.Clamp(a, 0, 255);
    }
    static double Sq(double v) => v * v;
    byte Peak(double x) => (byte)Amp(x);
    double X(int i) => winStart + (winEnd - winStart) * i / 100.0;
    byte Position(float d) => winEnd - winStart < 1e-3f ? (byte)0 : (byte)Math.Clamp(Math.Round((d - winStart) / (winEnd - winStart) * 100), 0, 100);
    static byte Res(byte a) => (byte)Math.Max(0, a - 14);   // 分辨：高出底噪多少

    byte[] EchoCurve() => Enumerable.Range(0, 100).Select(i => (byte)Amp(X(i))).ToArray();

    // 虚假回波：x1 = 1001 的"新建"记下从窗口起点到 x2 的回波曲线（加 20 余量）；其余编辑把 [x1, x2] 段设成 y1 伏
    byte[] FalseCurve() => Enumerable.Range(0, 100).Select(i =>
    {
        double x = X(i), v = 0;
        if (learned != null && x >= learnFrom && x <= learnTo) v = learned[(int)Math.Round((x - learnFrom) / (learnTo - learnFrom) * 99)];
        foreach (float[] e in falseEdits) if (x >= e[0] && x <= e[1]) v = e[2] / Volt;
        return (byte)Math.Clamp(v, 0, 255);
    }).ToArray();

    void FalseEdit(float x1, float x2, float y1)
    {
        if (x1 == 1001f)
        {
            falseEdits.Clear();
            learnFrom = winStart;
            learnTo = x2;
            learned = x2 > winStart ? Enumerable.Range(0, 100).Select(k => Amp(learnFrom + (learnTo - learnFrom) * k / 99.0) + 20).ToArray() : null;
        }
        else falseEdits.Add(new[] { x1, x2, y1 });
    }

    // 回波表：(距离, 幅度字节, 是否物位回波)，按距离排
    List<(float d, byte a, bool main)> Echoes()
    {
        var e = new List<(float, byte, bool)> { (0.05f, Peak(0.05), false), (Distance, Peak(Distance), true) };
        if (guided && ProbeEnd > 0) e.Add((ProbeEnd, Peak(ProbeEnd), false));
        return e.OrderBy(t => t.Item1).ToList();
    }

    // ---- HART：返回应答数据（[15] 起）----
    public byte[] Hart(byte cmd, byte[] d)
    {
        int i = d.Length > 0 ? d[0] : 0;
        switch (cmd)
        {
            case 0:
                byte[] id = store[182];
                return new byte[] { 0xFE, id[2], id[3], 5, 7, 1, 1, 0, 0, 0x01, 0x02, 0x03, 5, 4, 0, 0, 0, id[0], id[1], id[0], id[1], 0 };
            case 1: Measure(); return Concat(new[] { store[15][2] }, Be(Level));
            case 2: Measure(); return Concat(Be(Current), Be(Percent));
            case 9:   // 每个槽：代码、类别、单位、浮点值、状态；末尾 4 字节时间戳
                var r9 = new List<byte> { 0 };
                foreach (byte code in d) r9.AddRange(Concat(new byte[] { code, 0, 0xFA }, Be(code >= 1 && code <= diag.Length ? diag[code - 1] : 0f), new byte[1]));
                r9.AddRange(new byte[4]);
                return r9.ToArray();
            case 40: forcedCurrent = d.Length >= 4 ? FloatFromBe(d, 0) : 0; return d;
            case 145: return new[] { (byte)i, (extInt[i] ?? new byte[1])[0] };
            case 146: if (d.Length >= 2) extInt[i] = d.Skip(1).Take(1).ToArray(); return d;
            case 147: return Concat(new[] { (byte)i }, extFloat[i] ?? new byte[4]);
            case 148: if (d.Length >= 5) extFloat[i] = d.Skip(1).Take(4).ToArray(); return d;
            case 152: return Concat(new[] { (byte)i }, linPoint[i] ?? new byte[8]);
            case 153: if (d.Length >= 9) linPoint[i] = d.Skip(1).Take(8).ToArray(); return d;
            case 178:   // [方法][F 间隙][F 等待][F 速度] → 175 块 [20] 与 [8..19]
                if (d.Length >= 13) { store[175][20] = d[0]; Array.Copy(d, 1, store[175], 8, 12); }
                return store[175];
            case 179: Clear(i); return d;
            case 188: if (d.Length >= 8) { winStart = FloatFromBe(d, 0); winEnd = FloatFromBe(d, 4); } return d;
            case 189: if (d.Length >= 12) FalseEdit(FloatFromBe(d, 0), FloatFromBe(d, 4), FloatFromBe(d, 8)); return d;
            case 184: return Enumerable.Range(0, 13).SelectMany(_ => Be(Distance)).ToArray();
            case 185: return Table185();
            case 186: return Concat(Be(Distance), Be(Peak(Distance) * Volt * 10000f), new[] { Position(Distance), Res(Peak(Distance)) });
            case 190: return FalseCurve();
            case 191: return EchoCurve();
        }
        if (into.TryGetValue(cmd, out int[] to))
        {
            byte[] s = store[to[0]];
            if (s.Length < to[1] + d.Length) Array.Resize(ref s, to[1] + d.Length);
            Array.Copy(d, 0, s, to[1], d.Length);
            store[to[0]] = s;
            return cmd == 176 || cmd == 177 ? s : d;
        }
        if (store.TryGetValue(cmd, out byte[] v)) return v;
        // An unmodelled command is still answered with response code 0 and its own data echoed
        // back, whereas a HART field device reports an unimplemented command through a non-zero
        // response code.
        Program.Log($"HART command {cmd} is not modelled; echoing its data");
        return d.Length > 0 ? d : new byte[1];
    }

    // 导波实时表：[25] 位置%、[26] 找到回波、[27] F 第一参考距离、[31] F 第二参考距离、[35] F 电流、[39] F 百分比、
    // [43]/[44] 参考位置%、[45+11k] 五行（F 距离、F 幅度 V、两个 ×0.0129 V 字节、标志 1=当前回波）、[100] 仪表状态
    byte[] Table185()
    {
        float second = FloatFromBe(store[156], 12) > 0 ? FloatFromBe(store[156], 12) : Lower;   // 界面：156 写入的实际界面距离，否则罐底
        var t = new List<byte>();
        t.AddRange(Concat(Be(Distance), Be(Level), new byte[2]));
        t.AddRange(new[] { Position(Distance), (byte)1 });
        t.AddRange(Concat(Be(Distance), Be(second), Be(Current), Be(Percent)));
        t.AddRange(new[] { Position(second), Position(second) });
        var rows = Echoes();
        for (int k = 0; k < 5; k++)
        {
            if (k < rows.Count) t.AddRange(Concat(Be(rows[k].d), Be(rows[k].a * Volt), new[] { rows[k].a, Res(rows[k].a), (byte)(rows[k].main ? 1 : 0) }));
            else t.AddRange(new byte[11]);
        }
        t.Add(0);
        return t.ToArray();
    }

    // ---- RS-485：返回不带 CRC 的应答 ----
    public byte[] Modbus(byte[] f)
    {
        int addr = f[2] << 8 | f[3];
        if (f[1] == 0x10)
        {
            byte[] data = f.Skip(7).Take(f[6]).ToArray();
            PutRegs(addr, data);
            if (addr == 600 && data.Length >= 12) FalseEdit(FloatFromLe(data, 0), FloatFromLe(data, 4), FloatFromLe(data, 8));
            if ((addr == 604 || addr == 606) && data.Length >= 8) { winStart = FloatFromLe(data, 0); winEnd = FloatFromLe(data, 4); }
            if (addr == 68 && data.Length >= 4) forcedCurrent = FloatFromLe(data, 0);   // 强制电流（0 = 不强制），同 HART 40
            if (addr < 54 && addr + (data.Length + 1) / 2 > 50)   // 量程 50（下限，0%）/ 52（上限，100%）
            {
                Array.Copy(Be(FloatFromLe(regs, 100)), 0, store[15], 7, 4);
                Array.Copy(Be(FloatFromLe(regs, 104)), 0, store[15], 3, 4);
            }
            if (addr >= 1000 && addr < 1400) Clear(addr == 1000 ? 0xFF : (addr - 1000) / 2);   // 写 0 清除诊断值
            return f.Take(6).ToArray();
        }
        int count = f[4] << 8 | f[5];
        PutRegs(50, Concat(Le(Lower), Le(Upper)));
        if (addr >= 500 && addr < 508) { Measure(); PutRegs(500, Concat(Le(Level), Le(Distance), Le(Percent), Le(Current))); }
        for (int k = 0; k < diag.Length; k++) PutRegs(1000 + 2 * k, Le(diag[k]));
        byte[] block = null;
        if (addr == 800)   // 回波曲线 @3，位置% [111]，幅度 [113]，分辨 [114]
        {
            block = new byte[112];
            Array.Copy(EchoCurve(), block, 100);
            block[108] = Position(Distance);
            block[110] = Peak(Distance);
            block[111] = Res(Peak(Distance));
        }
        if (addr == 750) block = FalseCurve();
        if (addr == 13568)   // 五行：F 距离、int16 幅度（/10000 V）、标记 0x3E=当前回波、序号
        {
            var rows = Echoes();
            block = Enumerable.Range(0, 5).SelectMany(k => k >= rows.Count ? new byte[8] : Concat(Le(rows[k].d),
                BitConverter.GetBytes((short)(rows[k].a * Volt * 10000)), new[] { (byte)(rows[k].main ? 0x3E : 0), (byte)(k + 1) })).ToArray();
        }
        byte[] res = new byte[count * 2];
        if (block != null) Array.Copy(block, res, Math.Min(block.Length, res.Length));
        else Array.Copy(regs, addr * 2, res, 0, Math.Min(res.Length, regs.Length - addr * 2));
        return Concat(new byte[] { 0xAA, 0x03, (byte)res.Length }, res);
    }

    void PutRegs(int reg, byte[] data) => Array.Copy(data, 0, regs, reg * 2, Math.Min(data.Length, regs.Length - reg * 2));

    // ---- 字节 ----
    static byte[] Be(float v) { byte[] b = BitConverter.GetBytes(v); Array.Reverse(b); return b; }   // HART 浮点：高字节在前
    static float FloatFromBe(byte[] d, int at) => BitConverter.ToSingle(new[] { d[at + 3], d[at + 2], d[at + 1], d[at] }, 0);
    static byte[] Le(float v) => BitConverter.GetBytes(v);                                            // RS-485 浮点：低字节在前
    static float FloatFromLe(byte[] d, int at) => BitConverter.ToSingle(d, at);
    static byte[] Concat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();
    static byte[] Ascii(string s, int len) => System.Text.Encoding.ASCII.GetBytes(s.PadRight(len, '\0').Substring(0, len));

    // HART 压缩 ASCII：每字符取低 6 位，4 个字符装 3 个字节
    static byte[] Packed(string s)
    {
        var o = new List<byte>();
        for (int i = 0; i + 3 < s.Length; i += 4)
        {
            int w = 0;
            for (int k = 0; k < 4; k++) w = w << 6 | (s[i + k] & 0x3F);
            o.AddRange(new[] { (byte)(w >> 16), (byte)(w >> 8), (byte)w });
        }
        return o.ToArray();
    }
}
