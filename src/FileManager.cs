/*
 * Saves a string payload to a binary file under the app's persistent data folder. The payload is
 * prefixed with a magic number and a version, joined by "#", hashed with SHA-1 and encrypted with
 * AES-CBC. Write first writes a temporary file. It then copies the current main file to a backup
 * and copies the temporary file over the main file. Read tries the main file, then the temporary
 * file, then the backup, and restores the main file from whichever fallback succeeds. ReadInternal
 * checks lengths, the hash and the magic number, and deletes any file that fails a check.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class FileManager
{
	/// <summary>
	/// 結果 コード.
	/// ファイル読み込みに失敗した時に値が入る
	/// </summary>
	public enum CODE
	{
		FAILED = -1,//失敗
		EMPTY,//空
		SUCCESS,//成功
	}

	/// <summary>
	/// ファイルの種類.
	/// ファイル名の末尾に自動付与される
	/// </summary>
	public enum TYPE
	{
		NORMAL,
		TEMPORARY,
		BACKUP,
	}

	/// <summary>
	/// Positions of the three fields after splitting on "#"; MAX (3) is the split count, so any "#"
	/// inside the JSON part stays in the last element.
	/// </summary>
	public enum INDEX
	{
		MAGIC_NUMBER,
		VERSION,
		JSON,
		MAX,
	}

	/// <summary>
	/// 読み込みの結果.
	/// </summary>
	public class Result
	{
		public CODE		code		= CODE.FAILED;
		public TYPE		type;
		public DateTime	lastUpdateTime;
		public string[]	value;
	}

	private int magicNumber;
	private string aesIV;
	private string aesKey;
	private string storagePath;
	private AesManaged aes;
	private SHA1CryptoServiceProvider sha1;
	private static string[] SEPARATOR = { "#" };

	/// <summary>
	/// Both strings are UTF-8 encoded and, with 128-bit block and key sizes, must each encode to
	/// exactly 16 bytes for the IV and Key assignments to be accepted.
	/// </summary>
	public FileManager (int magicNumber = 1, string aesIV = "0000000000000000", string aesKey = "0000000000000000")
	{
		this.magicNumber = magicNumber;
		storagePath = Application.persistentDataPath;
		
		aes = new AesManaged ();
		aes.BlockSize = 128;
		aes.KeySize = 128;
		aes.IV = Encoding.UTF8.GetBytes (aesIV);
		aes.Key = Encoding.UTF8.GetBytes (aesKey);
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		sha1 = new SHA1CryptoServiceProvider ();
	}

	public void Write (string fileName, int version, string buffer)
	{
		//フォルダが存在していなかったら作成
		if (Directory.Exists (storagePath) == false) {
			Directory.CreateDirectory (storagePath);
		}
		
		string completePath = storagePath + "/" + fileName;
		// The type name is appended with no separator, e.g. "save" becomes "saveTEMPORARY"; Read
		// and ReadInternal build the same names.
		string temporaryPath = completePath + TYPE.TEMPORARY.ToString ();
		// For magic number 1, version 3 and payload "{...}" the stored plaintext is "1#3#{...}".
		buffer = magicNumber.ToString () + SEPARATOR [0] + version.ToString () + SEPARATOR [0] + buffer;
		
		#region -保存用情報の準備-

		byte[] rawData = Encoding.ASCII.GetBytes (buffer);
		// The hash is taken over the plaintext, and ReadInternal compares it after decrypting.
		byte[] hash = sha1.ComputeHash (rawData);
		ICryptoTransform encryptor = aes.CreateEncryptor ();
		byte[] encryptedData = encryptor.TransformFinalBlock (rawData, 0, rawData.Length);
		Stream fs = File.OpenWrite (temporaryPath);
		BinaryWriter bw = new BinaryWriter (fs);
		// On-disk layout: int32 hash length, hash bytes, int32 ciphertext length, ciphertext;
		// ReadInternal reads the fields in this order.
		bw.Write (hash.Length);
		bw.Write (hash);
		bw.Write (encryptedData.Length);
		bw.Write (encryptedData);
		fs.Close ();
		
		#endregion
		
		// The previous main file is kept as the backup, so Read can still recover the last good
		// save if the new main file is damaged.
		if (File.Exists (completePath)) {
			
			string backupPath = completePath + TYPE.BACKUP.ToString ();
			File.Copy (completePath, backupPath, true);
			File.Copy (temporaryPath, completePath, true);
		} else {
			File.Copy (temporaryPath, completePath, true);
		}
		
		File.Delete (temporaryPath);
	}

	public Result Read (string fileName)
	{
		string path = storagePath + "/" + fileName;
		Result result = ReadInternal (path, TYPE.NORMAL);
		
		// Fallback order is main, temporary, backup; a missing or rejected file moves on to the
		// next one.
		if (result.code != CODE.SUCCESS) {
			result = ReadInternal (path, TYPE.TEMPORARY);
			
			if (result.code != CODE.SUCCESS) {
				result = ReadInternal (path, TYPE.BACKUP);
				
				if (result.code == CODE.SUCCESS) {
					// Restores the main file from the backup so the next Read succeeds on the
					// first try.
					File.Copy (path + TYPE.BACKUP.ToString (), path, true);
				}
			} else {
				File.Copy (path + TYPE.TEMPORARY.ToString (), path, true);
			}
		}
		
		return result;
	}

	private Result ReadInternal (string path, TYPE type = TYPE.NORMAL)
	{
		
		Result result = new Result ();
		result.type = type;
		
		if (type != TYPE.NORMAL) {
			path += type.ToString ();
		}
		
		// EMPTY is returned only for a missing file; every other failure leaves the code as
		// FAILED.
		if (File.Exists (path) == false) {
			result.code = CODE.EMPTY;
			return result;
		}
		FileStream fs = File.OpenRead (path);
		
		try {
			FileInfo fi = new FileInfo (path);
			BinaryReader br = new BinaryReader (fs);
			int hashSize = br.ReadInt32 ();

			// Rejects a length prefix larger than the whole file before reading; a negative prefix
			// makes ReadBytes throw, which the catch below handles.
			if (hashSize > fi.Length) {
				Remove (fs);
				return result;
			}
			
			byte[] hash = br.ReadBytes (hashSize);

			// Fewer bytes than announced means the file was cut short.
			if (hash.Length != hashSize) {
				Remove (fs);
				return result;
			}
			
			int encryptSize = br.ReadInt32 ();

			if (encryptSize > fi.Length) {
				Remove (fs);
				return result;
			}
			
			byte[] encryptedData = br.ReadBytes (encryptSize);

			if (encryptedData.Length != encryptSize) {
				Remove (fs);
				return result;
			}
			
			// Decrypting with the wrong key or damaged data usually fails on PKCS7 padding and
			// lands in the catch.
			ICryptoTransform decryptor = aes.CreateDecryptor ();
			byte[] rawData = decryptor.TransformFinalBlock (encryptedData, 0, encryptedData.Length);
			byte[] correctHash = sha1.ComputeHash (rawData);

			if (Convert.ToBase64String (correctHash) != Convert.ToBase64String (hash)) {
				Remove (fs);
				return result;
			}
			
			string buffer = Encoding.ASCII.GetString (rawData);
			string[] value = buffer.Split (SEPARATOR, (int)INDEX.MAX, StringSplitOptions.None);
			
			// Only the magic number is checked; the version is passed back to the caller in
			// value[VERSION].
			if (value [(int)INDEX.MAGIC_NUMBER] != magicNumber.ToString ()) {
				Remove (fs);
				return result;
			}
			
			fs.Close ();
			result.code = CODE.SUCCESS;
			result.value = value;
			result.lastUpdateTime = fi.LastWriteTime;
			return result;
		} catch {
			if (fs != null) {
				Remove (fs);
			}
			return result;
		}
	}

	/// <summary>
	/// Closes the stream first so the file is no longer held open when it is deleted.
	/// </summary>
	private void Remove (FileStream stream)
	{
		string path = stream.Name;
		stream.Close ();
		File.Delete (path);
	}
}
