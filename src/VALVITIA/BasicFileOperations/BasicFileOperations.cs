using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

namespace VALVITIA.BasicFileOperations
{
    /// <summary>
    /// Static helpers for paths, files and common dialogs; IndexOfAll is an extension method on
    /// string.
    /// </summary>
    public static class BasicFileOperations
    {
        /// <summary>
        /// Get file name with a three letter extension from a full path
        /// </summary>
        /// <returns></returns>
        public static string GetFileName(string fileSource)
        {
            string stRetString = "";
            // An empty path returns an empty string without reaching Substring.
            if (fileSource != "")
            {
                // The length runs from the last backslash to three characters past the last dot,
                // so "C:\a\song.mp3" gives start 5 and length 9 - 4 + 3 = 8, which is "song.mp3".
                // Longer extensions are cut to three letters.
                stRetString = fileSource.Substring(fileSource.LastIndexOf("\\") + 1, ((fileSource.LastIndexOf(".") - fileSource.LastIndexOf("\\")) + 3));
            }
            return stRetString;
        }//Method Ends


        /// <summary>
        /// Get file name from the last backslash of a full path
        /// </summary>
        /// <returns></returns>
        public static string GetWholeFileName(string FileSource)
        {
            // The result keeps the leading backslash, so "C:\a\song.mp3" gives "\song.mp3".
            return FileSource.Substring(FileSource.LastIndexOf("\\"), FileSource.Length - FileSource.LastIndexOf("\\"));
        }//Method Ends


        /// <summary>
        /// Method to Check Dir is their or not or Create.
        /// </summary>
        /// <param name="fullDirectoryName">Full Name of Directory</param>
        public static void CreateDirectory(string fullDirectoryName)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(fullDirectoryName);
            string dirName = dirInfo.Name;
            // Only a missing folder is created; an existing one is left as it is.
            if (!Directory.Exists(fullDirectoryName))
            {
                // Only the last segment is cleaned, because validateFileName also removes
                // backslashes and would flatten the parent path. Directory.CreateDirectory also
                // creates any missing parents.
                fullDirectoryName = dirInfo.Parent.FullName + @"\" + validateFileName(dirName);
                Directory.CreateDirectory(fullDirectoryName);
            }
        }//Method Ends


        /// <summary>
        /// Create file with specified full path name
        /// </summary>
        /// <param name="fullFileName"></param>
        public static void CreateFile(string fullFileName)
        {
            FileInfo fileInfo = new FileInfo(fullFileName);
            string fileName = fileInfo.Name;
            // The path must contain a backslash. The folder is made first so the file can be
            // created inside it.
            CreateDirectory(fullFileName.Substring(0, fullFileName.LastIndexOf("\\")));
            if (!File.Exists(fullFileName))
            {
                fullFileName = fileInfo.DirectoryName + @"\" + validateFileName(fileName);
                // An existing file is never opened here, so its content is kept. A new file is
                // created empty and closed at once.
                FileStream fStream = new FileStream(fullFileName, FileMode.Create, FileAccess.ReadWrite);
                fStream.Close();
            }
        }//Method Ends


