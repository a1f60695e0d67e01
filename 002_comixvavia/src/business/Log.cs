/*
 * Provides a static front for log4net. Every level method forwards to one logger named after the
 * Log type and appends two line breaks to the message, so entries stay apart in the output.
 * Overloads that take an exception pass it to log4net with the text. The Risk methods return at
 * once, and Warning maps to log4net's Warn level.
 */
using System;
using log4net;
using System.Reflection;

namespace com.ixvavia.business
{
    /// <summary>
    /// 日志操作类
    /// 对log4net进行了封装
    /// </summary>
    public class Log
    {
         /// <summary>
         /// Resolved once from the declaring type, so every caller logs under the Log class name
         /// rather than under its own.
         /// </summary>
         static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region 信息日志

        public static void Info(Object log)
        {
            // Concatenation turns the object into text first, so a null message still logs the two
            // line breaks.
            logger.Info(log + Environment.NewLine + Environment.NewLine);
        }

        public static void Debug(Object log)
        {
            logger.Debug(log + Environment.NewLine + Environment.NewLine);
        }

        public static void Error(Object log)
        {
            logger.Error(log+ Environment.NewLine + Environment.NewLine);
        }

        public static void Fatal(Object log)
        {
            logger.Fatal(log+ Environment.NewLine + Environment.NewLine);
        }

        public static void Info(Object log, Exception er)
        {
            logger.Info(log + Environment.NewLine + Environment.NewLine,er);
        }

        public static void Debug(Object log, Exception er)
        {
            logger.Debug(log + Environment.NewLine + Environment.NewLine, er);
        }

        public static void Error(Object log, Exception er)
        {
            logger.Error(log+ Environment.NewLine + Environment.NewLine,er);
        }

        public static void Fatal(Object log, Exception er)
        {
            logger.Fatal(log + Environment.NewLine + Environment.NewLine, er);
        }

        #region 风控

        public static void Risk(Object log, Exception er)
        {
            // Returns without writing anything, so risk messages are dropped.
            return;
        }

        public static void Risk(Object log)
        {
            return;
        }
   
        #endregion


        public static void Warning(object log)
        {
            logger.Warn(log + Environment.NewLine + Environment.NewLine);
        }
        public static void Warning(object log, Exception er)
        {
            logger.Warn(log + Environment.NewLine + Environment.NewLine, er); 
        }
        #endregion
    }

}
