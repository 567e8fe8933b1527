/*
 * Starts external processes with hidden windows and redirected standard streams, either returning
 * the running process or running it to completion and returning its output.
 */
using UnityEngine;
using System.Diagnostics;

[System.Serializable]
public class Shell : MonoBehaviour {

    public static Process shellp(string filename, string arguments) {

        Process p = new Process(); p.StartInfo.Arguments = arguments;
        p.StartInfo.CreateNoWindow = true; p.StartInfo.UseShellExecute = false;
        p.StartInfo.RedirectStandardOutput = true; p.StartInfo.RedirectStandardInput = true;
        p.StartInfo.RedirectStandardError = true; p.StartInfo.FileName = filename;
        p.Start();

        return p;
    }
    public static string shell(string filename, string arguments) {

        Process tempProc = shellp(filename, arguments);
        // Closing input ends the child's input, and async error reading drains stderr so a full
        // buffer cannot stall it.
        tempProc.StandardInput.Close(); tempProc.BeginErrorReadLine();

        // Output is read to the end before waiting, so the child is not blocked on a full output
        // pipe.
        string r = tempProc.StandardOutput.ReadToEnd();

        tempProc.WaitForExit(); tempProc.Close();

        return r;
    }
}
