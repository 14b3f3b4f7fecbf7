// Stand-in for SQL Server (see Program.cs): the parts of SQL Server's wire protocol (TDS 7.4)
// that the site's SqlClient calls use. Packets in and out, the request fields it sends, and the
// reply tokens it reads.
using System.Buffers.Binary;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A parameter's type as the client declared it, and for a table-valued one its columns.</summary>
sealed class TypeInfo
{
    public byte Type;
    public int Length;          // INTN: value bytes; character types: max byte length
    public int Lcid;            // character types: the collation's locale
    public List<TypeInfo> Columns = new();

    public bool IsInteger => Type is 0x26 or 0x30 or 0x34 or 0x38 or 0x7F;
    public bool IsTable => Type == 0xF3;
}

/// <summary>Reads the fields of one request message, front to back.</summary>
sealed class TdsReader(byte[] data, int pos = 0)
{
    public byte[] Data = data;
    public int Pos = pos;

    public bool AtEnd => Pos >= Data.Length;
    public byte Peek() => Data[Pos];
    public byte Byte() => Data[Pos++];
    public ushort UShort() { var v = BinaryPrimitives.ReadUInt16LittleEndian(Data.AsSpan(Pos)); Pos += 2; return v; }
    public int Int() { var v = BinaryPrimitives.ReadInt32LittleEndian(Data.AsSpan(Pos)); Pos += 4; return v; }
    public long Long() { var v = BinaryPrimitives.ReadInt64LittleEndian(Data.AsSpan(Pos)); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = Data.AsSpan(Pos, n).ToArray(); Pos += n; return v; }
    public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public string BVarChar() => Unicode(Byte());

    public TypeInfo ReadTypeInfo()
    {
        var info = new TypeInfo { Type = Byte() };
        switch (info.Type)
        {
            case 0x30: info.Length = 1; break;  // INT1
            case 0x34: info.Length = 2; break;  // INT2
            case 0x38: info.Length = 4; break;  // INT4
            case 0x7F: info.Length = 8; break;  // INT8
            case 0x26: info.Length = Byte(); break;  // INTN
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:  // (N)VARCHAR, (N)CHAR
                info.Length = UShort();
                if (info.Length == 0xFFFF) throw new NotSupportedException("(max) character types are not supported");
                var collation = Bytes(5);
                info.Lcid = collation[0] | collation[1] << 8 | (collation[2] & 0x0F) << 16;
                break;
            case 0xF3:  // table-valued: three names, then the column metadata
                BVarChar(); BVarChar(); BVarChar();
                int count = UShort();
                if (count == 0xFFFF) count = 0;
                for (int i = 0; i < count; i++)
                {
                    Int(); UShort();                 // user type, flags
                    info.Columns.Add(ReadTypeInfo());
                    BVarChar();                      // column name (empty)
                }
                while (Peek() != 0x00)               // optional ordering tokens
                {
                    byte token = Byte();
                    int n = UShort();
                    Pos += n * (token == 0x11 ? 3 : 2);
                }
                Pos++;
                break;
            default:
                throw new NotSupportedException($"parameter type 0x{info.Type:X2} is not supported");
        }
        return info;
    }

    /// <summary>The value that follows a TYPE_INFO: null, long, string, or for a table its rows.</summary>
    public object? ReadValue(TypeInfo info)
    {
        switch (info.Type)
        {
            case 0x30: return (long)Byte();
            case 0x34: return (long)(short)UShort();
            case 0x38: return (long)Int();
            case 0x7F: return Long();
            case 0x26:
                int len = Byte();
                return len switch { 0 => null, 1 => (long)Byte(), 2 => (long)(short)UShort(), 4 => (long)Int(), _ => Long() };
            case 0xF3:
                var rows = new List<object?[]>();
                while (Byte() == 0x01)
                {
                    var row = new object?[info.Columns.Count];
                    for (int i = 0; i < row.Length; i++) row[i] = ReadValue(info.Columns[i]);
                    rows.Add(row);
                }
                return rows;
            default:
                int n = UShort();
                if (n == 0xFFFF) return null;
                var bytes = Bytes(n);
                return info.Type is 0xE7 or 0xEF ? Encoding.Unicode.GetString(bytes) : CodePage(info.Lcid).GetString(bytes);
        }
    }

    /// <summary>The code page of a collation's locale: Japanese is 932, the rest are read as 1252.</summary>
    static Encoding CodePage(int lcid) => Encoding.GetEncoding((lcid & 0xFFFF) == 0x0411 ? 932 : 1252);
}

/// <summary>Builds one reply message from tokens, then sends it split into packets.</summary>
sealed class TdsWriter
{
    public const int PacketSize = 4096;
    readonly MemoryStream buffer = new();

