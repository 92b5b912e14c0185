/*
 * Pairs a text string with an Info, Warning or Error severity in a plain struct.
 */
using UnityEngine;


namespace InControl
{
	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}
	
	
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}
}
