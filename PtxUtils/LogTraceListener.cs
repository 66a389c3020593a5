using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using SIL.IO;

namespace PtxUtils
{
	/// <summary>
	/// A simple TraceListener that can keep a log file to a maximum size.
	/// </summary>
	public class LogTraceListener : TraceListener
	{
		/// <summary>
		/// When enabled, every Write and WriteLine closes and reopens the file so its text reaches
		/// disk.
		/// </summary>
		public static readonly BooleanSwitch flushSwitch = new BooleanSwitch("LogTraceListenerFlush", "Autoflush toggle");

		private readonly object syncHandle = new object();

		private readonly string _logFilePath;
		protected TextWriter logWriter;
		private readonly int maxLen;
		private long size;

		public LogTraceListener(string logFilePath, int maxLen)
		{
			_logFilePath = logFilePath;

			this.maxLen = maxLen;
			// The folder is created first so that opening the file does not fail because the
			// folder is missing.
			if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(logFilePath))))
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(logFilePath)));

			// If the file cannot be opened, for example when another process holds it, a name
			// ending in this process's id is tried. Only if that also fails does the constructor
			// throw.
			if (!OpenLogFile(logFilePath))
			{
				_logFilePath = logFilePath + "." + Process.GetCurrentProcess().Id;
				if (!OpenLogFile(_logFilePath))
					throw new ApplicationException("Cannot create log file: " + _logFilePath);
			}
		}

		private bool OpenLogFile(string logFilePath)
		{
			// size starts at the file's length in bytes, but later additions count characters. The
			// limit is therefore approximate.
			size = 0;
			try
			{
				if (File.Exists(logFilePath))
					size = new FileInfo(logFilePath).Length;
				// FileShare.Read lets other programs read the log while it is open.
				var outfile = File.Open(logFilePath, FileMode.Append, FileAccess.Write, FileShare.Read);
				logWriter = new StreamWriter(outfile, Encoding.UTF8);
			}
			catch (IOException)
			{
				// Only IOException gives false. Other exceptions from opening the file pass out of
				// the constructor.
				return false;
			}
			return true;
		}

		public string LogFilePath
		{
			get { return _logFilePath; }
		}

		public string LogData
		{
			get
			{
				lock (syncHandle)
				{
					if (logWriter == null)
						return "";
					// Save what has been written so far so we can return it.
					logWriter.Close();
					var data = RobustFile.ReadAllText(_logFilePath, Encoding.UTF8);
					// Let us log more.
					logWriter = new StreamWriter(_logFilePath, true, Encoding.UTF8);

					return data;
				}
			}
		}

		public override void Close()
		{
			base.Close();
			lock (syncHandle)
			{
				if (logWriter == null)
					return;
				logWriter.Close();
				logWriter = null;
			}
		}

		public override void Flush()
		{
			base.Flush();
			lock (syncHandle)
			{
				if (logWriter == null)
					return;
				// workaround Mono bug (doesn't write out PING! until Close is called)
				logWriter.Close();
				logWriter = new StreamWriter(_logFilePath, true, Encoding.UTF8);
			}
		}

		public override void Write(string message)
		{
			// The lock is re-entrant, so the calls to CheckLength and Flush made while it is held
			// do not deadlock.
			lock (syncHandle)
			{
				if (logWriter == null || message == null)
					return;
				logWriter.Write(message);

				size += message.Length;
				CheckLength();

				if (flushSwitch.Enabled)
					Flush();
			}
		}

		public override void WriteLine(string message)
		{
			lock (syncHandle)
			{
				if (logWriter == null || message == null)
					return;
				if (Platform.IsMono)
				{
					// The Mono WriteLine method doesn't include any trace information, so add it in to be consistent.
					if (message.Contains("Information :") || message.Contains("Warning :") || message.Contains("Error :"))
						Write(CreateTracePrefix());
				}
				logWriter.WriteLine(message);

				// The 2 assumes a two-character line ending.
				size += message.Length + 2;
				CheckLength();

				if (flushSwitch.Enabled)
					Flush();
			}
		}

		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
		{
			// Because a log listener is lower priority than the gui listener, we need to catch possible
			// exceptions to make sure that the log changes cannot abort the rest of the trace listeners.
			try
			{
				Write(CreateTracePrefix());
				// eventType goes through Write(object), which writes its name.
				Write(eventType);
				Write(": ");
				WriteLine(message);
			}
			catch
			{
			}
		}

		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format,
			params object[] args)
		{
			// Because a log listener is lower priority than the gui listener, we need to catch possible
			// exceptions to make sure that the log changes cannot abort the rest of the trace listeners.
			try
			{
				// The timestamp at the front is of a suitable format so that the Log Viewer application
				// doesn't need to be given a "-date_format" parameter upon startup. For speed of execution, this
				// is just done manually here, even though it duplicates what CreateTracePrefix() does.
				Write(string.Format("[{0}{1}] - {2}: ", DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:sszz"), ThreadInfo(), eventType));
				WriteLine(string.Format(format, args));
			}
			catch
			{
			}
		}

		public override void Fail(string message, string detailMessage)
		{
			try
			{
				// An exception from the base Fail is swallowed, so a failed assertion cannot stop
				// the caller through this listener.
				base.Fail(message, detailMessage);
			}
			catch
			{
			}
		}

		public static string CreateTracePrefix(string moreInfo = null)
		{
			if (moreInfo == null)
				moreInfo = ThreadInfo();
			// "zz" writes the UTC offset in hours, with a sign.
			return string.Format("[{0:yyyy-MM-dd'T'HH:mm:sszz}{1}] - ", DateTime.Now, moreInfo);
		}

		private void CheckLength()
		{
			lock (syncHandle)
			{
				if (logWriter == null)
					return;

				// yeah, it's a good policy to leave a few markers in the log
				// and truncating the log to a smaller size allows it to reflect the current state
				if (size > maxLen)
				{
					logWriter.Close();
					// Drops the first fifth of the characters, which may cut a line in half. A
					// 1,000-character log keeps its last 800 characters, and size becomes 800.
					var data = new StringBuilder(RobustFile.ReadAllText(_logFilePath, Encoding.UTF8));
					data.Remove(0, data.Length / 5);
					RobustFile.WriteAllText(_logFilePath, data.ToString(), Encoding.UTF8);
					size = data.Length;
					// reopen the file for appending
					logWriter = new StreamWriter(_logFilePath, true, Encoding.UTF8);
				}
			}
		}

		private static string ThreadInfo()
		{
			string threadInfo;
			if (Thread.CurrentThread.Name == null)
				threadInfo = Thread.CurrentThread.ManagedThreadId.ToString();
			else
				threadInfo = Thread.CurrentThread.Name + "(" + Thread.CurrentThread.ManagedThreadId + ")";
			// Gives the thread id alone, or the thread's name followed by the id in parentheses.
			return ", Thread=" + threadInfo;
		}
	}
}
