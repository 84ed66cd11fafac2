/*
 * Routes log calls through one UELog per LoggerFile category. Each logger prefixes a category tag
 * and filters messages with a bit mask of LoggerType values. The static UELogMan methods return at
 * once when Platform.LogType is LOG_INVALID; otherwise they copy that output mode into the
 * category logger and optionally attach a captured stack trace. UELog.Console then writes to a
 * timestamped file under the persistent data path, to the Unity console, or to both. A separate
 * bundle log, gated by mbBundle, writes under a BundleLog folder relative to the working
 * directory.
 */
using UnityEngine;
using System.Diagnostics;
using UEPlatform;
using BelraVex;
using System.IO;

/// <summary>
/// The numeric values index mLogList, so the enum order and the array order must stay the same.
/// </summary>
public enum LoggerFile
{
	LF_DEFAULT,
	LF_GUI,
    LF_ANIMATION,
    LF_ENTITY,
    LF_EFFECT,
	LF_RES
}

namespace BelraVex
{
public class UELog
{
	protected const string WARNING = "Warning: \n";
	protected const string ERROR= "Error: \n";
	protected const string MSG= "Msg: \n";
	protected const string EXPTIONG = "Exception: \n";
	protected const string STACK_TRACE = "StrackTrace: \n";
	/// <summary>
	/// A bit mask with one bit per LoggerType, tested by IsType.
	/// </summary>
	private int mType = 1;

	private LoggerFile _LogFile;
	private string _LogTypeStr;
	/// <summary>
	/// Per-category text read by GetAllMsgs for CreateOutLog and reset by ClearMsgs.
	/// </summary>
	private string _AllMsgs = string.Empty;
	/// <summary>
	/// Starts as LOG_INVALID; the UELogMan entry points overwrite it before every call.
	/// </summary>
	private UEPlatform.LOG_TYPE	   _SaveFileMsg = UEPlatform.LOG_TYPE.LOG_INVALID;

	public UEPlatform.LOG_TYPE SaveFileMsg
	{
		get { return _SaveFileMsg; }
		set
		{ 
			_SaveFileMsg = value;
		}
	}
	
	public int Type
	{
		get { return mType; } 
		set { mType = value; }
	}
	
	public string Msg
	{
		get { return _AllMsgs; }
		set { _AllMsgs = value ; }
	}

	public UELog(int type, LoggerFile logfile = LoggerFile.LF_DEFAULT)
	{
		mType = type;
		_LogFile = logfile;
		SetLoggerTypeString();
	}
	
	/// <summary>
	/// Tests the bit at the type's enum value; for a type whose value is 2, it checks mask &amp; 4.
	/// </summary>
	public bool IsType(LoggerType type)
	{
		return (mType & (1 <<((int)type))) > 0;
	}

	/// <summary>
	/// LOG_FILE writes only to the file and returns; LOG_FILE_AND_CONSOLE writes to both; any other
	/// mode reaches the console only. The stack trace goes to the file but not to the console, and
	/// exceptions appear on the console as errors.
	/// </summary>
	protected void Console(string msg, LoggerType type, string stacktrack = null)
	{	
		string content = string.Format("{0} {1}\n", GetLogTime(), msg);
		if (_SaveFileMsg == UEPlatform.LOG_TYPE.LOG_FILE || _SaveFileMsg == UEPlatform.LOG_TYPE.LOG_FILE_AND_CONSOLE)
		{
			if (!string.IsNullOrEmpty(stacktrack))
			{
				UELogMan.WriteLog(content + stacktrack + "\n\n");
			}
			else
			{
				UELogMan.WriteLog(content + "\n\n");
			}
			if (_SaveFileMsg == LOG_TYPE.LOG_FILE)
			{
				return;
			}
		}
		
		if (type == LoggerType.LT_MSG)
		{
			UnityEngine.Debug.Log(content);
		}
		else if (type == LoggerType.LT_ERROR)
		{
			UnityEngine.Debug.LogError(content);
		}
		else if (type == LoggerType.LT_WARNING)
		{
			UnityEngine.Debug.LogWarning(content);
		}
		else if (type == LoggerType.LT_EXCEPTION)
		{
			UnityEngine.Debug.LogError(content);
		}		
	}

	protected string GetLogTime()
	{
		var time = System.DateTime.Now;
		// Fields are not zero-padded, so hour 9, minute 7, second 4 prints as 9:7:4.
		return string.Format("[{0}/{1} {2}:{3}:{4}]", time.Month, time.Day, time.Hour, time.Minute, time.Second);
	}