    public void Byte(byte v) => buffer.WriteByte(v);
    public void CopyTo(TdsWriter other) => buffer.WriteTo(other.buffer);
    public void Bytes(params byte[] v) => buffer.Write(v);
    public void UShort(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); buffer.Write(b); }
    public void Int(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); buffer.Write(b); }
    public void Long(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); buffer.Write(b); }
    public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    // Japanese_CI_AS: locale 0x0411, so the client sends VARCHAR values in code page 932
    static readonly byte[] Collation = { 0x11, 0x04, 0xD0, 0x00, 0x00 };

    /// <summary>A token whose body is prefixed by its 2-byte length.</summary>
    public void Token(byte token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter();
        body(inner);
        Byte(token);
        UShort((int)inner.buffer.Length);
        inner.buffer.WriteTo(buffer);
    }

    public void EnvChangeCollation() => Token(0xE3, t => { t.Byte(7); t.Byte(5); t.Bytes(Collation); t.Byte(0); });

    public void LoginAck() => Token(0xAD, t =>
    {
        t.Byte(1);                          // T-SQL
        t.Bytes(0x74, 0x00, 0x00, 0x04);    // TDS 7.4
        t.BVarChar("Microsoft SQL Server");
        t.Bytes(15, 0, 0x07, 0xD0);
    });

    public void Done(byte token, int status, int rowCount = 0)
    {
        Byte(token);
        UShort(status);
        UShort(token == 0xFF ? 0xC1 : 0);   // current command: SELECT for a result set
        Long(rowCount);
    }

    public void Error(int number, byte severity, string message, string procName) => Token(0xAA, t =>
    {
        t.Int(number);
        t.Byte(1);
        t.Byte(severity);
        t.UsVarChar(message);
        t.BVarChar("");
        t.BVarChar(procName);
        t.Int(1);
    });

    /// <summary>A result set whose columns are all NVARCHAR: the site reads each through ToString().</summary>
    public void ResultSet(IReadOnlyList<string> names, IReadOnlyList<string?[]> rows)
    {
        Byte(0x81);
        UShort(names.Count);
        foreach (var name in names)
        {
            Int(0); UShort(0x0001);         // user type; nullable
            NVarCharTypeInfo();
            BVarChar(name);
        }
        foreach (var row in rows)
        {
            Byte(0xD1);
            foreach (var cell in row) NVarCharValue(cell);
        }
        Done(0xFF, 0x0011, rows.Count);     // DONE_MORE | DONE_COUNT
    }

    /// <summary>An output parameter's value, under the name and in the kind of type the client sent.</summary>
    public void ReturnValue(int ordinal, string name, TypeInfo declared, object? value)
    {
        Byte(0xAC);
        UShort(ordinal);
        BVarChar(name);
        Byte(0x01);
        Int(0); UShort(0x0001);
        if (declared.IsInteger)
        {
            int size = declared.Type == 0x26 ? declared.Length : 8;
            Byte(0x26); Byte((byte)size);
            if (value == null || value is DBNull) { Byte(0); return; }
            long v = Convert.ToInt64(value);
            Byte((byte)size);
            if (size == 8) Long(v); else if (size == 4) Int((int)v); else if (size == 2) UShort((int)v); else Byte((byte)v);
        }
        else
        {
            NVarCharTypeInfo();
            NVarCharValue(value == null || value is DBNull ? null : Convert.ToString(value));
        }
    }

    void NVarCharTypeInfo() { Byte(0xE7); UShort(8000); Bytes(Collation); }

    void NVarCharValue(string? s)
    {
        if (s == null) { UShort(0xFFFF); return; }
        var bytes = Encoding.Unicode.GetBytes(s);
        UShort(bytes.Length);
        Bytes(bytes);
    }

    /// <summary>Sends the message as packets of at most PacketSize bytes; the last has EOM set.</summary>
    public void Send(Stream stream, byte type)
    {
        var data = buffer.ToArray();
        int offset = 0;
        byte packetId = 1;
        do
        {
            int n = Math.Min(PacketSize - 8, data.Length - offset);
            bool last = offset + n == data.Length;
            var header = new byte[8];
            header[0] = type;
            header[1] = (byte)(last ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(header.AsSpan(2), (ushort)(n + 8));
            header[6] = packetId++;
            stream.Write(header);
            stream.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
        stream.Flush();
    }

    /// <summary>Reads one whole message: packets joined until the one with the EOM bit.</summary>
    public static (byte Type, byte Status, byte[] Payload)? Receive(Stream stream)
    {
        var payload = new MemoryStream();
        var header = new byte[8];
        byte type = 0, firstStatus = 0;
        bool first = true;
        while (true)
        {
            if (!ReadFully(stream, header)) return null;
            int length = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
            var body = new byte[length - 8];
            if (!ReadFully(stream, body)) return null;
            if (first) { type = header[0]; firstStatus = header[1]; first = false; }
            payload.Write(body);
            if ((header[1] & 0x01) != 0) return (type, firstStatus, payload.ToArray());
        }
    }

    static bool ReadFully(Stream stream, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }
}
