/*
 * Describes one debug console command by name and description, bound either to a handler delegate
 * or to a numeric id (default -1) and argument count.
 */
using UnityEngine;
using System;

public class ConsoleCommand
{
	public String cmdName;
	public string description;
	public int idCmd;
	public int argNum;
	public UEDebugCmd.ConsoleCmdHandler handler;

	public ConsoleCommand(string cmd, string desc, UEDebugCmd.ConsoleCmdHandler hand)
	{
		cmdName = cmd;
		description = desc;
		handler = hand;
	}

	public ConsoleCommand(string cmd, string desc, int id = -1, int argnum = 0)
	{
		cmdName = cmd;
		description = desc;
		idCmd = id;
		argNum = argnum;
	}
}
