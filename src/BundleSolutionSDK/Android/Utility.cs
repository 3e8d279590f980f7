using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace BundleSolutionSDK.Android
{
	internal static class Utility
	{
		/// <summary>
		/// Indexes the zip's entries under basePath by their name after basePath: where the entry's
		/// data starts and its size. Only stored entries can be read raw from there.
		/// </summary>
		public static void GetFileInfosFromAPK(Stream apk, string basePath, Dictionary<string, FileInfo> fileInfos)
		{
			var reader = new BinaryReader(apk);

			// The end record is followed by a comment of unknown length, so it is searched backwards.
			EOCD eocd;
			long pos = apk.Length - 22;
			while (true)
			{
				apk.Position = pos;
				if ((eocd = EOCD.Read(reader)) != null)
					break;
				pos--;
			}

			long count = eocd.totalNumberOfCentralDirectoryRecords;
			long offset = eocd.offsetOfCentralDirectory;
			// A Zip64 locator sits just before the end record; its Zip64 end record holds the entry
			// count at +32 and the directory's offset at +48.
			Zip64EOCDLocator locator = null;
			if (pos >= 20)
			{
				apk.Position = pos - 20;
				locator = Zip64EOCDLocator.Read(reader);
			}
			if (locator != null)
			{
				apk.Position = (long)locator.offsetOfZip64EOCD + 32;
				count = reader.ReadInt64();
				apk.Position += 8;
				offset = reader.ReadInt64();
			}

			for (long i = 0; i < count; i++)
			{
				// Central directory entry: uncompressed size at +24, then the name, extra and comment
				// lengths, the local header's offset at +42 and the name at +46.
				apk.Position = offset + 24;
				long size = reader.ReadUInt32();
				int nameLength = reader.ReadUInt16();
				int extraLength = reader.ReadUInt16();
				int commentLength = reader.ReadUInt16();
				apk.Position += 8;
				long local = reader.ReadUInt32();
				string name = Encoding.UTF8.GetString(reader.ReadBytes(nameLength));
				offset += 46 + nameLength + extraLength + commentLength;

				if (!name.StartsWith(basePath, StringComparison.Ordinal) || name.EndsWith("/"))
					continue;

				// The local header's own name and extra lengths (at +26) fix where the data starts;
				// its extra field may differ from the central one (alignment padding).
				apk.Position = local + 26;
				long start = local + 30 + reader.ReadUInt16() + reader.ReadUInt16();
				fileInfos[name.Substring(basePath.Length)] = new FileInfo(start, size);
			}
		}
	}
}
