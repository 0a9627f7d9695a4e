using UnityEngine;
using System.IO;
using System.Collections.Generic;


/*
 log levels:
NONE = do not log
CRITICAL_ERROR = information that indicates a fatal problem with the game that should be reported even in a release build
RELEASE = information that is necesary for a release build
DEFAULT = development information that is useful but not of a critical nature
DEBUG = low level debug information
*/
public class LogMgr {
	public enum LogLevel {
		NONE, 
		CRITICAL_ERROR,
		RELEASE,
		DEFAULT,
		DEBUG
	}
	
	private static Dictionary<string, LogLevel> dictLogLevel = new Dictionary<string, LogLevel>();
	private static FileStream stream;
	private static StreamWriter writer;
	
	public static bool enableLogging = false;
	
	public static bool enableLogToConsole = false;
	
	/// <summary>
	/// Both overloads exit at once while logging is off, so no file is created and CRITICAL_ERROR
	/// does not pause the editor.
	/// </summary>
	public static void log( string subject, string msg ) {
		if( !enableLogging ) return;
		
		log( LogLevel.DEFAULT, subject, msg );
	}
	
	public static void log( LogLevel logLevel, string subject, string msg ) {
		if( !enableLogging ) return;
		if( stream == null ) {
			// The log file is opened on first use and truncated each session, then kept open with
			// auto-flush so lines survive a crash.
			createLog( Application.temporaryCachePath + "/game.log" );
		}
		
		// Lower enum values mean more important, so a message is written when its level is at or
		// above the subject's threshold; a subject first seen defaults to DEFAULT.
		if( logLevel <= getLogLevel( subject ) ) {
			writeLine( subject, msg );
		}
		
		if( logLevel == LogLevel.CRITICAL_ERROR ) {
			// Pauses the editor on a critical error even when the subject's level filtered out the
			// line.
			Debug.Break();
		}
	}
	
	public static void setLogLevel( string subject, LogLevel logLevel ) {
		if( !enableLogging ) return;
		
		// Registers the subject with the default first; the next line then overwrites it.
		getLogLevel( subject );
		dictLogLevel[subject] = logLevel;
	}
	
	protected static LogLevel getLogLevel( string subject ) {
		if( !enableLogging ) return LogLevel.NONE;
		
		LogLevel logLevel;
		if( !dictLogLevel.TryGetValue( subject, out logLevel ) ) {			
			logLevel = LogLevel.DEFAULT;
			dictLogLevel.Add( subject, logLevel );
		}
		return logLevel;
	}
	
	protected static void createLog( string filePath ) {
		Debug.Log( "creating log file: " + filePath );
		stream = new FileStream( filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite );
		writer = new StreamWriter( stream );
		writer.AutoFlush = true;
	}
	
	protected static void writeLine( string subject, string line ) {
		writer.WriteLine( "[" + subject + "] " + line );
		if( enableLogToConsole ) Debug.Log( "[" + subject + "] " + line );
	}
}