	public virtual void LogWarning(string warning, string stacktrack = null)
	{
		if (IsType(LoggerType.LT_WARNING))
		{
			Console(_LogTypeStr + WARNING + warning, LoggerType.LT_WARNING, stacktrack);
		} 
	}
	
	public virtual void LogError(string warning, string stacktrack = null)
	{
		if (IsType(LoggerType.LT_ERROR))
		{
			Console(_LogTypeStr + ERROR + warning, LoggerType.LT_ERROR, stacktrack);
		}
	}
	
	public virtual void LogMsg(string warning, string stacktrack = null)
	{
		if (IsType(LoggerType.LT_MSG))
		{
			Console(_LogTypeStr + MSG +  warning, LoggerType.LT_MSG, stacktrack);
		}
	}
	/// <summary>
	/// A null exception is ignored. Only one level of inner exception is included, and no captured
	/// stack trace is passed to Console.
	/// </summary>
	public virtual void LogException(System.Exception ex)
	{
		if(IsType(LoggerType.LT_EXCEPTION) && null != ex)
		{
            string exceptionText = "type: " + ex.GetType() + "\nmsg: " + ex.Message + "\nstack:\n" + ex.StackTrace;

            if (null != ex.InnerException)
            {
                exceptionText += "\ninner exception:\ntype: " + ex.InnerException.GetType() + "\nmsg: " + ex.InnerException.Message + "\nstack:\n" + ex.InnerException.StackTrace;
            }
			Console(_LogTypeStr + EXPTIONG + exceptionText, LoggerType.LT_EXCEPTION);
		}
	}
	
	/// <summary>
	/// Chooses the prefix placed before every message from this logger.
	/// </summary>
	private void SetLoggerTypeString()
	{
		switch(_LogFile)
		{
		case LoggerFile.LF_DEFAULT:
			_LogTypeStr = "Default--";
			break;
		case LoggerFile.LF_GUI:
			_LogTypeStr = "Gui--";
			break;
		
		case LoggerFile.LF_RES:
			_LogTypeStr = "Resource--";
			break;
		case LoggerFile.LF_ENTITY:
			_LogTypeStr = "Entity--";
			break;
		case LoggerFile.LF_EFFECT:
			_LogTypeStr = "Effect--";
			break;
		case LoggerFile.LF_ANIMATION:
			_LogTypeStr = "Anim--";
			break;
		default:
			_LogTypeStr = "Default--";
			break;
		}
		
	}
}

public class UELogMan
{
	public const string errTag = "$PackLog";
    /// <summary>
    /// WriteBundleLog does nothing unless this is true.
    /// </summary>
    public static bool mbBundle = false;
	/// <summary>
	/// Opened on the first WriteLog and kept open afterwards; AutoFlush makes every write reach the
	/// file immediately.
	/// </summary>
	private static System.IO.StreamWriter LogStream;
    private static System.IO.StreamWriter BundleLogStream;
	/// <summary>
	/// Enables warnings, messages, exceptions and errors. It must be declared before mLogList,
	/// because static initializers run in text order and the array reads it.
	/// </summary>
	static int mDefault = ((TypeInt(LoggerType.LT_WARNING))|(TypeInt(LoggerType.LT_MSG))|(TypeInt(LoggerType.LT_EXCEPTION))|(TypeInt(LoggerType.LT_ERROR)));
	
	private static UELog[] mLogList = new UELog[6]
	{
		new UELog(mDefault, LoggerFile.LF_DEFAULT),
		new UELog(mDefault, LoggerFile.LF_GUI),
		new UELog(mDefault, LoggerFile.LF_ANIMATION),
		new UELog(mDefault, LoggerFile.LF_ENTITY),
		new UELog(mDefault, LoggerFile.LF_EFFECT),
		new UELog(mDefault, LoggerFile.LF_RES)
	};
	
	public static int TypeInt(LoggerType type)
	{
		return 1 << ((int)type);
	}
	