        /// <summary>
        /// Method To select a file and Save it as opening standerd windows Save closeFile dilogue.
        /// </summary>
        /// <param name="defaultExt">Default Extention</param>
        /// <param name="fileFilter">Form Of All File Dilogue</param>
        /// <param name="title">Title of save closeFile Dialog</param>
        /// <param name="createFilePrompt">Create a file if not exist</param>
        /// <param name="overwritePrompt">Overwrite a file</param>
        /// <returns></returns>
        public static string saveFileAs(string defaultExt, string fileFilter = "All files|*.*", string title = "Save File As", bool createFilePrompt = false, bool overwritePrompt = false)
        {
            // Returns the chosen path, or null when the user cancels. With AddExtension set,
            // defaultExt is appended when the typed name has no extension.
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.AddExtension = true;
            saveFile.CreatePrompt = createFilePrompt;
            saveFile.OverwritePrompt = overwritePrompt;
            saveFile.DefaultExt = defaultExt;
            saveFile.Title = title;
            saveFile.Filter = fileFilter;
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                return saveFile.FileName;
            }
            else return null;
        }//Method Ends


        /// <summary>
        /// Method to Return number of word in a sentence.
        /// </summary>
        /// <param name="s">String to get number of word</param>
        /// <returns>Returns number Of words</returns>
        public static int CountNumberOfWords(string s)
        {
            // The count is the number of spaces plus one. An empty string gives 1, "a b c" gives
            // 3, and two spaces in a row count as two breaks.
            int iCount = 1;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == ' ')
                {
                    iCount++;
                }
            }
            return iCount;
        }//Method Ends


        /// <summary>
        /// Method Find all index of given word in a string
        /// </summary>
        /// <param name="str"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static List<int> IndexOfAll(this string str, string value)
        {
            // Each match is cut out and the four-character marker "-++-" is put in its place, so
            // the next IndexOf finds a later match. Each marker moves the rest of the text by
            // 4 - value.Length, which nCount takes off the index. The search goes on from nFrom,
            // just past the last marker, so a value such as "-" is not found in the marker. For
            // "a,b,c" and "," the result is [1, 3]; for "x--y--z" and "--" it is [1, 4]; an empty
            // value gives no index.
            List<int> lstIndexes = new List<int>();
            int nCount = 0;
            int nFrom = 0;
            while (true)
            {
                int nFound = value == "" ? -1 : str.IndexOf(value, nFrom, StringComparison.Ordinal);
                if (nFound != -1)
                {
                    int nIndex = nFound - nCount;
                    lstIndexes.Add(nIndex);
                    str = str.Remove(nFound, value.Length);
                    str = str.Insert(nFound, "-++-");
                    nCount += 4 - value.Length;
                    nFrom = nFound + 4;
                }
                else
                    break;
            }
            lstIndexes.TrimExcess();
            return lstIndexes;
        }//Method Ends


        /// <summary>
        /// Method to write a string to file
        /// </summary>
        /// <param name="path">File Path</param>
        /// <param name="data">String</param>
        /// <param name="append">Append or Overwrite</param>
        public static void writeToFile(string path, string data, bool append)
        {
            // Every exception reaches the caller, so a failed write is never taken for a written
            // one.
            try
            {
                // The file is created first because FileMode.Truncate throws on a missing file.
                CreateFile(path);
                FileStream fStream;
                if (append)
                {
                    fStream = new FileStream(path, FileMode.Append, FileAccess.Write);
                }
                else
                {
                    // Truncate empties the file before writing, so passing append as false
                    // replaces the whole content.
                    fStream = new FileStream(path, FileMode.Truncate, FileAccess.ReadWrite);
                }
                StreamWriter sw = new StreamWriter(fStream);
                sw.Write(data);
                sw.Close();
                fStream.Close();
            }
            catch { throw; }
        }//Method Ends


        /// <summary>
        /// Remove invalid characters from a givin file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string validateFileName(string fileName)
        {
            // These eight characters are deleted, not replaced, so "a:b?c" becomes "abc".
            string invalidCharacters = @"\/:?|""<>";
            foreach (char c in invalidCharacters)
            {
                fileName = fileName.Replace(c.ToString(), "");
            }
            return fileName;
        }


        /// <summary>
        /// Method to read from a file.
        /// </summary>
        /// <param name="path">File Path</param>
        /// <returns>string</returns>
        public static string readFromFile(string path)
        {
            string strRetString = "";

            try
            {
                // The file is opened for reading only, so a read-only file, or one that is open
                // elsewhere for reading, is still read. Every exception reaches the caller.
                FileStream fStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fStream);
                strRetString = sr.ReadToEnd();
                sr.Close();
                fStream.Close();
            }
            catch (FileNotFoundException fEx)
            {
                throw fEx;
            }
            catch (System.IO.FileLoadException Lex)
            {
                throw Lex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return strRetString;
        }//Method Ends


        /// <summary>
        /// Method to selectFileUsingFileDialog a using a Dilog And return its name.
        /// </summary>
        /// <param name="fileFilter">File type</param>
        /// <returns>Seected File Name</returns>
        public static string selectFileUsingFileDialog(string dialogTitle, string fileFilter)
        {
            string sretString = "";
            OpenFileDialog of = new OpenFileDialog();

            // An empty filter or title leaves the dialog's default in place. Returns null when the
            // user cancels.
            if (fileFilter != string.Empty)
            {
                of.Filter = fileFilter;
            }

            if (dialogTitle != string.Empty)
            {
                of.Title = dialogTitle;
            }

            if (of.ShowDialog() != DialogResult.OK)
                return null;
            else
            {
                sretString = of.FileName;
                return sretString;
            }
        }


        /// <summary>
        /// Method to find and selectFileUsingFileDialog a folder without checking its ileFilter.
        /// </summary>
        /// <returns></returns>
        public static string selectFolderUsingFolderDialog(string Currentpath)
        {
            string strRetString = null;
            FolderBrowserDialog fbdObj = new FolderBrowserDialog();
            // The start folder is used only if it exists. Returns null when the user cancels.
            if (Directory.Exists(Currentpath))
                fbdObj.SelectedPath = Currentpath;

            if (fbdObj.ShowDialog() == DialogResult.OK)
            {
                strRetString = fbdObj.SelectedPath;
            }

            return strRetString;
        }

        /// <summary>
        /// To Highlight the file in Explorer.
        /// </summary>
        /// <param name="fileName">File To Select</param>
        public static bool SelectFile(string fileName)
        {
            if (!File.Exists(fileName))
                return false;
            else
            {
                // The path is quoted so that names with spaces reach Explorer as one argument.
                // Returns false without starting Explorer when the file is missing.
                string argument = string.Format("/Select, \"{0}\"", fileName);
                System.Diagnostics.ProcessStartInfo sinfo = new System.Diagnostics.ProcessStartInfo("Explorer.exe", argument);
                System.Diagnostics.Process.Start(sinfo);
                return true;
            }
        }

        /// <summary>
        /// Method To Search All Files from a partiuclar Folder
        /// </summary>
        /// <param name="path">Path of Folder</param>
        /// <param name="fileName">File Name To Search</param>
        /// <returns></returns>
        public static System.IO.FileInfo[] SearchFiles(string path, string fileName)
        {
            System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(path);
            // fileName is a search pattern, so wildcards such as "*.mp3" work, and every subfolder
            // is searched.
            System.IO.FileInfo[] Files = d.GetFiles(fileName, System.IO.SearchOption.AllDirectories);
            return Files;
        }

        /// <summary>
        /// Delete all files from directory
        /// </summary>
        /// <param name="parentPath">Main Parent Directory</param>
        public static void DeleteAllFilesandFolders(string parentPath, bool deleteAllFiles, bool throwEachFileException)
        {
            // The missing-folder check sits outside the try, so its message reaches the caller
            // directly.
            if (!Directory.Exists(parentPath))
            {
                throw new Exception("Parent Directory Not Exists");
            }
            try
            {
                DirectoryInfo dInfo = new DirectoryInfo(parentPath);
                // Only files directly inside parentPath are deleted; subfolders and their files
                // stay.
                FileInfo[] files = dInfo.GetFiles();
                foreach (FileInfo fInfo in files)
                {
                    try
                    {
                        System.IO.File.Delete(fInfo.FullName);
                    }
                    catch (Exception ex)
                    {
                        // With throwEachFileException false, a failing file is skipped and the
                        // loop goes on. With true, the first failure ends the loop and is rethrown
                        // by the outer catch with the same message.
                        if (throwEachFileException)
                        {
                            throw new Exception(ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }//Class Ends
}//Namespace ends
