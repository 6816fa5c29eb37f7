// Stand-in for IWshRuntimeLibrary, the COM interop of the Windows Script Host, which does
// not exist outside Windows. CreateShortcut and Save write a Windows shell link (.lnk)
// file: header, LinkInfo with the target as local base path, and the string data.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
	public interface WshShell
	{
		object CreateShortcut(string PathLink);
	}

	public interface IWshShortcut
	{
		string TargetPath { get; set; }
		string Arguments { get; set; }
		string WorkingDirectory { get; set; }
		int WindowStyle { get; set; }
		string Description { get; set; }
		string IconLocation { get; set; }
		void Save();
	}

	public class WshShellClass : WshShell
	{
		public object CreateShortcut(string PathLink)
		{
			return new WshShortcut(PathLink);
		}
	}

	class WshShortcut : IWshShortcut
	{
		// LinkFlags: HasLinkInfo, HasName, HasWorkingDir, HasArguments, HasIconLocation, IsUnicode
		const int LINK_FLAGS = 0x02 | 0x04 | 0x10 | 0x20 | 0x40 | 0x80;
		static readonly Guid CLSID_ShellLink = new Guid("00021401-0000-0000-C000-000000000046");
		string path;

		public WshShortcut(string PathLink)
		{
			path = PathLink;
			TargetPath = Arguments = WorkingDirectory = Description = IconLocation = "";
			WindowStyle = 1;
		}

		public string TargetPath { get; set; }
		public string Arguments { get; set; }
		public string WorkingDirectory { get; set; }
		public int WindowStyle { get; set; }
		public string Description { get; set; }
		public string IconLocation { get; set; }

		public void Save()
		{
			// "file,index" gives the icon file and its index
			string iconFile = IconLocation;
			int iconIndex = 0;
			int comma = IconLocation.LastIndexOf(',');
			if (comma >= 0 && int.TryParse(IconLocation.Substring(comma + 1), out iconIndex))
			{
				iconFile = IconLocation.Substring(0, comma);
			}

			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				long now = DateTime.Now.ToFileTime();
				w.Write(0x4C);
				w.Write(CLSID_ShellLink.ToByteArray());
				w.Write(LINK_FLAGS);
				w.Write(0x20);			// FILE_ATTRIBUTE_ARCHIVE
				w.Write(now);
				w.Write(now);
				w.Write(now);
				w.Write(File.Exists(TargetPath) ? (int)new FileInfo(TargetPath).Length : 0);
				w.Write(iconIndex);
				w.Write(WindowStyle);
				w.Write((short)0);		// HotKey
				w.Write((short)0);
				w.Write(0);
				w.Write(0);

				// LinkInfo: header, VolumeID (fixed drive, empty label), LocalBasePath, CommonPathSuffix
				byte[] basePath = Encoding.Default.GetBytes(TargetPath + "\0");
				const int headerSize = 0x1C, volumeSize = 0x11;
				w.Write(headerSize + volumeSize + basePath.Length + 1);
				w.Write(headerSize);
				w.Write(1);				// VolumeIDAndLocalBasePath
				w.Write(headerSize);
				w.Write(headerSize + volumeSize);
				w.Write(0);
				w.Write(headerSize + volumeSize + basePath.Length);
				w.Write(volumeSize);
				w.Write(3);				// DRIVE_FIXED
				w.Write(0);
				w.Write(0x10);
				w.Write((byte)0);
				w.Write(basePath);
				w.Write((byte)0);

				foreach (string s in new string[] { Description, WorkingDirectory, Arguments, iconFile })
				{
					w.Write((short)s.Length);
					w.Write(Encoding.Unicode.GetBytes(s));
				}
				w.Write(0);				// TerminalBlock
			}
		}
	}
}
