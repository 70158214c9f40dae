/*
 * Turns strings into a reversible scrambled form through static methods. Crypt multiplies each
 * character code by 126 and by its 1-based position, then EpicCrypt divides the 126 back out,
 * leaving characters whose code is original × position. EpicDecrypt multiplies by 126 again and
 * hands the numbers to Decrypt, which divides by 126 and by the position. Intermediate results
 * pass through shared static fields, so calls must not overlap.
 */
using UnityEngine;
using System;

public class NCryptor : MonoBehaviour {

	// Cryption Keys 
	private const int key1 = 6;
	/// <summary>
	/// Only the product key1 × key2 × key3 = 126 matters, since every method multiplies or divides
	/// by all three.
	/// </summary>
	private const int key2 = 7;
	private const int key3 = 3;


	private string text2crypt;

	private static string encryptedText;
	private static string decryptedText;

	/// <summary>
	/// Position counter for Crypt and Decrypt; each resets it to 1 when done, so the next call
	/// starts again at the first character.
	/// </summary>
	private static int nIterator = 1;





	public static string Crypt (string _text2crypt) {

		CleanVars ();

		char[] charArray = _text2crypt.ToCharArray();

		for (int i = 0; i < charArray.Length; i++) {
			// Example: 'A' (65) at position 2 becomes 65 × 126 × 2 = 16380 followed by a space;
			// the final space leaves an empty last item after Split.
			encryptedText = encryptedText + ((charArray[i] * key1 * key2 * key3 * nIterator).ToString() + ' ');
			nIterator++;
		}

		nIterator = 1;

		encryptedText = EpicCrypt (encryptedText);

		return(encryptedText);
	}

	public static string Decrypt (string _text2decrypt) {

		decryptedText = null;

		string[] allNumbers = _text2decrypt.Split (' ');

		for (int i = 0; i < allNumbers.Length; i++) {
			try {
				// Example: 16380 / 126 / 2 = 65, which is 'A' again. A failed item leaves
				// nIterator unchanged, so the later positions stay aligned.
				decryptedText = decryptedText + ((char)(Convert.ToInt32(allNumbers[i]) / key1 / key2 / key3 / nIterator)).ToString();
				nIterator ++;
			}
			catch {
			}
			
		}
		
		nIterator = 1;

		return(decryptedText);
	}




	/// <summary>
	/// Relies on decryptedText being null beforehand, which Crypt ensures through CleanVars. The
	/// empty item after the trailing space fails Convert.ToInt32 and is skipped by the catch.
	/// Continuing the example, 16380 / 126 = 130, so the output character has code 130.
	/// </summary>
	public static string EpicCrypt (string _text2crypt) {
		
		string[] allNumbers = _text2crypt.Split (' ');

		
		for (int i = 0; i < allNumbers.Length; i++) {
			try {
				// The round trip holds only while character code × position stays below 65536, the
				// range of char.
				decryptedText = decryptedText + ((char)(Convert.ToInt32(allNumbers[i]) / key1 / key2 / key3)).ToString();
			}
			catch {
			}
		}
		
		return(decryptedText);
	}







	public static string EpicDecrypt (string _text2decrypt) {
		
		decryptedText = null;
		
		char[] charArray = _text2decrypt.ToCharArray();
		
		for (int i = 0; i < charArray.Length; i++) {
			try {
				// Example: the character with code 130 becomes "16380 ", which rebuilds the
				// space-separated numbers that Decrypt expects.
				decryptedText = decryptedText + ((charArray[i] * key1 * key2 * key3).ToString() + ' ');
			}
			catch {
			}
		}

		decryptedText = Decrypt (decryptedText);






		return(decryptedText);
	}




	private static void CleanVars () {
		encryptedText = null;
		decryptedText = null;
		nIterator = 1;
	}
}
