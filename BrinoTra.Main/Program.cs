/*
 * Starts the application by reading command-line arguments, optionally waiting for an earlier
 * process to exit, applying or recording culture settings, running install validation and then
 * showing MainForm. A "/restart" argument followed by digits makes startup wait for that process
 * ID, and a single other argument is handed to the form as a report path. Culture settings come
 * from the UserConfiguration singleton and are saved back on the first start. Unhandled exceptions
 * in the app domain are logged through Logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using BrinoTra.Types;
using ChallengeResponse = BrinoTra.Types.ChallengeResponse;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace BrinoTra.Main
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main( string[] args )
        {
            bool bDoRestart = false;
            int nPID = 0;
            string sFilePath = null; /* external file to open - a report in this case */
            foreach ( string sarg in args )
            {
                // An argument such as "/restart1234" is read as a restart request for process
                // 1234. This check comes before the single-argument case, so a lone restart
                // argument is never treated as a file path.
                if ( sarg.Contains( "/restart" ) )
                {
                    string sPID = null;
                    try
                    {
                        /* strip out the /restart, to get the process ID as an int that can be parsed */
                        sPID = Regex.Replace( sarg, @"/restart([\d]+)", "$1" );
                    }
                    catch (ArgumentException ) { }
                    try
                    {
                        // If no digits follow /restart, the replace leaves the argument unchanged,
                        // so parsing throws and the restart wait is skipped.
                        nPID = int.Parse( sPID, CultureInfo.InvariantCulture );
                        bDoRestart = true;
                    }
                    catch ( Exception ) 
                    { 
                        /* don't crash for this, but it won't restart either. */
                    }
                }
                else if ( args.Length == 1 ) //we are opening an external save file
                {
                    // This is reached only when exactly one argument was given and it is not a
                    // restart request.
                    sFilePath = args[ 0 ];
                }
            }
            if ( bDoRestart )
            {
                Process p;
                try
                {
                    // This waits at most five seconds for the earlier instance. If that process
                    // has already ended, GetProcessById throws and the wait is skipped.
                    p = Process.GetProcessById( nPID );
                    p.WaitForExit( 5000 ); //wait for it to exit
                }
                catch ( Exception ) { }
            }
            // The handler is registered before configuration and validation, so exceptions that
            // escape those steps are logged too.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler( CurrentDomain_UnhandledException );
            Application.EnableVisualStyles();
            //set culture
            UserConfiguration c = UserConfiguration.GetSingleton();
            string sCurrentCulture = c.CurrentCulture;
            string sCurrentUICulture = c.CurrentUICulture;
            // With no stored culture, the thread's current cultures are saved as IETF tags so
            // later starts reuse them. Otherwise the stored tags are applied to this thread before
            // any form is created.
            if ( String.IsNullOrEmpty( sCurrentCulture ) )
            {
                var sapCurrentCulture = Thread.CurrentThread.CurrentCulture;
                var sapCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                c.CurrentCulture = sapCurrentCulture.IetfLanguageTag;
                c.CurrentUICulture = sapCurrentUICulture.IetfLanguageTag;
                c.Save();
            }
            else
            {
                var sapCurrentCulture = new CultureInfo( sCurrentCulture );
                Thread.CurrentThread.CurrentCulture = sapCurrentCulture;
                var sapCurrentUICulture = new CultureInfo( sCurrentUICulture );
                Thread.CurrentThread.CurrentUICulture = sapCurrentUICulture;
            }
            //perform challenge/response validation
            var eInstall = ChallengeResponse.ChallengeResult.OK;
            // A Fallback result runs ValidInstall.Fallback and then checks validity again, while
            // any other result ends the loop. An already valid install leaves eInstall at OK.
            while ( !ValidInstall.IsValidInstall() )
            {
                //we aren't running on a validated machine. 
                //issue challenge
                eInstall = ValidInstall.IssueChallenge( null );
                if ( eInstall == ChallengeResponse.ChallengeResult.Fallback )
                {
                    //we can't register so fallback
                    ValidInstall.Fallback();
                }
                else break;
            }
            // Either of these two results ends the program without showing the main form, while OK
            // and any other result continue.
            if ( eInstall == ChallengeResponse.ChallengeResult.ValidSolution
                || eInstall == ChallengeResponse.ChallengeResult.NoInstallationExists ) //fail to validate
            {
                return;
            }
            var mf = new MainForm();
            if ( sFilePath != null ) mf.ReportToOpen = sFilePath;
            Application.Run( mf );
        }

        private static void CurrentDomain_UnhandledException( object sender, UnhandledExceptionEventArgs e )
        {
            // ExceptionObject is typed as object, so the as-cast yields null when a non-Exception
            // was thrown.
            var trace = new StackTrace( e.ExceptionObject as Exception );
            Logger.LogException( string.Format(
                    CultureInfo.InvariantCulture, "Unhandled Exception.  Stack trace: {0}", trace ),
                e.ExceptionObject as Exception );
        }
    }
}
