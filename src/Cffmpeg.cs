/*
 * Runs ffmpeg or MPlayer as hidden child processes to grab a video frame and to read a media
 * file's stream report and video bitrate. It also turns ffmpeg's report and the file length into a
 * mediaParams holding duration and size texts. The static methods take each executable path from
 * the caller and keep no state between calls. GetTimeSpan and GetValueInMilisec convert between
 * tenths of a second and hh:mm:ss time text.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using FreeMP3Merger.Classes;

namespace FreeMP3Merger
{
    public class Cffmpeg
    {
        public Process proc;

        public static bool GetVideoThumbnail(string FFMPEGpath, string path, string saveThumbnailTo, int seconds)
        {
            // -ss before -i seeks to the given second before decoding, -vframes 1 writes one
            // image, and -y overwrites it; only the output path is wrapped in quotes here.
            string arguments = String.Format(@"-ss {0} -i {1} -f image2 -vframes 1 -y {2}", seconds, path, "\"" + saveThumbnailTo + "\"");

            ProcessStartInfo cmdProcessInfo = new ProcessStartInfo();
            cmdProcessInfo.FileName = FFMPEGpath;
            cmdProcessInfo.Arguments = arguments;
            cmdProcessInfo.CreateNoWindow = true;
            cmdProcessInfo.UseShellExecute = false;
            
            // The old image is deleted first, so File.Exists at the end reports only what this
            // ffmpeg run wrote.
            File.Delete(saveThumbnailTo);

            using (Process cmdProcess = new Process())
            {
                cmdProcess.StartInfo = cmdProcessInfo;
                cmdProcess.Start();
                cmdProcess.WaitForExit();
            }
            return File.Exists(saveThumbnailTo);
        }

        public static string GetVideoInfoUsingFFMPEG(string FFMPEGpath, string SourceVideoPath)
        {
            string fullOut = "";
            using (Process process = new Process())
            {

                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.FileName = FFMPEGpath;
                // With only -i, ffmpeg prints the stream report to standard error;
                // GetDurataionAndSize passes the path already quoted.
                process.StartInfo.Arguments = "-i " + SourceVideoPath;
                process.Start();

                StreamReader stdOut = process.StandardError;
                // Standard error is read to its end before WaitForExit, so ffmpeg cannot block on
                // a full pipe while this method waits for it.
                fullOut = stdOut.ReadToEnd();
                process.WaitForExit();
            }
            return fullOut;
        }

        public static string GetBitRateInfoUsingMPlayer(string MPlayerpath, string SourceVideoPath)
        {
            string fullOut = "";
            string dataBitRate = "";
            using (Process process = new Process())
            {
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = false;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.FileName = MPlayerpath;
                process.StartInfo.Arguments = " -nosound -vo null -ss 03:00:00 -really-quiet -identify " + SourceVideoPath;
                process.Start();
                StreamReader stdOut = process.StandardOutput;
                fullOut = stdOut.ReadToEnd();
                process.WaitForExit();
                try
                {
                    // The value starts 17 characters after "ID_VIDEO_BITRATE=" and stops two
                    // characters before "ID_VIDEO_WIDTH"; "ID_VIDEO_BITRATE=800000", two
                    // characters, then ID_VIDEO_WIDTH gives "800000". A cut outside the text
                    // throws, and the empty catch returns "".
                    dataBitRate = fullOut.Substring(fullOut.IndexOf("ID_VIDEO_BITRATE=") + 17, fullOut.IndexOf("ID_VIDEO_WIDTH") - fullOut.IndexOf("ID_VIDEO_BITRATE=") - 19);
                }
                catch { }
            }
            return dataBitRate;
        }

        public static bool CheckExeFileExistance(string exePath)
        {
            if (!File.Exists(exePath))
            {
                MessageBox.Show("Cannot find ffmpeg.exe.");
                return false;
            }
            return true;
        }

        public static void GetFrameWithRespectToTime(string FFMPEGpath, string SourceVid, string Duration, string DestinationFrame, bool FirstTimeRunOnly)
        {
            if (FirstTimeRunOnly)
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                if (!CheckExeFileExistance(FFMPEGpath))
                    return;
                proc.StartInfo.FileName = FFMPEGpath;
                proc.StartInfo.Arguments = "-y -ss " + Duration + " -i " + SourceVid + " -frames:v 1 " + DestinationFrame;
                proc.Start();
                // Waits at most 200 ms, so the frame file may not exist yet when this method
                // returns.
                proc.WaitForExit(200);
                // Releases the handle only; ffmpeg goes on if it is still running.
                proc.Dispose();
            }
        }

        /// <summary>
        /// Value counts tenths of a second: 12345 is 1,234,500 ms, giving "00:20:34.500". Whole
        /// days are dropped, so 864000 and above wrap back to hour 00.
        /// </summary>
        public static string GetTimeSpan(long Value)
        {
            String strMSegment = "";
            TimeSpan newspan = TimeSpan.FromMilliseconds(Value * 100L);
            strMSegment = newspan.Hours.ToString().PadLeft(2, '0') +
                ":" + newspan.Minutes.ToString().PadLeft(2, '0') +
                ":" + newspan.Seconds.ToString().PadLeft(2, '0') +
                "." + (newspan.Milliseconds / 100).ToString().PadRight(3, '0');
            return strMSegment;
        }

        /// <summary>
        /// Reads hh:mm:ss text, drops the fraction after the dot and returns tenths of a second:
        /// "00:20:34.50" gives 12340. Fewer than three colon parts, or non-numeric parts, throw.
        /// </summary>
        public static long GetValueInMilisec(string TimeSp)
        {
            long iRetValue = 0;
            int iHour, iMinutes;
            int iSeconds = 0;

            string[] tokens = TimeSp.Split(':');

            iHour = Convert.ToInt32(tokens[0]);
            iMinutes = Convert.ToInt32(tokens[1]);

            string[] tk = tokens[2].Split('.');
            iSeconds = Convert.ToInt32(tk[0]);
            TimeSpan tS = new TimeSpan(iHour, iMinutes, iSeconds);
            iRetValue = (long)tS.TotalMilliseconds / 100L;

            return iRetValue;
        }

        public static mediaParams GetDurataionAndSize(string File, string DefaultFFMPEGpath)
        {

            mediaParams SingleFile=new mediaParams();
            string outString = GetVideoInfoUsingFFMPEG(DefaultFFMPEGpath, "\"" + File + "\"");
            // When this test passes, Duration is the 11 characters after "Duration: ", in
            // hh:mm:ss.ff form; otherwise it stays empty.
            if (outString.Contains("Audio:") && (!outString.Contains(".mp3") || !outString.Contains(".MP3")))
            {
                SingleFile.Duration = outString.Substring(outString.IndexOf("Duration: ") + "Duration: ".Length, "00:00:00.00".Length);
            }
            // FS.Length throws if File does not exist.
            FileInfo FS = new FileInfo(File);
            // Divides the byte count by 1,048,576, so a 3,624,000-byte file gives about 3.456.
            float FileLength = (float)FS.Length / (1024 * 1024);
            // Texts longer than five characters keep their first three, or the whole number part
            // when it is longer, so 3.456789 gives "3.4 Mb", 123.4567 gives "123 Mb" and
            // 1234.567 gives "1234 Mb".
            if (FileLength.ToString().Length > 5)
                SingleFile.Size = FileLength.ToString().Substring(0, Math.Max(3, ((int)FileLength).ToString().Length)) + " Mb";
            else
                SingleFile.Size = FileLength.ToString() + " Mb";
            return SingleFile;
        }

    }//Class ends
}
