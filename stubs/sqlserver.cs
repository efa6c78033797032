// A stand-in for SQL Server, for running and testing this project where no SQL Server can be had.
// It listens on 127.0.0.1, speaks just enough TDS for Mono's SqlClient (prelogin without TLS, login,
// plain SQL batches), and hands every batch to SQLite after translating the T-SQL that this project sends.
// Build: mcs -r:System.Data -r:Mono.Data.Sqlite stubs/sqlserver.cs
// Run:   mono sqlserver.exe <port> <database file> <schema file, run when the database file is new>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

class sqlserver
{
	static SqliteConnection db;

	static void Main(string[] args)
	{
		bool fresh = !File.Exists(args[1]);
		db = new SqliteConnection("Data Source=" + args[1]);
		db.Open();
		if (fresh)
			new SqliteCommand(translate(File.ReadAllText(args[2])), db).ExecuteNonQuery();
		var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		while (true)
		{
			var client = listener.AcceptTcpClient();
			new Thread(() => serve(client)).Start();
		}
	}

	static string translate(string sql)
	{
		sql = Regex.Replace(sql, @"\boutput\s+inserted\.(\w+)\s*(values\b.*)$", "$2 returning $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		sql = Regex.Replace(sql, @"convert\(date,\s*'(\d{1,2})/(\d{1,2})/(\d{4})',\s*103\)", m => "'" + new DateTime(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[1].Value)).ToString("yyyy-MM-dd") + "'", RegexOptions.IgnoreCase);
		sql = Regex.Replace(sql, @"getdate\(\)", "datetime('now')", RegexOptions.IgnoreCase);
		return Regex.Replace(sql, @"\bint\s+identity\(1,\s*1\)", "integer", RegexOptions.IgnoreCase);
	}

	static void serve(TcpClient client)
	{
		using (client)
		{
			var stream = client.GetStream();
			int type;
			byte[] message;
			while ((message = read(stream, out type)) != null)
			{
				var output = new MemoryStream();
				var w = new BinaryWriter(output);
				if (type == 0x12)
					// PRELOGIN: VERSION and ENCRYPTION = 2 (not supported), so no TLS follows.
					w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2 });
				else if (type == 0x10)
				{
					// Any login is accepted without reading its name or password; SQL Server
					// checks them.
					byte[] name = Encoding.Unicode.GetBytes("sqlserver");
					w.Write((byte)0xAD);
					w.Write((ushort)(1 + 4 + 1 + name.Length + 4));
					w.Write((byte)1);
					w.Write(new byte[] { 0x74, 0, 0, 4 });
					w.Write((byte)(name.Length / 2));
					w.Write(name);
					w.Write(new byte[] { 1, 0, 0, 0 });
					done(w, 0, 0);
				}
				else if (type == 0x01)
					batch(w, message);
				send(stream, output.ToArray());
			}
		}
	}

	static void batch(BinaryWriter w, byte[] message)
	{
		int headers = BitConverter.ToInt32(message, 0);
		string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
		try
		{
			lock (db)
				using (var reader = new SqliteCommand(translate(sql), db).ExecuteReader())
				{
					long rows = 0;
					if (reader.FieldCount > 0)
					{
						w.Write((byte)0x81);
						w.Write((ushort)reader.FieldCount);
						for (int i = 0; i < reader.FieldCount; i++)
						{
							w.Write(0);
							w.Write((ushort)1);
							w.Write((byte)0xE7);
							w.Write((ushort)8000);
							w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });
							text(w, reader.GetName(i), false);
						}
						for (; reader.Read(); rows++)
						{
							w.Write((byte)0xD1);
							for (int i = 0; i < reader.FieldCount; i++)
								if (reader.IsDBNull(i))
									w.Write((ushort)0xFFFF);
								else
									text(w, Convert.ToString(reader.GetValue(i)), true);
						}
					}
					done(w, 0x10, reader.FieldCount > 0 ? rows : reader.RecordsAffected);
				}
		}
		catch (Exception e)
		{
			w.BaseStream.SetLength(0);
			byte[] message_text = Encoding.Unicode.GetBytes(e.Message);
			w.Write((byte)0xAA);
			w.Write((ushort)(4 + 1 + 1 + 2 + message_text.Length + 1 + 1 + 4));
			w.Write(50000);
			w.Write((byte)1);
			w.Write((byte)16);
			w.Write((ushort)(message_text.Length / 2));
			w.Write(message_text);
			w.Write((ushort)0);
			w.Write(0);
			done(w, 0x02, 0);
		}
	}

	// A name with a 1-byte length in characters, or a value with a 2-byte length in bytes.
	static void text(BinaryWriter w, string value, bool data)
	{
		byte[] bytes = Encoding.Unicode.GetBytes(value);
		if (data)
			w.Write((ushort)bytes.Length);
		else
			w.Write((byte)value.Length);
		w.Write(bytes);
	}

	static void done(BinaryWriter w, int status, long rows)
	{
		w.Write((byte)0xFD);
		w.Write((ushort)status);
		w.Write((ushort)0);
		w.Write(rows);
	}

	// One message, from as many packets as it spans; null when the client has gone.
	static byte[] read(Stream stream, out int type)
	{
		var message = new MemoryStream();
		var header = new byte[8];
		type = 0;
		do
		{
			if (!fill(stream, header))
				return null;
			type = header[0];
			var body = new byte[(header[2] << 8 | header[3]) - 8];
			if (!fill(stream, body))
				return null;
			message.Write(body, 0, body.Length);
		} while ((header[1] & 0x01) == 0);
		return message.ToArray();
	}

	static bool fill(Stream stream, byte[] buffer)
	{
		for (int n = 0, k; n < buffer.Length; n += k)
			if ((k = stream.Read(buffer, n, buffer.Length - n)) == 0)
				return false;
		return true;
	}

	// Replies go out as type 0x04 packets of at most 4096 bytes, the last one with status 0x01.
	static void send(Stream stream, byte[] data)
	{
		int offset = 0;
		byte id = 1;
		do
		{
			int n = Math.Min(4096 - 8, data.Length - offset);
			byte last = (byte)(offset + n == data.Length ? 1 : 0);
			stream.Write(new byte[] { 4, last, (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 }, 0, 8);
			stream.Write(data, offset, n);
			offset += n;
		} while (offset < data.Length);
	}
}
