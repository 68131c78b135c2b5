/*
 * Carries one file's path, duration and size texts, its selection flag and a group name.
 */
namespace FreeMP3Merger.Classes
{
    public class mediaParams
    {
        public string FileName = "";

        public string Duration = "";

        public string Size = "";

        public bool IsSelected = true;

        public string ParentGroup = "Collection";
    }//Class Ends
}//Namespace Ends
