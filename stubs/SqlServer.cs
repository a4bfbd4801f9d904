// Stands in for SQL Server, which can't be had here: a TDS listener on localhost,1433 that hands
// every statement, with its parameters, to one in-memory SQLite database (Mono.Data.Sqlite).
// Usage: mono SqlServer.exe file.sql ... (the SQL files are run first)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

class SqlServer
{
    static SqliteConnection db = new SqliteConnection("Data Source=:memory:");
    static byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    static void Main(string[] args)
    {
        db.Open();
        foreach (string file in args)
            new SqliteCommand(File.ReadAllText(file), db).ExecuteNonQuery();
        TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
        listener.Start();
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)).Start();
        }
    }

    static void Serve(TcpClient client)
    {
        try
        {
            Stream stream = client.GetStream();
            byte[] message;
            int type;
            while ((message = Read(stream, out type)) != null)
            {
                if (type == 0x12) // PRELOGIN: VERSION, ENCRYPTION not supported
                    Send(stream, new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 9, 0, 0, 0, 0, 0, 2 });
                else if (type == 0x10)
                    Send(stream, Login());
                else if (type == 0x03)
                    Send(stream, Rpc(message));
            }
        }
        catch (Exception ex)
        {
            // A statement that fails here only drops the connection, whereas SQL Server answers
            // with an ERROR token and keeps the session open.
            Console.Error.WriteLine(ex.Message);
        }
        client.Close();
    }

    static byte[] Read(Stream stream, out int type)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        do
        {
            if (!Fill(stream, header)) return null;
            type = header[0];
            byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
            if (!Fill(stream, payload)) return null;
            message.Write(payload, 0, payload.Length);
        } while ((header[1] & 1) == 0);
        return message.ToArray();
    }

    static bool Fill(Stream stream, byte[] buffer)
    {
        for (int done = 0, n; done < buffer.Length; done += n)
            if ((n = stream.Read(buffer, done, buffer.Length - done)) <= 0) return false;
        return true;
    }

    static void Send(Stream stream, byte[] data)
    {
        for (int at = 0, n; at < data.Length; at += n)
        {
            n = Math.Min(4088, data.Length - at);
            byte[] packet = new byte[n + 8];
            packet[0] = 4;
            packet[1] = (byte)(at + n == data.Length ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = 1;
            Array.Copy(data, at, packet, 8, n);
            stream.Write(packet, 0, packet.Length);
        }
    }

    /// <summary>
    /// Accepts every login without checking the user name or password, unlike SQL Server, which
    /// rejects bad credentials.
    /// </summary>
    static byte[] Login()
    {
        MemoryStream reply = new MemoryStream();
        BinaryWriter w = new BinaryWriter(reply);
        w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7); // ENVCHANGE: collation
        w.Write((byte)5); w.Write(collation); w.Write((byte)0);
        w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + 2 * 9 + 4)); w.Write((byte)1); // LOGINACK
        w.Write(new byte[] { 0x74, 0, 0, 4 });
        Name(w, "SqlServer");
        w.Write(new byte[] { 1, 0, 0, 0 });
        Done(w, 0);
        return reply.ToArray();
    }

    static byte[] Rpc(byte[] message)
    {
        BinaryReader r = new BinaryReader(new MemoryStream(message));
        r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
        // The procedure ID is skipped unchecked, so every RPC is handled as sp_executesql, and
        // each parameter is read as NVARCHAR text whatever type the client declared, unlike SQL
        // Server.
        r.ReadBytes(6);                 // 0xFFFF, ProcID sp_executesql, option flags
        SqliteCommand command = new SqliteCommand(db);
        for (int i = 0; r.BaseStream.Position < message.Length; i++)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(2 * r.ReadByte()));
            r.ReadBytes(9);             // status, NVARCHAR, max length, collation
            int length = r.ReadUInt16();
            string value = length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
            if (i == 0) command.CommandText = value;
            else if (i > 1) command.Parameters.AddWithValue(name, value);
        }
        MemoryStream reply = new MemoryStream();
        BinaryWriter w = new BinaryWriter(reply);
        lock (db)
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (reader.FieldCount > 0) // COLMETADATA
                {
                    w.Write((byte)0x81); w.Write((ushort)reader.FieldCount);
                }
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Every column is described as NVARCHAR of 8000 bytes and every value is sent
                    // as text, whatever its type, whereas SQL Server reports each column's own
                    // type.
                    w.Write(0); w.Write((ushort)1); w.Write((byte)0xE7); w.Write((ushort)8000);
                    w.Write(collation);
                    Name(w, reader.GetName(i));
                }
                int rows = 0;
                for (; reader.Read(); rows++)
                {
                    w.Write((byte)0xD1); // ROW
                    for (int i = 0; i < reader.FieldCount; i++)
                        if (reader.IsDBNull(i)) w.Write((ushort)0xFFFF);
                        else
                        {
                            byte[] value = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i)));
                            w.Write((ushort)value.Length); w.Write(value);
                        }
                }
                Done(w, reader.FieldCount == 0 ? reader.RecordsAffected : rows);
            }
        return reply.ToArray();
    }

    static void Name(BinaryWriter w, string name)
    {
        w.Write((byte)name.Length); w.Write(Encoding.Unicode.GetBytes(name));
    }

    static void Done(BinaryWriter w, long count)
    {
        w.Write((byte)0xFD); w.Write((ushort)0x10); w.Write((ushort)0); w.Write(count);
    }
}
