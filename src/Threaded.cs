/*
 * Runs a delegate on a new thread and returns at once, without keeping, joining or reporting on
 * the thread.
 */
using System.Threading;

namespace MerchantSeas {
    public class Threaded {
        public static void call(ParameterizedThreadStart ts, object param) {
            Thread t1 = new Thread(ts);
            t1.Start(param);
        }

        public static void call(ThreadStart ts) {
            Thread t1 = new Thread(ts);
            t1.Start();
        }
    }
}
