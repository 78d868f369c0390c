// Stand-in for SQL Server, which can't run here: a small TDS listener that answers what the
// pages' SqlClient sends (PRELOGIN, LOGIN7, SQL batches) and hands each batch
// `db..procedure arguments` on to PostgreSQL as `select * from "db"."procedure"(arguments)`.
// Every column comes back as NVARCHAR text; a PostgreSQL error comes back as a TDS ERROR.
// Usage: sqlserver-standin <port> <Npgsql connection string>
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

// Listens on the loopback address only and serves each client on its own thread with its own
// PostgreSQL connection.
var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Tds.Serve(client, args[1])).Start();
}

static class Tds
{
    const int PacketSize = 4096;
    static readonly Regex Call = new(@"^\s*([^\s.]+)\.\.(\S+)\s*(.*)$", RegexOptions.Singleline);
    static readonly Regex Arg = new(@"'((?:[^']|'')*)'|[^,\s']+");

    public static void Serve(TcpClient client, string pgConnection)
    {
        using var stream = client.GetStream();
        using var pg = new NpgsqlConnection(pgConnection);
        try
        {
            while (true)
            {
                // LOGIN7 packets are acknowledged without looking at the user name or password
                // they carry, unlike SQL Server, which rejects a wrong login.
                var (type, data) = ReadMessage(stream);
                if (type == 0x12) Send(stream, 0x04, new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 0x0F, 0, 0x07, 0xD0, 0, 0, 0x02 });
                else if (type == 0x10) Send(stream, 0x04, LoginAck());
                else if (type == 0x01) Send(stream, 0x04, Batch(pg, Encoding.Unicode.GetString(data, BitConverter.ToInt32(data, 0), data.Length - BitConverter.ToInt32(data, 0))));
                else if (type == 0x06) Send(stream, 0x04, Done(0x0020, 0));
            }
        }
        catch (EndOfStreamException) { }
        catch (IOException) { }
    }

    static (byte, byte[]) ReadMessage(Stream stream)
    {
        var message = new MemoryStream();
        byte type, status;
        do
        {
            var header = ReadExactly(stream, 8);
            type = header[0];
            status = header[1];
            message.Write(ReadExactly(stream, (header[2] << 8 | header[3]) - 8));
        } while ((status & 0x01) == 0);
        return (type, message.ToArray());
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        var buffer = new byte[count];
        stream.ReadExactly(buffer);
        return buffer;
    }

    static void Send(Stream stream, byte type, byte[] data)
    {
        int offset = 0, id = 1;
        do
        {
            int length = Math.Min(PacketSize - 8, data.Length - offset);
            bool last = offset + length >= data.Length;
            stream.Write(new byte[] { type, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)id++, 0 });
            stream.Write(data, offset, length);
            offset += length;
        } while (offset < data.Length);
    }

    static byte[] LoginAck()
    {
        var token = new MemoryStream();
        token.Write(new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04 });
        BVarChar(token, "Quarimex stand-in");
        token.Write(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
        var answer = new MemoryStream();
        answer.WriteByte(0xAD);
        answer.Write(BitConverter.GetBytes((ushort)token.Length));
        token.WriteTo(answer);
        answer.Write(Done(0, 0));
        return answer.ToArray();
    }

    static byte[] Batch(NpgsqlConnection pg, string batch)
    {
        var answer = new MemoryStream();
        try
        {
            var call = Call.Match(batch);
            // Only batches of the form db..procedure arguments are run; any other T-SQL text comes
            // back as an error, unlike SQL Server, which would execute it.
            if (!call.Success) throw new InvalidOperationException("Batch not understood: " + batch);
            var command = new NpgsqlCommand { Connection = pg };
            var arguments = new List<string>();
            foreach (Match match in Arg.Matches(call.Groups[3].Value))
            {
                command.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = match.Groups[1].Success ? match.Groups[1].Value.Replace("''", "'") : match.Value });
                arguments.Add("$" + command.Parameters.Count);
            }
            command.CommandText = $"select * from \"{call.Groups[1].Value}\".\"{call.Groups[2].Value}\"({string.Join(",", arguments)})";
            if (pg.State != System.Data.ConnectionState.Open) pg.Open();
            using var reader = command.ExecuteReader();
            answer.WriteByte(0x81);
            answer.Write(BitConverter.GetBytes((ushort)reader.FieldCount));
            for (int i = 0; i < reader.FieldCount; i++)
            {
                answer.Write(new byte[] { 0, 0, 0, 0, 0x01, 0x00, 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 });
                BVarChar(answer, reader.GetName(i));
            }
            long rows = 0;
            while (reader.Read())
            {
                rows++;
                answer.WriteByte(0xD1);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (reader.IsDBNull(i)) { answer.Write(new byte[] { 0xFF, 0xFF }); continue; }
                    var value = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                    answer.Write(BitConverter.GetBytes((ushort)value.Length));
                    answer.Write(value);
                }
            }
            answer.Write(Done(0x0011, rows));
            answer.Write(Done(0, 0));
        }
        catch (Exception error)
        {
            answer.SetLength(0);
            var token = new MemoryStream();
            // Every failure is reported as error number 50000 with severity 16, unlike SQL Server,
            // which gives each error its own number and severity.
            token.Write(BitConverter.GetBytes(50000));
            token.Write(new byte[] { 1, 16 });
            var message = error.Message;
            token.Write(BitConverter.GetBytes((ushort)message.Length));
            token.Write(Encoding.Unicode.GetBytes(message));
            BVarChar(token, "quarimex");
            BVarChar(token, "");
            token.Write(BitConverter.GetBytes(1));
            answer.WriteByte(0xAA);
            answer.Write(BitConverter.GetBytes((ushort)token.Length));
            token.WriteTo(answer);
            answer.Write(Done(0x0002, 0));
        }
        return answer.ToArray();
    }

    static void BVarChar(Stream stream, string text)
    {
        stream.WriteByte((byte)text.Length);
        stream.Write(Encoding.Unicode.GetBytes(text));
    }

    static byte[] Done(ushort status, long rows)
    {
        var done = new byte[13];
        done[0] = 0xFD;
        BitConverter.GetBytes(status).CopyTo(done, 1);
        BitConverter.GetBytes(rows).CopyTo(done, 5);
        return done;
    }
}
