// Stand-in for SQL Server, which cannot be had here. It listens on 127.0.0.1, answers the
// site's SqlClient in SQL Server's wire protocol (TDS 7.4), and runs each stored-procedure call
// (RPC) as the MariaDB procedure of the same name, with the login's user, password and database.
// Only what the site's calls use: input, output and table-valued parameters, result sets, errors.
// Usage: SqlServer [port (1433)] [MariaDB host:port (127.0.0.1:3306)]
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using MySqlConnector;

namespace SqlServerStandIn;

static class Program
{
    static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
        var mariaDb = (args.Length > 1 ? args[1] : "127.0.0.1:3306").Split(':');

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}, MariaDB at {mariaDb[0]}:{mariaDb[1]}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            var session = new Session(client, mariaDb[0], uint.Parse(mariaDb[1]));
            new Thread(session.Run) { IsBackground = true }.Start();
        }
    }
}

/// <summary>One client connection and the MariaDB connection opened for its login.</summary>
sealed class Session(TcpClient client, string mariaDbHost, uint mariaDbPort)
{
    MySqlConnection? db;

    public void Run()
    {
        using var stream = client.GetStream();
        try
        {
            while (TdsWriter.Receive(stream) is var (type, _, payload))
            {
                var reply = new TdsWriter();
                bool keepOpen = true;
                switch (type)
                {
                    case 0x12: PreLogin(reply); break;
                    case 0x10: keepOpen = Login(reply, new TdsReader(payload)); break;
                    case 0x03: Rpc(reply, new TdsReader(payload)); break;
                    case 0x06: reply.Done(0xFD, 0x0020); break;  // attention: acknowledged
                    default:
                        reply.Error(40000, 16, "Only stored-procedure calls are supported by this stand-in.", "");
                        reply.Done(0xFD, 0x0002);
                        break;
                }
                reply.Send(stream, 0x04);
                if (!keepOpen) break;
            }
        }
        catch (Exception ex) when (ex is IOException or SocketException) { }
        finally
        {
            db?.Dispose();
            client.Dispose();
        }
    }

    /// <summary>PRELOGIN: version, and encryption "not supported" so the client stays in plain TDS.</summary>
    static void PreLogin(TdsWriter reply)
    {
        byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            reply.Byte((byte)i);
            reply.Byte((byte)(offset >> 8)); reply.Byte((byte)offset);
            reply.Byte(0); reply.Byte((byte)options[i].Length);
            offset += options[i].Length;
        }
        reply.Byte(0xFF);
        foreach (var option in options) reply.Bytes(option);
    }

    /// <summary>LOGIN7: the user, password and database open the MariaDB connection; a refusal is a login error.</summary>
    bool Login(TdsWriter reply, TdsReader request)
    {
        string Field(int at)
        {
            request.Pos = at;
            int offset = request.UShort(), chars = request.UShort();
            request.Pos = offset;
            return request.Unicode(chars);
        }
        string user = Field(40), database = Field(68);
        request.Pos = 44;
        int passwordAt = request.UShort(), passwordChars = request.UShort();
        var password = new byte[passwordChars * 2];
        for (int i = 0; i < password.Length; i++)
        {
            int b = request.Data[passwordAt + i] ^ 0xA5;
            password[i] = (byte)((b << 4 | b >> 4) & 0xFF);
        }

        var settings = new MySqlConnectionStringBuilder
        {
            Server = mariaDbHost, Port = mariaDbPort, UserID = user, Database = database,
            Password = Encoding.Unicode.GetString(password), CharacterSet = "utf8mb4",
        };
        try
        {
            db = new MySqlConnection(settings.ConnectionString);
            db.Open();
        }
        catch (MySqlException ex)
        {
            reply.Error(18456, 14, $"Login failed for user '{user}'. {ex.Message}", "");
            reply.Done(0xFD, 0x0002);
            return false;
        }
        reply.EnvChangeCollation();
        reply.LoginAck();
        reply.Done(0xFD, 0x0000);
        return true;
    }

    /// <summary>RPC: runs the MariaDB procedure of that name and answers its result sets and output parameters.</summary>
    void Rpc(TdsWriter reply, TdsReader request)
    {
        request.Pos = request.Int();                 // skip ALL_HEADERS
        int nameLength = request.UShort();
        string procName = nameLength == 0xFFFF ? $"#{request.UShort()}" : request.Unicode(nameLength);
        request.UShort();                            // option flags

        var parameters = new List<(string Name, bool Output, TypeInfo Type, MySqlParameter Db)>();
        using var command = new MySqlCommand(procName, db) { CommandType = System.Data.CommandType.StoredProcedure };
        try
        {
            while (!request.AtEnd && request.Peek() is not (0x80 or 0xFF))
            {
                string name = request.BVarChar();
                bool output = (request.Byte() & 0x01) != 0;
                var type = request.ReadTypeInfo();
                object? value = request.ReadValue(type);
                // a table-valued parameter goes to MariaDB as a JSON array of rows, each an array by column position
                if (type.IsTable) value = JsonSerializer.Serialize((List<object?[]>)value!);
                var parameter = new MySqlParameter(name, value ?? DBNull.Value)
                {
                    Direction = output ? System.Data.ParameterDirection.Output : System.Data.ParameterDirection.Input,
                };
                command.Parameters.Add(parameter);
                parameters.Add((name, output, type, parameter));
            }

            var body = new TdsWriter();
            using (var reader = command.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount == 0) continue;
                    var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
                    var rows = new List<string?[]>();
                    while (reader.Read())
                    {
                        rows.Add(Enumerable.Range(0, reader.FieldCount)
                            .Select(i => reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture))
                            .ToArray());
                    }
                    body.ResultSet(names, rows);
                } while (reader.NextResult());
            }
            // output parameters have their values once the reader is closed
            body.Byte(0x79); body.Int(0);             // RETURNSTATUS
            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i].Output) body.ReturnValue(i, parameters[i].Name, parameters[i].Type, parameters[i].Db.Value);
            }
            body.Done(0xFE, 0x0000);
            body.CopyTo(reply);
        }
        catch (Exception ex)
        {
            reply.Error(50000, 16, ex.Message, procName);
            reply.Done(0xFE, 0x0002);
        }
    }
}
