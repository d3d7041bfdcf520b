/*
 * Saves and reads a two-string record in a ".bytes" file at the path
 * ResourcesLoadFromLocal.pathForDocumentsFile returns, and deletes a directory under that same
 * path. SaveData writes the version and the size as length-prefixed BinaryWriter strings, and
 * ReadData reads them in the same order and parses both as int, so the two methods must use the
 * same file name. When their file work fails, both return false instead of throwing.
 */
using UnityEngine;
using System.IO;

public class FileIO {

	public FileIO() {
	}

	public static bool SaveData(string file_name, string fileVer, int fileSize) {
		Stream stream = null;
		BinaryWriter writer = null;

        string file_name_with_path = ResourcesLoadFromLocal.pathForDocumentsFile(file_name + ".bytes");

		try {
            // FileMode.Create truncates any existing file, so each save replaces the whole record.
            stream = new FileStream(file_name_with_path, FileMode.Create, FileAccess.ReadWrite);
			writer = new BinaryWriter(stream);
			// A null version is written as an empty string, which ReadData later fails to parse,
			// so that read returns false.
			writer.Write(fileVer ?? string.Empty);
			writer.Write(fileSize.ToString());
			writer.Flush();

			if(stream != null){
				stream.Close();
				stream = null;
			}
		} catch {
			if(stream != null){
				stream.Close();
				stream = null;
			}
			return false;
		} finally {

		}

		return true;
	}

	public static bool ReadData( string file_name, out int fileVer, out int fileSize) {
        string file_name_with_path = ResourcesLoadFromLocal.pathForDocumentsFile(file_name + ".bytes");

		if(!File.Exists(file_name_with_path)) {
			fileVer = 0;
			fileSize = 0;
			return false;
		}
		Stream stream;
		try {
            stream = new FileStream(file_name_with_path, FileMode.Open, FileAccess.Read);
		} catch {
			fileVer = 0;
			fileSize = 0;
			return false;
		}
		try {
			BinaryReader reader = new BinaryReader(stream);
			// Example: SaveData("v", "3", 120) stores "3" and "120", which read back as 3 and 120.
			// A version such as "1.2" fails int.Parse, so the outputs are zeroed and the method
			// returns false.
			fileVer = int.Parse(reader.ReadString());
			fileSize = int.Parse(reader.ReadString());
		} catch {
			if(stream !=null){
				stream.Close();
				stream = null;
			}
			fileVer = 0;
			fileSize = 0;
			return false;
		}

		if(stream != null){
			stream.Close();
			stream = null;
		}

		return true;
	}

    public static void DeletFilesInDirectory(string strDirectoryName)
    {
        string strDirectory = ResourcesLoadFromLocal.pathForDocumentsFile(strDirectoryName);

        DirectoryInfo dir = null;

        try
        {
            dir = new DirectoryInfo(strDirectory);
            // A missing directory is skipped silently. The files are removed first, then
            // Delete(true) removes the directory together with any subdirectories.
            if (dir.Exists)
            {
                FileInfo[] FileInfos = dir.GetFiles();

                foreach (FileInfo FileItem in FileInfos)
                {
                    FileItem.Delete();
                }

                dir.Delete(true);
            }
        }
        catch
        {
            if (dir != null)
                dir.Delete(true);
        }
    }
}
