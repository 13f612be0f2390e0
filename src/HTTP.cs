/*
 * Sends queries to the game server as HTTP GET requests and parses the line-based replies into
 * rows. query and safeQuery encrypt the query text and append it to command.aspx; safeQuery also
 * sends extra values as escaped parameters. One static mutex serializes every request, including
 * getTime, so calls from several threads run one at a time. Only query records round-trip time for
 * LatencyWatcher. Replies are read as ASCII, checked against the server's rejection message, then
 * split into rows of column name/value pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;

namespace MerchantSeas
{
    public class HTTP
    {
        /// <summary>
        /// Shared by all three request methods and held for a whole request, up to the timeout.
        /// </summary>
        private static Mutex mutex = new Mutex();
        /// <summary>
        /// Milliseconds; every request applies it through HttpWebRequest.Timeout.
        /// </summary>
        private static int timeout = 15000;

        /// <summary>
        /// Reads the server base URL from the GAME_SERVER_URL environment variable and falls back
        /// to a fixed address when the variable is unset.
        /// </summary>
        private static string host = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10";

        public static Result query(string query)
        {
            Result result = null;
            mutex.WaitOne();
            try
            {
                // The timing covers encryption, the request and parsing. If anything throws,
                // finishTicks is not set and calculate is not called.
                LatencyWatcher.startTicks = DateTime.Now.Ticks;

                query = EncryptQuery.Encrypt(query);
                // The encrypted query is appended to the URL as it stands, without URL escaping.
                using (HttpWebResponse response = getWebResponse(host + "/command.aspx?query=" + query))
                {
                    string responseString = getResponseString(response);

                    List<Hashtable> rows = convertHTTPResponse(responseString);
                    result = new Result(rows);
                }

                LatencyWatcher.finishTicks = DateTime.Now.Ticks;
                LatencyWatcher.calculate();
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            return result;
        }

        // The first value is sent as safe (@text1), each further one as safe2 (@text2) and so on.
        public static Result safeQuery(string query, params string[] safe)
        {
            Result result = null;
            mutex.WaitOne();
            try
            {
                query = EncryptQuery.Encrypt(query);

                string values = "";
                for (int i = 0; i < safe.Length; i++)
                    values += "&safe" + (i == 0 ? "" : (i + 1).ToString()) + "=" + Uri.EscapeDataString(safe[i]);
                using (HttpWebResponse response = getWebResponse(host + "/command.aspx?query=" + query + values))
                {
                    string responseString = getResponseString(response);

                    List<Hashtable> rows = convertHTTPResponse(responseString);
                    result = new Result(rows);
                }
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            return result;
        }

        public static int getTime()
        {
            mutex.WaitOne();
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(host + "/time.aspx");
                webRequest.Timeout = timeout;
                using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
                {
                    string responseString = getResponseString(response);
                    // The body is parsed as an integer; non-numeric text throws FormatException,
                    // which propagates after the finally block releases the mutex.
                    return Convert.ToInt32(responseString);
                }
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }

        private static HttpWebResponse getWebResponse(string url)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Timeout = timeout;
            return (HttpWebResponse)webRequest.GetResponse();
        }

        private static string getResponseString(HttpWebResponse response)
        {
            Stream responseStream = response.GetResponseStream();
            StringBuilder output = new StringBuilder();
            byte[] buffer = new byte[8192];
            int count;
            // Reads in 8 KB chunks until Read returns 0; bytes outside ASCII decode as '?'.
            do
            {
                count = responseStream.Read(buffer, 0, buffer.Length);
                if (count != 0)
                {
                    output.Append(Encoding.ASCII.GetString(buffer, 0, count));
                }
            } while (count > 0); // any more data to read?

            // An exact match of the rejection text is logged and thrown, so callers get an
            // exception instead of a Result.
            if (output.ToString() == "Invalid query submission.")
            {
                Exception ex = new Exception("Invalid query submission.");
                Debug.logException(ex);
                throw ex;
            }

            return output.ToString();
        }

        private static List<Hashtable> convertHTTPResponse(string response)
        {
            StringReader reader = new StringReader(response);
            string line;
            List<Hashtable> rows = new List<Hashtable>();

            // Each line becomes one row, with columns separated by backticks and written as
            // name~value; for example "a~1`b~2" gives a=1 and b=2. Pieces that don't split into
            // exactly two parts, or that have an empty name, are skipped. A repeated name on one
            // line makes Hashtable.Add throw. An empty line still adds an empty row.
            while ((line = reader.ReadLine()) != null)
            {
                string[] columnStrings = line.Split('`');
                Hashtable table = new Hashtable();
                foreach (string columnString in columnStrings)
                {
                    string[] columnSplit = columnString.Split('~');
                    if (columnSplit.Length == 2 && columnSplit[0].Length != 0)
                        table.Add(columnSplit[0], columnSplit[1]);
                }
                rows.Add(table);
            }
            return rows;
        }
    }
}
