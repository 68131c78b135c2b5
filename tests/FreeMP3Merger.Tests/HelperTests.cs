/*
 * Checks the helper routines the merger relies on: probing an MP3 with an external ffmpeg,
 * converting between time strings and numbers, cleaning file names, and the backslash-based file
 * and string helpers. Each test makes its own GUID-named temp folder, so tests share no files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using FreeMP3Merger;
using VALVITIA.BasicFileOperations;
using Xunit;

namespace FreeMP3Merger.Tests
{
    public class HelperTests
    {
        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "mp3merger-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ProbeBehindAddFilesReadsDurationAndSize()
        {
            string folder = NewFolder();
            string mp3 = Path.Combine(folder, "tone.mp3");
            // Needs ffmpeg on PATH; waiting for exit makes sure the 2-second sine MP3 is fully
            // written before it is probed.
            using (Process ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg",
                "-v quiet -f lavfi -i sine=duration=2 -c:a libmp3lame \"" + mp3 + "\"") { UseShellExecute = false }))
                ffmpeg.WaitForExit();
            string notAudio = Path.Combine(folder, "text.mp3");
            File.WriteAllText(notAudio, "not audio");

            var probed = Cffmpeg.GetDurataionAndSize(mp3, "ffmpeg");
            Assert.StartsWith("00:00:02", probed.Duration);
            Assert.EndsWith(" Mb", probed.Size);
            // A file that ffmpeg cannot read as audio gives an empty Duration instead of throwing.
            Assert.Equal("", Cffmpeg.GetDurataionAndSize(notAudio, "ffmpeg").Duration);
        }

        [Fact]
        public void TimeRules()
        {
            // The number is in tenths of a second: 12345 is 1234.5 s, or 20 min 34.5 s. The
            // reverse conversion drops the fraction, giving 12340, and a string without hours
            // throws.
            Assert.Equal("00:20:34.500", Cffmpeg.GetTimeSpan(12345));
            Assert.Equal(12340, Cffmpeg.GetValueInMilisec("00:20:34.50"));
            Assert.ThrowsAny<Exception>(() => Cffmpeg.GetValueInMilisec("20:34"));
        }

        [Fact]
        public void GroupNameLosesInvalidCharacters()
        {
            Assert.Equal("abcdefghi", BasicFileOperations.validateFileName("a\\b/c:d?e|f\"g<h>i"));
        }

        [Fact]
        public void FileHelpers()
        {
            string folder = NewFolder();
            // The helpers split paths at backslashes; MONO_IOMAP=all maps them here.
            string file = folder + "\\new\\out.txt";
            // The first write, with append false, creates the missing "new" folder; the second
            // call appends.
            BasicFileOperations.writeToFile(file, "one", false);
            BasicFileOperations.writeToFile(file, "two", true);
            Assert.Equal("onetwo", BasicFileOperations.readFromFile(file));
            // Reading still works while another stream holds the file open for shared reading.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal("onetwo", BasicFileOperations.readFromFile(file));
            Assert.ThrowsAny<Exception>(() => BasicFileOperations.writeToFile(folder + "\\new", "lost", false));
            Assert.Throws<FileNotFoundException>(() => BasicFileOperations.readFromFile(folder + "\\missing.txt"));
            Assert.ThrowsAny<Exception>(() => BasicFileOperations.DeleteAllFilesandFolders(folder + "\\missing", true, true));
            // The indexes are where each match starts; an empty search string yields none.
            Assert.Equal(new List<int> { 1, 4 }, "x--y--z".IndexOfAll("--"));
            Assert.Equal(new List<int> { 1, 3 }, "a-b-c".IndexOfAll("-"));
            Assert.Empty("abc".IndexOfAll(""));
        }
    }
}
