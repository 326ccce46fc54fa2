/*
 * Static wrapper over a single log4net logger: entry, exit and plain messages go out at Info,
 * while exceptions and critical data go out at Error. Every logging method catches its own
 * failures and routes them to LogException, so tracing calls do not throw into callers. The level
 * and file-path helpers read or change the root logger of the default repository. Log output
 * depends on InitializeTracer having loaded the XML configuration.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using log4net;

namespace ElreVan.Utilities
{
    public static class Tracer
    {
        public static readonly ILog log = LogManager.GetLogger(typeof(Tracer));
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitializeTracer()
        {
            try
            {
                // Loads log4net settings from the application configuration; any failure is
                // swallowed, which leaves logging unconfigured.
                log4net.Config.XmlConfigurator.Configure();
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static log4net.Core.Level GetLogLevel()
        {
            // The cast assumes the default repository is a log4net Hierarchy, which holds the root
            // logger whose level applies to loggers that have no level of their own.
            log4net.Repository.Hierarchy.Hierarchy hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
            log4net.Repository.Hierarchy.Logger rootLogger = hierarchy.Root;
            return rootLogger.Level;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLogPath()
        {
            // Only the root logger's first FileAppender is consulted; if there is none, an empty
            // string is returned.
            var appender = ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository()).Root.Appenders.OfType<log4net.Appender.FileAppender>().FirstOrDefault();
            return appender != null ? appender.File : String.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetLogLevel(log4net.Core.Level level)
        {
            log4net.Repository.Hierarchy.Hierarchy hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
            log4net.Repository.Hierarchy.Logger rootLogger = hierarchy.Root;
            rootLogger.Level = level;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogException(Exception ex)
        {
            try
            {
                log.Error("Exception", ex);
            }
            catch (Exception orig)
            {
                Tracer.LogException(orig);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogException(Exception ex, params object[] arguments)
        {
            try
            {
                log.Error("Exception", ex);
                // The extra arguments follow as a separate Error entry.
                LogCriticalInfo(arguments);
            }
            catch (Exception orig)
            {
                Tracer.LogException(orig);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogEntrace(params object[] arguments)
        {
            try
            {
                string[] arr = ArgumentSeperator(arguments);
                // StackFrame(1) skips this method's own frame, so the one-frame trace names the
                // calling method. NoInlining on the tracing methods and their callers keeps that
                // frame from being merged away.
                Log(new StackTrace(new StackFrame(1)), "Entering, Arguments - " + String.Join(",", arr));
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogExit(params object[] arguments)
        {
            try
            {
                string[] arr = ArgumentSeperator(arguments);
                Log(new StackTrace(new StackFrame(1)), "Exiting, Return Values - " + String.Join(",", arr));
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Log(StackTrace st, string msg)
        {
            try
            {
                // GetFrame(0) is the single frame built by the caller; with a null trace, the
                // method name is left out of the message.
                log.Info("Thread Id: " + Process.GetCurrentProcess().Id + " Thread Name:: " + st?.GetFrame(0).GetMethod() + msg);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Log(params object[] arguments)
        {
            try
            {
                string[] arr = ArgumentSeperator(arguments);
                log.Info(String.Join(",", arr));
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogCriticalInfo(params object[] arguments)
        {
            try
            {
                string[] arr = ArgumentSeperator(arguments);
                log.Error(String.Join(",", arr));
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string[] ArgumentSeperator(params object[] arguments)
        {
            // Non-null arguments are packed from the front and nulls are skipped, leaving unfilled
            // slots at the end. For example, ("a", null, "b") gives ["a","b",null], which
            // String.Join renders as "a,b,".
            string[] arr = new string[arguments.Length];
            int i = 0;
            foreach (object arg in arguments)
            {
                if (arg != null)
                {
                    arr[i++] = arg.ToString();
                }
            }

            return arr;
        }
    }
}