	private static UELog GetLoggerFile(LoggerFile type)
	{
		// Values past LF_RES return null.
		if ((int)type < (int)(LoggerFile.LF_RES+1))
		{
			return mLogList[(int)type];
		}
		return null;
	}
	/// <summary>
	/// Dumps every category's Msg text, framed by begin and end markers, into a fixed UELog.txt
	/// file, overwriting or creating it. If the open fails, the file is closed and nothing is
	/// written.
	/// </summary>
	public static void CreateOutLog()
	{
		var time = System.DateTime.Now;
		string filename = "UELog.txt";
		string path = BelraVexRoot.PersistentDataPath + "/UELog";
		path = System.IO.Path.GetFullPath(path);
		
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
		
		UEVirtualFile f = new UETextFile();
		
		var oret = f.OpenWrite(path + "/" + filename, OPEN_MODE.OPEN_WRITE_CREATE);
		if (!oret)
		{
			f.Close();
			return;
		}
        (f as UETextFile).Writer.Write("begin log ---------------------------\n");
		string msgs = GetAllMsgs();
        (f as UETextFile).Writer.Write(msgs);
        (f as UETextFile).Writer.Write("end log ---------------------------\n");
		f.Close();
	}
    /// <summary>
    /// The first call opens a file named with a timestamp to the second and appends to it if that
    /// name already exists. Later calls reuse the open stream. Write errors are swallowed, and if
    /// opening fails the stream stays null, so the next call tries again.
    /// </summary>
    public static void WriteLog(string msg)
    {
        if (LogStream != null)
        {
            try
            {
                LogStream.Write(msg);
            }
            catch (System.Exception)
            {
                
            }
            return;
        }
        var time = System.DateTime.Now;
        string filename = "UELog_" + time.ToString("yyyyMMdd_HHmmss") + ".txt";
        string path = BelraVexRoot.PersistentDataPath + "/UELog";
        path = System.IO.Path.GetFullPath(path);
        
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
        string filepath = path + "/" + filename;
        if (!System.IO.File.Exists(filepath))
        {
            try
            {
                LogStream = System.IO.File.CreateText(filepath);
                LogStream.AutoFlush = true;
                LogStream.Write(msg);
            }
            catch (System.Exception)
            {

            }
        }
        else
        {
            try
            {
                LogStream = System.IO.File.AppendText(filepath);
                LogStream.AutoFlush = true;
                LogStream.Write(msg);
            }
            catch (System.Exception)
            {
                
            }
            
        }

    }

    /// <summary>
    /// Follows the same open-once pattern as WriteLog, but its folder is resolved against the
    /// current working directory rather than the persistent data path.
    /// </summary>
    public static void WriteBundleLog(string msg)
    {
        if (!mbBundle)
        {
            return;
        }
        if (BundleLogStream != null)
        {
            try
            {
                BundleLogStream.Write(msg);
            }
            catch (System.Exception)
            {
            	
            }
            return;
        }
        var time = System.DateTime.Now;
        string filename = "UEBundleLog_" + time.ToString("yyyyMMdd_HHmmss") + ".txt";
        string baselogpa = "BundleLog";
        string path = System.IO.Path.GetFullPath(baselogpa);

        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
        string filepath = path + "/" + filename;
        if (!System.IO.File.Exists(filepath))
        {
            try
            {
                BundleLogStream = System.IO.File.CreateText(filepath);
                BundleLogStream.AutoFlush = true;
                BundleLogStream.Write(msg);
            }
            catch (System.Exception)
            {

            }
        }
        else
        {
            try
            {
                BundleLogStream = System.IO.File.AppendText(filepath);
                BundleLogStream.AutoFlush = true;
                BundleLogStream.Write(msg);
            }
            catch (System.Exception)
            {

            }

        }

    }
	

	
	public static void ClearMsgs()
	{
		for (int i = 0;i < (int)(LoggerFile.LF_RES+1); i++)
		{
			GetLoggerFile((LoggerFile)i).Msg = string.Empty;
		}
	}
	
	/// <summary>
	/// Joins each category's text in enum order, adding a newline after each one.
	/// </summary>
	protected static string GetAllMsgs()
	{
		string strRet = string.Empty;
		for (int i = 0; i < (int)(LoggerFile.LF_RES+1); i++)
		{
			strRet += GetLoggerFile((LoggerFile)i).Msg + "\n";
		}
		return strRet;
	}

    /// <summary>
    /// The stack trace is captured only when Platform.LogStackTrace is set; its outermost frames
    /// are these logging calls.
    /// </summary>
    public static void LogWarning(string warning = "", LoggerFile file = LoggerFile.LF_DEFAULT)
    {
        if (UEPlatform.Platform.LogType == UEPlatform.LOG_TYPE.LOG_INVALID)
            return;

        UELog pLogFile = GetLoggerFile(file);
        pLogFile.SaveFileMsg = UEPlatform.Platform.LogType;
        pLogFile.LogWarning(warning, UEPlatform.Platform.LogStackTrace ? GetStackTrace() : null);
    }
    
