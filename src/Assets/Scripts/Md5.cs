/*
 * Returns the MD5 hash of a value's UTF-8 bytes as a lowercase hexadecimal string, built with
 * late-bound calls. Each hash byte is converted to hexadecimal, padded to two characters and
 * appended in order.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Md5 : UnityEngine.MonoBehaviour
{
	public Md5()
	{
	}

	public static string Md5Sum(object strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		object bytes = UnityRuntimeServices.Invoke(ue, "GetBytes", new object[] { strToEncrypt }, typeof(UnityEngine.MonoBehaviour));
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		object hashBytes = UnityRuntimeServices.Invoke(md5, "ComputeHash", new object[] { bytes }, typeof(UnityEngine.MonoBehaviour));
		string hashString = string.Empty;
		// Loops over the hash bytes. MD5 gives 16 bytes, so 32 characters result.
		for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(hashBytes, "Length"))); i++)
		{
			// Convert.ToString(b, 16) gives lowercase hex without leading zeros, so byte 10
			// becomes "a" and then "0a" after padding.
			object tf = RuntimeServices.InvokeBinaryOperator("op_Addition", hashString, UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(typeof(Convert), "ToString", new object[] { RuntimeServices.GetSlice(hashBytes, string.Empty, new object[] { i }), 16 }, typeof(UnityEngine.MonoBehaviour)), "PadLeft", new object[] { 2, '0' }, typeof(UnityEngine.MonoBehaviour)));
			if (!(tf is string))
			{
				tf = RuntimeServices.Coerce(tf, typeof(string));
			}
			hashString = (string)tf;
		}
		// The 16-byte hash already gives 32 characters, so this padding changes only a shorter
		// string.
		return hashString.PadLeft(32, '0');
	}

	public virtual void Main()
	{
	}
}
