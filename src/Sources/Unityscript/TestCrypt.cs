/*
 * XORs each character of a string with the key repeated over its length, then runs the same
 * operation again, showing that applying it twice restores the original.
 */
using System;
using UnityEngine;

[Serializable]
public class TestCrypt : MonoBehaviour
{
	public string k;

	public string original;

	public string encrypted;

	public string decrypted;

	public TestCrypt()
	{
		k = "lalala.";
		original = "Text to be encrypted.";
		encrypted = string.Empty;
		decrypted = string.Empty;
	}

	public virtual void Start()
	{
		encrypted = Encrypt(original, k);
		decrypted = Decrypt(encrypted, k);
	}

	public virtual string Encrypt(string _orig, string _k)
	{
		string text = string.Empty;
		for (int i = 0; i < _orig.Length; i++)
		{
			// Character i uses key character i modulo key length, so a 7-character key repeats at
			// index 7.
			text += new string((char)(_orig[i] ^ _k[i % _k.Length]), 1);
		}
		return text;
	}

	public virtual string Decrypt(string _enc, string _k)
	{
		string text = string.Empty;
		for (int i = 0; i < _enc.Length; i++)
		{
			// Identical to Encrypt, since XOR with the same key value undoes itself.
			text += new string((char)(_enc[i] ^ _k[i % _k.Length]), 1);
		}
		return text;
	}
}
