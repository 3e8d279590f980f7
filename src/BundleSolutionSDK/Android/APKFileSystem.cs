/*
 * Lets the game find, size and stream files stored inside the application package without
 * unpacking them. The constructor cleans up a base path, opens the package at
 * Application.dataPath, and has Utility.GetFileInfosFromAPK fill a map from file name to offset
 * and size. After that, every query is answered from this map.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using BundleSolution;

namespace BundleSolutionSDK.Android
{
	#region EOCD

	class EOCD
	{
		public uint signature;
		public ushort numberOfThisDisk;
		public ushort numberOfTheDiskWithStartCD;
		public ushort numberOfCentralDirectoryRecords;
		public ushort totalNumberOfCentralDirectoryRecords;
		public uint sizeOfCentralDirectory;
		public uint offsetOfCentralDirectory;
		public byte[] comment;

		/// <summary>
		/// Reads fields in ZIP record order from the reader's current position. On a signature
		/// mismatch it returns null, with four bytes already consumed.
		/// </summary>
		public static EOCD Read(BinaryReader reader)
		{
			var eocd = new EOCD();

			if ((eocd.signature = reader.ReadUInt32()) != 0x06054b50) // 0x06054b50 == PK0506
				return null;

			eocd.numberOfThisDisk = reader.ReadUInt16();
			eocd.numberOfTheDiskWithStartCD = reader.ReadUInt16();
			eocd.numberOfCentralDirectoryRecords = reader.ReadUInt16();
			eocd.totalNumberOfCentralDirectoryRecords = reader.ReadUInt16();
			eocd.sizeOfCentralDirectory = reader.ReadUInt32();
			eocd.offsetOfCentralDirectory = reader.ReadUInt32();

			// The comment length is a 16-bit prefix, so a comment runs from 0 to 65535 bytes.
			var length = reader.ReadUInt16();
			eocd.comment = reader.ReadBytes(length);

			return eocd;
		}
	}

	#endregion

	#region Zip64EOCDLocator

	class Zip64EOCDLocator
	{
		public uint signature;
		public uint numberOfDiskWithZip64EOCD;
		public ulong offsetOfZip64EOCD;
		public uint totalNumberOfDisks;

		/// <summary>
		/// Works like EOCD.Read: it returns null on a signature mismatch and otherwise reads the
		/// fixed-size rest of the locator.
		/// </summary>
		public static Zip64EOCDLocator Read(BinaryReader reader)
		{
			var z64eocdl = new Zip64EOCDLocator();

			if ((z64eocdl.signature = reader.ReadUInt32()) != 0x07064b50) // 0x07064b50 == PK0607
				return null;

			z64eocdl.numberOfDiskWithZip64EOCD = reader.ReadUInt32();
			z64eocdl.offsetOfZip64EOCD = reader.ReadUInt64();
			z64eocdl.totalNumberOfDisks = reader.ReadUInt32();

			return z64eocdl;
		}
	}

	#endregion

	#region FileInfo

	/// <summary>
	/// Offset and length, in bytes, of one entry inside the package file.
	/// </summary>
	class FileInfo
	{
		public long start;
		public long size;

		public FileInfo(long start, long size)
		{
			this.start = start;
			this.size = size;
		}
	}

	#endregion

	public class APKFileSystem
	{
		#region Fields

		Dictionary<string, FileInfo> fileInfos_;

		#endregion

		public APKFileSystem(string basePath = "")
		{
			// Uses forward slashes, drops a leading slash and adds a trailing one unless the path
			// is empty, so "\assets\bin" becomes "assets/bin/".
			basePath = basePath.Replace('\\', '/');

			if (basePath.StartsWith("/"))
				basePath = basePath.Remove(0, 1);

			if (basePath.Length > 0 && !basePath.EndsWith("/"))
				basePath += "/";

			// Lookups ignore case, so names that differ only by case share one key.
			fileInfos_ = new Dictionary<string, FileInfo>(StringComparer.OrdinalIgnoreCase);

			var sr = OpenAPK();
			Utility.GetFileInfosFromAPK(sr, basePath, fileInfos_);
			sr.Close();
		}

		public bool Exists(string filename)
		{
			return fileInfos_.ContainsKey(filename);
		}

		public string[] GetFiles()
		{
			return fileInfos_.Keys.ToArray();
		}

		public long GetLength(string filename)
		{
			FileInfo fileInfo;

			if (!fileInfos_.TryGetValue(filename, out fileInfo))
				throw new FileNotFoundException(filename);

			return fileInfo.size;
		}

		public Stream OpenRead(string filename)
		{
			FileInfo fileInfo;

			if (!fileInfos_.TryGetValue(filename, out fileInfo))
				throw new FileNotFoundException(filename);

			// Each call opens a fresh read-only handle that allows shared reads, so several
			// streams can be open at once; the handle goes to the returned stream and is not
			// closed here.
			var fs = OpenAPK();
			return new SubReadStream(fs, fileInfo.start, fileInfo.size);
		}

		FileStream OpenAPK()
		{
			return File.Open(Application.dataPath, FileMode.Open, FileAccess.Read, FileShare.Read);
		}
	}
}
