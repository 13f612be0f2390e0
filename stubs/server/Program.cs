// Stands in for the game's web server, which is not rebuilt: it decodes the client's queries
// (the EncryptQuery encoding, with the same placeholder key), runs them on MariaDB and answers in
// the client's row format. It holds none of the game's rules.
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using MySqlConnector;

class Program
{
    // The same placeholder key as the client's EncryptQuery.
    static readonly int[] keyArray = new int[100];

    static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8088/";
        string connection = Environment.GetEnvironmentVariable("GAME_DB")
            ?? "Server=/run/mysqld/mysqld.sock;Database=game;User ID=game;Password=game";

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Listening on " + prefix);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string answer;
            string path = context.Request.Url.AbsolutePath;
            if (path == "/time.aspx")
                answer = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            else if (path == "/command.aspx")
                answer = Command(connection, context.Request.QueryString);
            else
                answer = "";
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    // safe is the value of @text1, safe2 that of @text2, and so on.
    static string Command(string connection, NameValueCollection values)
    {
        try
        {
            string sql = Decode(values["query"]).Substring(10);
            using MySqlConnection db = new MySqlConnection(connection);
            db.Open();
            using MySqlCommand command = new MySqlCommand(sql, db);
            for (int i = 1; values["safe" + (i == 1 ? "" : i.ToString())] is string safe; i++)
                command.Parameters.AddWithValue("@text" + i, safe);
            using MySqlDataReader reader = command.ExecuteReader();
            StringBuilder answer = new StringBuilder();
            do
            {
                while (reader.Read())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        answer.Append(i == 0 ? "" : "`").Append(reader.GetName(i)).Append('~').Append(reader.GetValue(i).ToString());
                    answer.Append('\n');
                }
            } while (reader.NextResult());
            return answer.ToString();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.Message);
            return "Invalid query submission.";
        }
    }

    static string Decode(string digits)
    {
        if (digits.Length % 3 != 0)
            throw new FormatException("The query is not made of 3-digit groups.");
        StringBuilder text = new StringBuilder(digits.Length / 3);
        for (int i = 0; i < digits.Length / 3; i++)
            text.Append((char)(int.Parse(digits.Substring(i * 3, 3)) - keyArray[i % 100]));
        return text.ToString();
    }
}
