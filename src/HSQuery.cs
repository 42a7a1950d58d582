/*
 * Starts an external program with no window and with redirected streams. Through shell, it waits
 * for that program and returns its whole standard output as one string.
 */
using System;
using System.Diagnostics;
using UnityEngine;

[Serializable]
public class HSQuery : MonoBehaviour
{
	public static Process shellp(string filename, string arguments)
	{
		Process process = new Process();
		process.StartInfo.Arguments = arguments;
		process.StartInfo.CreateNoWindow = true;
		// Redirecting the streams requires UseShellExecute to be off; the caller of shellp
		// receives the running process.
		process.StartInfo.UseShellExecute = false;
		process.StartInfo.RedirectStandardOutput = true;
		process.StartInfo.RedirectStandardInput = true;
		process.StartInfo.RedirectStandardError = true;
		process.StartInfo.FileName = filename;
		process.Start();
		return process;
	}

	public static string shell(string filename, string arguments)
	{
		Process process = shellp(filename, arguments);
		// Output is read to the end before waiting, so a full output pipe cannot stall the child
		// before it exits.
		string text = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return text;
	}

	public virtual void Main()
	{
	}
}