	public static void LogError(string error = "", LoggerFile file = LoggerFile.LF_DEFAULT)
	{
        if (UEPlatform.Platform.LogType == UEPlatform.LOG_TYPE.LOG_INVALID)
            return;
		UELog pLogFile = GetLoggerFile(file);
		pLogFile.SaveFileMsg = UEPlatform.Platform.LogType;
		GetLoggerFile(file).LogError(error, UEPlatform.Platform.LogStackTrace ? GetStackTrace() : null);
	}
	 
	/// <summary>
	/// Logs an error prefixed with errTag.
	/// </summary>
	public static void LogErrorInEitorPack(string error = "", LoggerFile file = LoggerFile.LF_DEFAULT)
	{
        if (UEPlatform.Platform.LogType == UEPlatform.LOG_TYPE.LOG_INVALID)
            return;
		UELog pLogFile = GetLoggerFile(file);
		pLogFile.SaveFileMsg = UEPlatform.Platform.LogType;
        GetLoggerFile(file).LogError(UELogMan.errTag + " : " + error, UEPlatform.Platform.LogStackTrace ? GetStackTrace() : null);
	}
	
	public static void LogMsg(string msg = "", LoggerFile file = LoggerFile.LF_DEFAULT)
	{
        if (UEPlatform.Platform.LogType == UEPlatform.LOG_TYPE.LOG_INVALID)
            return;
		UELog pLogFile = GetLoggerFile(file);
		pLogFile.SaveFileMsg = UEPlatform.Platform.LogType;
		GetLoggerFile(file).LogMsg(msg, UEPlatform.Platform.LogStackTrace ? GetStackTrace() : null);

	}
	
	public static void LogException(System.Exception ex = null, LoggerFile file = LoggerFile.LF_DEFAULT)
	{
        if (UEPlatform.Platform.LogType == UEPlatform.LOG_TYPE.LOG_INVALID)
            return;
		UELog pLogFile = GetLoggerFile(file);
		pLogFile.SaveFileMsg = UEPlatform.Platform.LogType;
		GetLoggerFile(file).LogException(ex);
		
	}

	// Code outside namespace BelraVex names the global LoggerFile (declared at the top of this
	// file); its members line up with BelraVex.LoggerFile, so these pass it on by value.
	public static void LogWarning(string warning, global::LoggerFile file)
	{
		LogWarning(warning, (LoggerFile)(int)file);
	}

	public static void LogError(string error, global::LoggerFile file)
	{
		LogError(error, (LoggerFile)(int)file);
	}

	public static void LogMsg(string msg, global::LoggerFile file)
	{
		LogMsg(msg, (LoggerFile)(int)file);
	}

	public static void LogException(System.Exception ex, global::LoggerFile file)
	{
		LogException(ex, (LoggerFile)(int)file);
	}
	
	/// <summary>
	/// Builds one line per frame in the form "Type:Method (at path:line)" and returns null when no
	/// frames are available. Frame 0, this method itself, is skipped. The method text is cut to
	/// start at the method name, so "Void Foo(Int32)" becomes "Foo(Int32)". File paths switch to
	/// forward slashes and are trimmed to begin at "Assets/" when that occurs.
	/// </summary>
	public static string GetStackTrace()
	{
		StackTrace st = new StackTrace(true);		
		StackFrame[] sfs = st.GetFrames();
		
		if (sfs == null)
		{
			return null;
		}

		string stackText = null;
		for(int i = 0;i < sfs.Length; i++)
		{
			if (i == 0)
			{
				continue;
			}
			if (sfs[i] != null)			
			{
				var m = sfs[i].GetMethod();
				
				if (m != null)
				{
					var name = m.ToString();
					if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(m.Name))
					{
						var start = name.IndexOf(m.Name);
						name = name.Substring(start, name.Length - start);
					}
					
					
					var filepath = sfs[i].GetFileName();
					if (!string.IsNullOrEmpty(filepath))
					{
						filepath = filepath.Replace('\\', '/');
                        int i1 = filepath.IndexOf("Assets/");
                        if (i1 >= 0)
                        {
                            filepath = filepath.Substring(i1, filepath.Length - i1);
                        }
                    }
					
					stackText += string.Format("{0}:{1} (at {2}:{3})", m.DeclaringType.FullName, name, filepath, sfs[i].GetFileLineNumber());					
					if (i != sfs.Length - 1)
					{
						stackText += "\n";
					}
				}
			}
		}

		return stackText;
	}
}
}
