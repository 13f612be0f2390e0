/*
 * Collects server queries and callbacks and runs them in insertion order on one background thread.
 * A string goes through HTTP.query. A ThreadStart runs on its own thread, which is joined before
 * the next entry starts, so each entry finishes before the next begins. execute returns
 * immediately without waiting.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace MerchantSeas
{
    public class Query
    {
        public string qString = "";
        public ThreadStart ts = null;

        public Query(string qString)
        {
            this.qString = qString;
        }

        public Query(ThreadStart ts)
        {
            this.ts = ts;
        }
    }

    public class QueryList
    {
        public List<Query> queryList;

        public QueryList()
        {
            queryList = new List<Query>();
        }

        public void add(string s)
        {
            queryList.Add(new Query(s));
        }

        public void add(ThreadStart ts)
        {
            queryList.Add(new Query(ts));
        }

        public void execute()
        {
            // The worker iterates the same queryList instance that add appends to.
            Thread thread = new Thread(new ThreadStart(executeThread));
            thread.Start();
        }

        private void executeThread()
        {
            foreach (Query query in queryList)
            {
                // A non-empty string takes priority; otherwise the delegate runs, and an entry
                // with neither is skipped.
                if (query.qString != "")
                    HTTP.query(query.qString);
                else if (query.ts != null)
                {
                    Thread tempThread = new Thread(query.ts);
                    tempThread.Start();
                    tempThread.Join();
                }
            }
        }
    }
}
