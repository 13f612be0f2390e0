/*
 * Runs the game and hooks a process-wide handler that logs any unhandled exception and then exits
 * with code 0.
 */
using System;
using System.Diagnostics;

namespace MerchantSeas
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += UnhandledException;

            using (App game = new App())
            {
                game.Run();
            }
        }

        private static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Unsubscribes first, so later unhandled exceptions no longer reach this handler.
            AppDomain.CurrentDomain.UnhandledException -= UnhandledException;
            
            Debug.logException((Exception)e.ExceptionObject);
            Environment.Exit(0);
        }
    }
}
