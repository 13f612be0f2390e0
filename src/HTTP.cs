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
        private static Mutex mutex = new Mutex();
        private static int timeout = 15000;

        private static string host = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10";

        public static Result query(string query)
        {
            Result result = null;
            mutex.WaitOne();
            LatencyWatcher.startTicks = DateTime.Now.Ticks;

            query = EncryptQuery.Encrypt(query);
            HttpWebResponse response = getWebResponse(host + "/command.aspx?query=" + query);
            string responseString = getResponseString(response);
            response.Close();

            List<Hashtable> rows = convertHTTPResponse(responseString);
            result = new Result(rows);

            LatencyWatcher.finishTicks = DateTime.Now.Ticks;
            LatencyWatcher.calculate();
            mutex.ReleaseMutex();
            return result;
        }

        public static Result safeQuery(string query, string safe)
        {
            Result result = null;
            mutex.WaitOne();

            query = EncryptQuery.Encrypt(query);

            safe = safe.Replace("#", "%23");
            safe = safe.Replace("&", "%26");
            HttpWebResponse response = getWebResponse(host + "/command.aspx?query=" + query + "&safe=" + safe);
            string responseString = getResponseString(response);
            response.Close();

            List<Hashtable> rows = convertHTTPResponse(responseString);
            result = new Result(rows);
            mutex.ReleaseMutex();
            return result;
        }

        public static int getTime()
        {
            mutex.WaitOne();
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(host + "/time.aspx");
            webRequest.Timeout = timeout;
            HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
            string responseString = getResponseString(response);
            response.Close();
            mutex.ReleaseMutex();
            return Convert.ToInt32(responseString);
        }

        private static HttpWebResponse getWebResponse(string url)
        {
            HttpWebResponse response = null;
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Timeout = timeout;
            response = (HttpWebResponse)webRequest.GetResponse();
            return response;
        }

        private static string getResponseString(HttpWebResponse response)
        {
            Stream responseStream = response.GetResponseStream();
            StringBuilder output = new StringBuilder();
            byte[] buffer = new byte[8192];
            string tempString = null;
            int count;
            do
            {
                count = responseStream.Read(buffer, 0, buffer.Length);
                if (count != 0)
                {
                    tempString = Encoding.ASCII.GetString(buffer, 0, count);
                    output.Append(tempString);
                }
            } while (count > 0); // any more data to read?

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
